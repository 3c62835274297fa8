using UnityEngine;
using App.Models;
using COMMUNITY;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;

/// <summary>
/// A player's profile, opened on a usn from avatars and lists (friends, rankings, messages,
/// broadcasts). It shows what the client knows of the player (a friend's nickname and chips),
/// asks the community server for the profile and game record, and lets the viewer add the player
/// as a friend (or remove a friend) or write a note. The buttons are hidden on the viewer's own
/// profile, whose avatar opens the avatar picker.
/// </summary>
public class PopupProfile : PopupBase<PopupProfile>
{
	[SerializeField]
	UserAvatar avatar;

	[SerializeField]
	UILabel nickName;

	[SerializeField]
	UILabel money;

	[SerializeField]
	UILabel level;

	[SerializeField]
	GameObject addFriendButton;

	[SerializeField]
	GameObject sendMessageButton;

	[SerializeField]
	GameObject removeFriendButton;

	int usn;

	protected override void OnEnable()
	{
		ZalbeZa<GetProfile>.Instance.AddAnswerCallback(this, "OnGetProfile");
		FriendsInfo.Instance.OnAddTorbetiaFriend += OnAddFriend;
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		if (ZalbeZa<GetProfile>.IsActive)
			ZalbeZa<GetProfile>.Instance.RemoveAnswerCallback(this, "OnGetProfile");
		if (FriendsInfo.IsActive)
			FriendsInfo.Instance.OnAddTorbetiaFriend -= OnAddFriend;
		base.OnDisable();
	}

	public void Initialize(int usn)
	{
		this.usn = usn;

		bool isMe = usn == ZalbeZa<MyInfo>.Instance.USN;
		TorbetiaFriendInfo friend = FriendsInfo.Instance.FindTorbetiaFriend(usn);

		if (isMe)
		{
			nickName.text = ZalbeZa<MyInfo>.Instance.NickName;
			money.text = CommonTools.MoneyFormat(ZalbeZa<MyInfo>.Instance.PokerMoney, MoneyType.Normal, true, false);
			avatar.SetAvatar(ZalbeZa<MyInfo>.Instance.ProfileImage);
		}
		else if (friend != null)
		{
			nickName.text = friend.Data.Name;
			money.text = CommonTools.MoneyFormat(friend.PokerMoney, MoneyType.Normal, true, false);
		}
		else
		{
			nickName.text = string.Empty;
			money.text = string.Empty;
		}

		CommonTools.SetActive(addFriendButton, !isMe && friend == null);
		CommonTools.SetActive(sendMessageButton, !isMe);
		CommonTools.SetActive(removeFriendButton, !isMe && friend != null);

		ShowLoading(true);
		ZalbeZa<GetProfile>.Instance.Request(usn);
	}

	/// <summary>The player's profile: nickname, chips, avatar and level.</summary>
	void OnGetProfile(object message)
	{
		ShowLoading(false);
		ProfileRecord answer = message as ProfileRecord;
		if (answer == null || answer.Code != usn)
			return;

		nickName.text = answer.Title;
		money.text = CommonTools.MoneyFormat(answer.Amount, MoneyType.Normal, true, false);
		avatar.SetAvatar(answer.Publisher);
		level.text = answer.Rank.ToString();
	}

	void OnAddFriend(TorbetiaFriendInfo friend)
	{
		if (friend.Data.Code != usn)
			return;

		CommonTools.SetActive(addFriendButton, false);
		CommonTools.SetActive(removeFriendButton, true);
		nickName.text = friend.Data.Name;
		money.text = CommonTools.MoneyFormat(friend.PokerMoney, MoneyType.Normal, true, false);
	}

	void OnClickAddFriend()
	{
		if (FriendsInfo.Instance.TorbetiaFriendsData.Count >= CommonDefine.MaxFriendsCount
			|| ZalbeZa<MyInfo>.Instance.FriendCount >= CommonDefine.MaxFriendsCount)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Friend.MaxFriendsCount"), 5f);
			return;
		}

		NmZalderenMonoSingleton<SequenceCommunity>.Instance.AddFriend(usn);
	}

	/// <summary>The player's own avatar opens the avatar picker.</summary>
	void OnClickAvatar()
	{
		if (usn == ZalbeZa<MyInfo>.Instance.USN)
			PopupTools.CreateAvatarPopup(PopupTools.GetNextLayer(transform.localPosition));
	}

	void OnClickRemoveFriend()
	{
		NmZalderenMonoSingleton<SequenceCommunity>.Instance.RemoveFriend(usn);
		OnClose();
	}

	void OnClickSendMessage()
	{
		ContactInfo contact = new ContactInfo();
		contact.Kind = usn;
		contact.Email = nickName.text;
		PopupTools.CreateSendMessagePopup(PopupTools.GetNextLayer(transform.localPosition), contact);
		OnClose();
	}
}
