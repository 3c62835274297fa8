/*
 * Receives channel-info-list update notifications from community service 8 by registering
 * handlerAnswer for that notification kind. No request payload is set and Request is empty, so
 * nothing is sent from here.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class UpdateChannelInfoListNtf : NmZalderenHandler <CONNECTION.NCSLink, UpdateChannelInfoListNtf>
	{
		public UpdateChannelInfoListNtf() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			ansPayload = new Command(Command.CommandKind.UPDATE_CHANNEL_INFO_LIST_NTF);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
	}
}
