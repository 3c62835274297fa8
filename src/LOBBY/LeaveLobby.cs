/*
 * Leaves the lobby on service 3 by sending an empty Acknowledgement payload with the user's USN as
 * srcId. InitZalderenHandler must first register the answer handler on the shared NCSLink.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace LOBBY
{
    public class LeaveLobby : NmZalderenHandler<NCSLink, LeaveLobby>
    {
        public LeaveLobby() {}

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 3;

            reqPayload = new AlertMessage(AlertMessage.AlertLevel.LeaveLobby, null);

            ansPayload = new StatusMessage(StatusMessage.StatusCode.LeaveLobby, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            // srcId is refreshed on every call, before the payload is sent.
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                Acknowledgement _payload = new Acknowledgement();

                base.Request(_payload);
            }
            catch
            {
                // Rethrows the original exception unchanged, so a failed send reaches the caller.
                throw;
            }
        }
    }
}
