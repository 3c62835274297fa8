using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace CONNECTION
{
	/// <summary>
	/// Asks service 1 on the connection-manager protocol for a matched room and routes the login
	/// answer to handlerAnswer. The SizedRecord payload holds parts of the current room id, an
	/// optional room to exclude, the user's poker money, contact and device details, and a room
	/// option.
	/// </summary>
	public class MatchedRoom : NmZalderenHandler <NCSLink, MatchedRoom>
	{
		public MatchedRoom() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_ConnectionMgr;
			dstId = 1;
			
			reqPayload = new ModeEntry(ModeEntry.ModeKind.CONNECTION_FORCE_MATCHED_ROOM_REQ);
			ansPayload = new PhaseEntry(PhaseEntry.PhaseCode.LOGIN_MATCHED_ROOM_ANS);
			
			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(Size3D roomID, Size3D exceptRoomID, ImageInfo roomOption)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			SizedRecord payload = new SizedRecord();
			
			// roomID is dereferenced here, so it must not be null. Its Width is cast to int and
			// its Height is copied unchanged.
			payload.Index = (int)roomID.Width;
			payload.Flags = roomID.Height;
			// A null exceptRoomID sends 0; otherwise only its Depth component is sent.
			payload.Checksum = (null != exceptRoomID) ? exceptRoomID.Depth : 0; // except Room ID.
			// The money value is read from MyInfo when the request is built and is not passed by
			// the caller.
			payload.Timestamp = ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney;
			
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
			payload.Extra = roomOption;

			base.Request(payload);
		}
		
		
	}
}
