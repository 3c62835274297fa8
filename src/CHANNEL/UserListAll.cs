/*
 * Requests the full channel user list and registers handlerAnswer on NCSLink for
 * CHANNEL_ANS_USERLIST_ALL. The parameterless Request stamps the sender id and sends a new
 * Shutdown object with no fields set.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace CHANNEL
{
	public class UserListAll : NmZalderenHandler<CONNECTION.NCSLink, UserListAll>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 7;
			base.reqPayload		= new Alert(Alert.AlertKind.CHANNEL_REQ_USERLIST, null);
			base.ansPayload		= new SlotEntry2(SlotEntry2.SlotKind.CHANNEL_ANS_USERLIST_ALL, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
			base.srcId	= MyInfo.Instance.USN;
			Shutdown obj = new Shutdown();
			base.Request(obj);
		}
	}
}
