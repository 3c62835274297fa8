/*
 * Sends a channel leave request and registers handlerAnswer on NCSLink for CHANNEL_ANS_LEAVE.
 * Unlike most handlers here, the parameterless Request does the sending: it stamps the sender id
 * and passes an empty Heartbeat2 to the base Request.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace CHANNEL
{
	public class LeaveChannel : NmZalderenHandler<CONNECTION.NCSLink, LeaveChannel>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 7;
			base.reqPayload		= new Alert(Alert.AlertKind.CHANNEL_REQ_LEAVE, null);
			base.ansPayload		= new SlotEntry2(SlotEntry2.SlotKind.CHANNEL_ANS_LEAVE, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
			base.srcId = MyInfo.Instance.USN;
			Heartbeat2 obj = new Heartbeat2();
			base.Request(obj);
		}
	}
}
