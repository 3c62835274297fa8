/*
 * Joins the lobby on service 3. After InitZalderenHandler registers the answer handler, Request
 * sends a Profile4 built from the user's base info, the game language and the client platform.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace LOBBY
{
    public class JoinLobby : NmZalderenHandler<NCSLink, JoinLobby>
    {
        public JoinLobby() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 3;

            reqPayload = new AlertMessage(AlertMessage.AlertLevel.JoinLobby, null);

            ansPayload = new StatusMessage(StatusMessage.StatusCode.JoinLobby, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                Profile4 _payload = new Profile4();

                // Account gets the ContactInfo from GetUserBaseInfo as a whole, unlike the room
                // requests, which copy its fields one by one.
                _payload.Account                            = ZalbeZa<MyInfo>.Instance.GetUserBaseInfo();
                // Score carries MembershipInfo.GameLanguageEnum.
                _payload.Score                              = MembershipInfo.GameLanguageEnum;
                _payload.Label                              = ZalbeZa<ClientInfo>.Instance.Platform;

                base.Request(_payload);
            }
            catch
            {
                throw;
            }
        }
    }
}
