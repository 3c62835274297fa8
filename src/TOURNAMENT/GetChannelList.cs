/*
 * Requests the tournament channel list from service 10 by sending a Revision2 payload with
 * Generation fixed at 1, from the parameterless Request.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class GetChannelList : NmZalderenHandler<NCSLink, GetChannelList>
    {
        public GetChannelList() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.GetChannelList, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.GetChannelList, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request() 
        {
            // srcId is refreshed from the user's USN before each send.
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Revision2 _payload = new Revision2();
            // Generation is always 1; no caller input changes it.
            _payload.Generation = 1;
            base.Request(_payload);

        }
    }
}
