/*
 * Shows one incoming friend request in a popup list and handles its accept, reject and profile
 * actions. Setting FriendReqInfo fills the labels and avatar and shows all buttons again.
 * Accepting checks the friend limits, plays an animation, then asks the server to add the friend
 * by ItemKey. SuccessAddFriend then asks the event receiver to remove this item.
 */
using UnityEngine;
using System.Collections;
using App.Models;
using DataPool;

public class PopupFriendRequestItem : PopupItemBase
{
	const float	delLimitTime = 2.0f;

	Tag friendReqInfo;

	[SerializeField]
	UILabelEllipsis nickName;

	[SerializeField]
	UILabel money;

	[SerializeField]
	GameObject accept;

	[SerializeField]
	GameObject delete;

	[SerializeField]
	GameObject view; 

	[SerializeField]
	UserAvatar avatar;

	public Tag FriendReqInfo
	{
		get{ return friendReqInfo; }
		set{
			friendReqInfo = value;
			// ItemKey is set before the display refresh; the add-friend and profile calls read it,
			// not the Tag.
			ItemKey = friendReqInfo.Code;
			SetFriendReqInfo ();
		}
	}

	void SetFriendReqInfo()
	{
		nickName.text = friendReqInfo.Name;
		avatar.SetAvatar (friendReqInfo.Color);
		money.text = CommonTools.MoneyFormat (friendReqInfo.Weight, MoneyType.Normal, true, false);

		// 초기화
		view.SetActive (true);
		accept.SetActive(true);
		delete.SetActive (true);
	}

	public void OnClickAccept()
	{

		// Either count reaching the cap blocks acceptance, showing a message for 5 seconds.
		if (FriendsInfo.Instance.TorbetiaFriendsData.Count >= CommonDefine.MaxFriendsCount
			|| MyInfo.Instance.FriendCount >= CommonDefine.MaxFriendsCount)
		{
			PopupMessage maxFriends = PopupTools.CreateMessagePopup
				(SettingSystem.Instance.Localize("Popup.Friend.MaxFriendsCount"), 5.0f);
		}
		else
		{
			accept.GetComponent<Animation> ().Play ("fx.FrRequestCheck");
			Coroutine co = StartCoroutine ("CheckAcceptAni");
		}
	}

	IEnumerator CheckAcceptAni()
	{
		// Polls once per frame so the request goes out only after the check animation ends.
		while (accept.GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}

		// 5. 서버로 친구 등록을 요청(1)
		SequenceCommunity.Instance.AddFriend( ItemKey );
	}

	public void SuccessAddFriend()
	{
		// 6. 리스트에서 아이템을 제거(2)
		if (eventReceiver != null)
		eventReceiver.SendMessage ("DeleteRequestItem", this, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClickReject()
	{
		base.OnClickDelete();
	}

	void OnClickProfile()
	{
		PopupProfile popup = PopupTools.CreateProfilePopup
			(PopupTools.GetNextLayer(PopupMessageCenter.Instance.transform.localPosition), ItemKey);
	}
}
