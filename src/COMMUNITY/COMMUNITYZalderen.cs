using App.Models;
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;
using CONNECTION;
using DataPool;

namespace COMMUNITY
{
	//-------------------------------------------------
	// GetOnlineInfo
	//-------------------------------------------------
	public class GetOnlineInfo : NmZalderenHandler<NCSLink, GetOnlineInfo>
	{
		/// <summary>
		/// Sets up one handler. The answer callback is registered under the pair of service id and
		/// answer command id, so dstId and ansPayload must be assigned before the
		/// RegisterAnswerHandler call below. Moving that call above them would register under stale
		/// or default values.
		/// </summary>
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			// Every handler in this file uses the same service id. Changing it here alone would
			// send this request elsewhere and register its answer under a different key than the
			// rest.
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_ONLINE_USER, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_ONLINE_USER, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// Sends the list of USNs whose online state is wanted. The list object is stored in the
		/// request as is, not copied. An empty list still sends a request.
		/// </summary>
		public void Request(LinkedList<int> USNList)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			NumberList REQ = new NumberList();
			// The caller's list is assigned by reference, so later changes to it by the caller are
			// the same object the request holds.
			REQ.Numbers = USNList;

			// srcId must be set before this call, because the sending overload reads the handler's
			// current state.
			Request(REQ);
		}

		/// <summary>
		/// This parameterless override exists only to satisfy the base class. It sends nothing, so
		/// the USN list overload is the only real entry point.
		/// </summary>
		public override void Request() { }
	}


	//-------------------------------------------------
	// GetFriendsCount 요청
	//-------------------------------------------------
	public class GetFriendsCount : NmZalderenHandler<NCSLink, GetFriendsCount>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_FRIEND_COUNT, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_FRIEND_COUNT, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The USN travels in the Quantity field. The record type is reused only as a single-int
		/// carrier, and no quantity is implied.
		/// </summary>
		public void Request(int USN)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			QuantityRecord REQ = new QuantityRecord();
			REQ.Quantity = USN;

			Request(REQ);
		}
		
		public override void Request() { }
	}

	//-------------------------------------------------
	// GetAllFriends 요청
	//-------------------------------------------------
	public class GetAllFriends : NmZalderenHandler<NCSLink, GetAllFriends>
	{

		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_ALL_FRIENDS, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_ALL_FRIENDS, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This request carries no parameters beyond the sender. An empty record is still required
		/// so the payload has a body to send.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			PlaceholderRecord REQ = new PlaceholderRecord();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetFBFriendInfo 요청
	//-------------------------------------------------
	public class GetFBFriendInfo : NmZalderenHandler<NCSLink, GetFBFriendInfo>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_FB_FRIEND_INFO, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_FB_FRIEND_INFO, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This overload fills in the platform from ClientInfo, so callers do not pass it. It then
		/// forwards to the two-argument overload.
		/// </summary>
		public void Request(LinkedList<ContactRecord> FBFriendList)
		{
			Request(ClientInfo.Instance.Platform, FBFriendList);
		}

		/// <summary>
		/// The platform string goes in PlaylistName and the contact list in Tracks. The record
		/// field names do not describe what the fields hold.
		/// </summary>
		public void Request(string platformType, LinkedList<ContactRecord> FBFriendList)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Playlist REQ = new Playlist();
			REQ.PlaylistName = platformType;
			REQ.Tracks = FBFriendList;

			Request(REQ);
		}

		public override void Request() { }
	}

	//-------------------------------------------------
	// DisplayMessageCenter 요청
	//-------------------------------------------------
	public class DisplayMessageCenter : NmZalderenHandler<NCSLink, DisplayMessageCenter>
	{

		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_MSG_CENTER, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_MSG_CENTER, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The language is sent as an int code in Ordinal, and the platform as text in Text.
		/// </summary>
		public void Request(int gameLanguage, string platformType)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			OrdinalTextRecord REQ = new OrdinalTextRecord();
			REQ.Ordinal = gameLanguage;
			REQ.Text = platformType;

			Request(REQ);
		}

		public override void Request() { }
	}

	//-------------------------------------------------
	// GetUnreadMsgCount 요청
	//-------------------------------------------------
	public class GetUnreadMsgCount : NmZalderenHandler<NCSLink, GetUnreadMsgCount>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_UNREAD_COUNT, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_UNREAD_COUNT, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The default form reads the language from MembershipInfo and the platform from ClientInfo
		/// at call time. Calling it before those are set sends whatever values they hold then.
		/// </summary>
		public override void Request()
		{
			int gameLanguage = MembershipInfo.GameLanguageEnum;
			string platformType = ClientInfo.Instance.Platform;

			Request(gameLanguage, platformType);
		}

		/// <summary>
		/// The language goes in Rank and the platform in Tag. This is the same pair of values as
		/// DisplayMessageCenter, carried in a different record type.
		/// </summary>
		public void Request(int gameLanguage, string platformType)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			TaggedRecord REQ = new TaggedRecord();
			REQ.Rank = gameLanguage;
			REQ.Tag = platformType;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetUnreadCountDetail 요청
	//-------------------------------------------------
	public class GetUnreadCountDetail : NmZalderenHandler<NCSLink, GetUnreadCountDetail>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_UNREAD_COUNT_DETAIL, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_UNREAD_COUNT_DETAIL, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This works like GetUnreadMsgCount.Request(), with the defaults read at call time.
		/// </summary>
		public override void Request()
		{
			int gameLanguage = MembershipInfo.GameLanguageEnum;
			string platformType = ClientInfo.Instance.Platform;
			Request(gameLanguage, platformType);
		}

		/// <summary>
		/// The language goes in Serial and the platform in Description.
		/// </summary>
		public void Request(int gameLanguage, string platformType)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			SerialRecord REQ = new SerialRecord();
			REQ.Serial = gameLanguage;
			REQ.Description = platformType;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// 친구요청 목록
	//-------------------------------------------------
	public class FriendRequestList : NmZalderenHandler<NCSLink, FriendRequestList>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_FRIEND_REQ_LST, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_FRIEND_REQ_LST, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters. Only the sender USN identifies whose friend requests are
		/// listed.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			MarkerRecord REQ = new MarkerRecord();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetPresentItems 요청
	//-------------------------------------------------
	public class DisplayPresentInventory : NmZalderenHandler<NCSLink, DisplayPresentInventory>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_PRESENT_INVENTORY, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_PRESENT_INVENTORY, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The enum is cast to int and carried in Fps. The server sees only the numeric value, so
		/// renumbering PresentInventoryType changes what is sent.
		/// </summary>
		public void Request(PresentInventoryType lReqType)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			FrameRate REQ = new FrameRate();
			REQ.Fps = (int)lReqType;

			Request(REQ);
		}

		public override void Request() { }
	}

	//-------------------------------------------------
	// DeleteMessage 요청
	//-------------------------------------------------
	public class DeleteMessage : NmZalderenHandler<NCSLink, DeleteMessage>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_MSG_CONTENTS, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_MSG_CONTENTS, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The message serial travels in Rank.
		/// </summary>
		public void Request(int msgSrl)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Priority REQ = new Priority();
			REQ.Rank = msgSrl;

			Request(REQ);
		}

		/// <summary>
		/// This override sends nothing. Use Request(int).
		/// </summary>
		public override void Request() { }
	}

	//-------------------------------------------------
	// ConfirmSomething 요청
	//-------------------------------------------------
	public class ConfirmSomething : NmZalderenHandler<NCSLink, ConfirmSomething>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_PRESENT_PICK_UP, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_PRESENT_PICK_UP, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This override sends nothing. Use one of the overloads below.
		/// </summary>
		public override void Request() { }

		/// <summary>
		/// A null presentInfo sends nothing and reports nothing, so the caller gets no answer
		/// callback in that case.
		/// </summary>
		public void Request(LayoutItem presentInfo)
		{
			if (presentInfo != null)
			{
				// The fields are mapped positionally. Width becomes the message serial, Depth is
				// cast to PresentType, and Index becomes the sender USN. The nickname and profile
				// image are taken from the local player, not from presentInfo.
				Request(MyInfo.Instance.NickName, MyInfo.Instance.ProfileImage, presentInfo.Width, (PresentType)presentInfo.Depth, presentInfo.Index);
			}
		}

		/// <summary>
		/// Packs the pick-up request into DeviceProfile fields: the nickname in Manufacturer, the
		/// image in Model, the serial in Width, the type in Height, the sender USN in Dpi, and the
		/// platform in Serial.
		/// </summary>
		public void Request(string nickName, string imgUrl, int msgSrl, PresentType msgType, int senderUSN)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			DeviceProfile REQ = new DeviceProfile();
			REQ.Manufacturer = nickName;
			REQ.Model = imgUrl;
			REQ.Width = msgSrl;
			// The PresentType is sent as its numeric value.
			REQ.Height = (int)msgType;
			REQ.Dpi = senderUSN;
			REQ.Serial = ClientInfo.Instance.Platform;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// ConfirmNotice 요청
	//-------------------------------------------------
	public class ConfirmNotice : NmZalderenHandler<NCSLink, ConfirmNotice>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_CHK_NOTICE, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_CHK_NOTICE, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// Sends a Level2 with Grade left at its default value. This differs from Request(int),
		/// which sets it explicitly.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Level2 REQ = new Level2();

			Request(REQ);
		}

		/// <summary>
		/// The notice serial travels in Grade.
		/// </summary>
		public void Request(int notiSrl)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Level2 REQ = new Level2();
			REQ.Grade = notiSrl;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetServerTime 요청
	//-------------------------------------------------
	public class GetServerTime : NmZalderenHandler<NCSLink, GetServerTime>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_SERVER_TIME, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_SERVER_TIME, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters. The answer carries the server time.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Heartbeat REQ = new Heartbeat();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GameInviteUser
	//-------------------------------------------------
	public class GameInviteUser : NmZalderenHandler<NCSLink, GameInviteUser>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_INVITE_USER, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_INVITE_USER, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		public override void Request() {}

		/// <summary>
		/// A single invitee is wrapped in a one-element list so that both overloads share one
		/// sending path.
		/// </summary>
		public void Request(Size3D roomID, int usn, SeatType inviteeSeatType)
		{
			LinkedList<int> usnList = new LinkedList<int>();
			LinkedListNode<int> tempNode = usnList.AddLast(usn);

			Request(roomID, usnList, inviteeSeatType);
		}

		/// <summary>
		/// Along with the invitee list and room, this sends the inviter's money, image, nickname
		/// and the rule's max bet. All of these are read from singletons at call time.
		/// </summary>
		public void Request(Size3D roomID, LinkedList<int> usnList, SeatType inviteeSeatType)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			JobRecord REQ = new JobRecord();
			REQ.Indexes = usnList;
			REQ.Details = roomID;
			// StartTicks and EndTicks hold money amounts here, not time values.
			REQ.StartTicks = MyInfo.Instance.PokerMoney;
			REQ.Summary = MyInfo.Instance.ProfileImage;
			REQ.Title = MyInfo.Instance.NickName;
			REQ.EndTicks = GameDataMan.Instance.Rule_MaxBetMoney();
			// The seat type is sent as its numeric value.
			REQ.Revision = (int)inviteeSeatType;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GameInviteUserNtf(gi_invite_user_ntf)
	//-------------------------------------------------
	public class GameInviteUserNtf : NmZalderenHandler<NCSLink, GameInviteUserNtf>
	{
		/// <summary>
		/// This handler only receives a notification. No reqPayload is created, so it registers an
		/// answer callback and never sends.
		/// </summary>
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			// The service id must match the one the notification arrives on, or the callback
			// registered below is never found.
			dstId = 8;

			//최초 Request할때 구조체 선언


			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_INVITE_USER_NTF, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This handler has nothing to send, so the override is empty.
		/// </summary>
		public override void Request() {}
	}

	//-------------------------------------------------
	// GetGlobalUserCnt 요청
	//-------------------------------------------------
	public class GetGlobalUserCnt : NmZalderenHandler<NCSLink, GetGlobalUserCnt>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_GLOBAL_USER_CNT, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_GLOBAL_USER_CNT, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters. The answer carries the global user count.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Placeholder REQ = new Placeholder();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// DenyFriendRequest
	// 친구 요청 거부
	//-------------------------------------------------
	public class DenyFriendRequest : NmZalderenHandler<NCSLink, DenyFriendRequest>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_FRIEND_DENY, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_FRIEND_DENY, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The USN of the user whose request is being denied travels in Grams.
		/// </summary>
		public void Request(int requestUSN)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Weight REQ = new Weight();
			REQ.Grams = requestUSN;

			Request(REQ);
		}

		/// <summary>
		/// This override sends nothing. Use Request(int).
		/// </summary>
		public override void Request() { }
	}

	//-------------------------------------------------
	// NAddFriend
	// 친구 요청전송
	//-------------------------------------------------
	public class NAddFriend : NmZalderenHandler<NCSLink, NAddFriend>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_NEW_FRIENDS, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_NEW_FRIENDS, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This override sends nothing. Use Request(LinkedList&lt;int&gt;).
		/// </summary>
		public override void Request() { }

		/// <summary>
		/// One request can target several USNs. The local player's nickname, image and money are
		/// attached so that the receivers can show who asked.
		/// </summary>
		public void Request(LinkedList<int> requestList)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Batch REQ = new Batch();
			// The caller's list is assigned by reference, not copied.
			REQ.Numbers = requestList;
			REQ.BatchName = MyInfo.Instance.NickName;
			REQ.Operator = MyInfo.Instance.ProfileImage;
			REQ.Total = MyInfo.Instance.PokerMoney;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// ConfirmFriendRequest 요청
	//-------------------------------------------------
	public class ConfirmFriendRequest : NmZalderenHandler<NCSLink, ConfirmFriendRequest>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_CONFIRM_FREQ, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_CONFIRM_FREQ, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This override is empty and sends nothing. Use Request(int).
		/// </summary>
		public override void Request()
		{

		}

		/// <summary>
		/// The requesting user's USN travels in Ticks.
		/// </summary>
		public void Request(int reqUsn)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Version2 REQ = new Version2();
			REQ.Ticks = reqUsn;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// EmergencyNotice
	//-------------------------------------------------
	public class EmergencyNotice : NmZalderenHandler<NCSLink, EmergencyNotice>
	{
		/// <summary>
		/// This is receive-only like GameInviteUserNtf. There is no reqPayload, and only the answer
		/// callback is registered.
		/// </summary>
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_NOTIFY_MESSAGE, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// This handler has nothing to send, so the override is empty.
		/// </summary>
		public override void Request() { }
	}

	//-------------------------------------------------
	// 선물함 Msg조회
	//-------------------------------------------------
	public class NConfirmSomething : NmZalderenHandler<NCSLink, NConfirmSomething>
	{

		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_PRESENT_PICKED_UP, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_PRESENT_PICKED_UP, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		public override void Request() { }

		/// <summary>
		/// Sends several present message entries in one request, along with the local nickname, the
		/// image and the platform from ClientInfo.
		/// </summary>
		public void Request(string nickName, string imgUrl, LinkedList<Dimensions> lstMsg)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			SceneGroup REQ = new SceneGroup();
			REQ.GroupName = nickName;
			REQ.Prefix = imgUrl;
			// The message list is assigned by reference, not copied.
			REQ.Sizes = lstMsg;
			REQ.Suffix = ClientInfo.Instance.Platform;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// CoolTimeBonus
	//-------------------------------------------------
	public class CoolTimeBonus : NmZalderenHandler<NCSLink, CoolTimeBonus>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_COOLTIME_BONUS, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_COOLTIME_BONUS, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// Only the platform is sent, and it is carried in Address.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Endpoint REQ = new Endpoint();
			REQ.Address = ClientInfo.Instance.Platform;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetFriendInviteCode
	//-------------------------------------------------
	public class GetFriendInviteCode : NmZalderenHandler<NCSLink, GetFriendInviteCode>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_INVITE_CODE, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_INVITE_CODE, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters beyond the sender.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Anchor REQ = new Anchor();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetUserBaseInfo
	//-------------------------------------------------
	public class GetUserBaseInfo : NmZalderenHandler<NCSLink, GetUserBaseInfo>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_USER_BASE_INFO, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_USER_BASE_INFO, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters beyond the sender. The answer describes the local user.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;
	
			//필요한 조건 및 정보 입력
			Flag REQ = new Flag();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetFollowBetList
	//-------------------------------------------------
	public class GetFollowBetList : NmZalderenHandler<NCSLink, GetFollowBetList>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_cb_follow_bet_list, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_cb_follow_bet_list, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters beyond the sender.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Stub REQ = new Stub();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetRemainImportuneCount
	//-------------------------------------------------
	public class GetRemainImportuneCount : NmZalderenHandler<NCSLink, GetRemainImportuneCount>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_REMAIN_IMPTN_CNT, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_REMAIN_IMPTN_CNT, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters beyond the sender.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;
	
			//필요한 조건 및 정보 입력
			Token2 REQ = new Token2();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetAllBroadcasting
	//-------------------------------------------------
	public class GetAllBroadcasting : NmZalderenHandler<NCSLink, GetAllBroadcasting>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_ALL_BROADCAST, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_ALL_BROADCAST, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters beyond the sender.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Handle2 REQ = new Handle2();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetLevelInfoList
	//-------------------------------------------------
	public class GetLevelInfoList : NmZalderenHandler<NCSLink, GetLevelInfoList>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_LEVEL_INFO_LST, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_LEVEL_INFO_LST, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// There are no parameters beyond the sender.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Marker3 REQ = new Marker3();

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// GetChannelInfoList
	//-------------------------------------------------
	public class GetChannelInfoList : NmZalderenHandler<NCSLink, GetChannelInfoList>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_CHANNEL_INFO_LST, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_CHANNEL_INFO_LST, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The platform is sent in Alias, so the channel list may depend on the ClientInfo platform
		/// at call time.
		/// </summary>
		public override void Request()
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Nickname REQ = new Nickname();
			REQ.Alias = ClientInfo.Instance.Platform;

			Request(REQ);
		}
	}

	//-------------------------------------------------
	// MessageBlockorUnBlock
	//-------------------------------------------------
	public class MessageBlockorUnBlock : NmZalderenHandler<NCSLink, MessageBlockorUnBlock>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_MSG_BLOCK_UNBLOCK, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_MSG_BLOCK_UNBLOCK, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The target USN goes in X and blockType in Y. The same request handles both block and
		/// unblock, and blockType is passed through without a check.
		/// </summary>
		public void Request(int USN, int blockType)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Coordinates2 REQ = new Coordinates2();
			REQ.X = USN;
			REQ.Y = blockType;

			Request(REQ);
		}

		/// <summary>
		/// This override sends nothing. Use Request(int, int).
		/// </summary>
		public override void Request() {}
	}

	//-------------------------------------------------
	// GetProfile
	//-------------------------------------------------
	public class GetProfile : NmZalderenHandler<NCSLink, GetProfile>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_GET_PROFILE, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_GET_PROFILE, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The target USN travels in Limit.
		/// </summary>
		public void Request(int USN)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Quota2 REQ = new Quota2();
			REQ.Limit = USN;

			Request(REQ);
		}

		/// <summary>
		/// This override sends nothing. Use Request(int).
		/// </summary>
		public override void Request() {}
	}

	//-------------------------------------------------
	// GetGameInfo
	//-------------------------------------------------
	public class GetGameInfo : NmZalderenHandler<NCSLink, GetGameInfo>
	{
		public override void InitZalderenHandler()
		{
			//서비스서버 등록

			protocol = ProtocolKind.BINARY;
			dstId = 8;

			//최초 Request할때 구조체 선언


			reqPayload = new SlotPacket(SlotPacket.SlotKind.COM_REQ_GET_GAMEINFO, null);

			//Answer을 위해 필요한 부분
			ansPayload = new Command(Command.CommandKind.COM_ANS_GET_GAMEINFO, null);

			//Answer에서 쓸 서버 간접 설정. Static이니 가급적 지우지 마세요
			serverZalderenLink = NCSLink.Instance;

			//handlerAnswer 설정해주는 방식에 따라 아래의 코드의 자리가 달라질수 있음
			serverZalderenLink.RegisterAnswerHandler((ServiceId)dstId, ansPayload.Id, handlerAnswer);
		}

		/// <summary>
		/// The target USN travels in Number.
		/// </summary>
		public void Request(int USN)
		{
			//보내는 사람 USN을 기본적으로 넣어줌. 수정하지 마세요.
			srcId = MyInfo.Instance.USN;

			//필요한 조건 및 정보 입력
			Revision REQ = new Revision();
			REQ.Number = USN;

			Request(REQ);
		}

		/// <summary>
		/// This override sends nothing. Use Request(int).
		/// </summary>
		public override void Request() {}
	}
}
