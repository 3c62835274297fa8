/*
 * Holds a shuffled list of invitable friends and shows them in windows of up to fifty, with
 * progress counters kept in auxInfo. Reading Data or AuxInfo asks SequenceContents for a reload
 * when nothing is loaded or the stored server day has ended; responses return through the two
 * setters. Assigning Data shuffles the list, rebuilds the window from top_index and notifies
 * listeners. Pop moves the window forward, and removals drop entries from both the full list and
 * the window before topping the window back up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataPool;
using App.Models;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>
/// FB友達のPAL招待をする処理を管理する
/// </summary>
public class InvitableFBFriendsInfo : ZalbeZa<InvitableFBFriendsInfo>
{
	public List<string> InvitingList {set;get;}
	private List<InvitableFBFriend> oneUnit;
	private InvitableFBAuxInfo auxInfo;
	
    #region callback
    public Action<List<InvitableFBFriend>> OnAssignInvitableFBFriends;
    public Action<InvitableFBAuxInfo> OnAssignInvitableFBAuxInfo;
    public Action<List<string>> OnRemoveInvitableFBFriends;
    public Action<List<InvitableFBFriend>> OnAddInvitableFBFriends;
    #endregion

    [System.ComponentModel.DefaultValue(false)]
    public bool NowLoading { get; set; }

    int top_index = 0;
    DateTime lastUpdateLocalTime = DateTime.MinValue;
    
    List<InvitableFBFriend> invitableFBFriendData = new List<InvitableFBFriend>();
    int showUnit = 50;
    
    public bool HaveValidData()
    {
    	// 無いか古い
    	if (lastUpdateLocalTime == DateTime.MinValue)
    		return false;

    	// Assumes AuxInfo has been assigned whenever a load time is recorded. Server time of day
    	// plus time elapsed since localtime gives the current server time of day; localtime is
    	// compared with UtcNow, so it is read as UTC.
    	TimeSpan timespan = auxInfo.servertime.TimeOfDay;
    	TimeSpan passed = DateTime.UtcNow - auxInfo.localtime;
		timespan += passed;

		// Example: servertime 23:00 with 30 minutes elapsed gives 23:30, still valid; 90 minutes
		// gives one day and 30 minutes, so Days is 1, the stamp is reset and a reload follows.
		if (timespan.Hours > 24 || timespan.Days > 0)
	    {
    		lastUpdateLocalTime = DateTime.MinValue;
    		return false;
    	}
    	
    	return true;
    }

    /// <summary>
	/// FB友達情報。
	/// </summary>
	public List<InvitableFBFriend> Data
    {
		get
		{
			if (! HaveValidData())
				RequestData();
			
			return oneUnit;
		}
		set
		{
			// Stamping the time and clearing NowLoading here ends the request started by
			// RequestData.
			lastUpdateLocalTime = DateTime.UtcNow;
			NowLoading = false;
			invitableFBFriendData = value;
			// Shuffling before building the window shows friends in a new random order on each
			// load.
			ScrambleData();
			ClearAndMakeUnit();
			
			if(OnAssignInvitableFBFriends != null)
			    OnAssignInvitableFBFriends(oneUnit);
		}
    }
    
    public InvitableFBAuxInfo AuxInfo {
		get
		{
			if (! HaveValidData())
				RequestData();
            
			return auxInfo;
		}
		set
		{
			lastUpdateLocalTime = DateTime.UtcNow;
			NowLoading = false;
			auxInfo = value;
            
			if(OnAssignInvitableFBAuxInfo != null)
                OnAssignInvitableFBAuxInfo(auxInfo);
		}
    }
    
    public void RequestData()
    {
		// NowLoading stops repeated getter reads from sending more requests until a setter clears
		// it.
		if (! NowLoading){
		    NowLoading = true;
		    SequenceContents.Instance.GetInvitableFriends();
		}
    }
    
    void MakeUnit()
    {
		// Builds only when no window exists, which is why ClearAndMakeUnit nulls it first.
		// Example: 120 entries and top_index 100 give indexes 100 to 119 and then 0 to 29.
		if (oneUnit == null && invitableFBFriendData.Count != 0)
		{
			oneUnit = new List<InvitableFBFriend>();
			
			int maxUnit = Math.Min(showUnit, invitableFBFriendData.Count);
			for (int i = 0; i < maxUnit; i++)
				oneUnit.Add(invitableFBFriendData[(i + top_index) % invitableFBFriendData.Count]);
		}
    }

    public void Pop()
    {
    	// A list shorter than the window restarts at zero. Example with 120 entries: top_index
    	// goes 0, 50, 100, 30.
    	if (invitableFBFriendData.Count < showUnit || invitableFBFriendData.Count == 0)
    		top_index = 0;
    	else
    		top_index = (top_index + showUnit) % invitableFBFriendData.Count;

    	ClearAndMakeUnit();
	}
	
	public void RemoveInvitableFBFriends(List<string> delList)
    {
		if (delList == null || delList.Count == 0  || invitableFBFriendData.Count == 0)
			return;

		// Each id removes at most its first match from the full list and from the window.
		for (int i = 0; delList != null && i < delList.Count; i++)
		{
			string s = delList[i];
			
            for (int j = 0; j < invitableFBFriendData.Count; j++)
                if (s == invitableFBFriendData[j].hashed_fbid)
                {
                    invitableFBFriendData.RemoveAt(j);
                    break;
                }

            for (int j = 0; j < oneUnit.Count; j++)
                if (s == oneUnit[j].hashed_fbid)
                {
                    oneUnit.RemoveAt(j);
                    break;
                }
		}

		// Listeners get the requested list, including ids that matched nothing.
		if(OnRemoveInvitableFBFriends != null)
		    OnRemoveInvitableFBFriends(delList);

		RefillToMaxUnit();
    }

    /// <summary>上限数まで増やす。最大数がない場合は何もしない</summary>
    void RefillToMaxUnit()
    {
    	// With fewer than fifty entries the window already shows them all, so nothing is added.
    	if (invitableFBFriendData.Count == 0 || invitableFBFriendData.Count < showUnit)
    		return;
    		
    	List<InvitableFBFriend> addList = new List<InvitableFBFriend> ();
    	
    	// Example: a window of 48 after two removals adds the entries at positions top_index+48
    	// and top_index+49, modulo the list size.
    	for (int i = oneUnit.Count; i < showUnit; i++){
	    	addList.Add(invitableFBFriendData[(i + top_index) % invitableFBFriendData.Count]);
	        oneUnit.Add(invitableFBFriendData[(i + top_index) % invitableFBFriendData.Count]);
    	}

    	if (addList.Count > 0 && OnAddInvitableFBFriends != null)
    		OnAddInvitableFBFriends(addList);
    }

	void ClearAndMakeUnit()
	{
		if (oneUnit != null)
		{
			oneUnit.Clear();
			oneUnit = null;
		}

		MakeUnit();
	}
    
    void ScrambleData()
    {
    	if (invitableFBFriendData != null && invitableFBFriendData.Count > 0)
    	{
    		// Each position is swapped with a random position anywhere in the list.
    		System.Random rnd = new System.Random();
    		for (int i = 0; i < invitableFBFriendData.Count; i++)
    		{
				int randomIndex = rnd.Next(0, invitableFBFriendData.Count);
				if (randomIndex == i)
					continue;
				
				InvitableFBFriend tmp = invitableFBFriendData[i];
				invitableFBFriendData[i] = invitableFBFriendData[randomIndex];
				invitableFBFriendData[randomIndex] = tmp;
    		}
    	}
    }
    
    public void Clear()
    {
    	// auxInfo, top_index and NowLoading keep their values; only the load stamp, the list and
    	// the window are reset.
    	lastUpdateLocalTime = DateTime.MinValue;
    	
    	invitableFBFriendData.Clear();
    	
    	if (oneUnit != null)
    	{
	        oneUnit.Clear();
	        oneUnit = null;
		}
    }
}
