/*
 * Drives a poker table's follow-bet panel. It binds each seat's player to the row UI at the same
 * index, opens and closes the panel with animation coroutines, and keeps rows, tabs and the open
 * button in step with the follow state held in status. UpdateStatus is the central refresh. It
 * runs on every change of the player's own poker money, after the show animation starts, and when
 * a follow ends. It re-ranks rows, syncs seat and in-game UIs and notifies onChangeStatus
 * listeners. A follow is started or stopped here only by sending a network request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DrareVo.Common;
using App.Models;

public partial class FollowBet : MonoBehaviour
{
  public enum Tab
  {
    Chips,
    WinRate,
    Result,
  }
  [SerializeField]
  public Color followTextColor = Color.white;
  [SerializeField]
  public Color notFollowTextColor = Color.white;
  [SerializeField]
  private GameObject followBetButton;
  [SerializeField]
  private GameObject followBetCloseButton;
  [SerializeField]
  private GameObject followBetUI;
  [SerializeField]
  private AnimationClip showAnimation;
  [SerializeField]
  private AnimationClip hideAnimation;
  [SerializeField]
  private UICheckbox chipsTabButton;
  [SerializeField]
  private UICheckbox winRateTabButton;
  [SerializeField]
  private UICheckbox resultTabButton;
  [SerializeField]
  private UICheckboxTab resultTab;
  [SerializeField]
  private UILabel myMoneyLabel;
  [SerializeField]
  private GamePlayer[] players;
  /// <summary>
  /// Awake and UpdateStatus index playerUIs with every index of players, so it needs at least as
  /// many entries as players; playingPlayerUIs may be shorter or hold nulls.
  /// </summary>
  [SerializeField]
  private FollowBetPlayerUI[] playerUIs;
  [SerializeField]
  private GamePlayerUI[] playingPlayerUIs;
  /// <summary>
  /// Step number handed to GameTutorial.Show each time the panel opens while a tutorial is active.
  /// </summary>
  [SerializeField]
  private int tutorialStep = 3;

  public FollowBet.Tab currentTab;
  [HideInInspector]
  public FollowBet.Tab Chips = FollowBet.Tab.Chips;
  [HideInInspector]
  public FollowBet.Tab WinRate = FollowBet.Tab.WinRate;
  [HideInInspector]
  public FollowBet.Tab Result = FollowBet.Tab.Result;
  public System.Action<FollowBet.Tab> onChangeTab;

  /// <summary>
  /// Version holds the USN of the followed player. Any value above zero means a follow is active,
  /// and FollowEnd sets it back to zero.
  /// </summary>
  public SessionState2 status = new SessionState2();
  public System.Action<SessionState2> onChangeStatus;

  PopupConfirm popupConfirm;


  #region MonoBehaviour
  void Awake()
  {
    // Subscribing every row to onChangeTab here is what lets later SelectTab calls reach all rows.
    for (int cnt = 0; cnt < players.Length; ++cnt)
    {
      playerUIs[cnt].playerIdx = cnt;

      players[cnt].AttachUI(playerUIs[cnt]);

      onChangeTab += playerUIs[cnt].OnChangeFollowBetTab;
    }


    CommonTools.SetActive(followBetUI, false);

    CommonTools.SetActive(followBetButton, true);

    CommonTools.SetActive(followBetCloseButton, false);

    // Subscribing and then calling once makes the money label and the full status refresh run at
    // startup, not only after the first money change.
    ZalbeZa<DataPool.MyInfo>.Instance.onPokerMoney += OnChangeMyMoney;
    OnChangeMyMoney(ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney);
  }


  void OnDestroy()
  {
    // The IsActive check means nothing is touched once that instance reports inactive, for example
    // during scene teardown.
    if (ZalbeZa<DataPool.MyInfo>.IsActive)
    {
      ZalbeZa<DataPool.MyInfo>.Instance.onPokerMoney -= OnChangeMyMoney;
    }
  }
  #endregion
  public bool IsFollowing()
  {
    return status.Version > 0;
  }

  /// <summary>
  /// Returns false whenever no follow is active, even if USN happens to equal status.Version.
  /// </summary>
  public bool IsFollowBetPlayer(int USN)
  {
    if (IsFollowing())
    {
      return status.Version == USN;
    }
    return false;
  }

  #region Show / Hide
  public void Show()
  {
    // Opens only from the closed state; stopping the coroutine by name first keeps a repeated call
    // from leaving two show sequences running.
    if (followBetUI != null && followBetUI.gameObject.activeSelf == false)
    {
      StopCoroutine("_Show");
      Coroutine co = StartCoroutine("_Show");

      if (GameTutorial.IsActive)
      {
        bool ret = GameTutorial.Instance.Show(tutorialStep);
      }


      string title = "_" + UserTracking.SSNtoName();
      UserTracking.Instance.BeginGroupEvent("Mirror Bet 팝업" + title);
    }
  }


  /// <summary>
  /// Resets to the Chips tab on every open. Only when the panel has an Animation component and a
  /// show clip does it turn on the close button, wait a frame, hide the open button, play the clip
  /// and refresh status. Without them, only the tab reset happens.
  /// </summary>
  IEnumerator _Show()
  {
    SelectTab(Tab.Chips);

    // 나타나는 애니
    if (followBetUI != null
    && followBetUI.gameObject.activeSelf == false
    && followBetUI.GetComponent<Animation>() != null
    && this.showAnimation != null)
    {
      CommonTools.SetActive(followBetCloseButton, true);

      // wait for open start
      yield return null;


      CommonTools.SetActive(followBetButton, false);

      CommonTools.PlayAnimation(followBetUI.GetComponent<Animation>(), showAnimation.name);

      UpdateStatus();

      // wait animation time
      yield return new WaitForSeconds(showAnimation.length);
    }
  }


  /// <summary>
  /// The hide sequence starts only when the panel is showing, but a pending confirm popup is always
  /// closed, so a follow confirmation can't outlive the panel.
  /// </summary>
  public void Hide()
  {
    if (followBetUI != null
   && followBetUI.gameObject.activeSelf == true)
    {
      StopCoroutine("_Hide");
      StartCoroutine("_Hide");

      string title = "_" + UserTracking.SSNtoName();
      UserTracking.Instance.EndGroupEvent("Mirror Bet 팝업" + title);
    }

    if (popupConfirm != null)
    {
      CommonTools.SetActive(popupConfirm.gameObject, false);
    }
  }


  /// <summary>
  /// The open button returns at once, and the close button goes after one frame. The panel is
  /// deactivated only after the full hide clip length. Until then followBetUI is still active, so
  /// Show ignores calls.
  /// </summary>
  IEnumerator _Hide()
  {
    if (followBetUI != null
    && followBetUI.gameObject.activeSelf == true
    && followBetUI.GetComponent<Animation>() != null
    && this.hideAnimation != null)
    {
      CommonTools.SetActive(followBetButton, true);

      // wait for open start
      yield return null;

      CommonTools.SetActive(followBetCloseButton, false); // 애니매이션 시작하자마자 닫은 후 다시 펼치는 요청이 들어오면 애니메이션이 시작되기전에 애니매이션을 끄기 위해.

      CommonTools.PlayAnimation(followBetUI.GetComponent<Animation>(), hideAnimation.name);

      // wait animation time
      yield return new WaitForSeconds(hideAnimation.length);

      // off
      CommonTools.SetActive(followBetUI, false);
    }
  }

  /// <summary>
  /// The close-button handler logs a tracking event, then takes the same Hide path as Escape.
  /// </summary>
  public void OnClickClose()
  {
    string title = "_" + UserTracking.SSNtoName();
    UserTracking.Instance.OneGroupEvent("Mirror Bet 팝업"+ title, "닫기 버튼");

    Hide();
  }
  #endregion


  #region Update
  /// <summary>
  /// Stores a copy rather than the caller's object and skips null or the same reference. Unlike
  /// UpdateStatus, it refreshes no UI and raises no event.
  /// </summary>
  public void SetStatus(SessionState2 status)
  {
    if (status != null)
    {
      if (this.status != status)
      {
        this.status = status.Clone() as SessionState2;
      }
    }
  }
  public void UpdateStatus(SessionState2 status = null)
  {
    if (status != null)
    {
      this.status = status.Clone() as SessionState2;
    }

    // The Result tab is only meaningful while following, so leaving it switches to Chips.
    // SelectTab already ranks rows, so ranking runs once on either branch.
    if (currentTab == Tab.Result && !IsFollowing())
    {
      SelectTab(Tab.Chips);

      if (chipsTabButton != null)
      {
        chipsTabButton.isChecked = true;
      }
    }
    else
    {
      RankPlayer();
    }

    if (resultTab != null)
    {
      resultTab.isEnabled = IsFollowing();
    }

    bool canFollow = false;
    if (GameModule.GameMain != null)
    {
      canFollow = GameModule.GameMain.IsEnableFollowBet();
    }

    // Each seat row and, where present, the matching in-game player UI get the same three flags:
    // following at all, following this seat's player, and whether the game allows following.
    for (int cnt = 0; cnt < players.Length; ++cnt)
    {
      playerUIs[cnt].SetFollowing(IsFollowing(), IsFollowBetPlayer(players[cnt].GetUSN()), canFollow);

      playerUIs[cnt].OnUpdatePlayerInfo(players[cnt].CurrentPlayerInfo);

      if (playingPlayerUIs != null && cnt < playingPlayerUIs.Length && playingPlayerUIs[cnt] != null)
      {
        playingPlayerUIs[cnt].SetFollowing(IsFollowing(), IsFollowBetPlayer(players[cnt].GetUSN()), canFollow);
      }
    }

    GameMain game = GameModule.GameMain;

    if (followBetButton != null)
    {
      // The open button needs all of these: me not seated as a player, not the first invitee, at
      // least one non-bot player, and money above zero and at least the table minimum. Example:
      // with a table minimum of 1000, money of 800 disables it. An active follow overrides all of
      // these, so the panel stays reachable to stop it.
      bool bEnableFollow = !GameDefine.IsPlayerMe
                          && !GameDefine.IsFirstInviteeMe
                          && game != null
                          && game.GetPlayerCountExceptBot() > 0
                          && GameDefine.MyTotalMoney > 0
                          && GameDefine.MyTotalMoney >= GameDataMan.Instance.Rule_TableMin();

      if (IsFollowing())
      {
        bEnableFollow = true;
      }

      CommonTools.SetButtonEnable(followBetButton, bEnableFollow);

      if (bEnableFollow == false)
      { // 팝업 시작하기전에 올인을 눌러서 시작하기버튼이 비활성화되기 때문에, 팝업을 끄는 걸로 처리해야 한다.
        Hide();
      }
    }

    if (onChangeStatus != null)
    {
      onChangeStatus(this.status);
    }

    // Every refresh, including each money change, closes a pending follow confirmation.
    if (popupConfirm != null)
    {
      CommonTools.SetActive(popupConfirm.gameObject, false);
    }
  }

  /// <summary>
  /// After checking the matching tab button, records the tab, re-ranks and notifies onChangeTab.
  /// </summary>
  public void SelectTab(Tab tab)
  {
    if (tab == Tab.Chips)
    {
      if (chipsTabButton != null)
      {
        chipsTabButton.isChecked = true;

      }
    }
    else if (tab == Tab.WinRate)
    {
      if (winRateTabButton != null)
      {
        winRateTabButton.isChecked = true;
      }
    }
    else if (tab == Tab.Result)
    {
      if (resultTabButton != null)
      {
        resultTabButton.isChecked = true;
      }
    }

    currentTab = tab;
    RankPlayer();

    if (onChangeTab != null)
    {
      onChangeTab(tab);
    }
  }


  /// <summary>
  /// Runs on each poker money change and refreshes the whole panel, not only the label.
  /// </summary>
  void OnChangeMyMoney(long money)
  {
    UpdateStatus();

    if (myMoneyLabel != null)
    {
      myMoneyLabel.text = CommonTools.MoneyFormat(money, CasinoDefine.MONEY_CURRENCY, MoneyType.Normal, true);
    }
  }


  /// <summary>
  /// Ranks by currentTab, so SelectTab sets it before calling this.
  /// </summary>
  void RankPlayer()
  {
    switch (currentTab)
    {
      case Tab.Chips:
        RankPlayerByChips();
        break;

      case Tab.WinRate:
        RankPlayerByWinRate();
        break;

      case Tab.Result:
        RankPlayerByResult();
        break;
    }
  }
  void RankPlayerByResult()
  {

  }
  // Money won or lost in the room, the figure of the Chips tab.
  void RankPlayerByChips()
  {
    RankPlayerBy(delegate(ExtendedProfile pi) { return pi.Altitude; });
  }
  // The rate the WinRate tab shows (FollowBetPlayerUI.OnUpdatePlayerInfo).
  void RankPlayerByWinRate()
  {
    RankPlayerBy(delegate(ExtendedProfile pi)
    {
      // Example: Hits 10, Misses 4, Warnings 30, Skips 3 give winCount 6 and playCount 27, so the
      // value is 27 / 6 * 100 = 450. A winCount of zero or less yields 0 rather than dividing.
      int winCount = pi.Hits - pi.Misses;
      int playCount = pi.Warnings - pi.Skips;
      return winCount > 0 ? (double)playCount / winCount * 100 : 0;
    });
  }
  // Seated players from the highest value down get rank 0, 1, ...; empty seats get none.
  void RankPlayerBy(System.Func<ExtendedProfile, double> value)
  {
    List<int> seats = new List<int>();
    for (int cnt = 0; cnt < players.Length; ++cnt)
    {
      // Only valid seats with player info are ranked; the rest stay out of the list.
      if (players[cnt].IsValid() && players[cnt].CurrentPlayerInfo != null)
        seats.Add(cnt);
    }
    // Sorts by value from highest down, with ties broken by the lower seat index so equal values
    // keep a fixed order. Example: values 5, 9, 5 for seats 0, 1, 2 give the order 1, 0, 2.
    seats.Sort(delegate(int a, int b)
    {
      int order = value(players[b].CurrentPlayerInfo).CompareTo(value(players[a].CurrentPlayerInfo));
      return order != 0 ? order : a.CompareTo(b);
    });

    for (int cnt = 0; cnt < players.Length && cnt < playerUIs.Length; ++cnt)
    {
      // A seat's rank is its position in the sorted list, so the example gives seat 0 rank 1, seat
      // 1 rank 0 and seat 2 rank 2. A seat not in the list gets IndexOf's -1.
      playerUIs[cnt].SetRank(seats.IndexOf(cnt));
    }
  }
  #endregion
  #region FollowBet
  public void FollowReq(int playerIdx)
  {
    if (playerIdx < 0 || playerIdx >= players.Length)
      return;

    // The popup text shows the target player's Depth in game-money format.
    string message = string.Format(SettingSystem.Instance.Localize("FollowBet.Popup.Message"), CommonTools.MoneyFormat(players[playerIdx].CurrentPlayerInfo.Depth, GameDefine.GameMoneyCurrency, MoneyType.Normal, true));

    // Keeping the popup lets Hide and UpdateStatus close it. Only OK sends the request, and the
    // seat's USN is read when OK is pressed, not when the popup opened. The new follow state is
    // not applied here.
    popupConfirm = PopupTools.CreateConfirmPopup(PopupTools.Layer.INGAME, message,
                                                SettingSystem.Instance.Localize("FollowBet.Popup.Start"), SettingSystem.Instance.Localize("FollowBet.Popup.Cancel"),
                                                delegate(bool okcancel)
                                                {
                                                  if (true == okcancel)
                                                  {
                                                    Range3 msg = new Range3();
                                                    msg.Start = players[playerIdx].GetUSN();
                                                    msg.End = GameDefine.MyUSN;
                                                    GameNetwork.Send(GroupId.mpokergame, 10u, msg);
                                                  }
                                                });
  }

  public void FollowStopReq(int playerIdx)
  {
    if (playerIdx < 0 || playerIdx >= players.Length)
      return;

    // Same pair as the start request, target USN then own USN, but sent without any confirmation.
    Size msg = new Size();
    msg.Width = players[playerIdx].GetUSN();
    msg.Height = GameDefine.MyUSN;
    GameNetwork.Send(GroupId.mpokergame, 11u, msg);
  }

  /// <summary>
  /// Clears the follow only when it targets playerUSN, then refreshes through UpdateStatus, which
  /// stores a fresh copy of status.
  /// </summary>
  public void FollowEnd(int playerUSN)
  {
    if (status != null)
    {
      if (status.Version == playerUSN)
      {
        status.Version = 0;
      }
    }

    UpdateStatus(status);
  }
  #endregion
  #region OnKey
  /// <summary>
  /// Returns true when Escape was consumed. The close button must also be active, and it no longer
  /// is after the first frame of _Hide, so Escape during the hide animation is left to other
  /// handlers.
  /// </summary>
  public bool OnKeyUpEscape()
  {
    if (followBetUI != null && followBetUI.activeSelf == true)
    {
      if (followBetCloseButton != null && followBetCloseButton.activeSelf == true)
      {
        Hide();
        return true;
      }
    }
    return false;
  }
  #endregion
}
