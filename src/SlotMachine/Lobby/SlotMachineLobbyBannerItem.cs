/*
 * Displays one lobby banner and handles clicks on it. Assigning ItemInfo builds the lookup key
 * from SSN and Category, picks an atlas sprite or a downloaded image, and sets the hot and new
 * badges. The lobby later sets MinLevel, and a click starts the machine only when the player's
 * level meets it; otherwise a lock animation plays.
 */
using UnityEngine;
using System.Collections;

namespace SlotMachine.Lobby
{

[ExecuteInEditMode]
public class SlotMachineLobbyBannerItem : PopupItemBase<App.Models.Size2D>
{
	[SerializeField] private UIMultiAtlasSprite bannerSprite;
	[SerializeField] private DownloadTextureEx bannerDownloadTexture;

	[SerializeField] private string bannerSpritePrefix = "banner_";

	[SerializeField] private GameObject statusHot;
	[SerializeField] private GameObject statusNew;
	[SerializeField] private UILabel lockLabel;
	[SerializeField] private Animation lockAni;
	[SerializeField] private AnimationClip lockAniClip;
	[SerializeField] private AnimationClip unlockAniClip;

	private App.Models.Transfer itemInfo;
	public App.Models.Transfer ItemInfo
	{
		get { return itemInfo; }
		set {
			itemInfo = value;
			SetItem();
		}
	}

	public uint SSN			{ get { return itemInfo.Sent; } }			// 슬롯머신 SSN
	public uint Category	{ get { return itemInfo.Received; } }			// 슬롯머신 카테고리
	/// <summary>
	/// The status flags are true only when the field equals "Y", ignoring case.
	/// </summary>
	public bool IsOpen		{ get { return (itemInfo.Source.ToUpper() == "Y"); } }	// 슬롯머신 상태
	public bool IsHot		{ get { return (itemInfo.Destination.ToUpper() == "Y"); } }	// 슬롯머신 상태
	public bool IsNew		{ get { return (itemInfo.Checksum.ToUpper() == "Y"); } }	// 슬롯머신 상태
	public bool IsRecommend	{ get { return (itemInfo.Protocol.ToUpper() == "Y"); } }	// 슬롯머신 상태

	private int minLevel = 1;
	public int MinLevel
	{
		get { return minLevel; }
		set
		{
			minLevel = value;

			// A level at or above the requirement hides the lock. A higher requirement does not
			// show it here; ShowLockAni does that when the banner is clicked.
			if (DataPool.MyInfo.Instance.Level >= value)
				CommonTools.SetActive(lockAni, false);

			if (lockLabel != null)
				lockLabel.text = value.ToString();
		}
	}

	protected override void SetItem()
	{
		if (itemInfo == null)
			return;

		ItemKey = new App.Models.Size2D();
		ItemKey.Width = SSN;
		ItemKey.Height = Category;

		//	Banner Sprite
		string spriteOfGalvelioGameSsn = ((zalderen.GALVELIOGameSSN)SSN).ToString();
		// The sprite name is the prefix, then the last three characters of the enum name, then
		// Category - 1 as two digits. Category 1 gives "00", and Category 3 gives "02".
		spriteOfGalvelioGameSsn = spriteOfGalvelioGameSsn.Substring(spriteOfGalvelioGameSsn.Length - 3);
		spriteOfGalvelioGameSsn += string.Format("{0:D2}", Category - 1);	// 배너 카테고리 인덱스(붙여서 1.2.3 되는 형태를 01.02.03 으로 만들기 위한 처리)

		bannerSprite.spriteName = bannerSpritePrefix + spriteOfGalvelioGameSsn;
		// If the atlas has no sprite by that name, the banner switches to a downloaded PNG with
		// the same name.
		bool hasSprite = bannerSprite.isValid;

		CommonTools.SetActive(bannerSprite, hasSprite);
		CommonTools.SetActive(bannerDownloadTexture, !hasSprite);
		if (!hasSprite)
			bannerDownloadTexture.LoadImage(CommonTools.GetDownloadImageName(bannerSprite.spriteName, "png"));

		CommonTools.SetActive(statusNew, IsNew);
		CommonTools.SetActive(statusHot, IsHot);
		CommonTools.SetActive(lockAni, false);
	}

	void OnEnable()
	{
		if (!lockAni.gameObject.activeSelf)	return;

		float delay = CommonTools.PlayAnimation(lockAni, unlockAniClip.name);
	}

	public void OnDisable()
	{
		StopCoroutine(ShowLockAni());
		CommonTools.SetActive(lockAni, false);
	}

	IEnumerator ShowLockAni()
	{
		float delay = 0.0f;
		// The lock clip is started only if it is not already playing. The lock is hidden after the
		// returned delay, or on the next frame if the delay is 0.
		if (!lockAni.IsPlaying(lockAniClip.name))
		{
			delay = CommonTools.PlayAnimation(lockAni, lockAniClip.name);
		}

		yield return new WaitForSeconds(delay);

		CommonTools.SetActive(lockAni, false);
	}

	public void OnClick()
	{
		if (DataPool.MyInfo.Instance.Level >= MinLevel)
		{
			// 슬롯머신 구동 부분 (SlotMachine Lobby 쪽으로 Callback)
			if (PopupBase<SlotMachineLobby>.IsActive)
				PopupBase<SlotMachineLobby>.Instance.OnClickMachine(SSN, Category);
		}
		else
		{
			StartCoroutine(ShowLockAni());
		}

		// The tracking event is sent on every click, whether or not the banner is locked.
		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("슬롯 로비", "신규 콘텐츠 배너 영역" + itemInfo.Attempts.ToString());
	}
}

}
