/*
 * Sends a nickname change and registers handlerAnswer for COMMUNITY_ANS_CHANGENICKNAME.
 * Request(nickName) stores the current and requested names in the public properties on every call,
 * and sends a Comment only when they differ.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace COMMUNITY
{
	public class ChangeNickName : NmZalderenHandler<CONNECTION.NCSLink, ChangeNickName>
	{
		public string oldNickName	{get; set;}
		public string newNickName	{get; set;}

		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.srcId			= MyInfo.Instance.USN;
			base.dstId			= 8;
			base.reqPayload		= new SlotPacket(SlotPacket.SlotKind.COMMUNITY_REQ_CHANGENICKNAME,null);
			base.ansPayload		= new Command(Command.CommandKind.COMMUNITY_ANS_CHANGENICKNAME, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}

		public void Request(string nickName)
		{
			base.srcId = MyInfo.Instance.USN;
			Comment obj = new Comment();
			obj.Body			= nickName;
			this.oldNickName	= MyInfo.Instance.NickName;
			this.newNickName	= nickName;

			// The string comparison is by value and case-sensitive, so changing "Bob" to "bob"
			// still sends, while an identical name sends nothing.
			if (oldNickName != nickName)
				base.Request(obj);

		}
	}
}
