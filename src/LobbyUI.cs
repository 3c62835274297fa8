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

	/// <summary>Shows the upgrade reward popup that a finished account upgrade left waiting.</summary>
	public void CheckLobbyContinuousPopup()
	{
		if (MembershipMigrationInfo.HaveUpgradePopup && CanShowPopup())
		{
			MembershipMigrationInfo.HaveUpgradePopup = false;
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Upgrade.Reward"), 5f);
		}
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
