/*
 * Requests the tournament board from service 10 by sending an empty Reset2 payload from the
 * parameterless Request. InitZalderenHandler must first register the answer handler on the shared
 * NCSLink.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class GetBoard : NmZalderenHandler<NCSLink, GetBoard>
    {
        public GetBoard() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.GetBoard, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.GetBoard, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request() 
        {
            // srcId is refreshed from the user's USN on every call.
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Reset2 _payload = new Reset2();
            base.Request(_payload);
        }
    }
}
