/*
 * Hosts the sports-betting screen: it opens the game list, bet slip, my-bet panel and a set of
 * popups, and keeps a bet-slip count badge and a time-event button up to date. Start registers for
 * three data keys on the SportsBookModule, and OnDataWatch sends each change to its own handler.
 * OnEnable and OnDisable tell the server when the screen is entered and left, and they also open
 * and close a tracking group. Each popup opens at once but closes through the ClosePopup
 * coroutine, which waits for its close animation. OnKeyUpEscape passes the back key to children in
 * a fixed order of priority.
 */
using UnityEngine;
using System.Collections;
using DrareVo.Common;
using System.Collections.Generic;
using System;
using DrareVo.Network;

public class SportsBookUI : MonoBehaviour
{
	[SerializeField] private SportsBookEffectRoot sportsBookEffectRoot;
	[SerializeField] private GameObject Low; // 필요없긴 한데...
	[SerializeField] private SportsBookMainMenu sportsBookMainMenu;
	[SerializeField] private MatchBetList matchBetList;
	[SerializeField] private SportsBookBetSlip sportsBookBetSlip;
	[SerializeField] private SportsBookMyBet sportsBookMyBet;
	[SerializeField] private GameObject BetSlipCount;
	[SerializeField] private UILabel BetSlipCountLabel;
	[SerializeField] private UILabel BetSlipCountLabel_Plus;
	[SerializeField] private GameObject BtnLeague;
	[SerializeField] private GameObject LeagueTooltip;
	[SerializeField] private GameObject BtnTimeEvent;
	[SerializeField] private SportsBookPopupTeamDetails popupTeamDetails;
	[SerializeField] private SportsBookPopupLeague popupLeague;
	[SerializeField] private SportsBookPopupBetComplete PopupBetComplete;
	[SerializeField] private UILabel PopupBetCompleteMessage00Label;
	[SerializeField] private SportsBookPopupOverBet PopupOverBet;
	[SerializeField] private UILabel PopupOverBetMessage00Label;
	[SerializeField] private SportsBookPopupUpdate PopupUpdate;
	[SerializeField] private SportsBookPopupBuyChips PopupBuyChips;
	[SerializeField] private SportsBookPopupMsgOk PopupMsgOk;
	[SerializeField] private SportsBookPopupBetCheck PopupBetCheck;
	[SerializeField] private SportsBookPopupLeagueList PopupLeagueList;
	[SerializeField] private SportsBookPopupTimeEvent PopupTimeEvent;

	/// <summary>
	/// Order matters: OnEnable maps push invite types 1 to 5 onto this list by index, so type 3
	/// selects "Basketball".
	/// </summary>
	public static List<string> gameNames = new List<string>(new string[] {"Soccer", "Football", "Basketball", "Baseball", "Ice Hockey"});

	// Use this for initialization
	void Start ()
	{
		BtnTimeEvent.SetActive(false);
		// Registers this object for the three keys that OnDataWatch dispatches on.
		ZalbeZa<SportsBookModule>.Instance.AddWatch("BetSlipItems", gameObject);
		ZalbeZa<SportsBookModule>.Instance.AddWatch("Leagues", gameObject);
		ZalbeZa<SportsBookModule>.Instance.AddWatch("Time_Event", gameObject);

		// Main MatchBetList Active
		if (!matchBetList.isActiveAndEnabled)
			matchBetList.gameObject.SetActive(true);
	}

	public string activeGameName
	{
		get
		{
			// Returns an empty string when no list is assigned, and reloadMatchBetList then passes
			// that empty string on as the game name.
			if (matchBetList != null)
				return matchBetList.GetGameName();
			else
				return string.Empty;
		}
	}

	public string activeLeagueName
	{
		get
		{
			if (matchBetList != null)
				return matchBetList.GetLeagueName();
			else
				return string.Empty;
		}
	}

	void OnEnable()
	{
		// Reports entry under whichever game the list holds before any game change below.
		SportsBookAPI.HiServer(this, activeGameName, "SportsBook.Enter");

		if (PushServiceInfo.SportsBookInviteInfo != PushServiceInfo.SportsbookGameType.NONE)
		{
			int type = (int) PushServiceInfo.SportsBookInviteInfo;

			// Type 6 is the my-bet panel rather than a game, so it skips the gameNames lookup.
			if (type == 6)
			{
				// mybet
				ShowMybet();
			}
			else
			{
				ChangeGameTo(gameNames[type - 1]);
			}

			// Resets the invite so the next enable falls back to refreshing the current game.
			PushServiceInfo.SportsBookInviteInfo = PushServiceInfo.SportsbookGameType.NONE;
		}
		else
		{
			ChangeGameTo();
		}

		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("스포츠북 실행");
	}

	void OnDisable()
	{
		SportsBookAPI.HiServer(this, activeGameName, "SportsBook.Leave");

		if (DrareVo.Common.ZalbeZaMono<UserTracking>.IsActive)
		{
			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("스포츠북 실행");
		}
	}

	/// <summary>
	/// Set when ShowLeague is asked to open before league data exists, and cleared when the data
	/// arrives.
	/// </summary>
	private bool ShowLeagueOnDataWatchLeagueItems = false;
	private void OnDataWatch(KeyValuePair<string, object> pair)
	{
		if (pair.Key == "BetSlipItems")
		{
			OnDataWatchBetSlipItems(pair.Value);
		}
		else if (pair.Key == "Leagues")
		{
			OnDataWatchLeagueItems(pair.Value);
		}
		else if (pair.Key == "Time_Event")
		{
			OnDataWatchTimeEvent(pair.Value);
		}
	}

	private void OnDataWatchBetSlipItems(object items)
	{
		Dictionary<string, BetslipItemData> datas = items as Dictionary<string, BetslipItemData>;

		StartCoroutine(UpdateBetSlipItemsCount(datas.Count));
	}

	private void OnDataWatchLeagueItems(object items)
	{
		// Opens the league popup only once, for the request that was waiting on the data.
		if (ShowLeagueOnDataWatchLeagueItems)
		{
			ShowLeagueOnDataWatchLeagueItems = false;

			ShowLeague();
		}
	}

	void OnDataWatchTimeEvent(object items)
	{
		if (items != null)
		{
			if (BtnTimeEvent)
			{
				if (PopupTimeEvent)
				{
					Dictionary<string, object> dicData = items as Dictionary<string, object>;

					// Stops before RemoveDataEx runs, so a value of an unexpected type stays in
					// the module.
					if (dicData == null) return;

					PopupTimeEvent.SetData(dicData);
					sportsBookMainMenu.SetActiveEventIcon(PopupTimeEvent.GetEventGameName());

					string nowEventID = string.Empty;
					bool bShow = false;

					// The popup shows automatically when no show date is stored yet, when the
					// event ID differs from the stored one, or when the same event was last shown
					// before today and is running now.
					if (PlayerPrefs.HasKey("SportsBookTimeEventShowUp"))
					{
						//팝업열고 그랬던 마지막 이벤트의 ID
						string savedEventID = string.Empty;

						if (PlayerPrefs.HasKey("SportsBookTimeEventShowUpID"))
						{
							savedEventID = PlayerPrefs.GetString("SportsBookTimeEventShowUpID");
						}

						//지금 서버에서 내려온 이벤트 정보의 ID
						nowEventID = dicData["_id"] as string;

						//마지막IE와 지금 이벤트IE가 같은지 체크
						if (!savedEventID.Equals(nowEventID))
						{
							bShow = true;
						}
						else
						{
							//혹시 같은 IE라면
							string lastUpdateDate = PlayerPrefs.GetString("SportsBookTimeEventShowUp");
							System.DateTime lastUpdateDateTime = Convert.ToDateTime(lastUpdateDate);

							// The stored date has no time part, so it parses to midnight. A value
							// saved yesterday is earlier than Today and passes; one saved today
							// equals Today and fails, so the popup opens at most once a day per
							// event.
							if (lastUpdateDateTime < DateTime.Today)
							{
								if (PopupTimeEvent.GetEventNow())
								{
									//이벤트 시작일이 지났으면 팝업 바로 보여줌
									bShow = true;
								}
							}
						}
					}
					else
					{
						bShow = true;
					}

					if (bShow)
					{
						// Records the date and ID even when the event is not running yet, and this
						// resets the once-a-day check.
						PlayerPrefs.SetString("SportsBookTimeEventShowUp", System.DateTime.Now.ToString("yyyy-MM-dd"));
						PlayerPrefs.SetString("SportsBookTimeEventShowUpID", nowEventID);

						if (PopupTimeEvent.GetEventNow())
						{
							ShowPopupTimeEvent(true);
						}
					}
				}

				BtnTimeEvent.SetActive(true);
			}
		}
		else
		{
			if (BtnTimeEvent)
			{
				BtnTimeEvent.SetActive(false);
			}

			sportsBookMainMenu.SetActiveEventIcon(string.Empty);
		}

		// Takes the entry out of the module once it has been handled, so a later notification
		// reflects fresh server data.
		ZalbeZa<SportsBookModule>.Instance.RemoveDataEx("Time_Event");
	}

	IEnumerator UpdateBetSlipItemsCount(int count)
	{
		if (count > 0)
		{	
			// The plus label updates at once. The main label waits one frame, until after the
			// badge has been activated and its animation started.
			if (BetSlipCountLabel_Plus)
			{
				BetSlipCountLabel_Plus.text = count.ToString();
			}
		}

		if (count > 0)
		{
			if (BetSlipCount)
			{
				BetSlipCount.SetActive(true);
				BetSlipCount.GetComponent<Animation>().Play();
			}
		}
		else
		{
			// A count of zero hides the badge and leaves both labels showing their last value.
			if (BetSlipCount)
				BetSlipCount.SetActive(false);
		}

		yield return new WaitForEndOfFrame();

		if (count > 0)
		{	
			if (BetSlipCountLabel)
			{
				BetSlipCountLabel.text = count.ToString();
			}
		}
	}

	public void ShowBetslip()
	{
		// Hides the list, menu and league popup first so only the bet slip is visible.
		ShowGame(false);
		ShowLeague(false);

		if (sportsBookBetSlip != null)
			sportsBookBetSlip.gameObject.SetActive(true);
	}

	public void ShowMybet()
	{
		ShowGame(false);
		ShowLeague(false);

		if (sportsBookMyBet)
		{
			sportsBookMyBet.gameObject.SetActive(true);

			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("스포츠북 실행", "My Bet 버튼");
		}
	}

	public void ShowGame(bool show = true)
	{
		if (matchBetList != null)
			matchBetList.gameObject.SetActive(show);

		if (sportsBookMainMenu)
			sportsBookMainMenu.gameObject.SetActive(show);

		if (Low)
			Low.SetActive(show);
	}

	public void ChangeGameTo(string gameName = null, bool pullToRefresh = true)
	{
		// A null name means refresh the current game.
		if (gameName == null)
			gameName = activeGameName;

		if (popupLeague)
		{
			// An open league popup is closed before the game changes, so it does not keep showing
			// the previous game's leagues.
			if (popupLeague.isActiveAndEnabled)
			{
				popupLeague.OnClickClose();
			}
		}

		if (popupLeague)
			popupLeague.OnGameChange(gameName);

		// Clears the league before the list switches games, so the new game starts with no league
		// filter.
		if (matchBetList != null)
			matchBetList.ResetLeagueName();

		if (matchBetList != null)
			matchBetList.ChangeGameTo(gameName, pullToRefresh);

		OnChangeGame(gameName);
	}

	public void OnChangeGame(string gameName)
	{
		if (popupLeague)
			popupLeague.OnGameChange(gameName);

		if (sportsBookMainMenu)
			sportsBookMainMenu.OnGameChange(gameName);
	}

	public void reloadMatchBetList()
	{
		if (matchBetList != null)
			matchBetList.ClearData();

		ShowMainMenu ();

		string gameName = activeGameName;
		string leagueName = activeLeagueName;

		// "LiveNow" is pulled with its own request, which takes no league.
		if (gameName.Equals("LiveNow"))
		{
			SportsBookAPI.PullMatchBetLiveNowItems(this);
		}
		else
		{
			SportsBookAPI.PullMatchBetItems(this, gameName, leagueName);
		}
	}

	/// <summary>
	/// Remembers the last requested state, so each animation plays only on a real change between
	/// shown and hidden.
	/// </summary>
	private bool ShowBtnLeague_show = true;
	public void ShowBtnLeague(bool show = true)
	{
		if (BtnLeague)
		{
			// A non-positive local y is treated as the button being lowered, and the up animation
			// plays only then.
			if (!BtnLeague.activeSelf || BtnLeague.transform.localPosition.y < 0)
			{
				if (show && !ShowBtnLeague_show)
				{
					BtnLeague.SetActive(true);

					Animation anim = BtnLeague.GetComponent<Animation>();
					anim.PlayQueued("BtnLeague_Up");

					TweenAlpha ta = LeagueTooltip.GetComponent<TweenAlpha>();
					ta.Reset();
					ta.Play(true);
				}
			}

			// The down animation is queued only while the button is raised and was last shown.
			if (BtnLeague.transform.localPosition.y > 0 && !show && ShowBtnLeague_show)
			{
				Animation anim = BtnLeague.GetComponent<Animation>();
				AnimationState state = anim.PlayQueued("BtnLeague_Down");
			}
		}

		ShowBtnLeague_show = show;
	}

	public void ChangeLeagueItemTo(LeagueItemData leagueItemData)
	{
		if (matchBetList != null)
			matchBetList.ChangeLeagueItemTo(leagueItemData);
	}

	private bool ShowMainMenu_show = true;
	/// <summary>
	/// As with ShowBtnLeague, the remembered flag keeps repeated calls from replaying the
	/// animation. PlayNow starts it at once rather than after a running clip.
	/// </summary>
	public void ShowMainMenu(bool show = true)
	{
		if (sportsBookMainMenu)
		{
			if (show && !ShowMainMenu_show)
			{
				Animation anim = sportsBookMainMenu.GetComponent<Animation>();
				anim.PlayQueued("MainMenuDown", QueueMode.PlayNow);
			}
			else if(!show && ShowMainMenu_show)
			{
				Animation anim = sportsBookMainMenu.GetComponent<Animation>();
				AnimationState state = anim.PlayQueued("MainMenuUp", QueueMode.PlayNow);
			}
		}

		ShowMainMenu_show = show;
	}

	public void ShowTeamDetails(string teamId, string betId, MatchBetItemData data = null)
	{
		if (popupTeamDetails)
		{
			popupTeamDetails.SetTeamId(teamId);
			popupTeamDetails.SetBetId(betId);
			popupTeamDetails.SetMatchbetItem(data);
			popupTeamDetails.gameObject.SetActive(true);
		}
	}

	public void OnClickShowLeague()
	{
		ShowLeague();
	}

	public void ShowLeague(bool show = true)
	{
		if (true == show)
		{
			// With no league data yet, the request is deferred until OnDataWatchLeagueItems sees
			// it arrive.
			object list = ZalbeZa<SportsBookModule>.Instance.GetData("Leagues");
			if (list != null)
			{
				if (popupLeague)
				{
					popupLeague.gameObject.SetActive(show);
				}
			}
			else
			{
				ShowLeagueOnDataWatchLeagueItems = true;
			}
		}
		else
		{
			if (popupLeague)
			{
				// Closing only deactivates a popup that is actually active.
				if (popupLeague.gameObject.activeInHierarchy)
				{
					popupLeague.gameObject.SetActive(false);
				}
			}
		}
	}

	public void ShowPopupPlaceBetNow(bool show, double totalStake = 0, Action callback = null)
	{
		if (show)
		{
			if (PopupBetCompleteMessage00Label)
			{
				// The localized template receives the total stake as its first argument.
				PopupBetCompleteMessage00Label.text = string.Format(SettingSystem.Instance.Localize("SportsBook.Betting.BetComplete"), totalStake);
			}

			if (PopupBetComplete)
			{
				PopupBetComplete.gameObject.SetActive(show);
			}
		}
		else
		{
			// The callback is used only on close, and it runs after the close animation finishes.
			if (PopupBetComplete)
				StartCoroutine(ClosePopup(PopupBetComplete, callback));
		}
	}

	public void ShowPopupOverBet(bool show, int overCount = 0)
	{
		if (show)
		{
			if (PopupOverBetMessage00Label)
			{
				// Fills the localized template with the over count and two fixed arguments.
				PopupOverBetMessage00Label.text = string.Format(SettingSystem.Instance.Localize("SportsBook.BetSlip.CountExceededDescription"), overCount, 10, "0 AM(GMT)");
			}

			if (PopupOverBet)
			{
				PopupOverBet.gameObject.SetActive(show);
			}
		}
		else
		{
			if (PopupOverBet)
				StartCoroutine(ClosePopup(PopupOverBet));
		}
	}

	public void ShowPopupUpdate(bool show)
	{
		if (show)
		{
			if (PopupUpdate)
			{
				PopupUpdate.gameObject.SetActive(show);
			}
		}
		else
		{
			if (PopupUpdate)
				StartCoroutine(ClosePopup(PopupUpdate));
		}
	}

	public void ShowPopupMsgOk(bool show, string msg0 = "", string msg1 = "")
	{
		if (show)
		{
			if (PopupMsgOk)
			{
				PopupMsgOk.SetMessages(msg0, msg1);
				PopupMsgOk.gameObject.SetActive(show);
			}
		}
		else
		{
			if (PopupMsgOk)
				StartCoroutine(ClosePopup(PopupMsgOk));
		}
	}

	public void ShowPopupBuyChips(bool show)
	{
		if (show)
		{
			if (PopupBuyChips)
			{
				PopupBuyChips.gameObject.SetActive(show);

				// Opening this popup also begins a separate tracking group.
				DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("스포츠북 BetSlip 머니부족 팝업");
			}
		}
		else
		{
			if (PopupBuyChips)
				StartCoroutine(ClosePopup(PopupBuyChips));
		}
	}

	public void ShowPopupBetCheck(bool show)
	{
		if (show)
		{
			if (PopupBetCheck)
			{
				PopupBetCheck.gameObject.SetActive(show);
			}
		}
		else
		{
			if (PopupBetCheck)
				StartCoroutine(ClosePopup(PopupBetCheck));
		}
	}

	public void ShowPopupLeagueList(bool show)
	{
		if (show)
		{
			if (PopupLeagueList)
			{
				PopupLeagueList.gameObject.SetActive(show);
			}
		}
		else
		{
			if (PopupLeagueList)
				StartCoroutine(ClosePopup(PopupLeagueList));
		}
	}

	public void ShowPopupTimeEvent(bool show)
	{
		if (show)
		{
			if (PopupTimeEvent)
			{
				PopupTimeEvent.gameObject.SetActive(show);
			}
		}
		else
		{
			if (PopupTimeEvent)
				StartCoroutine(ClosePopup(PopupTimeEvent));
		}
	}

	/// <summary>
	/// Requires an Animation component on the popup. The coroutine runs on this component, so it
	/// proceeds only while this object stays active, and the popup stays visible until the clip
	/// stops.
	/// </summary>
	IEnumerator ClosePopup(SportsBookPopup popup, Action callback = null)
	{
		if (popup != null)
		{
			Animation anim = popup.gameObject.GetComponent<Animation>();

			anim.Play("PopupClose");

			// Polls once per frame until the clip ends, and only then deactivates the popup and
			// calls back.
			do
			{
				yield return new WaitForEndOfFrame();
			}
			while (anim.isPlaying);

			popup.gameObject.SetActive(false);

			if (callback != null)
				callback();
		}

		yield return null;
	}

	public void OnClickShowTimeEvent()
	{
		// Clearing this flag lets OnKeyUpEscape pass the key to the time-event popup again.
		PopupTimeEvent.bExitPopup = false;
		ShowPopupTimeEvent(true);
	}

	/// <summary>
	/// Returns false only when this screen is inactive. Otherwise the first child that handles the
	/// key wins, and the order of checks below sets the priority.
	/// </summary>
	public bool OnKeyUpEscape()
	{
		if (!gameObject.activeInHierarchy) return false;

		if (popupTeamDetails != null)
		{
			if (popupTeamDetails.OnKeyUpEscape())
				return true;
		}

		if (popupLeague != null)
		{
			if (popupLeague.OnKeyUpEscape())
				return true;
		}

		if (PopupOverBet != null)
		{
			if ( PopupOverBet.OnKeyUpEscape() )
				return true;
		}

		if (PopupBuyChips != null)
		{
			if (PopupBuyChips.OnKeyUpEscape())
				return true;
		}

		if (PopupBetComplete != null)
		{
			if ( PopupBetComplete.OnKeyUpEscape() )
				return true;
		}

		if (PopupUpdate != null)
		{
			if ( PopupUpdate.OnKeyUpEscape() )
				return true;
		}

		if (sportsBookBetSlip != null)
		{
			if ( sportsBookBetSlip.OnKeyUpEscape() )
				return true;
		}

		if (sportsBookMyBet != null)
		{
			if ( sportsBookMyBet.OnKeyUpEscape() )
				return true;
		}

		if (PopupLeagueList != null)
		{
			if ( PopupLeagueList.OnKeyUpEscape() )
				return true;
		}

		if (PopupTimeEvent != null)
		{
			// The time-event popup is skipped while either of its exit flags is set.
			if (!PopupTimeEvent.bExitConfirm && !PopupTimeEvent.bExitPopup)
				if ( PopupTimeEvent.OnKeyUpEscape() )
					return true;
		}

		// When no child handled the key, the screen leaves through SequenceGame and still reports
		// the key as handled.
		NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnTo();

		return true;
	}

	public void ShowPurchasedChipAni()
	{
		if (sportsBookBetSlip != null)
		{
			// The chip animation plays only when the bet slip is open.
			if (sportsBookBetSlip.isActiveAndEnabled)
			{
				sportsBookBetSlip.ShowPurchasedChipAni();
			}
		}
	}

	public void OnMatchBetListCheckboxClick(GameObject ob)
	{
		// The badge position is copied before the effect starts, so the effect can use it as its
		// target.
		sportsBookEffectRoot.vecSportsBookUIBetSlipCountPosition = BetSlipCount.transform.position;
		sportsBookEffectRoot.OnMatchBetListCheckboxClick(ob);
	}
}
