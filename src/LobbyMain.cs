/*
 * Picks what the lobby scene shows first: the lobby UI or the daily bonus panel. Awake hides both
 * panels, marks the lobby as the current scene and subscribes to OnGetBonusInfo. Start may first
 * wait for a cross promotion popup, then reads the stored flags to choose a panel. A bonus panel
 * that opens later is closed by OnClickClaim, and OnDestroy clears the flag and removes the
 * subscription.
 */
using DrareVo.Common;
using DrareVo.Network;
using MiniJSON;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyMain : MonoBehaviour
{
	[SerializeField]
	GameObject lobbyUI;

	[SerializeField]
	GameObject dailyBonus;

	void Awake()
	{
		lobbyUI.SetActive(false);
		dailyBonus.SetActive(false);
		Sequence.Instance.IsCurrentSceneLobby = true;
		SequenceContents.Instance.Callback.AddCallback("OnGetBonusInfo", OnGetBonusInfo);
	}

	IEnumerator Start()
	{
		if(GalvelioEnvironment.Instance.IsVelrovoPlatform == true)
		{
			if(CrossPromotion.Instance.IsEnableShow() == true)
			{
				yield return StartCoroutine(CrossPromotion.Instance.ShowPopup());
			}
		}

		bool bShowLobbyUI = true;

		// The panel opens here only when the per-user GetBonusInfo key exists and RunDailyBonus
		// holds the string "false". Writing "true" makes the next lobby start show the lobby UI
		// instead.
		if ( PlayerPrefs.HasKey(CommonTools.GetStringConcatUSN("GetBonusInfo")) ) {
			if ( PlayerPrefs.HasKey("RunDailyBonus") )  {
				string showDailyBonus = PlayerPrefs.GetString("RunDailyBonus");
				if (showDailyBonus == "false") {
					PopupTools.ShowLoading();
					PlayerPrefs.SetString("RunDailyBonus", "true");
					bShowLobbyUI = false;
					Sequence.Instance.ShowDailyBonus = true;
				}
			}
		}

		lobbyUI.SetActive(bShowLobbyUI);
		dailyBonus.SetActive(!bShowLobbyUI);
	}

	void OnDestroy() {
		if ( Sequence.IsActive ) {
			Sequence.Instance.IsCurrentSceneLobby = false;
		}

		if ( SequenceContents.IsActive ) {
			SequenceContents.Instance.Callback.RemoveCallback("OnGetBonusInfo", OnGetBonusInfo);
		}
	}

	void OnGetBonusInfo( object message ) {
		// Skips when the panel is already open, so a panel opened by Start is not set up a second
		// time.
		if ( dailyBonus.activeInHierarchy )
			return;

		PlayerPrefs.SetString("RunDailyBonus", "true");
		Sequence.Instance.ShowDailyBonus = true;

		var daily = dailyBonus.GetComponent<DailyBonus>();
		daily.SetSpinGameType(SpinGameType.DAILY);

		dailyBonus.SetActive(true);
	}

	void OnClickClaim() {
		Sequence.Instance.ShowDailyBonus = false;
		lobbyUI.SetActive(true);
		dailyBonus.SetActive(false);
		// The popups that the day's bonus left waiting.
		LobbyUI.Instance.CheckLobbyContinuousPopup();
	}

	void OnLevelWasLoaded( int level ) {
		if ( level == SceneManager.GetActiveScene().buildIndex ) {

			// 방어 로직... (점검일시 업데이트 패턴을 찾지 못해서...)
			if ( !MaintenanceInfo.Instance.IsOpen() ) {				
				Sequence.Instance.ForceDisconnect();
				MaintenanceInfo.Instance.ShowMaintenanceNotice();
				return;
			}
		}
	}
}
