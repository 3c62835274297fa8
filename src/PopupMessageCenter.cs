using UnityEngine;
using DrareVo.Common;
using DataPool;

/// <summary>
/// The message centre: one page per tab (gifts, friend requests, notes), each an existing list
/// popup kept as a child (PopupGift, PopupFriendRequest, PopupP2pMessage). The pages report what
/// the player reads; the centre keeps the unread badge of each tab and lowers the client's total
/// unread count with it.
/// </summary>
public class PopupMessageCenter : PopupBase<PopupMessageCenter>
{
	public enum Tab
	{
		Gift,
		Friends,
		Note
	}

	[SerializeField]
	PopupGift giftPage;

	[SerializeField]
	PopupFriendRequest friendsPage;

	[SerializeField]
	PopupP2pMessage notePage;

	[SerializeField]
	UILabel giftCountLabel;

	[SerializeField]
	UILabel friendsCountLabel;

	[SerializeField]
	UILabel noteCountLabel;

	Tab currentTab = Tab.Gift;

	int[] unreadCount = new int[3];

	public Tab CurrentTab
	{
		get { return currentTab; }
	}

	/// <summary>Opens the centre on that tab; the tab's page loads its list.</summary>
	public void Initialize(Tab tab)
	{
		for (int i = 0; i < unreadCount.Length; ++i)
			unreadCount[i] = 0;
		UpdateCountLabels();

		ShowTab(tab);
	}

	void ShowTab(Tab tab)
	{
		currentTab = tab;

		CommonTools.SetActive(giftPage, tab == Tab.Gift);
		CommonTools.SetActive(friendsPage, tab == Tab.Friends);
		CommonTools.SetActive(notePage, tab == Tab.Note);

		switch (tab)
		{
			case Tab.Gift:
				if (giftPage != null)
					giftPage.Initialize();
				break;
			case Tab.Friends:
				if (friendsPage != null)
					friendsPage.Initialize();
				break;
			case Tab.Note:
				if (notePage != null)
					notePage.SendMessage("OnClickNoteTab", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	void OnClickGiftTab()
	{
		ShowTab(Tab.Gift);
	}

	void OnClickFriendsTab()
	{
		ShowTab(Tab.Friends);
	}

	void OnClickNoteTab()
	{
		ShowTab(Tab.Note);
	}

	/// <summary>One message of that tab was read: its badge and the client's unread count drop by one.</summary>
	public void ReadMessage(Tab tab)
	{
		if (unreadCount[(int)tab] > 0)
			unreadCount[(int)tab]--;

		if (ZalbeZa<ClientInfo>.Instance.UnreadMsgCount > 0)
			ZalbeZa<ClientInfo>.Instance.UnreadMsgCount--;

		UpdateCountLabels();
	}

	/// <summary>Number of conversations with unread notes.</summary>
	public void SetUnreadNote(int count)
	{
		unreadCount[(int)Tab.Note] = count;
		UpdateCountLabels();
	}

	/// <summary>A new conversation got an unread note.</summary>
	public void AddNote()
	{
		unreadCount[(int)Tab.Note]++;
		UpdateCountLabels();
	}

	void UpdateCountLabels()
	{
		SetCountLabel(giftCountLabel, unreadCount[(int)Tab.Gift]);
		SetCountLabel(friendsCountLabel, unreadCount[(int)Tab.Friends]);
		SetCountLabel(noteCountLabel, unreadCount[(int)Tab.Note]);
	}

	void SetCountLabel(UILabel label, int count)
	{
		if (label == null)
			return;

		CommonTools.SetActive(label.gameObject, count > 0);
		label.text = CommonTools.GetValidNotificationCount(count);
	}
}
