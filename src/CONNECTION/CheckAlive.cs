/*
 * Sends an alive check on the connection-manager protocol and routes the reply to handlerAnswer.
 * dstId is not assigned here, so registration and sending use whatever value the base holds.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace CONNECTION
{
	public class CheckAlive : NmZalderenHandler <NCSLink, CheckAlive>
	{
		public CheckAlive() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_ConnectionMgr;
			
			reqPayload = new ModeEntry(ModeEntry.ModeKind.CONNECTION_ALIVE_CHECK_REQ);
			ansPayload = new KindEntry(KindEntry.KindCode.CONNECTION_ALIVE_CHECK_ANS);
			
			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			// An empty MarkerRecord2 is the whole body, and only the sender id changes between
			// checks.
			MarkerRecord2 payload = new MarkerRecord2();
			
			base.Request(payload);
		}
		
		
		
	}
}
