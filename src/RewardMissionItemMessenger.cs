/*
 * Mirrors ContentsInfo's invite-disable flag on a mask over a messenger invite button. On click,
 * it asks Messengers to invite a friend, passing this GameObject's name. When that call returns
 * true, it sends a request built from the player's own MyInfo fields and logs a tracking event.
 */
using UnityEngine;
using DrareVo.Common;
using COMMUNITY;
using DataPool;

public class RewardMissionItemMessenger :
	MonoBehaviour
{
	[SerializeField] GameObject maskDisable;

	void Awake()
	{
		ZalbeZa<ContentsInfo>.Instance.OnInviteDisable += OnInviteDisable;
	}

	void OnDestroy()
	{
		if (ZalbeZa<ContentsInfo>.IsActive)
			ZalbeZa<ContentsInfo>.Instance.OnInviteDisable -= OnInviteDisable;
	}

	void Start()
	{
		// Applies the current flag at Start, so the mask is right before any change event arrives.
		OnInviteDisable(ZalbeZa<ContentsInfo>.Instance.InviteDisable);
	}

	void OnInviteDisable(bool disable)
	{
		if (maskDisable)
			maskDisable.SetActive(disable);
	}

	void OnClick()
	{
		// The request and the tracking event happen only when InviteFriend returns true.
		if( ZalbeZa<Messengers>.Instance.InviteFriend( this.gameObject.name ) == true )
		{
			int		kind		 = 2;
			string	sendNickName = ZalbeZa<MyInfo>.Instance.NickName;
			string	sendPhoto	 = ZalbeZa<MyInfo>.Instance.ProfileImage;
			string	recvNickName = ZalbeZa<MyInfo>.Instance.NickName;
			string	recvPhoto	 = ZalbeZa<MyInfo>.Instance.ProfileImage;
			int		recvUSN		 = ZalbeZa<MyInfo>.Instance.USN;
			int		stType		 = 15;
			long	gameId		 = 0;

			ZalbeZa<RequestSomething>.Instance.Request(kind, sendNickName, sendPhoto, recvNickName, recvPhoto, recvUSN, stType, gameId);

			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("무료 칩 모으기 팝업", "메신저앱 버튼:" + this.gameObject.name);
		}
	}
}
