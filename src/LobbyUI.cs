using DrareVo.Common;
using UnityEngine;

/// <summary>
/// The lobby screen that LobbyMain shows when no daily bonus comes first. While it is shown the
/// lobby music plays and the loading indicator is off.
/// </summary>
public class LobbyUI : MonoBehaviour
{
	static LobbyUI instance;

	[SerializeField]
	AudioClip lobbyBGM = null;

	[SerializeField]
	GameObject tutorGuide = null;

	[SerializeField]
	GameObject upgradeButton = null;

	[SerializeField]
	GameObject fbConnectEffect = null;

	[SerializeField]
	GameObject spinGameChipAni = null;

	[SerializeField]
	UILabel unreadMsgCount = null;

	[SerializeField]
	PopupLvMission lvMission = null;

	[SerializeField]
	AlertGameInvite inviteAlert = null;
	public AlertGameInvite InviteAlert { get { return inviteAlert; } }

	AudioSource bgmPlayer = null;

	public static LobbyUI Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(LobbyUI)) as LobbyUI;
				if (instance == null)
				{
					instance = new GameObject(typeof(LobbyUI).FullName).AddComponent<LobbyUI>();
				}
			}
			return instance;
		}
	}

	public static bool IsActive
	{
		get { return instance != null; }
	}

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Reset();
		DataPool.ClientInfo.Instance.onUnreadMsgCount += SetUnreadMsgCount;
		SetUnreadMsgCount(DataPool.ClientInfo.Instance.UnreadMsgCount);
	}

	void OnDisable()
	{
		StopBGM();
		if (DataPool.ClientInfo.IsActive)
		{
			DataPool.ClientInfo.Instance.onUnreadMsgCount -= SetUnreadMsgCount;
		}
	}

	/// <summary>The message centre button's badge: the unread gifts, requests and notes.</summary>
	void SetUnreadMsgCount(int count)
	{
		CommonTools.SetActive(unreadMsgCount.gameObject, count > 0);
		unreadMsgCount.text = CommonTools.GetValidNotificationCount(count);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>Back to the lobby home: loading off, music on.</summary>
	public void Reset()
	{
		Debug.Log("[LobbyUI] lobby");
		PopupTools.ShowLoading(false);
		PlayBGM();
		CommonTools.SetActive(upgradeButton, MembershipManager.Instance.CanShowUpgradeButton());
		// The upgrade's reward that arrived before the lobby was shown.
		if (MembershipMigrationInfo.HaveUpgradePopup)
			CheckLobbyContinuousPopup();
	}

	/// <summary>A lobby popup may open while the lobby screen is up and the daily bonus is not.</summary>
	public bool CanShowPopup()
	{
		return gameObject.activeInHierarchy && !Sequence.Instance.ShowDailyBonus;
	}

	/// <summary>Shows the upgrade reward popup that a finished account upgrade left waiting; then, one at a time (each
	/// offer's close asks again), the popups that the day's bonus left waiting ("false"; "true" once shown): the
	/// first-purchase offer (ShowNBUPopup; the special offer for shop class 2) and the event page (config eventpopup,
	/// while its time is open).</summary>
	public void CheckLobbyContinuousPopup()
	{
		if (MembershipMigrationInfo.HaveUpgradePopup && CanShowPopup())
		{
			MembershipMigrationInfo.HaveUpgradePopup = false;
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Upgrade.Reward"), 5f);
		}
		if (!CanShowPopup())
			return;
		if (TakeWaiting("ShowNBUPopup"))
		{
			ShopInfo shop = ContentsInfo.Instance.ShopInfoData;
			if (shop != null && shop.userClassInfo.userClass == "2")
				PopupTools.Show<PopupSpecialOffer>(PopupTools.Layer.NORMAL);
			else
				PopupTools.Show<PopupFirstPurchase>(PopupTools.Layer.NORMAL);
		}
		else if (SequenceContents.Instance.CheckOpenEventPopup() && TakeWaiting(ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("eventpopup.name")))
		{
			PopupTools.CreateWebPopup(PopupTools.Layer.NORMAL, ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("eventpopup.url"), Screen.width, Screen.height, link => PopupWebview.Instance.OnClickClose(null));
		}
	}

	/// <summary>True once for a popup that the user's key holds as waiting ("false"), which it marks shown.</summary>
	static bool TakeWaiting(string name)
	{
		string key = CommonTools.GetStringConcatUSN(name);
		if (PlayerPrefs.GetString(key) != "false")
			return false;
		PlayerPrefs.SetString(key, "true");
		return true;
	}

	/// <summary>The lobby's "Earn Free Chips" button.</summary>
	void OnClickEarnFreeChips()
	{
		PopupTools.CreateFreeChipPopup(PopupTools.Layer.NORMAL);
	}

	/// <summary>The lobby's level button: the level mission, shown once the server's free-chip state (its target) is in.</summary>
	void OnClickLevel()
	{
		SequenceContents.Instance.Callback.AddCallback("OnGetFreeChipInfo", OnFreeChipInfo);
		SequenceContents.Instance.GetFreeChipInfo();
	}

	void OnFreeChipInfo(object message)
	{
		SequenceContents.Instance.Callback.RemoveCallback("OnGetFreeChipInfo", OnFreeChipInfo);
		CommonTools.SetActive(lvMission, true);
	}

	/// <summary>The guest's upgrade button: the sign-up screen makes this account an e-mail account (usn and money kept).</summary>
	void OnClickUpgrade()
	{
		LoginStatus.migrateTorbetia = true;
		Sequence.Instance.State = Sequence.ClientState.MigrationTorbetia;
		CommonTools.LoadScene("Login");
	}

	/// <summary>The lobby's shop button (ShopButton only tracks the click).</summary>
	void OnClickShop()
	{
		PopupTools.CreateShopPopup(PopupTools.Layer.NORMAL);
	}

	/// <summary>The lobby's settings button.</summary>
	void OnClickSettings()
	{
		PopupTools.Show<PopupSettings>(PopupTools.Layer.NORMAL);
	}

	/// <summary>The lobby's message centre button (EventAction.OnClickMessageCenter).</summary>
	void OnClickMessageCenter()
	{
		PopupTools.CreateMessageCenterPopup(PopupTools.Layer.NORMAL, PopupMessageCenter.Tab.Gift);
	}

	/// <summary>The lobby's own avatar (EventAction.OnClickMyProfile).</summary>
	void OnClickMyProfile()
	{
		PopupTools.CreateProfilePopup(PopupTools.Layer.NORMAL, DataPool.MyInfo.Instance.USN);
	}

	/// <summary>Who's playing (EventAction.OnClickFBWhosPlaying): the players online now.</summary>
	void OnClickNowOn()
	{
		PopupTools.CreateNowOnPopup(PopupTools.Layer.NORMAL);
	}

	/// <summary>The invite friend button (EventAction.OnClickInviteFriendButton): the player's code, copied to share.</summary>
	void OnClickInviteFriend()
	{
		CommonTools.clipboard = CommunityInfo.Instance.InviteCode;
		PopupTools.CreateCopyInviteCodePopup(PopupTools.Layer.NORMAL);
	}

	/// <summary>Entering a friend's invitation code (EventAction.OnClickInviteFriendIcon).</summary>
	void OnClickEnterInvitationCode()
	{
		PopupTools.CreateEnterInvitationCodePopup(PopupTools.Layer.NORMAL);
	}

	public void PlayBGM()
	{
		if (bgmPlayer == null)
		{
			bgmPlayer = SoundSystem.Instance.PlayBGM(lobbyBGM, 0f, true, false, 1.0f);
		}
	}

	public void StopBGM()
	{
		if (bgmPlayer != null)
		{
			SoundSystem.Instance.StopBGM(bgmPlayer, false);
			bgmPlayer = null;
		}
	}

	public void SetTutorGuideActive(bool active)
	{
		CommonTools.SetActive(tutorGuide, active);
	}

	public void PlayFBConnectEffectCloseShop()
	{
		CommonTools.SetActive(fbConnectEffect, true);
	}

	public void SpinGameChipAniPlay()
	{
		CommonTools.SetActive(spinGameChipAni, true);
	}
}
