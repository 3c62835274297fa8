/*
 * Sends a P2P message delete request carrying one opponent USN to community service 8 and routes
 * the answer to handlerAnswer. InitZalderenHandler sets the request and answer kinds and has to
 * run before Request.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class P2pMessageDelete : NmZalderenHandler <CONNECTION.NCSLink, P2pMessageDelete>
	{
		public P2pMessageDelete() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_DELETE_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_P2P_MESSAGE_DELETE_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int oppUSN)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			LimitSetting payload = new LimitSetting();
			// The opponent USN is the only value carried, and it is stored in the payload's
			// MaxItems field.
			payload.MaxItems = oppUSN;
			
			base.Request(payload);
		}
		
		
	}
}
