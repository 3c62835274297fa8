/*
 * Requests the channel user list and registers handlerAnswer on NCSLink for
 * COMMUNITY_ANS_CHANNEL_USER_LIST. Request(type) stamps the sender id and sends a ScoreRecord
 * whose Score carries the given type; the parameterless override does nothing.
 */
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

namespace COMMUNITY
{
	public class ChannelUserList : NmZalderenHandler<CONNECTION.NCSLink, ChannelUserList>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 8;
			base.reqPayload		= new SlotPacket(SlotPacket.SlotKind.COMMUNITY_REQ_CHANNEL_USER_LIST,null);
			base.ansPayload		= new Command(Command.CommandKind.COMMUNITY_ANS_CHANNEL_USER_LIST, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}

		public void Request(int type)
		{
			base.srcId = MyInfo.Instance.USN;
			ScoreRecord obj = new ScoreRecord();
			obj.Score = type;
			base.Request(obj);
		}
	}
}
