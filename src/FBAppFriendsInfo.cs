using System;
using System.Collections.Generic;
using DrareVo.Common;

/// <summary>A Facebook friend who plays the app.</summary>
public class FBAppFriend
{
	public string fbid;
	public string imageurl;
	public string name;
}

/// <summary>
/// The Facebook friends who play the app, as the contents server's graph call returned them.
/// </summary>
public class FBAppFriendsInfo : ZalbeZa<FBAppFriendsInfo>
{
	public Action<List<FBAppFriend>> OnAssignFBAppFriends;

	private List<FBAppFriend> fbAppFriendsData;

	public List<FBAppFriend> Data
	{
		get
		{
			return fbAppFriendsData;
		}
		set
		{
			fbAppFriendsData = value;

			if (OnAssignFBAppFriends != null)
				OnAssignFBAppFriends(fbAppFriendsData);
		}
	}

	public void ClearFBAppFriends()
	{
		fbAppFriendsData = null;
	}
}
