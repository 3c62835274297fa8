using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace CONNECTION
{
	/// <summary>
	/// Sends a room init request to service 1 on the connection-manager protocol and routes the
	/// login answer to handlerAnswer. The TripleGroup payload carries the room id, the user's
	/// contact and device details, and join info. The inviter overload builds the join info from an
	/// inviter USN and a seat type, then delegates to the main overload. When no join info is
	/// given, the main overload fills in a zeroed default.
	/// </summary>
	public class InitRoom : NmZalderenHandler <NCSLink, InitRoom>
	{
		public InitRoom() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_ConnectionMgr;
			dstId = 1;  //login
			
			reqPayload = new ModeEntry(ModeEntry.ModeKind.CONNECTION_FORCE_ROOM_ADDRESS_REQ);
			ansPayload = new PhaseEntry(PhaseEntry.PhaseCode.LOGIN_INIT_ROOM_ANS);
			
			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(Size3D roomID, VersionTag joinRoomInfo = null)
		{
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			TripleGroup payload = new TripleGroup();
			payload.Items = roomID;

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

			// Example: Request(room) with no join info sends an empty Label, Major 0 and Minor 0.
			if (joinRoomInfo == null)
			{
				joinRoomInfo = new VersionTag();
				joinRoomInfo.Label = string.Empty;
				joinRoomInfo.Major = 0;
				joinRoomInfo.Minor = 0;
			}

			payload.Layout = joinRoomInfo;

			base.Request(payload);
		}

		public void Request(Size3D roomID, int inviterUSN, int inviteeSeatType)
		{
			// Example: Request(room, 42, 2) sends Major 42 and Minor 2. srcId is set by the
			// overload this one calls.
			VersionTag joinRoomInfo = new VersionTag();
			joinRoomInfo.Label = string.Empty;
			joinRoomInfo.Major = inviterUSN;
			joinRoomInfo.Minor = inviteeSeatType;

			Request (roomID, joinRoomInfo);
		}
		
		
	}
}
