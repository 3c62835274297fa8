/*
 * Opens a session on the connection-manager protocol with one ComplexEntity holding the user's USN
 * and auth key, client platform, device and network details, language, an optional room to join,
 * and extra attribute items. When a room is given, inviter and seat values come from push data and
 * the room is also stored on the SequenceGame singleton; otherwise a zeroed room and zeroed join
 * info are sent.
 */
using System.Collections.Generic;
using DrareVo.Network;
using DrareVo.Common;
using DrareVo.Lib.Service.Zalderen;
using App.Models;

namespace CONNECTION
{
	public class CreateSession : NmZalderenHandler <NCSLink, CreateSession>
	{
		public CreateSession() {}
		
		public override void InitZalderenHandler() {
			
			protocol = ProtocolKind.ZALDEREN_ConnectionMgr;
			
			reqPayload = new ModeEntry(ModeEntry.ModeKind.CONNECTION_CREATE_SESSION_REQ);
			ansPayload = new KindEntry(KindEntry.KindCode.CONNECTION_CREATE_SESSION_ANS);
			
			serverZalderenLink = ZalbeZa<NCSLink>.Instance;
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id , handlerAnswer);
			
		}
		
		public override void Request() {
		}
		
		
		public void Request(Size3D roomID, LinkedList<AttributeItem> webCallReqList, bool checkMaintenance = false)
		{
			
			srcId = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			
			ComplexEntity payload = new ComplexEntity();
			
			payload.Id = ZalbeZa<DataPool.MyInfo>.Instance.USN;
			payload.Title = ZalbeZa<DataPool.MyInfo>.Instance.AuthKey;
			// Level is 1 when checkMaintenance is true and 0 otherwise, so the default false sends
			// 0.
			payload.Subtitle = ZalbeZa<DataPool.ClientInfo>.Instance.Platform;            payload.Level = checkMaintenance ? 1 : 0;
			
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
			payload.Rank = System.Convert.ToInt32(MembershipInfo.GameLanguage);
			
			VersionTag joinRoomInfo = new VersionTag();
			// A null roomID takes the else branch, so a zeroed room is sent and JoinReqRoomID is
			// left untouched.
			if (roomID != null)
			{
				// Push values go through Convert.ToInt32, so a null value gives 0 and non-numeric
				// text throws before anything is sent.
				joinRoomInfo.Major = System.Convert.ToInt32(PushServiceInfo.GetPushData("from_usn"));
				joinRoomInfo.Minor = System.Convert.ToInt32(PushServiceInfo.GetPushData("seat_type"));

				NmZalderenMonoSingleton<SequenceGame>.Instance.JoinReqRoomID = roomID;
			}
			else
			{
				// Reassigning the parameter changes only the local reference, not the caller's
				// variable.
				roomID = new Size3D();
				roomID.Height = 0;
				roomID.Depth = 0;
				roomID.Width = 0;
				joinRoomInfo.Minor = 0;
				joinRoomInfo.Major = 0;
			}
			
			payload.Items = roomID;
			payload.Layout = joinRoomInfo;
			payload.Attributes = webCallReqList;
			
			base.Request(payload);
		}
		
		
		
	}
}
