/*
 * Sends a P2P set-read request for one USN to community service 8 in a BufferSize payload, and the
 * answer goes to handlerAnswer.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class P2pMessageSetRead : NmZalderenHandler <CONNECTION.NCSLink, P2pMessageSetRead>
	{
		public P2pMessageSetRead() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_SET_READ_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_P2P_MESSAGE_SET_READ_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int usn)
		{
			
			// srcId is refreshed from MyInfo on each call, before base.Request runs.
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			BufferSize payload = new BufferSize();
			payload.Capacity = usn;
			
			base.Request(payload);
		}
		
		
	}
}
