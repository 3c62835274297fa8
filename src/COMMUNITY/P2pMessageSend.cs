/*
 * Sends a text message to one or more users through community service 8, attaching the sender's
 * profile image and nickname, and routes the answer to handlerAnswer. The single-user overload
 * wraps its id in a one-element list and delegates to the list overload, so both paths build the
 * same QueueConfig payload.
 */
using System.Collections.Generic;
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class P2pMessageSend : NmZalderenHandler <CONNECTION.NCSLink, P2pMessageSend>
	{
		public P2pMessageSend() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_SEND_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_P2P_MESSAGE_SEND_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int usn, string message)
		{
			
			LinkedList<int> usnList = new LinkedList<int>();
			// Example: Request(42, "hi") builds the list {42} and calls Request({42}, "hi").
			LinkedListNode<int> newUsn = usnList.AddLast(usn);
			
			Request(usnList, message);
		}

		public void Request(LinkedList<int> usnList, string message)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			QueueConfig payload = new QueueConfig();
			payload.ItemIds = usnList;
			payload.QueueOwner = message;
			// Image and nickname are read from MyInfo at send time, so a profile change made
			// before the call is included.
			payload.QueueGroup = ZalbeZa<DataPool.MyInfo>.Instance.ProfileImage;
			payload.QueueName = ZalbeZa<DataPool.MyInfo>.Instance.NickName;
			
			base.Request(payload);
		}
		
		
	}
}
