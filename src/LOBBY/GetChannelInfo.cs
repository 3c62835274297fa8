/*
 * Requests channel information from service 3 over the shared NCSLink. InitZalderenHandler
 * registers the answer handler first; the parameterless Request then sends an empty Heartbeat3
 * payload tagged with the user's USN.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace LOBBY
{
    /// <summary>
    /// The second generic argument is GetChannelInfo, so the singleton type it
    /// binds to is GetChannelInfo's.
    /// </summary>
    public class GetChannelInfo : NmZalderenHandler<NCSLink, GetChannelInfo>
    {
        public GetChannelInfo() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 3;

            reqPayload = new AlertMessage(AlertMessage.AlertLevel.GetChannelInfo, null);

            ansPayload = new StatusMessage(StatusMessage.StatusCode.GetChannelInfo, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request()
        {
            // srcId is refreshed from the current user's USN on every call, before the payload is
            // sent.
            srcId = ZalbeZa<MyInfo>.Instance.USN;
            try
            {
                Heartbeat3 _payload = new Heartbeat3();

                base.Request(_payload);
            }
            catch
            {
                // Rethrows the original exception unchanged, so a send failure reaches the caller.
                throw;
            }
        }
    }
}
