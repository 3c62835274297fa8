/*
 * Requests jackpot money from service 10 by sending an empty Sync payload, tagged with the user's
 * USN, from the parameterless Request. InitZalderenHandler must first register the answer handler.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class GetJackpotMoney : NmZalderenHandler<NCSLink, GetJackpotMoney>
    {
        public GetJackpotMoney() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.GetJackpotMoney, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.GetJackpotMoney, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        public override void Request() 
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Sync _payload = new Sync();
            // No try/catch here, so send errors propagate directly.
            base.Request(_payload);
        }
    }
}
