using System;
using System.Collections.Generic;
using UnityEngine;
using App.Models;

/// <summary>
/// Makes the popups, keeps the list of open ones for the back button, and shows the loading
/// indicator. A popup is a new object named after its class (PopupMessage, PopupConfirm, ...),
/// placed at a layer position under the persistent UI root; it is destroyed when it closes.
/// </summary>
public static class PopupTools
{
	/// <summary>Popup positions; a smaller z is nearer to the camera.</summary>
	public static class Layer
	{
		public static readonly Vector3 NORMAL = new Vector3(0f, 0f, -100f);
		public static readonly Vector3 INGAME = new Vector3(0f, 0f, -200f);
		public static readonly Vector3 TOP = new Vector3(0f, 0f, -300f);
		public static readonly Vector3 TOPMOST = new Vector3(0f, 0f, -400f);
	}

	/// <summary>
	/// The loading indicator (the object PopupLoading, active while shown). With a timeout above 0 and a callback,
	/// the callback runs when the indicator is still shown after that many seconds.
	/// </summary>
	public class LoadingIndicator : MonoBehaviour
	{
		public bool Showing { get; private set; }
		Action onTimeout;

		public void Show(bool show, float timeout, Action onTimeout)
		{
			Showing = show;
			gameObject.SetActive(show);
			this.onTimeout = onTimeout;
			CancelInvoke("TimeOut");
			if (show && timeout > 0f && onTimeout != null)
			{
				Invoke("TimeOut", timeout);
			}
		}

		void TimeOut()
		{
			Show(false, 0f, null);
			if (onTimeout != null)
			{
				onTimeout();
			}
		}
	}

	static List<GameObject> popups = new List<GameObject>();
	static LoadingIndicator loading;

	public static Vector3 GetNextLayer(Vector3 position)
	{
		return position + new Vector3(0f, 0f, -10f);
	}

	/// <summary>The layer in front of position, but not in front of limit.</summary>
	public static Vector3 GetNextLayer(Vector3 position, Vector3 limit)
	{
		Vector3 next = GetNextLayer(position);
		return next.z < limit.z ? limit : next;
	}

	public static void Register(GameObject popup)
	{
		popups.Remove(popup);
		popups.Add(popup);
	}

	public static bool Unregister(GameObject popup)
	{
		return popups.Remove(popup);
	}

	/// <summary>The back button closes the popup opened last; false when none is open.</summary>
	public static bool OnBackButton()
	{
		popups.RemoveAll(popup => popup == null);
		if (popups.Count == 0)
		{
			return false;
		}
		popups[popups.Count - 1].SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public static void ShowLoading(bool show = true, float timeout = 0f, Action onTimeout = null)
	{
		if (loading == null)
		{
			GameObject obj = new GameObject("PopupLoading");
			UnityEngine.Object.DontDestroyOnLoad(obj);
			loading = obj.AddComponent<LoadingIndicator>();
		}
		loading.Show(show, timeout, onTimeout);
	}

	static T Create<T>(Vector3 position) where T : Component
	{
		GameObject obj = new GameObject(typeof(T).Name);
		// On the persistent UI root, so that a scene load does not take the popup away.
		obj.transform.SetParent(SettingSystem.Instance.transform, false);
		obj.transform.localPosition = position;
		return obj.AddComponent<T>();
	}

	/// <summary>A popup of that class with the same text already shown is given back, not stacked again.</summary>
	static T CreateMessage<T>(Vector3 position, string message, float time, string buttonText, Action onClose) where T : PopupMessage
	{
		foreach (T shown in UnityEngine.Object.FindObjectsOfType<T>())
		{
			if (shown.GetType() == typeof(T) && shown.Message == message)
			{
				return shown;
			}
		}
		T popup = Create<T>(position);
		popup.cachedPopup = false;
		popup.SetMessage(message, time, buttonText, onClose);
		return popup;
	}

	public static PopupMessage CreateMessagePopup(string message, float time = 0f, Action onClose = null)
	{
		return CreateMessage<PopupMessage>(Layer.TOP, message, time, string.Empty, onClose);
	}

	public static PopupMessage CreateMessagePopup(string message, float time, string buttonText, Action onClose)
	{
		return CreateMessage<PopupMessage>(Layer.TOP, message, time, buttonText, onClose);
	}

	/// <summary>One popup per lost link: the one already shown is given back.</summary>
	public static PopupDisconnected CreateDisconnectedPopup(Vector3 position)
	{
		PopupDisconnected shown = UnityEngine.Object.FindObjectOfType<PopupDisconnected>();
		if (shown != null)
		{
			return shown;
		}
		PopupDisconnected popup = Create<PopupDisconnected>(position);
		popup.cachedPopup = false;
		popup.Show();
		return popup;
	}

	public static void CreateServerErrorPopup()
	{
		CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ServerError"), 5f);
	}

	public static PopupFBFanPageReward CreateFBFanPageRewardGet()
	{
		return CreateMessage<PopupFBFanPageReward>(Layer.TOP, SettingSystem.Instance.Localize("Popup.FBFanPageReward.Get"), 0f, string.Empty, null);
	}

	public static PopupFBFanPageReward CreateFBFanPageRewardDupe()
	{
		return CreateMessage<PopupFBFanPageReward>(Layer.TOP, SettingSystem.Instance.Localize("Popup.FBFanPageReward.Dupe"), 0f, string.Empty, null);
	}

	public static PopupFBFanPageReward CreateFBFanPageRewardExpire()
	{
		return CreateMessage<PopupFBFanPageReward>(Layer.TOP, SettingSystem.Instance.Localize("Popup.FBFanPageReward.Expire"), 0f, string.Empty, null);
	}

	public static PopupConfirm CreateConfirmPopup(Vector3 position, string message, Action<bool> onResult)
	{
		return CreateConfirmPopup(position, message, SettingSystem.Instance.Localize("Popup.OK"), SettingSystem.Instance.Localize("Popup.Cancel"), onResult);
	}

	public static PopupConfirm CreateConfirmPopup(Vector3 position, string message, string okText, string cancelText, Action<bool> onResult)
	{
		PopupConfirm popup = Create<PopupConfirm>(position);
		popup.SetMessage(message, okText, cancelText, onResult);
		return popup;
	}

	/// <summary>Asks to leave the game; yes quits the application.</summary>
	public static PopupConfirm CreateExitGamePopup(Vector3 position)
	{
		return CreateConfirmPopup(position, SettingSystem.Instance.Localize("Popup.ExitGame"), (exit) =>
		{
			if (exit)
			{
				Application.Quit();
			}
		});
	}

	public static PopupAlreadySignedUp CreateAlreadySignedUpPopup(Vector3 position, Action<bool> onResult)
	{
		PopupAlreadySignedUp popup = Create<PopupAlreadySignedUp>(position);
		popup.SetMessage(SettingSystem.Instance.Localize("Popup.AlreadySignedUp"), SettingSystem.Instance.Localize("Popup.Login"), SettingSystem.Instance.Localize("Popup.Cancel"), onResult);
		return popup;
	}

	/// <summary>Makes the popup whose class has that name (from its prefab "Popups/<name>" where there is one); the
	/// caller places and shows it.</summary>
	public static Component CreatePopup(string name)
	{
		GameObject obj = CommonTools.LoadResourceClone("Popups/" + name, null) ?? new GameObject(name);
		return obj.GetComponent(Type.GetType(name)) ?? obj.AddComponent(Type.GetType(name));
	}

	/// <summary>Downloads the scene's asset bundle, then calls onDownloadComplete with data.</summary>
	public static PopupAssetBundleDownloader CreateAssetBundleDownloaderPopup(Vector3 position, string sceneName, int sceneVersion, object data, Action<object> onDownloadComplete)
	{
		PopupAssetBundleDownloader popup = PopupBase<PopupAssetBundleDownloader>.Instance;
		popup.transform.localPosition = position;
		popup.Download(sceneName, sceneVersion, data, onDownloadComplete);
		return popup;
	}

	/// <summary>Opens the web page in the (kept) web view popup.</summary>
	public static PopupWebview CreateWebPopup(Vector3 position, string url, int width, int height, Action<string> onClickLink)
	{
		PopupWebview popup = Kept<PopupWebview>();
		popup.transform.localPosition = position;
		popup.Visible(true);
		popup.Initialize(url, 0, 0, width, height, onClickLink);
		return popup;
	}

	/// <summary>The kept popup of that class; the first one is made from its prefab ("Popups/<class>") where there is one.</summary>
	static T Kept<T>() where T : DrareVo.Network.NmZalderenMono
	{
		if (!PopupBase<T>.IsActive) CommonTools.LoadResourceClone("Popups/" + typeof(T).Name, null);
		return PopupBase<T>.Instance;
	}

	/// <summary>The kept popup of that class, placed at position and shown.</summary>
	public static T Show<T>(Vector3 position) where T : DrareVo.Network.NmZalderenMono
	{
		T popup = Kept<T>();
		popup.transform.localPosition = position;
		(popup as PopupBase<T>).Visible(true);
		return popup;
	}

	public static PopupProfile CreateProfilePopup(Vector3 position, int usn)
	{
		PopupProfile popup = Show<PopupProfile>(position);
		popup.Initialize(usn);
		return popup;
	}

	public static PopupShop CreateShopPopup(Vector3 position)
	{
		return Show<PopupShop>(position);
	}

	/// <summary>
	/// In-game product suggestions for the game ssn and room category; a guest gets the variant
	/// that also offers the Facebook connect.
	/// </summary>
	public static DrareVo.Network.NmZalderenMono CreateIngameMorechipsPopup(Vector3 position, uint ssn, uint category)
	{
		if (MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Guest)
		{
			PopupIngameMorechipsFB popupFB = Show<PopupIngameMorechipsFB>(position);
			popupFB.Initialize(ssn, category);
			return popupFB;
		}

		PopupIngameMorechips popup = Show<PopupIngameMorechips>(position);
		popup.Initialize(ssn, category);
		return popup;
	}

	public static PopupCollectFreeChips CreateFreeChipPopup(Vector3 position)
	{
		return Show<PopupCollectFreeChips>(position);
	}

	public static PopupCheerupPlayGame CreateCheerupPlayGamePopup(Vector3 position)
	{
		return Show<PopupCheerupPlayGame>(position);
	}

	public static PopupCheerupLevel CreateCheerupLevelPopup(Vector3 position)
	{
		return Show<PopupCheerupLevel>(position);
	}

	/// <summary>Facebook friends to invite, with the daily invite reward.</summary>
	public static PopupFBInvitableFriend CreateInviteFriendsPopup(Vector3 position)
	{
		return Show<PopupFBInvitableFriend>(position);
	}

	public static PopupNowOn CreateNowOnPopup(Vector3 position)
	{
		PopupNowOn popup = Show<PopupNowOn>(position);
		popup.Initialize();
		return popup;
	}

	/// <summary>The message centre, open on that tab.</summary>
	public static PopupMessageCenter CreateMessageCenterPopup(Vector3 position, PopupMessageCenter.Tab tab)
	{
		PopupMessageCenter popup = Show<PopupMessageCenter>(position);
		popup.Initialize(tab);
		return popup;
	}

	/// <summary>The built-in avatars, the player's own ticked.</summary>
	public static PopupAvatar CreateAvatarPopup(Vector3 position)
	{
		PopupAvatar popup = Show<PopupAvatar>(position);
		popup.Initialize();
		return popup;
	}

	public static PopupEnterInvitationCode CreateEnterInvitationCodePopup(Vector3 position)
	{
		return Show<PopupEnterInvitationCode>(position);
	}

	public static PopupCopyInviteCode CreateCopyInviteCodePopup(Vector3 position)
	{
		return Show<PopupCopyInviteCode>(position);
	}

	/// <summary>A new note; with a friend given, that friend is its only recipient.</summary>
	public static PopupSendMessage CreateSendMessagePopup(Vector3 position, ContactInfo friend = null)
	{
		PopupSendMessage popup = Show<PopupSendMessage>(position);
		popup.Initialize(friend);
		return popup;
	}

	/// <summary>The friend list to pick note recipients from (over PopupSendMessage).</summary>
	public static PopupAddress CreateAddressPopup(Vector3 position)
	{
		return Show<PopupAddress>(position);
	}

	public static PopupIngameInvite CreateIngameInvitePopup(Vector3 position, SeatType seatType, Action<List<int>> onInvite)
	{
		PopupIngameInvite popup = Show<PopupIngameInvite>(position);
		popup.Initialize(seatType, onInvite);
		return popup;
	}

	/// <summary>Offers the game's result to Facebook, in front of the game.</summary>
	public static PopupFacebookFeed CreateFacebookFeed(PublishFacebook.Index index, long reward)
	{
		PopupFacebookFeed popup = Show<PopupFacebookFeed>(Layer.INGAME);
		popup.Initialize(index, reward);
		return popup;
	}

	/// <summary>
	/// Asks a guest to secure the account by connecting Facebook (after a purchase: BU); yes starts
	/// the migration.
	/// </summary>
	public static PopupConfirm CreateAccoutUpgradeWarningPopup(Vector3 position, AccountWarningType type)
	{
		return CreateConfirmPopup(GetNextLayer(position), SettingSystem.Instance.Localize("Popup.AccountWarning." + type.ToString()), (upgrade) =>
		{
			if (upgrade)
			{
				MembershipManager.Instance.MigrateToFacebook(null);
			}
		});
	}
}
