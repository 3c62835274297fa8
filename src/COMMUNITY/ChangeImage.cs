/*
 * Sends a profile image change and registers handlerAnswer for COMMUNITY_ANS_CHANGEPROFILEIMAGE.
 * Request(profileImage) stores the current and requested images in the two public properties on
 * every call, and sends a Summary only when they differ.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace COMMUNITY
{
	public class ChangeImage : NmZalderenHandler<CONNECTION.NCSLink, ChangeImage>
	{
		public string oldProfileImage	{get; set;}
		public string newProfileImage	{get; set;}

		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.srcId			= MyInfo.Instance.USN;
			base.dstId			= 8;
			base.reqPayload		= new SlotPacket(SlotPacket.SlotKind.COMMUNITY_REQ_CHANGEPROFILEIMAGE,null);
			base.ansPayload		= new Command(Command.CommandKind.COMMUNITY_ANS_CHANGEPROFILEIMAGE, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}

		public void Request(string profileImage)
		{
			// Set again here so the id sent is the one current at call time, not the one read
			// during setup.
			base.srcId = MyInfo.Instance.USN;
			Summary obj = new Summary();
			obj.Text				= profileImage;
			this.oldProfileImage	= MyInfo.Instance.ProfileImage;
			this.newProfileImage	= profileImage;

			if (oldProfileImage != newProfileImage)
				base.Request(obj);
		}
	}
}
