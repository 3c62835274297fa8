using System;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using COMMUNITY;
using DrareVo.Common;

/// <summary>
/// In-game invite: lists the player's friends, and the invite button sends the ticked ones an
/// invitation to this room for the given seat type (GameInviteUser). The caller's onInvite gets
/// the invited usns.
/// </summary>
public class PopupIngameInvite : PopupBaseItemList<PopupIngameInvite, PopupIngameInviteItem>
{
	[SerializeField]
	UIButton inviteButton;

	SeatType seatType;
	Action<List<int>> onInvite;

	protected override void Awake()
	{
		base.Awake();

		if (grid == null)
			grid = list.GetComponent<UIGrid>();
	}

	public void Initialize(SeatType seatType, Action<List<int>> onInvite)
	{
		this.seatType = seatType;
		this.onInvite = onInvite;

		// The first read asks for the friend list; its answer fills the list again.
		FriendsInfo.Instance.OnAssignTorbetiaFriends -= Fill;
		FriendsInfo.Instance.OnAssignTorbetiaFriends += Fill;
		Fill(FriendsInfo.Instance.TorbetiaFriendsData);
	}

	protected override void OnDestroy()
	{
		if (FriendsInfo.IsActive)
			FriendsInfo.Instance.OnAssignTorbetiaFriends -= Fill;
		base.OnDestroy();
	}

	void Fill(Dictionary<int, TorbetiaFriendInfo> friends)
	{
		Clear();
		foreach (KeyValuePair<int, TorbetiaFriendInfo> kv in friends)
		{
			PopupIngameInviteItem item = AddItem();
			if (item == null)
				continue;

			item.ItemKey = kv.Key;
			item.NickName = kv.Value.Data.Name;
		}

		infoText.gameObject.SetActive(itemList.Count == 0);
		CommonTools.SetButtonEnable(inviteButton, false);

		if (grid != null)
			grid.Reposition();
	}

	/// <summary>A row was ticked or unticked; the invite button needs at least one tick.</summary>
	void OnSelectItem(PopupIngameInviteItem item)
	{
		CommonTools.SetButtonEnable(inviteButton, GetSelected().Count > 0);
	}

	List<int> GetSelected()
	{
		List<int> selected = new List<int>();
		for (int i = 0; i < itemList.Count; ++i)
		{
			if (itemList[i].Check)
				selected.Add(itemList[i].ItemKey);
		}
		return selected;
	}

	void OnClickInvite()
	{
		List<int> selected = GetSelected();
		if (selected.Count == 0)
			return;

		ZalbeZa<GameInviteUser>.Instance.Request(ZalbeZa<GameDataMan>.Instance.GetRoomID(), new LinkedList<int>(selected), seatType);

		if (onInvite != null)
			onInvite(selected);

		OnClose();
	}
}
