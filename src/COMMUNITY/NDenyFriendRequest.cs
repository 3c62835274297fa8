/*
 * Sends a list of ids to community service 8 and routes the matching answer to handlerAnswer.
 * InitZalderenHandler must run first, because it binds the payload kinds and registers the answer.
 * The parameterless Request is empty, so sending goes through the list overload.
 */
using System.Collections.Generic;
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class NDenyFriendRequest : NmZalderenHandler <CONNECTION.NCSLink, NDenyFriendRequest>
	{
		public NDenyFriendRequest() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_DENY_FRIEND_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_DENY_FRIEND_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(LinkedList<int> requestList)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			IdQueue payload = new IdQueue();
			// The list is not checked, so an empty or null list is passed on to the send
			// unchecked.
			payload.Pending = requestList;
			
			base.Request(payload);
		}
		
		
	}
}
