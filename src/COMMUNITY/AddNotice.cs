/*
 * Handles COMMUNITY_ANS_ADDNOTICE answers; no request payload is set and Request is empty.
 * Registration must follow the dstId and ansPayload assignments, because it reads both to key
 * handlerAnswer.
 */
using App.Models;
using DrareVo.Common;
using DrareVo.Network;

namespace COMMUNITY
{
	public class AddNotice : NmZalderenHandler<CONNECTION.NCSLink, AddNotice>
	{
		public override void InitZalderenHandler()
		{
			base.protocol		= ProtocolKind.DPNETWORK;
			base.dstId			= 8;
			base.ansPayload		= new Command(Command.CommandKind.COMMUNITY_ANS_ADDNOTICE, null);
			
			base.serverZalderenLink = CONNECTION.NCSLink.Instance;
			base.serverZalderenLink.RegisterAnswerHandler((ServiceId)base.dstId, base.ansPayload.Id, handlerAnswer);
		}


		public override void Request()
		{
		}
	}
}
