/*
 * Holds client-side community state: invite-code details, a user table and a p2p message table
 * keyed by int, and two broadcasting lists. Each change raises an optional callback, so views can
 * redraw. The two tables share one flow: Add inserts a new key or hands an existing one to Update,
 * and Find returns null for a missing key. Clear always notifies.
 */
using System.Collections.Generic;
using DrareVo.Common;
using zalderen;
using System;
using App.Models;

// 초대코드 정보
public class FriendInviteInfo
{
	public string inviteCode;
	public string serviceDate;
	public int inviteCount;
	public long activeBonus;
	public long childsBonus;
	public long parentBonus;
	public int maxInvites;
	public long totalBonus;

	public bool openEvent = true;

	public List<int> userCounts = new List<int>();
	public List<long> giveMoneys = new List<long>();
}

/// <summary>
/// Data must be set before UBI is read. Each read builds a fresh ContactInfo from Data, filling
/// Kind, Email and Address from Weight, Sender and Recipient, and fixing Phone to "S".
/// </summary>
public class UserInfo
{
	public string reserved;

	public Parcel Data { get; set; }
	
	public ContactInfo UBI
	{
		get
		{
			return new ContactInfo()
			{
				Kind = Data.Weight,
				Email = Data.Sender,
				Address = Data.Recipient,
				Phone = "S"
			};
		}
	}
}

public class CommunityInfo : ZalbeZa<CommunityInfo>
{
	/* 초대코드 정보 저장 */
	private FriendInviteInfo friendInviteInfoData = new FriendInviteInfo();
	
	/// <summary>
	/// Invoked by the FriendInviteInfoData setter with the newly assigned object. InviteCount
	/// writes straight into the current object and raises no event.
	/// </summary>
	public System.Action<FriendInviteInfo> OnFriendInviteInfo;

	// 초대코드 정보
	public FriendInviteInfo FriendInviteInfoData
	{
		get
		{
			return friendInviteInfoData;
		}
		
		set
		{
			friendInviteInfoData = value;
			
			if (OnFriendInviteInfo != null)
			{
				OnFriendInviteInfo(friendInviteInfoData);
			}
		}
	}

	public int InviteCount
	{
		get { return friendInviteInfoData.inviteCount; }
		set { friendInviteInfoData.inviteCount = value; }
	}

	public string InviteCode
	{
		get { return friendInviteInfoData.inviteCode; }
	}

	public Dictionary<int, int> LevelInfoData { get; set; }

	private Dictionary<int, UserInfo> userData = new Dictionary<int, UserInfo>();
	public System.Action<Dictionary<int, UserInfo>> OnAssignUserInfo;
	public System.Action<UserInfo> OnAddUserInfo;
	public System.Action<UserInfo> OnUpdateUserInfo;
	public System.Action<int> OnRemoveUserInfo;
	public System.Action OnClearUserInfo;
	
	public Dictionary<int, UserInfo> UserData
	{
		get
		{
			return userData;
		}
		set
		{
			if (userData != value)
			{
				userData = value;
			}
			
			// The callback runs even when the same dictionary instance is assigned again. The p2p
			// and broadcasting setters behave the same way.
			if (OnAssignUserInfo != null)
			{
				OnAssignUserInfo(userData);
			}
		}
	}
	
	public void ClearUserInfo()
	{
		userData.Clear();
		
		if (OnClearUserInfo != null)
		{
			OnClearUserInfo();
		}
	}
	
	public void AddUserInfo(UserInfo info)
	{
		// The key is Data.Weight, so info.Data must be non-null. An existing key routes to
		// UpdateUserInfo, which raises OnUpdateUserInfo instead of OnAddUserInfo.
		if (userData.ContainsKey(info.Data.Weight))
		{
			UpdateUserInfo(info);
		}
		else
		{
			userData[info.Data.Weight] = info;
			
			if (OnAddUserInfo != null)
			{
				OnAddUserInfo(info);
			}
		}
	}
	
	public void RemoveUserInfo(int usn)
	{
		// Remove returns whether the key existed, so the event fires only on a real removal.
		if (userData.Remove(usn))
		{
			if (OnRemoveUserInfo != null)
			{
				OnRemoveUserInfo(usn);
			}
		}
	}
	
	public void UpdateUserInfo(UserInfo info)
	{
		// Unknown keys are ignored without an event, so this never inserts; new users must go
		// through AddUserInfo.
		if (userData.ContainsKey(info.Data.Weight))
		{
			userData[info.Data.Weight] = info;
			
			if (OnUpdateUserInfo != null)
			{
				OnUpdateUserInfo(info);
			}
		}
	}
	
	public UserInfo FindUserInfo(int usn)
	{
		UserInfo user;
		// TryGetValue leaves user null when usn is absent, so callers must null-check the result.
		userData.TryGetValue(usn, out user);
		return user;
	}

	/// <summary>
	/// Keyed by Asset.Size, which AddP2pMessageList and UpdateP2pMessageList use as the dictionary
	/// key.
	/// </summary>
	private Dictionary<int, Asset> p2pMessageListData = new Dictionary<int, Asset>();		// p2p메시지 정보 리스트
	public System.Action<Dictionary<int, Asset>> OnAssignP2pMessageList;
	public System.Action<Asset> OnAddP2pMessageList;
	public System.Action<Asset> OnUpdateP2pMessageList;
	public System.Action<int> OnRemoveP2pMessageList;
	public System.Action OnClearP2pMessageList;


	/// <summary>
	/// Both lists stay null until their setters run.
	/// </summary>
	LinkedList<Layout3> allBroadcastingInfo;
	LinkedList<Layout3> updateBroadcastingInfo;
	/// <summary>
	/// Both broadcasting setters use this callback, so a listener gets the full list and the update
	/// list through the same call and cannot tell them apart from the call alone.
	/// </summary>
	public System.Action<LinkedList<Layout3>> OnBroadcastingInfo;

	// p2p메시지 정보 리스트
	public Dictionary<int, Asset> P2pMessageListData
	{
		get
		{
			return p2pMessageListData;
		}
		set
		{
			if (p2pMessageListData != value)
			{
				p2pMessageListData = value;
			}

			if (OnAssignP2pMessageList != null)
			{
				OnAssignP2pMessageList(p2pMessageListData);
			}
		}
	}

	// 외부 접속자 정보 리스트 (갱신)
	public LinkedList<Layout3> AllBroadcastingInfo
	{
		get { return allBroadcastingInfo; }
		set 
		{ 
			if (allBroadcastingInfo != value)
			{
				allBroadcastingInfo = value;
			}

			if (OnBroadcastingInfo != null)
			{
				OnBroadcastingInfo(allBroadcastingInfo);
			}
		}
	}

	public LinkedList<Layout3> UpdateBroadcastingInfo
	{
		get { return updateBroadcastingInfo; }
		set 
		{ 
			if (updateBroadcastingInfo != value)
			{
				updateBroadcastingInfo = value;
			}
			
			if (OnBroadcastingInfo != null)
			{
				OnBroadcastingInfo(updateBroadcastingInfo);
			}
		}
	}

	public void ClearP2pMessageList()
	{
		p2pMessageListData.Clear();

		if (OnClearP2pMessageList != null)
		{
			OnClearP2pMessageList();
		}
	}
	
	public void AddP2pMessageList(Asset info)
	{
		// Same flow as AddUserInfo but keyed by Size: an existing key goes through
		// UpdateP2pMessageList and raises its event instead of OnAddP2pMessageList.
		if (p2pMessageListData.ContainsKey(info.Size))
		{
			UpdateP2pMessageList(info);
		}
		else
		{
			p2pMessageListData[info.Size] = info;
			
			if (OnAddP2pMessageList != null)
			{
				OnAddP2pMessageList(info);
			}
		}
	}
	
	public void RemoveP2pMessageList(int usn)
	{
		if (p2pMessageListData.Remove(usn))
		{
			if (OnRemoveP2pMessageList != null)
			{
				OnRemoveP2pMessageList(usn);
			}
		}
	}
	
	public void UpdateP2pMessageList(Asset info)
	{
		if (p2pMessageListData.ContainsKey(info.Size))
		{
			p2pMessageListData[info.Size] = info;
			
			if (OnUpdateP2pMessageList != null)
			{
				OnUpdateP2pMessageList(info);
			}
		}
	}
	
	public Asset FindP2pMessageList(int usn)
	{
		Asset message;
		p2pMessageListData.TryGetValue(usn, out message);
		return message;
	}
}
