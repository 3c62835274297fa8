/*
 * Requests the one-to-one message list from community service 8 and routes the answer to
 * handlerAnswer.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class P2pMessageList : NmZalderenHandler <CONNECTION.NCSLink, P2pMessageList>
	{
		public P2pMessageList() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_LIST_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_P2P_MESSAGE_LIST_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
			
			// This parameterless Request is the send path. It needs no input, so an empty
			// SentinelRecord is the whole payload besides the sender id.
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			SentinelRecord payload = new SentinelRecord();
			
			base.Request(payload);
		}
		
		
	}
}
