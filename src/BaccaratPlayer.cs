/*
 * Drives one seat's player on the Baccarat table by turning named server notifications into calls
 * on its serialized BaccaratPlayerUI. Awake registers every handler with the BaccaratCallback
 * singleton. Most handlers compare a user number in the message with GetUSN, so only the matching
 * seat reacts. Shared round state is read from the BaccaratDataPool singleton: the chance-game
 * leader's user number, whether a chance game is playing, and the leader effect delay. The
 * chance-game leader badge is shown through at most one pending delayed job, held in
 * delayShowChanceGameLeaderRoutine. That job is restarted on each chance-game notification and
 * cancelled when a selection notification with level 0 arrives.
 */
using App.Models;
using BACCARAT;
using JOB;
using DrareVo.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaccaratPlayer : GamePlayer
{
    private const string LP = "BaccaratPlayer ] ";
    [SerializeField]
    private BaccaratPlayerUI ui;

    /// <summary>
    /// Timer audio source; OnDestroy stops it only when it has been set.
    /// </summary>
    private AudioSource timerSoundPlayer;

    /// <summary>
    /// Handle to the pending DelayShowChanceGameLeader job. It is stopped by ref before each new
    /// job starts and when a level-0 selection notification arrives, so an older delayed show
    /// cannot switch the badge on after a newer decision.
    /// </summary>
    private Coroutine delayShowChanceGameLeaderRoutine;

    protected override void Awake()
    {
        // The base Awake runs before the callbacks are registered, so base setup is complete
        // before any Baccarat message can reach this seat.
        base.Awake();
        // Baccarat message callback 등록
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetAmountNtf", new Action<object>(OnRcvBetAmountNtf));
        // Bet adjustments are routed to the same handler as new bet amounts, so both update the
        // seat's UI and table money in the same way.
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvBetAmountAdjustNtf", new Action<object>(OnRcvBetAmountNtf));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnPlayerSitdown", new Action<object>(OnPlayerSitdown));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnPlayerSitdownOnJoin", new Action<object>(OnPlayerSitdownOnJoin));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvResultNtf", new Action<object>(OnRcvResultNtf));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvPlayerInfoNtf", new Action<object>(OnRcvPlayerInfoNtf));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnUpdatePlayerBetting", new Action<object>(OnUpdatePlayerBetting));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnClearPlayerBetting", new Action<object>(OnClearPlayerBetting));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterWaitCannotPlay", new Action<object>(OnEnterWaitCannotPlay));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterCanPlay", new Action<object>(OnEnterCanPlay));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvChanceGameNtf", new Action<object>(OnRcvChanceGameNtf));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterWaitGameClear", new Action<object>(OnEnterWaitGameClear));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvChanceGameSelectPBNtf", new Action<object>(OnRcvChanceGameSelectPBNtf));
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvSnapShot", new Action<object>(OnRcvSnapShot));
    }

    private void OnDestroy()
    {
        if (timerSoundPlayer != null)
        {
            timerSoundPlayer.Stop();
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void ResetNewGame()
    {
        base.ResetNewGame();
        // The base reset runs first, and then Invalidate refreshes this seat for the new round.
        Invalidate();
    }

    public override void Clear()
    {
        base.Clear();
        // After the base clear, the timer animation is stopped as well.
        StopTimerAni();
    }

    /// <summary>
    /// Acts only when the record's Index equals this seat's user number. It passes the raw message
    /// to the UI and then uses the record's Elapsed value as the table money.
    /// </summary>
    private void OnRcvBetAmountNtf(object param)
    {
        Record ntf = param as Record;
        if (ntf.Index == GetUSN())
        {
            ui.OnRcvBetAmountNtf(param);
            ui.UpdateTableMoney(ntf.Elapsed);
        }
    }

    /// <summary>
    /// Unlike the other betting handlers, this one applies no user-number filter: every seat
    /// forwards the message to its own UI.
    /// </summary>
    private void OnClearPlayerBetting(object param)
    {
        ui.OnClearPlayerBetting(param);
    }

    private void OnUpdatePlayerBetting(object param)
    {
        // This is a direct cast, so a message of another type throws here instead of being
        // skipped.
        PLAYERBETTING playerBetting = (PLAYERBETTING)param;
        if (playerBetting.USN == GetUSN())
        {
            ui.OnUpdatePlayerBetting(playerBetting);
        }
    }

    /// <summary>
    /// Highlights the seat only if it belongs to the local player. It shows the leader badge when
    /// the pool's chanceGameLeaderUSN equals this seat's user number. The on-join variant below
    /// behaves the same way.
    /// </summary>
    private void OnPlayerSitdown(object param)
    {
        if (ui != null)
        {
            // 플레이어 해이라이팅
            ui.ShowHighlight(IsMe());
            ui.ShowChanceGameLeader(ZalbeZaMono<BaccaratDataPool>.Instance.chanceGameLeaderUSN == GetUSN(), IsMe());
        }
    }

    private void OnPlayerSitdownOnJoin(object param)
    {
        if (ui != null)
        {
            // 플레이어 해이라이팅
            ui.ShowHighlight(IsMe());
            ui.ShowChanceGameLeader(ZalbeZaMono<BaccaratDataPool>.Instance.chanceGameLeaderUSN == GetUSN(), IsMe());
        }
    }

    /// <summary>
    /// Scans the result parts for the first one whose payload Code equals this seat's user number
    /// and shows that payload's Amount as table money. During a chance game it also looks for a
    /// PLAYER or BANKER bet whose type equals the result's winSide and whose winMoney is positive.
    /// For example, with winSide BANKER and bets TIE then BANKER with winMoney 200, TIE is skipped
    /// and the reward is shown.
    /// </summary>
    public void OnRcvResultNtf(object param)
    {
        Section ntf = param as Section;

        for (int i = 0, count = ntf.Parts.Count; i < count; ++i)
        {
            Bundle res = ntf.Parts[i];
            if (res == null)
                continue;

            ExtendedProfile playerMoney = res.Payload;
            if (playerMoney == null)
                continue;

            if (ui == null)
                continue;

            if (playerMoney.Code == GetUSN())
            {
                ui.UpdateTableMoney(playerMoney.Amount);

                if (ZalbeZaMono<BaccaratDataPool>.Instance.isChanceGamePlaying)
                {
                    for(int j=0,jCount= res.Batch.listBet.Count; j<jCount;++j)
                    {
                        if (res.Batch.listBet[j].type != (short)BACCARAT.BETTYPE.PLAYER && res.Batch.listBet[j].type != (short)BACCARAT.BETTYPE.BANKER)
                            continue;

                        if(res.Batch.listBet[j].type==ntf.Flags.winSide)
                        {
                            if(res.Batch.listBet[j].winMoney > 0)
                            {
                                ui.ShowChanceGameReward(true);
                                break;
                            }
                        }
                    }
                }
                // Stops the scan after this seat's part, whether or not a reward was found.
                break;
            }
        }
    }
    /// <summary>
    /// Returns quietly when the message is not a PayloadList. Otherwise only the first entry whose
    /// Code matches this seat updates the table money.
    /// </summary>
    public void OnRcvPlayerInfoNtf(object param)
    {
        PayloadList ntf = param as PayloadList;
        if (ntf == null)
            return;

        for (int i = 0, count = ntf.Payloads.Count; i < count; ++i)
        {
            ExtendedProfile playerInfo = ntf.Payloads[i];
            if (playerInfo == null)
                continue;

            if (ui == null)
                continue;

            if (playerInfo.Code == GetUSN())
            {
                ui.UpdateTableMoney(playerInfo.Amount);
                break;
            }
        }
    }

    private void SetTimerAni(float stateTime, float remainTime)
    {
    }

    private IEnumerator ShowTimer(float delayTime)
    {
        yield return null;
    }

    private void StopTimerAni()
    {
    }

    /// <summary>
    /// Gives the base class this seat's serialized UI.
    /// </summary>
    protected override GamePlayerUI GetUI()
    {
        return ui;
    }

    /// <summary>
    /// The base seating runs first, and then the empty-seat marker is hidden. The sit effect plays
    /// only for a live sit-down, not for seats restored on join. Ownership is checked against
    /// GameDefine.MyUSN.
    /// </summary>
    public override void SitDown(ExtendedProfile playerInfo, bool isOnJoin)
    {
        base.SitDown(playerInfo, isOnJoin);
        ui.ShowSeat(false);
        if (!isOnJoin)
        {
            if (ui != null)
            {
                bool isMine = playerInfo.Code == GameDefine.MyUSN;
                ui.ShowSitEffect(true, isMine);
            }
        }
    }

    public override void StandUp()
    {
        // After the base stand-up, the empty-seat marker is shown again.
        base.StandUp();
        if (ui != null)
        {
            ui.ShowSeat(true);
        }
    }

    private void UpdateUIBettingSymbols()
    {
    }

    private void UpdateUIBettingZone()
    {
    }

    protected override void OnUpdateUI()
    {
        // The base refresh runs before the Baccarat betting symbol and zone refreshes.
        base.OnUpdateUI();
        UpdateUIBettingSymbols();
        UpdateUIBettingZone();
    }

    public override void OnRcvChatting(string msg)
    {
        if (ui != null)
        {
            ui.OnRcvChatting(msg);
        }
    }

    /// <summary>
    /// Waits one frame before forwarding the chat text to the UI.
    /// </summary>
    private IEnumerator ShowChattingBubble(string msg)
    {
        yield return null;

        if (ui == null)
        {
            yield break;
        }

        if (ui != null)
        {
            ui.OnRcvChatting(msg);
        }
    }

    public void HideTableStuffs()
    {
        if (ui != null)
        {
            ui.HideTableStuffs();
        }
    }

    public void ShowTableStuffChoice(List<Measure> stuffs)
    {
        if (ui != null)
        {
            ui.ShowTableStuffChoice(stuffs);
        }
    }

    public void ThrowTableStuff(TableStuffKind tableStuff, Vector3 receivePos)
    {
        if (ui != null)
        {
            // The UI coroutine is started on this MonoBehaviour, so Unity stops it if this seat's
            // object is deactivated or destroyed.
            Coroutine cor = StartCoroutine(ui.ThrowTableStuff(tableStuff, receivePos));
        }
    }

    public Vector3 GetTableStuffReceivePos()
    {
        if (ui != null)
        {
            return ui.GetTableStuffReceivePos();
        }
        // Returns Vector3.zero when the seat has no UI.
        return Vector3.zero;
    }

    /// <summary>
    /// Entering this state hides the leader badge. OnEnterCanPlay does the same.
    /// </summary>
    public void OnEnterWaitCannotPlay(object param)
    {
        if (ui != null)
        {
            ui.ShowChanceGameLeader(false, IsMe());
        }
    }

    public void OnEnterCanPlay(object param)
    {
        if (ui != null)
        {
            ui.ShowChanceGameLeader(false, IsMe());
        }
    }

    /// <summary>
    /// A snapshot recomputes the leader badge from the pool's current chanceGameLeaderUSN.
    /// </summary>
    public void OnRcvSnapShot(object param)
    {
        if (ui != null)
        {
            ui.ShowChanceGameLeader(ZalbeZaMono<BaccaratDataPool>.Instance.chanceGameLeaderUSN == GetUSN(), IsMe());
        }
    }
    /// <summary>
    /// The badge is made visible only when the notification's Id is this seat's user number. The
    /// previous delayed job is stopped first, so only the latest notification decides the badge.
    /// </summary>
    public void OnRcvChanceGameNtf(object param)
    {
        Handle ntf = param as Handle;
        bool bVisible = false;
        if (ntf.Id == GetUSN())
        {
            bVisible = true;
        }
        JOB.Manager.Instance.StopJob(ref delayShowChanceGameLeaderRoutine);
        delayShowChanceGameLeaderRoutine = JOB.Manager.Instance.StartJob(DelayShowChanceGameLeader(bVisible));
    }
    /// <summary>
    /// Showing the badge waits LEADER_EFFECT_TIME first, while hiding it happens without waiting.
    /// </summary>
    private IEnumerator DelayShowChanceGameLeader(bool bVisible)
    {
        if(bVisible)
        {
            yield return JOB.Manager.Instance.WaitForSeconds(ZalbeZaMono<BaccaratDataPool>.Instance.LEADER_EFFECT_TIME);
            if(ui!=null)
            {
                ui.ShowChanceGameLeader(bVisible, IsMe());
            }
        }
        else
        {
            if (ui != null)
            {
                ui.ShowChanceGameLeader(bVisible, IsMe());
            }
        }
    }
    /// <summary>
    /// Clears both the leader badge and the chance-game reward before the next round.
    /// </summary>
    public void OnEnterWaitGameClear(object param)
    {
        if (ui != null)
        {
            ui.ShowChanceGameLeader(false, IsMe());
            ui.ShowChanceGameReward(false);
        }
    }

    /// <summary>
    /// Ignores notifications whose Level is not 0. Otherwise it cancels any pending delayed show
    /// and hides the badge right away.
    /// </summary>
    private void OnRcvChanceGameSelectPBNtf(object param)
    {
        Badge ntf = param as Badge;

        if(ntf.Level!=0)
        {
            return;
        }
        JOB.Manager.Instance.StopJob(ref delayShowChanceGameLeaderRoutine);
        if (ui != null)
        {
            ui.ShowChanceGameLeader(false, IsMe());
        }
    }
}
