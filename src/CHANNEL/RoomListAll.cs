/*
 * Requests the full room list and registers handlerAnswer on NCSLink for CHANNEL_ANS_ROOMLIST_ALL.
 * The parameterless Request stamps the sender id, then sends a Duration whose Seconds is set to 0.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace CHANNEL
{
	public class RoomListAll : NmZalderenHandler<CONNECTION.NCSLink, RoomListAll>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 7;
			base.reqPayload		= new Alert(Alert.AlertKind.CHANNEL_REQ_ROOMLIST, null);
			base.ansPayload		= new SlotEntry2(SlotEntry2.SlotKind.CHANNEL_ANS_ROOMLIST_ALL, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
			base.srcId	= MyInfo.Instance.USN;
			Duration obj = new Duration();
			obj.Seconds		= 0;
			base.Request(obj);
		}
	}
}
