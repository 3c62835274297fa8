/*
 * Sends the opponent's USN, nickname and image URL to community service 8 as a simple history
 * request in a ChannelInfo payload. Only a request kind is bound, and no answer handler of its own
 * is registered, so this class only sends.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class P2pMessageHistorySimple : NmZalderenHandler <CONNECTION.NCSLink, P2pMessageHistorySimple>
	{
		public P2pMessageHistorySimple() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_HISTORY_SIMPLE_REQ);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int oppUSN, string oppNickName, string oppImgUrl)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			ChannelInfo payload = new ChannelInfo();
			payload.ChannelId = oppUSN;
			payload.ChannelName = oppNickName;
			payload.ChannelUrl = oppImgUrl;
			
			base.Request(payload);
		}
		
		
	}
}
