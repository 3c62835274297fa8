using System;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>
/// The Facebook friends who play the app, keyed by their user id on the server. RequestData gets
/// the app friends from Facebook (through the contents server) first, then asks the community
/// server for their players.
/// </summary>
public class FBFriendPlayerInfo : ZalbeZa<FBFriendPlayerInfo>
{
	public Action<Dictionary<int, FacebookFriendInfo>> OnAssignFBFriendPlayerInfo;

	private Dictionary<int, FacebookFriendInfo> fbFriendPlayerData;

	public Dictionary<int, FacebookFriendInfo> Data
	{
		get { return fbFriendPlayerData; }
	}

	public bool HaveValidData()
	{
		return fbFriendPlayerData != null;
	}

	public void RequestData()
	{
		List<FBAppFriend> appFriends = FBAppFriendsInfo.Instance.Data;
		if (appFriends != null)
		{
			NmZalderenMonoSingleton<SequenceCommunity>.Instance.GetFBFriendInfo(appFriends);
		}
		else
		{
			FBAppFriendsInfo.Instance.OnAssignFBAppFriends -= OnAssignFBAppFriends;
			FBAppFriendsInfo.Instance.OnAssignFBAppFriends += OnAssignFBAppFriends;
			NmZalderenMonoSingleton<SequenceContents>.Instance.GetFacebookAppFriends();
		}
	}

	void OnAssignFBAppFriends(List<FBAppFriend> appFriends)
	{
		FBAppFriendsInfo.Instance.OnAssignFBAppFriends -= OnAssignFBAppFriends;
		NmZalderenMonoSingleton<SequenceCommunity>.Instance.GetFBFriendInfo(appFriends);
	}

	public void AddFBFriendPlayerInfo(Dictionary<int, FacebookFriendInfo> players)
	{
		if (fbFriendPlayerData == null)
			fbFriendPlayerData = new Dictionary<int, FacebookFriendInfo>();

		foreach (var it in players)
			fbFriendPlayerData[it.Key] = it.Value;

		if (OnAssignFBFriendPlayerInfo != null)
			OnAssignFBFriendPlayerInfo(fbFriendPlayerData);
	}

	public void ClearFBFriendPlayerInfo()
	{
		fbFriendPlayerData = null;
	}
}
