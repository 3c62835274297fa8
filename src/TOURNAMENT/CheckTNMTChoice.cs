/*
 * Checks a tournament choice on service 10. Request(int, string) sends a Subscription carrying the
 * channel id as Channel and the slot type as Topic, tagged with the user's USN.
 */
using DrareVo;
using App.Models;
using DrareVo.Common;
using DataPool;
using CONNECTION;
using DrareVo.Network;

namespace TOURNAMENT
{
    public class CheckTNMTChoice : NmZalderenHandler<NCSLink, CheckTNMTChoice>
    {
        public CheckTNMTChoice() { }

        public override void InitZalderenHandler()
        {
            protocol = ProtocolKind.ZALDEREN;
            dstId = 10;
            reqPayload = new NotificationMessage(NotificationMessage.NotificationKind.CheckTNMTChoice, null);
            ansPayload = new ActionPacket(ActionPacket.ActionKind.CheckTNMTChoice, null);

            serverZalderenLink = ZalbeZa<NCSLink>.Instance;
            serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
        }

        /// <summary>
        /// Sends nothing; the check needs a channel id and a slot type.
        /// </summary>
        public override void Request() 
        {
            // EMPTY
        }

        /// <summary>
        /// There is no try/catch, so any exception from building or sending propagates straight to
        /// the caller.
        /// </summary>
        public void Request(int channelID, string slotType)
        {
            srcId = ZalbeZa<MyInfo>.Instance.USN;

            Subscription _payload = new Subscription();
			_payload.Channel = channelID;
			_payload.Topic = slotType;

            base.Request(_payload);
        }
    }
}
