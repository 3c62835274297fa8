/*
 * Sends a request id and an fbid string to community service 8 to register an invite code, packed
 * into a Receipt payload. The reply goes to handlerAnswer, registered in InitZalderenHandler.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class RegistFBInviteCode : NmZalderenHandler <CONNECTION.NCSLink, RegistFBInviteCode>
	{
		public RegistFBInviteCode() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.REGIST_FBINVITECODE_REQ);
			ansPayload = new Command(Command.CommandKind.REGIST_FBINVITECODE_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(long requestID, string fbid)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Receipt payload = new Receipt();
			// requestID is a long and goes in unchanged, and fbid is not checked for null or empty
			// text.
			payload.Cents = requestID;
			payload.Reference = fbid;
			
			base.Request(payload);
		}
		
		
	}
}
