/*
 * Requests money for one tournament from service 10. Request(long) sends an Endpoint2 carrying the
 * tournament id plus the user's nickname, profile image and client platform.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class GetMoney : NmZalderenHandler<NCSLink, GetMoney>
    {
        public GetMoney() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.GetMoney, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.GetMoney, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        /// <summary>
        /// Sends nothing; a tournament id is required.
        /// </summary>
        public override void Request() 
        {
            //EMPTY
        }

        public void Request(long tournamentID)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Endpoint2 _payload = new Endpoint2();
            // Size holds the tournament id, Host the nickname, Path the profile image and Query
            // the client platform.
            _payload.Size = tournamentID;
			_payload.Host = ZalbeZa<MyInfo>.Instance.NickName;
			_payload.Path = ZalbeZa<MyInfo>.Instance.ProfileImage;
			_payload.Query = ZalbeZa<ClientInfo>.Instance.Platform;
            base.Request(_payload);
        }
    }
}
