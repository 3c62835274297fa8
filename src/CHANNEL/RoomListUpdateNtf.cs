/*
 * Handles CHANNEL_ANS_ROOMLIST_UPDATE answers; no request payload is set and Request is empty.
 * Registration must follow the dstId and ansPayload assignments, because it reads both to key
 * handlerAnswer.
 */
using App.Models;
using DrareVo.Common;
using DrareVo.Network;

namespace CHANNEL
{
	public class RoomListUpdateNtf : NmZalderenHandler<CONNECTION.NCSLink, RoomListUpdateNtf>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 7;
			base.ansPayload		= new SlotEntry2(SlotEntry2.SlotKind.CHANNEL_ANS_ROOMLIST_UPDATE, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}
	}
}
