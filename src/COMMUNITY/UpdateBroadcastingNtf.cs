/*
 * Listens for broadcasting-update notifications from community service 8. Only an answer kind is
 * bound and registered to handlerAnswer, and Request sends nothing, so this handler is
 * receive-only.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class UpdateBroadcastingNtf : NmZalderenHandler <CONNECTION.NCSLink, UpdateBroadcastingNtf>
	{
		public UpdateBroadcastingNtf() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			ansPayload = new Command(Command.CommandKind.UPDATE_BROADCASTING_NTF);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
	}
}
