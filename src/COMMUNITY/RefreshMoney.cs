/*
 * Requests a money refresh from community service 8 and routes the reply to handlerAnswer.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class RefreshMoney : NmZalderenHandler <CONNECTION.NCSLink, RefreshMoney>
	{
		public RefreshMoney() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.REFRESH_MONEY_REQ);
			ansPayload = new Command(Command.CommandKind.REFRESH_MONEY_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
			
			// The parameterless Request is the send path here. It carries no data beyond the
			// sender id, so the payload is an empty Sentinel.
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Sentinel payload = new Sentinel();
			
			base.Request(payload);
		}
		
		
	}
}
