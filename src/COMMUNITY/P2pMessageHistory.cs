/*
 * Requests one-to-one message history from community service 8 for a given opponent. It sends the
 * opponent's USN, nickname, image URL and two time values in a SessionInfo payload. The reply is
 * routed to handlerAnswer, registered when InitZalderenHandler runs.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class P2pMessageHistory : NmZalderenHandler <CONNECTION.NCSLink, P2pMessageHistory>
	{
		public P2pMessageHistory() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_HISTORY_REQ);
			ansPayload = new Command(Command.CommandKind.COMMUNITY_P2P_MESSAGE_HISTORY_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(int oppUSN, string oppNickName, string oppImgUrl, long regDate, long lastRegDate)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			SessionInfo payload = new SessionInfo();
			payload.SessionId = oppUSN;
			payload.UserName = oppNickName;
			payload.DeviceName = oppImgUrl;
			// regDate and lastRegDate are passed through unchanged as longs, and no order between
			// them is checked.
			payload.StartTicks = regDate;
			payload.EndTicks = lastRegDate;
			
			base.Request(payload);
		}
		
		
	}
}
