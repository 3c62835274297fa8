/*
 * Registers a friend invite code with community service 8 by sending a Contact payload, and routes
 * the answer to handlerAnswer. There are two send paths: the parameterless Request sends a Contact
 * with no fields set, and the overload fills in the code and the caller's nickname and image URL.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace COMMUNITY
{
	public class RegistFriendInviteCode : NmZalderenHandler <CONNECTION.NCSLink, RegistFriendInviteCode>
	{
		public RegistFriendInviteCode() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_COMMUNITY;
			dstId = 8;
			
			reqPayload = new SlotPacket(SlotPacket.SlotKind.REGIST_FRIEND_INVITE_CODE_REQ);
			ansPayload = new Command(Command.CommandKind.REGIST_FRIEND_INVITE_CODE_ANS);
			
			serverZalderenLink = ZalbeZa<CONNECTION.NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Contact payload = new Contact();
			
			base.Request(payload);
		}
		
		
		public void Request(string inviteCode, string myNickName, string myImgUrl)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			
			Contact payload = new Contact();
			// The invite code, nickname and image URL go in that order into FirstName, LastName
			// and Phone.
			payload.FirstName = inviteCode;
			payload.LastName = myNickName;
			payload.Phone = myImgUrl;
			
			base.Request(payload);
		}
		
		
	}
}
