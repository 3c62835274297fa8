/*
 * Sends a friend USN to community service 8 as a remove-friend request and routes the answer to
 * handlerAnswer.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class RemoveFriend : NmZalderenHandler <CONNECTION.NCSLink, RemoveFriend>
	{
		public RemoveFriend() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.REMOVE_FRIEND_REQ);
			ansPayload = new Command(Command.CommandKind.REMOVE_FRIEND_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int friendUSN)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Offset payload = new Offset();
			// The friend's USN is the whole request body, and it is stored in the Delta field of
			// an Offset payload.
			payload.Delta = friendUSN;
			
			base.Request(payload);
		}
		
		
	}
}
