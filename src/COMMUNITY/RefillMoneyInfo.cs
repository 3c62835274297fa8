/*
 * Asks community service 8 for refill money info, sending msn and platformType as two ints in a
 * Range4 payload. The reply is routed to handlerAnswer.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class RefillMoneyInfo : NmZalderenHandler <CONNECTION.NCSLink, RefillMoneyInfo>
	{
		public RefillMoneyInfo() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.REFILL_MONEY_INFO_REQ);
			ansPayload = new Command(Command.CommandKind.REFILL_MONEY_INFO_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int msn, int platformType)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Range4 payload = new Range4();
			// msn goes in Minimum and platformType in Maximum. No relation between the two is
			// enforced, so any pair of ints is sent.
			payload.Minimum = msn;
			payload.Maximum = platformType;
			
			base.Request(payload);
		}
		
		
	}
}
