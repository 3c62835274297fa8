/*
 * Packs a message id, the sender's name and image, a message type, an amount and a list of target
 * accounts into one OrderSnapshot. It sends this to community service 8 and routes the reply to
 * handlerAnswer. Only the overload with arguments sends anything.
 */
using System.Collections.Generic;
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class NRequestSomething : NmZalderenHandler <CONNECTION.NCSLink, NRequestSomething>
	{
		public NRequestSomething() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_REQUEST_SOMETHING_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_REQUEST_SOMETHING_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int msn, string nickName, string imgUrl, int msgType, long msgMoney, LinkedList<UserAccount> lstTarget)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			OrderSnapshot payload = new OrderSnapshot();
			payload.SnapshotId = msn;
			payload.Ticker = nickName;
			payload.Venue = imgUrl;
			payload.Depth = msgType;
			payload.Timestamp = msgMoney;
			payload.Levels = lstTarget;
			// The platform comes from ClientInfo, not from the caller, so every request carries
			// the device's platform.
			payload.Status = ZalbeZa<DataPool.ClientInfo>.Instance.Platform;
			
			base.Request(payload);
		}
		
		
	}
}
