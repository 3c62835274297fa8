/*
 * Sends the lobby init request to service 1 on the connection-manager protocol and routes the
 * login answer to handlerAnswer. The LabeledGroup payload holds the client platform, the game
 * language as an int, and a Style block. That block carries the user's base contact info, the
 * client's device and network details, a bypass key and the slot channel group. All values are
 * read from the shared MyInfo and ClientInfo singletons at send time, so they must be loaded
 * before Request.
 */
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace CONNECTION
{
	public class InitLobby : NmZalderenHandler <NCSLink, InitLobby>
	{
		public InitLobby() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_ConnectionMgr;
			dstId = 1;
			
			reqPayload = new ModeEntry(ModeEntry.ModeKind.CONNECTION_FORCE_LOBBY_ADDRESS_REQ);
			ansPayload = new PhaseEntry(PhaseEntry.PhaseCode.LOGIN_INIT_LOBBY_ANS);
			
			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			LabeledGroup payload = new LabeledGroup();
			payload.Title = ZalbeZa<DataPool.ClientInfo>.Instance.Platform;
			// GameLanguage is converted with Convert.ToInt32, so a value that cannot convert
			// throws before the send.
			payload.Order = System.Convert.ToInt32(MembershipInfo.GameLanguage);
			
			// ContactInfo 객체를 리퀘스트로 옮겨준다.
			ContactInfo userBaseInfo = ZalbeZa<DataPool.MyInfo>.Instance.GetUserBaseInfo();
			payload.Style.Kind = userBaseInfo.Kind;
			payload.Style.Username = userBaseInfo.Username;
			payload.Style.Email = userBaseInfo.Email;
			payload.Style.Phone = userBaseInfo.Phone;
			payload.Style.Address = userBaseInfo.Address;
			
			payload.Style.Platform = ZalbeZa<DataPool.ClientInfo>.Instance.Platform;
			payload.Style.ServiceType = ZalbeZa<DataPool.ClientInfo>.Instance.ServiceType;
			payload.Style.DeviceInfo = ZalbeZa<DataPool.ClientInfo>.Instance.DeviceInfo;
			payload.Style.PublicIp = ZalbeZa<DataPool.ClientInfo>.Instance.publicIP;
			payload.Style.DeviceUniqueId = ZalbeZa<DataPool.ClientInfo>.Instance.DeviceUniqueID;
			payload.Style.City = MembershipUtil.GetByPassKey();
			payload.Style.SlotChannelGroup = ZalbeZa<DataPool.MyInfo>.Instance.SlotChanGroup;
			
			base.Request(payload);
		}
		
		
		
	}
}
