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
	GameObject fbConnectEffect = null;

	[SerializeField]
	GameObject spinGameChipAni = null;

	[SerializeField]
	PopupLvMission lvMission = null;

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
	}

	void OnDisable()
	{
		StopBGM();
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
				ShowPopup<PopupSpecialOffer>();
			else
				ShowPopup<PopupFirstPurchase>();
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

	static void ShowPopup<T>() where T : DrareVo.Network.NmZalderenMono
	{
		if (!PopupBase<T>.IsActive)
			CommonTools.LoadResourceClone("Popups/" + typeof(T).Name, null);
		PopupBase<T>.Show();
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

	/// <summary>The lobby's notice button: the notices and events, newest first.</summary>
	void OnClickNotice()
	{
		ShowPopup<PopupNotice>();
		PopupNotice.Instance.Initialize();
	}

	/// <summary>The lobby's shop button (ShopButton only tracks the click).</summary>
	void OnClickShop()
	{
		PopupTools.CreateShopPopup(PopupTools.Layer.NORMAL);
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
