/*
 * One ranking row: assigning UserInfo immediately refreshes the reward label and avatar. Clicking
 * the profile sends a tracking event when the stored rank is 1, 2 or 3, then opens a profile popup
 * for that user.
 */
using DrareVo.Common;
using UnityEngine;

public class MegaSpinUser : MonoBehaviour
{
	private MegaSpinRankingUserInfo userInfo;

	[SerializeField]
	private UILabel reward;

	[SerializeField]
	private UserAvatar userAvatar;

	[SerializeField]
	private GameObject viewObj;

	[SerializeField]
	private GameObject baseLayerTarget;

	private int userRank;

	public MegaSpinRankingUserInfo UserInfo
	{
		get
		{
			return this.userInfo;
		}
		set
		{
			// Refreshes the display right away so the row always matches its data.
			this.userInfo = value;
			this.SetUser();
		}
	}

	public void SetUser()
	{
		this.reward.text = CommonTools.MoneyFormat(this.userInfo.reward, MoneyCurrency.None, MoneyType.Normal, true, false);
		this.userAvatar.SetAvatar(this.userInfo.profileImg);
	}

	public void SetUserRank(int rank)
	{
		this.userRank = rank;
	}

	public void SetView(bool view)
	{
		CommonTools.SetActive(this.viewObj, view);
	}

	public void OnClickProfile()
	{
		// A row never given data ignores clicks.
		if (this.userInfo == null)
		{
			return;
		}
		if (this.userRank == 1)
		{
			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("유료 스핀 게임", "유료 스핀 랭킹 1등 유저 클릭");
		}
		else if (this.userRank == 2)
		{
			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("유료 스핀 게임", "유료 스핀 랭킹 2등 유저 클릭");
		}
		else if (this.userRank == 3)
		{
			ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("유료 스핀 게임", "유료 스핀 랭킹 3등 유저 클릭");
		}
		// The popup is placed at baseLayerTarget's local position moved 100 units toward negative
		// z, and is opened for the entry's usn.
		PopupProfile popupProfile = PopupTools.CreateProfilePopup(this.baseLayerTarget.transform.localPosition + new Vector3(0f, 0f, -100f), this.userInfo.usn);
	}
}
