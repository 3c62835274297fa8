/*
 * Links the client's community features to the server. Public methods send COMMUNITY requests.
 * Answer handlers registered in Awake turn each reply into state on ZalbeZa-held models such as
 * MyInfo, FriendsInfo, ClientInfo and CommunityInfo, and many then re-raise the reply by name
 * through m_callback for listeners. Connection events from Sequence are forwarded the same way,
 * and OnCreateSession marks the session valid and fires the start-up requests. Most request
 * methods send nothing while the session flag is false, so nothing goes out before OnCreateSession
 * or after OnCloseConnection. A reply of the wrong type usually ends in OnError, which closes the
 * whole connection.
 */
using UnityEngine;
using System.Collections.Generic;

using DrareVo.Common;
using DrareVo.Network;
using DataPool;
using System.Linq;

public sealed class SequenceCommunity : NmZalderenMonoSingleton<SequenceCommunity>, DrareVo.Common.INmCallback
{
	#region Define
	
	private const string LP = "[SequenceCommunity.";
	
	#endregion
	
	
	/// <summary>
	/// Listener registry for this class: handlers raise events here by name and pass on the
	/// original message, so listeners cast it to the expected answer type themselves.
	/// </summary>
	private NmCallback m_callback = new NmCallback();
    /// <summary>
    /// Set true only by OnCreateSession (or the public setter) and cleared by OnCloseConnection;
    /// request methods check it through ValidSession.
    /// </summary>
    private bool m_validSession;
	/// <summary>
	/// Queue of user numbers still waiting to be sent by NAddFriend; AddAllFBFriends refills it and
	/// OnNAddFriend drains or clears it one batch at a time.
	/// </summary>
	private LinkedList<int> m_friendRequestList = new LinkedList< int >();
	
	public bool ValidSession
    {
        get
        {
            // The read has a side effect: a false value passes a warning to OnWarning, whose body
            // is empty, so callers only see the returned flag.
            if (m_validSession == false)
            {
                OnWarning("[SequenceCommunity.ValidSession] session does not created");
            }
            return m_validSession;
        }
        set
        {
            m_validSession = value;
        }
    }

	/// <summary>
	/// Exposes the listener registry so other components can subscribe to the event names raised
	/// below, such as "OnCreateSession" or "OnAddFriend".
	/// </summary>
	public NmCallback Callback
	{
		get
		{
			return m_callback;
		}
	}
	
	#region Life cycle
	
	protected override void Awake()
	{
		// The singleton base is set up first, before any handler is registered on the COMMUNITY
		// request singletons.
		base.Awake();

		// Add callback
		COMMUNITY.AddFriend.Instance.AddAnswerCallback(this, "OnAddFriend");
		// Each answer handler is registered by its method name as a string, and each string here
		// matches a method of this class exactly. Renaming a handler means changing its string
		// too.
		COMMUNITY.GetAllFriends.Instance.AddAnswerCallback(this, "OnGetAllFriends");
		COMMUNITY.GetOnlineInfo.Instance.AddAnswerCallback(this, "OnGetOnlineInfo");
		COMMUNITY.ChangeNickName.Instance.AddAnswerCallback(this, "OnChangeNickName");
		COMMUNITY.ChangeImage.Instance.AddAnswerCallback(this, "OnChangeImage");
		COMMUNITY.GetFBFriendInfo.Instance.AddAnswerCallback(this, "OnGetFBFriendInfo");
		// App 친구 정보 받기

		COMMUNITY.RemoveFriend.Instance.AddAnswerCallback(this, "OnRemoveFriend");
		COMMUNITY.ChannelUserList.Instance.AddAnswerCallback(this, "OnChannelUserList");
		COMMUNITY.GetServerTime.Instance.AddAnswerCallback(this, "OnGetServerTime");
		COMMUNITY.GetUnreadMsgCount.Instance.AddAnswerCallback(this, "OnGetUnreadMsgCount");
		COMMUNITY.AddMsgCount.Instance.AddAnswerCallback(this, "OnAddMsgCount");
		COMMUNITY.NAddFriend.Instance.AddAnswerCallback(this, "OnNAddFriend");
		COMMUNITY.GetFriendInviteCode.Instance.AddAnswerCallback(this, "OnGetFriendInviteCode");
		COMMUNITY.CoolTimeBonus.Instance.AddAnswerCallback(this,"OnCoolTimeBonus");

		COMMUNITY.GetLevelInfoList.Instance.AddAnswerCallback(this, "OnGetLevelInfoList");
		COMMUNITY.P2pMessageList.Instance.AddAnswerCallback(this, "OnP2pMessageList");
		COMMUNITY.P2pMessageDelete.Instance.AddAnswerCallback(this, "OnP2pMessageDelete");
		COMMUNITY.GetChannelInfoList.Instance.AddAnswerCallback(this, "OnGetChannelInfoList");

		COMMUNITY.GetAllBroadcasting.Instance.AddAnswerCallback(this, "OnGetAllBroadcasting");
		COMMUNITY.UpdateBroadcastingNtf.Instance.AddAnswerCallback(this, "OnUpdateBroadcastingNtf");
		COMMUNITY.UpdateChannelInfoListNtf.Instance.AddAnswerCallback(this, "OnUpdateChannelInfoListNtf");
		COMMUNITY.GameInviteUserNtf.Instance.AddAnswerCallback(this, "OnGameInviteUserNtf");
		
		// Connection events come from Sequence as delegates rather than names; each one is
		// forwarded to this class's own listeners under the same event name.
		Sequence ss = Sequence.Instance;
		ss.Callback.AddCallback("OnStartup", OnStartup);
		ss.Callback.AddCallback("OnCreateSession", OnCreateSession);
		ss.Callback.AddCallback("OnCheckAlive", OnCheckAlive);
		ss.Callback.AddCallback("OnServerShutdown", OnServerShutdown);
		ss.Callback.AddCallback("OnDisconnect", OnDisconnect);
		ss.Callback.AddCallback("OnCloseConnection", OnCloseConnection);
	}
	
	private void OnStartup(object message)
	{
        m_callback.RaiseCallback("OnStartup", message);
	}

    private void OnCheckAlive(object message)
	{
		m_callback.RaiseCallback("OnCheckAlive", message);
	}
	
	private void OnServerShutdown(object message)
	{
		m_callback.RaiseCallback("OnServerShutdown", message);
	}
	
	private void OnDisconnect(object message)
	{
		m_callback.RaiseCallback("OnDisconnect", message);
	}

    private void OnCloseConnection(object message)
	{
		// The flag is cleared before listeners are told, so any listener that calls a request
		// method during the event finds the session invalid and sends nothing.
		m_validSession = false;
        m_callback.RaiseCallback("OnCloseConnection", message);
	}

	private void OnCreateSession(object message)
	{
		// MaintenanceScheduler로 갔는지 확인
		if (Sequence.Instance.State == Sequence.ClientState.SessionFail)
			return;
		
		// The flag must be set before the requests below, because each of them except
		// GetFriendInviteCode returns early while ValidSession is false. If the state is
		// SessionFail, the method returns first and leaves the flag unchanged.
		m_validSession = true;
		GetServerTime();
		GetUnreadMsgCount();
		GetFriendInviteCode();
		GetLevelInfoList();
		GetP2pMessageList();
		GetChannelInfoList();

		// Profile image handling runs after the start-up requests have been sent and before
		// listeners get OnCreateSession.
		CheckProfileImage();

		m_callback.RaiseCallback("OnCreateSession", message);
	}

	public void CheckProfileImage()
	{
		// A pending upload wins over the default-image fallback. If both the image bytes and a
		// non-empty path exist, the avatar popup is closed, the bytes are sent as Base64 with
		// their raw byte count and a JPEG type, and both fields are cleared so the upload is not
		// repeated on the next session.
		if (ZalbeZa<MyInfo>.Instance.UploadedImage != null)
		{
			if (!string.IsNullOrEmpty(ZalbeZa<MyInfo>.Instance.UploadedImagePath))
			{
				if(PopupAvatar.IsActive)
				{
					PopupAvatar.Instance.OnClose();
				}

				SequenceContents.Instance.UploadImage(System.Convert.ToBase64String(ZalbeZa<MyInfo>.Instance.UploadedImage), ZalbeZa<MyInfo>.Instance.UploadedImagePath, ZalbeZa<MyInfo>.Instance.UploadedImage.Length, "image/jpeg");
				ZalbeZa<MyInfo>.Instance.UploadedImage = null;
				ZalbeZa<MyInfo>.Instance.UploadedImagePath = null;
				return;
			}
		}

		// Reached when there is no image, or when image bytes exist but the path is empty. In the
		// second case the bytes stay in MyInfo.
		UpdateProfileImage();
	}

	public void UpdateProfileImage()
	{
		// UserType "F" selects the Facebook picture URL for the user's FacebookID; every other
		// type gets the default avatar.
		bool isFacebookUser = (ZalbeZa<MyInfo>.Instance.UserType == "F");
		string profileImage = ZalbeZa<MyInfo>.Instance.ProfileImage;

		// profileImage가 없으면 관련 이미지로 설정
		if (string.IsNullOrEmpty(profileImage))
		{
			var profileImageTemp = isFacebookUser == false ? CommonTools.GetDefaultAvatar() : MembershipUtil.GetFacebookImageURL(ZalbeZa<MyInfo>.Instance.FacebookID);

			// Only an empty profile image is replaced, so an image the user already has is never
			// overwritten here. An empty candidate is skipped.
			if (string.IsNullOrEmpty(profileImageTemp) == false)
				ChangeImage(profileImageTemp);
		}
	}
	
	#endregion

	
	public void ChangeImage(string image)
	{
		if (ValidSession == false) return;

		// Requesting the image already stored is skipped, so no round trip happens when nothing
		// would change.
		if (image == ZalbeZa<MyInfo>.Instance.ProfileImage)
			return;

		ZalbeZa<COMMUNITY.ChangeImage>.Instance.Request(image);
	}

	private void OnChangeImage(object message)
	{
		App.Models.Marker4 answer = message as App.Models.Marker4;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnChangeImage] Invalid message");
			return;
		}
			
		// Each answer type carries its result code in a differently named field. Here it is Code;
		// other handlers read Order, Day, Index, Numerator and so on.
		App.Models.ResultCode ret = (App.Models.ResultCode)answer.Code;
		if (ret != App.Models.ResultCode.CMS_OK)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ChangeImage.Error"), 5.0f);
		}
		else
		{
			// MyInfo is updated only on success. The new value is read back from the ChangeImage
			// request singleton, not from the answer message.
			ZalbeZa<MyInfo>.Instance.ProfileImage = ZalbeZa<COMMUNITY.ChangeImage>.Instance.newProfileImage;
		}
		
		m_callback.RaiseCallback("OnChangeImage", message);
	}

	public void ChangeNickName(string name)
	{
		if (ValidSession == false) return;
		
		COMMUNITY.ChangeNickName.Instance.Request(name);
	}
	
	private void OnChangeNickName(object message)
	{
		App.Models.Caption answer = message as App.Models.Caption;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnChangeNickName] Invalid message");
			return;
		}
		
		// The result code is read from Order. Only CMS_OK copies the nickname held by the
		// ChangeNickName request singleton into MyInfo; a duplicate name gets its own popup.
		App.Models.ResultCode ret = (App.Models.ResultCode)answer.Order;
		if (ret == App.Models.ResultCode.CMS_OK)
		{
			ZalbeZa<MyInfo>.Instance.NickName = COMMUNITY.ChangeNickName.Instance.newNickName;
		}
		else if (ret == App.Models.ResultCode.CMS_ERR_NICKNAME_DUPLICATE)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ChangeNickname.Duplication"), 5.0f);
		}
		else
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.AddFriend.Error"), 5.0f);
		}
		// Listeners are raised on every outcome, so they must check the result code themselves.
		m_callback.RaiseCallback("OnChangeNickName", message);
	}
	
	
	
	// Friends
	
	// Get All Friends
	// Get Online Info
	// AddFriend
	// RemoveFriend
	
	public void GetAllFriends()
	{
		if ( ValidSession == false )
			return;
		
		COMMUNITY.GetAllFriends.Instance.Request();
	}

	private void OnGetAllFriends(object message)
	{
		App.Models.Group2 notify = message as App.Models.Group2;
		
		if (notify == null)
		{
			OnError("[SequenceCommunity.OnGetAllFriends] Invalid message");
			return;
		}
		
		// Friends
		Dictionary< int, TorbetiaFriendInfo > torbetiaFriends = new Dictionary< int, TorbetiaFriendInfo >();
		for (LinkedListNode<App.Models.Address> it = notify.Members.First; it != null; it = it.Next)
		{
			App.Models.Address player = it.Value;
			TorbetiaFriendInfo info = new TorbetiaFriendInfo();
			// A later entry with the same Code replaces an earlier one. Each friend starts with a
			// Frame whose Top is -1 until OnGetOnlineInfo passes frames to
			// UpdateTorbetiaFriendLocation.
			torbetiaFriends[player.Code] = info;
			info.Data = player;
			info.Location = new App.Models.Frame();
			info.Location.Top = -1;
		}
		
		// Replaces the whole friend map rather than merging into it; then asks where the friends are.
		ZalbeZa<FriendsInfo>.Instance.TorbetiaFriendsData = torbetiaFriends;
		// The online lookup uses the keys of the new map. An empty friend list still sends a
		// request, with an empty list, while the session is valid.
		GetOnlineInfo(torbetiaFriends);
		
		m_callback.RaiseCallback("OnGetAllFriends", message);
	}

	private void OnTimeoutAppFriendInfo()
	{
		PopupTools.ShowLoading(false);
	}

	public void GetOnlineInfo( LinkedList< int > usnList )
	{
		if ( ValidSession == false )
			return;
		
		COMMUNITY.GetOnlineInfo.Instance.Request( usnList );
	}
	
	public void GetOnlineInfo( Dictionary<int, TorbetiaFriendInfo> friends )
	{
		LinkedList<int> usnList = new LinkedList< int >();
		// Only the dictionary keys (friend user numbers) are sent; for example, friends keyed 7
		// and 12 produce the list 7, 12 in enumeration order.
		foreach( var info in friends )
		{
			usnList.AddLast( info.Key );
		}
		
		GetOnlineInfo( usnList );
	}
	
	private void OnGetOnlineInfo(object message)
	{
		App.Models.Folder notify = message as App.Models.Folder;

		if (notify == null)
		{
			OnError("[SequenceCommunity.OnGetOnlineInfo] Invalid message");
			return;
		}
		for (LinkedListNode<App.Models.Frame> it = notify.Items.First; it != null; it = it.Next)
		{
			// Each Frame in the reply is handed to FriendsInfo, which places it on the matching
			// friend record created by OnGetAllFriends or OnAddFriend.
			ZalbeZa<FriendsInfo>.Instance.UpdateTorbetiaFriendLocation(it.Value);
		}
		
		m_callback.RaiseCallback("OnGetOnlineInfo", message);
	}

	public void GetFBFriendInfo( List< FBAppFriend > list )
	{
		// Nothing is sent for a null or empty list, or while the session is invalid.
		if (ValidSession == false || null == list || list.Count == 0)
		{
			return;
		}
		
		LinkedList<App.Models.ContactRecord> infoList = new LinkedList< App.Models.ContactRecord >();
		foreach( FBAppFriend friend in list )
		{
			App.Models.ContactRecord info = new App.Models.ContactRecord();
			// Each friend is packed into a ContactRecord: Age is 0, the Facebook id goes into
			// Name, the display name into Phone and the image URL into Address.
			info.Age = 0;
			info.Name = friend.fbid;
			info.Phone = friend.name;
			info.Address = friend.imageurl;
			infoList.AddLast( info );
		}

		COMMUNITY.GetFBFriendInfo.Instance.Request( infoList );
	}
	
	private void OnGetFBFriendInfo(object message)
	{
		App.Models.Schedule answer = message as App.Models.Schedule;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnGetFBFriendInfo] Invalid message");
			return;
		}
			
		App.Models.ResultCode result = (App.Models.ResultCode)answer.Day;
		if (result != App.Models.ResultCode.CMS_OK)
		{
			OnWarning("[SequenceCommunity.OnGetFBFriendInfo] ERRCODE:" + result);
		}
		else
		{
			Dictionary< int, FacebookFriendInfo > playerList = new Dictionary< int, FacebookFriendInfo >();
			for (LinkedListNode< App.Models.ContactRecord > it = answer.Marks.First; it != null; it = it.Next)
			{
				App.Models.ContactRecord player = it.Value;
				FacebookFriendInfo info = new FacebookFriendInfo();
				// Replies are keyed by each record's Age, so two records with the same Age keep
				// only the later one before being passed to FBFriendPlayerInfo.
				playerList[player.Age] = info;
				info.Data = player;
			}
			
			ZalbeZa<FBFriendPlayerInfo>.Instance.AddFBFriendPlayerInfo( playerList );
		}
		
		m_callback.RaiseCallback("OnGetFBFriendInfo", message);
	}

	// Friends
	
	// Add Friend
	public void AddFriend(int usn)
	{
		if ( ValidSession == false )
			return;
		
		COMMUNITY.AddFriend.Instance.Request(usn);
	}
	
	public void OnAddFriend(object message)
	{
		App.Models.Wrapper answer = message as App.Models.Wrapper;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnAddFriend] Invalid message");
			return;
		}
			
		// The result code is read from Index. On CMS_OK the returned Segment becomes a new friend
		// whose location Top is -1 until online info arrives. Duplicate and limit errors each get
		// their own popup, and any other code gets a generic one.
		App.Models.ResultCode result = (App.Models.ResultCode)answer.Index;
		
		OnWarning("[SequenceCommunity.OnAddFriend] ERRCODE:" + result);
		if (result == App.Models.ResultCode.CMS_OK)
		{
			TorbetiaFriendInfo info = new TorbetiaFriendInfo();

			info.Data = answer.Segment;
			info.Location = new App.Models.Frame();
			info.Location.Top = -1;
			ZalbeZa<FriendsInfo>.Instance.AddTorbetiaFriend( info );
		}
		else if (result == App.Models.ResultCode.CMS_ERR_ADDFRIEND_DUPLICATE)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.AddFriend.Duplication"), 5.0f);
		}
		else if (result == App.Models.ResultCode.CMS_ERR_ADDFRIEND_LIMIT_COUNT)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.AddFriend.LimitCount"), 5.0f);
		}
		else
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.AddFriend.Error"), 5.0f);
		}
		m_callback.RaiseCallback("OnAddFriend", message);
	}

	// RemoveFriend
	public void RemoveFriend(int lFriendUSN)
	{
		if (ValidSession == false)
			return;
		
		COMMUNITY.RemoveFriend.Instance.Request(lFriendUSN);
	}
	
	public void OnRemoveFriend(object message)
	{
		App.Models.Scale2 answer = message as App.Models.Scale2;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnRemoveFriend] Invalid message");
			return;
		}
			
		App.Models.ResultCode result = (App.Models.ResultCode)answer.Numerator;
		if (result != App.Models.ResultCode.CMS_OK)
		{
			OnWarning("[SequenceCommunity.OnRemoveFriend] ERRCODE:" + result);
		}
		else
		{
			// On success the friend is removed using the Denominator field of the answer, not the
			// number passed to RemoveFriend.
			ZalbeZa<FriendsInfo>.Instance.RemoveTorbetiaFriend( answer.Denominator );
		}
		m_callback.RaiseCallback("OnRemoveFriend", message);
	}
	
	
	public void GetServerTime()
	{
		if (ValidSession == false) return;
		
		COMMUNITY.GetServerTime.Instance.Request();
	}
	
	public void OnGetServerTime(object message)
	{
		App.Models.Timestamp answer = message as App.Models.Timestamp;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnGetServerTime] Invalid message");
			return;
		}
		// The server's Ticks value is handed to ClientInfo as the reference time. No listener
		// event is raised for this reply.
		ZalbeZa<ClientInfo>.Instance.SetServerTime(answer.Ticks);
	}
	
	public void GetUnreadMsgCount()
	{
		if (ValidSession == false) return;
		
		COMMUNITY.GetUnreadMsgCount.Instance.Request();
	}
	
	public void OnGetUnreadMsgCount(object message)
	{
		App.Models.Bookmark answer = message as App.Models.Bookmark;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnGetUnreadMsgCount] Invalid message");
			return;
		}
		// The count is overwritten with the server's value. OnAddMsgCount later increments it
		// locally.
		ZalbeZa<ClientInfo>.Instance.UnreadMsgCount = answer.Index;
	}
	
	public void OnAddMsgCount(object message)
	{
		App.Models.Counter3 answer = message as App.Models.Counter3;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnAddMsgCount] Invalid message");
			return;
		}
		// FriendRequest needs no extra work, and SnsSend also refreshes the P2P message list.
		// Every type, including ones not listed, adds one to the unread count; for example, a
		// count of 3 becomes 4.
		App.Models.PresentType msgType = (App.Models.PresentType)answer.Total;
		switch (msgType)
		{
		case App.Models.PresentType.FriendRequest:
				break;
		
		case App.Models.PresentType.SnsSend:
				GetP2pMessageList();
				break;
		}
		ZalbeZa<ClientInfo>.Instance.UnreadMsgCount++;
		m_callback.RaiseCallback("OnAddMsgCount", message);
	}
	
	// AppPlayer가 보유한 FBFriend를 Server에 BackUp
	public void AddAllFBFriends( Dictionary< int, FacebookFriendInfo > data )
	{
		if( ValidSession == false )
			return;
		
		// The queue is cleared even when data is null, which also drops any batch still pending
		// from an earlier call; with null data no request is sent.
		m_friendRequestList.Clear();
		if( null != data )
		{
			foreach( var it in data )
			{
				m_friendRequestList.AddLast( it.Key );
			}
			
			NAddFriend();
		}
	}
	
	private void NAddFriend()
	{
		LinkedList< int > list = new LinkedList< int >();
		// Moves at most 20 numbers from the head of the queue. For example, 45 queued friends go
		// out as batches of 20, 20 and 5, each sent only after the previous answer returns CMS_OK.
		while( m_friendRequestList.Count > 0 && list.Count < 20 )
		{
			list.AddLast( m_friendRequestList.First.Value );
			m_friendRequestList.RemoveFirst();
		}
		
		if( list.Count > 0 )
		{
			// The loading indicator is shown only when a batch is actually sent; OnNAddFriend
			// hides it when the answer arrives.
			PopupTools.ShowLoading( true );
			COMMUNITY.NAddFriend.Instance.Request( list );
		}
	}
	
	private void OnNAddFriend(object message)
	{
		// The indicator is hidden before the type check, so it also disappears when the reply is
		// invalid.
		PopupTools.ShowLoading( false );
		App.Models.Batchlist answer = message as App.Models.Batchlist;
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnNAddFriend] Invalid message");
			return;
		}
			
		App.Models.ResultCode result = (App.Models.ResultCode)answer.Count;
		if (result != App.Models.ResultCode.CMS_OK)
		{
			OnWarning("[SequenceCommunity.OnNAddFriend] ERRCODE:" + result);
		}
		// The limit error drops all remaining batches. CMS_OK sends the next batch. Any other
		// error leaves the queue as it is, but no further batch is sent until AddAllFBFriends runs
		// again.
		if (result == App.Models.ResultCode.CMS_ERR_ADDFRIEND_LIMIT_COUNT)
		{
			m_friendRequestList.Clear();
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.AddFriend.LimitCount"), 5.0f);
		}
		else if (result == App.Models.ResultCode.CMS_OK)
		{
			NAddFriend();	// 다음 Batch 수행
		}
		// Friends in Segments are added whatever the result code was, each with location Top -1
		// until online info arrives.
		for (LinkedListNode< App.Models.Address > it = answer.Segments.First; it != null; it = it.Next)
		{
			App.Models.Address player = it.Value;
			TorbetiaFriendInfo info = new TorbetiaFriendInfo();
			info.Data = player;
			info.Location = new App.Models.Frame();
			info.Location.Top = -1;
			ZalbeZa<FriendsInfo>.Instance.AddTorbetiaFriend(info);
		}
		m_callback.RaiseCallback("OnNAddFriend", message );
	}

	public void GetFriendInviteCode()
	{
		// Unlike most request methods, this one sends even while the session is invalid.
		COMMUNITY.GetFriendInviteCode.Instance.Request();
	}

	private void OnGetFriendInviteCode(object answer)
	{
		App.Models.Profile3 response = answer as App.Models.Profile3;
		
		if (response == null)
		{
			OnError("[SequenceCommunity.OnGetFriendInviteCode] Invalid message");
			return;
		}
		App.Models.ResultCode ret = (App.Models.ResultCode)response.Id;
		// CMS_ERR_AUTHFRIENDINVITE_NO_SERVICE is handled like success: the invite info is still
		// stored, but openEvent is false. Any other non-OK code only warns and keeps the previous
		// info.
		if (ret != App.Models.ResultCode.CMS_OK && ret != App.Models.ResultCode.CMS_ERR_AUTHFRIENDINVITE_NO_SERVICE)
		{
			OnWarning("[SequenceCommunity.OnGetFriendInviteCode] ERRCODE:" + ret);
		}
		else
		{
			FriendInviteInfo info = new FriendInviteInfo();	
			info.openEvent = ret != App.Models.ResultCode.CMS_ERR_AUTHFRIENDINVITE_NO_SERVICE;
			info.inviteCode = response.Name;
			info.serviceDate = response.Label;
			info.inviteCount = response.Version;
			info.maxInvites = response.Flags;
            info.activeBonus = response.Created;
            info.childsBonus = response.Modified;
            info.parentBonus = response.Expires;
            info.userCounts = response.Codes;
            info.giveMoneys = response.Stamps;
            info.totalBonus = response.Revision;
			ZalbeZa<CommunityInfo>.Instance.FriendInviteInfoData = info;
		}
		// The event is raised after both branches, with the typed response rather than the raw
		// object.
		m_callback.RaiseCallback("OnGetFriendInviteCode", response);
	}
	
	public void RequestCoolTimeBonus()
	{
		COMMUNITY.CoolTimeBonus.Instance.Request();
	}
	
	private void OnCoolTimeBonus(object message)
	{
		App.Models.Point response = message as App.Models.Point;

		if (response == null)
		{
			OnError("[SequenceCommunity.OnCoolTimeBonus] Invalid message");
			return;
		}
		// X holds the result code and Y the new cool-time count. On failure the method returns, so
		// neither value nor the cool-time stamp changes.
		App.Models.ResultCode ret = (App.Models.ResultCode)response.X;
		if ( ret != App.Models.ResultCode.CMS_OK )
		{
			OnWarning("[SequenceCommunity.OnCoolTimeBonus] ErrorCode: " + ret);
			return;
		}
		ZalbeZa<MyInfo>.Instance.CoolTimeCount = response.Y;
		// The cool-time start is taken from the device's UTC clock, not from the server time
		// stored by OnGetServerTime.
		ZalbeZa<ClientInfo>.Instance.CoolTime = System.DateTime.UtcNow;
		// Warns when the bonus would push money over the limit. For example, 900 money plus a 200
		// bonus against a 1000 limit shows the popup, while 800 plus 200 does not.
		if(ZalbeZa<MyInfo>.Instance.PokerMoney + ZalbeZa<ContentsInfo>.Instance.CooltimeBonusMoney > ZalbeZa<ContentsInfo>.Instance.LimitMoney)
		{
			PopupMessage popupMessage = PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Lobby.ErrorMsg.MoneyExceed"),
			                                    CommonTools.MoneyFormat(ZalbeZa<ContentsInfo>.Instance.LimitMoney, MoneyType.Normal)), 5.0f);
		}
	}

	public void ChannelUserList()
	{
		if (ValidSession == false) return;
		
		int targetTournament = 1;  // 현재는 고정값 1 사용
		
		COMMUNITY.ChannelUserList.Instance.Request(targetTournament);
	}

	private void OnChannelUserList(object message)
	{
		App.Models.Archive2 answer = message as App.Models.Archive2;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnChannelUserList] Invalid message");
			return;
		}

		Dictionary< int , UserInfo > data = new Dictionary< int, UserInfo >();
		List<App.Models.Profile2> messageData = answer.Records.ToList();
		for (int i = 0; i < messageData.Count; ++i)
		{
            App.Models.Profile2 member = messageData[i];
			UserInfo info = new UserInfo();
			// Users are keyed by Level, so entries sharing a Level keep only the last one. Each
			// Profile2 is copied field by field into a new Parcel. No listener event is raised for
			// this reply.
			data[member.Level] = info;
			info.Data = new App.Models.Parcel();
			info.Data.Label = member.Detail;
			info.Data.Mass = member.Ticks;
			info.Data.Weight = member.Level;
			info.Data.Recipient = member.Owner;
			info.Data.Sender = member.Title;
		}
		ZalbeZa<CommunityInfo>.Instance.UserData = data;
	}
	
	public void GetLevelInfoList()
	{
		if (ValidSession == false) return;

		COMMUNITY.GetLevelInfoList.Instance.Request();
	}

	private void OnGetLevelInfoList(object message)
	{
		App.Models.ItemBag answer = message as App.Models.ItemBag;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnGetLevelInfoList] Invalid message");
			return;
		}
		Dictionary< int, int > data = new Dictionary< int, int> ();
		
		for (LinkedListNode<App.Models.Range7> it = answer.Items.First; it != null; it = it.Next)
		{
			App.Models.Range7 item = it.Value;
			// Add throws on a duplicate Start value, unlike the indexer used by the other handlers
			// here; each Start maps to its End.
			data.Add(item.Start, item.End);
		}

		ZalbeZa<CommunityInfo>.Instance.LevelInfoData = data;
	}
	
	public void GetP2pMessageList()
	{
		if (ValidSession == false) return;
		
		COMMUNITY.P2pMessageList.Instance.Request();
	}
	
	private void OnP2pMessageList(object message)
	{
		App.Models.Bundle3 answer = message as App.Models.Bundle3;
		
		if (answer == null)
		{
			// A reply of the wrong type is dropped silently here, without OnError, so the
			// connection stays open.
			return;
		}
		
		App.Models.ResultCode ErrCode = (App.Models.ResultCode)answer.Revision;
		if (ErrCode != App.Models.ResultCode.CMS_OK)
		{
			OnWarning("[SequenceCommunity.OnP2pMessageList] ERRCODE:" + ErrCode);
			return;
		}

		// Messages are ordered by Offset, newest-first by that value, then keyed by Size.
		// ToDictionary throws if two messages share a Size.
		ZalbeZa<CommunityInfo>.Instance.P2pMessageListData = answer.Assets.OrderByDescending( msg => msg.Offset ).ToDictionary(item => item.Size, item => item);
	}
	
	public void P2pMessageDelete(int usn)
	{
		if (ValidSession == false) return;
		
		COMMUNITY.P2pMessageDelete.Instance.Request(usn);
	}
	
	private void OnP2pMessageDelete(object message)
	{
		App.Models.Range5 answer = message as App.Models.Range5;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnP2pMessageDelete] Invalid message");
			return;
		}
		
		// Start carries the result code and End identifies the message that CommunityInfo removes
		// on success.
		if (answer.Start != (int)App.Models.ResultCode.CMS_OK)
		{
			OnWarning("[SequenceCommunity.OnP2pMessageDelete] ERRCODE:" + (App.Models.ResultCode)answer.Start);
			return;
		}

		ZalbeZa<CommunityInfo>.Instance.RemoveP2pMessageList( answer.End );
	}

	public void GetChannelInfoList()
	{
		if (ValidSession == false) return;
		
		COMMUNITY.GetChannelInfoList.Instance.Request();
	}
	
	private void OnGetChannelInfoList(object message)
	{
		App.Models.Workspace answer = message as App.Models.Workspace;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnGetChannelInfoList] Invalid message");
			return;
		}

		// The three lists from the reply replace the previous ones in ClientInfo as they are,
		// without merging.
		ZalbeZa<ClientInfo>.Instance.ChannelInfoList = answer.Nodes;
		ZalbeZa<ClientInfo>.Instance.SlotLobbyInfoList = answer.Inbound;
		ZalbeZa<ClientInfo>.Instance.SlotLobbyBannerInfoList = answer.Outbound;
	}

	public void GetAllBroadcasting()
	{
		if (ValidSession == false)
			return;

		COMMUNITY.GetAllBroadcasting.Instance.Request();
	}

	private void OnGetAllBroadcasting(object message)
	{
		App.Models.Inbox answer = message as App.Models.Inbox;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnGetAllBroadcasting] Invalid message");
			return;
		}

		// An empty notice list returns before storing or raising, so the earlier broadcast info
		// and listeners stay unchanged.
		if (answer.Notices.Count == 0)
			return;

		ZalbeZa<CommunityInfo>.Instance.AllBroadcastingInfo = answer.Notices;
		m_callback.RaiseCallback("OnGetAllBroadcasting", message);
	}

	private void OnUpdateBroadcastingNtf(object message)
	{
		App.Models.Outbox answer = message as App.Models.Outbox;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnUpdateBroadcastingNtf] Invalid message");
			return;
		}

		// As in OnGetAllBroadcasting, an empty update changes nothing and raises no event.
		if (answer.Notices.Count == 0)
			return;
		
		ZalbeZa<CommunityInfo>.Instance.UpdateBroadcastingInfo = answer.Notices;
		m_callback.RaiseCallback("OnUpdateBroadcastingNtf", message);
	}

	private void OnUpdateChannelInfoListNtf(object message)
	{
		App.Models.Stub2 answer = message as App.Models.Stub2;
		
		if (answer == null)
		{
			OnError("[SequenceCommunity.OnUpdateChannelInfoListNtf] Invalid message");
			return;
		}

		// The notification's own content is not used; it only triggers a fresh channel list
		// request, whose reply OnGetChannelInfoList stores.
		GetChannelInfoList();

		m_callback.RaiseCallback("OnUpdateChannelInfoListNtf", message);
	}
	
	/// <summary>
	/// A friend's invitation to his room: the room's invite alert in a game, else the lobby's.
	/// </summary>
	private void OnGameInviteUserNtf(object message)
	{
		App.Models.JobRecord invite = message as App.Models.JobRecord;
		// A running game's alert takes priority over the lobby's. If there is neither, or the
		// invite is of the wrong type or has no indexes, the notice is ignored without OnError.
		AlertGameInvite alert = GameModule.GameMain != null ? GameModule.GameMain.InviteAlert : (LobbyUI.IsActive ? LobbyUI.Instance.InviteAlert : null);
		if (invite == null || alert == null || invite.Indexes.Count == 0)
			return;

		App.Models.ContactInfo inviter = new App.Models.ContactInfo();
		// The first entry of Indexes becomes the inviter's Kind, and Revision is cast to the seat
		// type passed to the alert.
		inviter.Kind = invite.Indexes.First.Value;
		inviter.Email = invite.Title;
		inviter.Address = invite.Summary;
		alert.Initialize(inviter, invite.StartTicks, invite.Details, (App.Models.SeatType)invite.Revision);
	}
	
	#region External Callback
	
	/// <summary>
	/// The body is empty, so warnings have no effect; the caller's own return decides what happens
	/// next.
	/// </summary>
	private void OnWarning(string log)
	{
		// Warning이 나긴 하나 Listener들에게 던지지 않는다. 일부는 nullcheck하기 힘들기 때문
	}
	
	private void OnError(string log)
	{ 
		Sequence ss = Sequence.Instance;
		// Any reply of the wrong type reaching OnError closes the whole Sequence connection, not
		// just this feature.
		ss.CloseConnection();
	}
	
	#endregion External Callback
}
