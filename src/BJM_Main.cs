/*
 * Runs the client side of a multi-seat blackjack table. It turns server messages into table
 * animations and turns the local user's clicks into outgoing requests. Each game-group message
 * gets its own RcvGameZalderen coroutine, which waits until JOB.Manager's runningJob flag is free
 * and then starts the handler for that tag. State-change notices go through OnRcvGameStateChange,
 * which waits out any dealer hidden-card reveal before calling ChangeGameState; the
 * OnEnterGameState and OnLeaveGameState overrides then send each state to its own handler. Most
 * handlers check gameState, animate through BJM_Place and BJM_Player, and end with
 * NextFlowStateReq for the state they served, while activeHandId, delayerHiddenOpen, cardsInShoe
 * and currentUnderButton carry state between these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using DrareVo.Common;
using App.Models;

public class BJM_Main : GameMain 
{
    /// <summary>
    /// Sets the length of the players and playerUIs arrays and is copied into base.constMaxPlayer
    /// in Awake; OnRcvTableStuffNtf loops GetPlayer up to that base value, so both arrays must keep
    /// at least this many entries.
    /// </summary>
    const int MaxPlayerCount = 5;                                   // 최대 플레이어 수
    /// <summary>
    /// Index of the dealer's entry in places, read by DealerFirstCardIsAceOrTen, OnRcvDealerIsTen,
    /// OnRcvSettleInsurance and OnRcvHandDone, so places must hold at least six entries or those
    /// lookups throw.
    /// </summary>
    const int DealerPlaceIndex = 5;                                 // 딜러 자리
    /// <summary>
    /// Slot numbers handed to BJM_Player.GetPlace in UpdateBettingZoneStatus to fetch the extra
    /// places the local player holds beside the main one.
    /// </summary>
    const int OccupyLeft = 0;                                       // 플레이어 기준 좌측 자리
    const int OccupyRight = 2;                                      // 플레이어 기준 우측 자리
    /// <summary>
    /// OnRcvMsg treats this tag as a state change for any group other than GROUP_GAME; game-group
    /// messages are never compared against it.
    /// </summary>
    const uint StateChangeNtfTag = 1;                               // 상태 변경 알림
    /// <summary>
    /// Sent to GROUP_MANAGER by the /mission admin command in OnAdminCommand.
    /// </summary>
    const uint AdminMissionControlTag = 2;                          // 미션 관리자 명령

    /// <summary>
    /// Indexed by seat number: Awake writes each element's array index into constSeatIDX, so the
    /// inspector order fixes the seat numbers used by GetPlace and by every left/right adjacency
    /// check.
    /// </summary>
    [SerializeField] protected BJM_Place[] places;
    /// <summary>
    /// GetPlayer and GetPlayerUI index these arrays by seat, so element i must belong to the seat
    /// whose place is places[i].
    /// </summary>
    [SerializeField] protected BJM_Player[] players = new BJM_Player[MaxPlayerCount];
    [SerializeField] protected BJM_PlayerUI[] playerUIs = new BJM_PlayerUI[MaxPlayerCount];

    public BJM_ButtonsBetting BettingButton
    {
        get
        {
            return bettingButton;
        }
    }
    public BJM_Dealer Dealer
    {
        get
        {
            return dealer;
        }
    }

    /// <summary>
    /// Set only by ActiveHand from a cloned coordinate. X is compared with the local user number, Y
    /// selects the place and Z the hand within it. ResetNewGame sets it to null, and the choice
    /// enter, leave and click paths do nothing while it is null.
    /// </summary>
    Coordinate activeHandId;                                      // 최근 활성화된 핸드번호
    [SerializeField] protected BJM_StateTimer stateTimer;                    // 상태 타이머
    /// <summary>
    /// The bottom button group that is showing now; the Show*Button methods compare against it,
    /// hide it and replace it with whatever Show() returns, so it must always match what is on
    /// screen.
    /// </summary>
    BJM_Buttons currentUnderButton;                                // 현재 활성화된 하단 버튼들

    [SerializeField] protected BJM_ButtonsObserver observerButton;                  // 옵져버 버튼
    [SerializeField] protected BJM_ButtonsBetting bettingButton;                   // 베팅 버튼
    [SerializeField] protected BJM_ButtonsPlayChoice playChoiceButton;               // 선택 버튼
    [SerializeField] protected BJM_ButtonsAdvice adviceButton;                   // 조언 버튼
    [SerializeField] protected BettingChip bettingChip;                        // 칩

    [SerializeField] protected UILabel cardsInShoeLabel;                       // 카드슈 남은 카드 수
    /// <summary>
    /// Updated from shuffle, deal and snapshot messages and written into cardsInShoeLabel by
    /// OnUpdateUI after Invalidate.
    /// </summary>
    [SerializeField] protected int cardsInShoe;                                // 카드슈 남은 카드 수

    [SerializeField] protected BJM_Mission mission;                            // 미션
    [SerializeField] protected BJM_Dealer dealer;                              // 딜러

    [SerializeField] protected Animation shoeShuffleAni;                       // 슈 섞는 애니메이션
    [SerializeField] protected UILabel betMinMaxLabel;                         // Min-Max 표시기

    [SerializeField] protected GameConfirmPopup vacateConfirmPopup;             // 빈 팝업
    [SerializeField] protected BJM_ChangeChannelPopup changeChannelPopup;       // 채널변경 팝업
    [SerializeField] protected BJM_MissionAlertPopup missionAlertPopup;         // 미션설명 팝업

    /// <summary>
    /// True only while OnRcvDealerHidden reveals a hidden card; OnRcvGameStateChange and
    /// OnRcvDealCard poll it every frame, so a state change or a new card never starts in the
    /// middle of that reveal.
    /// </summary>
    bool delayerHiddenOpen;

    /// <summary>
    /// Raised from _OnRcvBetNtf with the result code of each bet result that belongs to the local
    /// user, success included, before any alert is shown.
    /// </summary>
    public System.Action<BetError> onRcvBetButtonNtf;

    /// <summary>
    /// Fills constMaxPlayer, each place's seat index and the vacate-popup handler before calling
    /// base.Awake, so the base class already sees them during its own Awake.
    /// </summary>
    protected override void Awake() 
    {
        base.constMaxPlayer = MaxPlayerCount;
        // For Bet Control
        for (int i = 0; i < players.Length; i++)
        {
            // All three bet-control callbacks point at OnRcvBetNtf, so the local user's bet
            // results go through the same _OnRcvBetNtf path used for other players' notifications.
            players[i].InitBetControl(OnRcvBetNtf, OnRcvBetNtf, OnRcvBetNtf);
        }
        // Place의 seatIndex를 매핑해둔다
        for (int i = 0; i < places.Length; i++)
        {
            places[i].constSeatIDX = i;
        }

        // 퇴장 확인 POPUP
        if (vacateConfirmPopup != null)
        {
            vacateConfirmPopup.onClickOk += OnClickVacateConfirmOk;
        }
        
        base.Awake();
    }

    /// <summary>
    /// Starts every client as an observer: only the observer group is active and currentUnderButton
    /// points at it, which lets ShowBettingButton and ShowPlayChoiceButton hide it properly when
    /// the user sits.
    /// </summary>
    protected override void Start() 
    {
        base.Start();

        // 카드슈 남은카드수
        CommonTools.SetActive(cardsInShoeLabel, false);

        // 버튼들
        CommonTools.SetActive(observerButton, true);
        // Must match the group activated above; if it pointed elsewhere, the Show*Button methods
        // would hide the wrong group or skip the switch.
        currentUnderButton = observerButton;
        CommonTools.SetActive(bettingButton, false);
        CommonTools.SetActive(playChoiceButton, false);
        CommonTools.SetActive(adviceButton, false);

        // 버튼 상태 갱신
        UpdateMainMenuBtnState();

        // 팝업들
        CommonTools.SetActive(vacateConfirmPopup, false);

        // 튜토리얼
        if (GameTutorial.IsActive == true)
        {
            // Lets OnHideGameTutorial react when a tutorial step closes; it is only subscribed
            // when a tutorial instance exists at start.
            GameTutorial.Instance.onHide += OnHideGameTutorial;
        }

        // OnDestroy ends a group with this same name, so the two strings must stay identical for
        // the tracking group to close.
        ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("딜러 영역:blackjack_multi");
        delayerHiddenOpen = false;
    }

    /// <summary>
    /// Closes the tracking group only if the tracking singleton still exists, then stops every
    /// background track and sound through the sound system when it is alive.
    /// </summary>
    void OnDestroy()
    {
        if (ZalbeZaMono<UserTracking>.IsActive == true)
        {
            ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("딜러 영역:blackjack_multi", false);
        }

        if (SoundSystem.IsActive == true)
        {
            SoundSystem.Instance.StopBGM(null, false);
            SoundSystem.Instance.StopSound(null, false);
        }
    }

    protected override void Update() 
    {
        base.Update();
    }

    /// <summary>
    /// While AutoPlay is on, the idle-disconnect rule is switched off regardless of what the base
    /// class would decide.
    /// </summary>
    public override bool IsEnableNoActionDisconnect() 
    {
        if (BJM_Define.AutoPlay)
        {
            return false;
        }

        return base.IsEnableNoActionDisconnect();
    }   

    public override void OnDisconnectedNetwork() 
    {
        base.OnDisconnectedNetwork();
        
        // 끊어지면 타이머를 정지
        if (stateTimer != null)
        {
            stateTimer.StopTimer();
        }
    }

    /// <summary>
    /// Clears everything tied to the previous round: card and chip managers, each place, the active
    /// hand, the timer, the button groups (with advice forced hidden) and the mission, then calls
    /// Invalidate so OnUpdateUI redraws.
    /// </summary>
    protected override void ResetNewGame() 
    {
        base.ResetNewGame();

        BJM_CardManager.Instance.ResetNewGame();
        BJM_ChipManager.Instance.ResetNewGame();

        for (int i = 0; i < places.Length; i++)
        {
            places[i].ResetNewGame();
        }

        // With this null, OnClickChoice and the choice-state handlers ignore input until the next
        // ActiveHand call.
        activeHandId = null;

        if (stateTimer != null) stateTimer.StopTimer();

        if (observerButton != null) observerButton.ResetNewGame();
        if (bettingButton != null) bettingButton.ResetNewGame();
        if (playChoiceButton != null) playChoiceButton.ResetNewGame();
        CommonTools.SetActive(adviceButton, false);

        if (mission != null) mission.ResetNewGame();

        Invalidate();
    }

    /// <summary>
    /// No range check here or in GetPlayerUI and GetPlace: an index outside the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public override GamePlayer GetPlayer(int index) 
    {
        return players[index];
    }

    public override GamePlayerUI GetPlayerUI(int index) 
    {
        return playerUIs[index];
    }    

    public BJM_Place GetPlace(int index)
    {
        return places[index];
    }

    /// <summary>
    /// Runs once the local user enters a room. isInvited is forced false before base sees it while
    /// a tutorial is playing. Music, the min-max label, the chip set for the room category and the
    /// place buttons are then set up.
    /// </summary>
    public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
    {
        // 인비테이션으로 들어온 유저가 튜토리얼 중이라면 false 강제 설정
        if (GameTutorial.IsActive == true)
        {
            if (GameTutorial.Instance.IsPlaying() == true)
            {
                isInvited = false;
            }
        }

        base.OnJoinRoom(emptySeat, isReconnect, isInvited);

        // BGM 
        PlayBGM();

        // MIN - MAX
        if (betMinMaxLabel != null)
        {
            // A table maximum at or above 9999999999999 is shown as the minimum followed by "NO
            // LIMIT", e.g. "100 - NO LIMIT"; any lower maximum prints both formatted amounts.
            if (GameDataMan.Instance.Rule_MaxBetMoney() >= 9999999999999L)
            {
                betMinMaxLabel.text = string.Format("{0} - NO LIMIT", 
                                CommonTools.MoneyFormat(GameDataMan.Instance.Rule_MinBetMoney(), MoneyType.Normal));
            }
            else
            {
                betMinMaxLabel.text = string.Format("{0} - {1}", 
                                CommonTools.MoneyFormat(GameDataMan.Instance.Rule_MinBetMoney(), MoneyType.Normal),
                                CommonTools.MoneyFormat(GameDataMan.Instance.Rule_MaxBetMoney(), MoneyType.Normal));
            }
        }
                
        // The room category is matched against GameDefine.Categories; the first non-null entry
        // with the same category supplies the chip seed, samples and weights, and with no match
        // bettingChip is left as it was.
        int category = (int)GameDataMan.Instance.GetRoomCategory();

        // 입장한 방 카테고리에 맞는 베팅칩셋
        if (bettingChip != null)
        {
            for(int i = 0; i < GameDefine.Categories.Count; ++i)
            {
                if(GameDefine.Categories[i] != null)
                {
                    if(GameDefine.Categories[i].category == category)
                    {
                        Histogram vBChipInfo = GameDefine.Categories[i].buyinInfo;

                        bettingChip.SettingChips(vBChipInfo.Seed, vBChipInfo.Samples, vBChipInfo.Weights);
                        break;
                    }
                }
            }
        }

        // Runs after base.OnJoinRoom so the sit, occupy and invite buttons reflect the seats
        // already filled.
        UpdatePlaceButtonStatus();

        // Facebook
        PublishFacebook.Opengraph(PublishFacebook.Index.PLAY_GAME_GENRE_BLACKJACK);

        // user_tracking
        ZalbeZaMono<UserTracking>.Instance.LogEvent(zalderen.GALVELIOGameSSN.NGSSN_BLACKJACK_MULTI);
    }

    /// <summary>
    /// Music stops only when the exiting user is the local one, and it stops before base.OnExitRoom
    /// runs.
    /// </summary>
    public override void OnExitRoom(int USN) 
    {
        // exit 대상이 나일 경우에만.
        if (USN == GameDefine.MyUSN)
        {
            StopBGM();
        }

        base.OnExitRoom(USN);
    }    
    
    /// <summary>
    /// The seat comes from playerInfo.Alpha and picks both the place and its UI. The occupy effect
    /// is suppressed when isOnJoin is true, which covers players replayed during a join. A local
    /// sit-down brings up the betting group, and the place buttons and betting zones are recomputed
    /// because a seat changed.
    /// </summary>
    public override void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin) 
    {
        base.PlayerSitdown(playerInfo, isOnJoin);

        int seat = playerInfo.Alpha;
        BJM_Player player = FindPlayerBySeat(seat) as BJM_Player;
        if (player != null)
        {
            // FindPlayerBySeat may return null if no player is bound to that seat yet; then only
            // the button and zone refresh below runs.
            player.OccupyPlaceMain(GetPlace(seat), GetPlayerUI(seat) as BJM_PlayerUI, !isOnJoin);
        }
        
        // myUSN일 경우
        if (GameDefine.MyUSN == playerInfo.Code)
        {
            ShowBettingButton();
        }
        
        UpdatePlaceButtonStatus();
        UpdateBettingZoneStatus();

        AudioSource temp = SoundSystem.Instance.PlaySound(BJM_Sound.SitDown);
    }

    /// <summary>
    /// The reverse of PlayerSitdown. A local stand-up returns to the observer group. The betting
    /// and advice groups are told which user left. Place buttons and zones are recomputed.
    /// </summary>
    public override void PlayerStandUp(int USN, bool exitRoom = false) 
    {
        base.PlayerStandUp(USN, exitRoom);

        // 퇴장한 유저가 본인일 경우
        if (GameDefine.MyUSN == USN)
        {
            ShowObserverButton();
        }

        // 버튼들
        if (bettingButton != null) bettingButton.OnPlayerStandUp(USN);
        if (adviceButton != null) adviceButton.OnPlayerStandUp(USN);

        UpdatePlaceButtonStatus();
        UpdateBettingZoneStatus();

        AudioSource temp = SoundSystem.Instance.PlaySound(BJM_Sound.StandUp);
    }

    /// <summary>
    /// Base runs first, then the gameState field picks the enter handler; isOnJoin reaches only the
    /// handlers that would otherwise start sounds or timers, so they can leave that to the
    /// snapshot.
    /// </summary>
    protected override void OnEnterGameState(int data1, int data2, bool isOnJoin) 
    {
        base.OnEnterGameState(data1, data2, isOnJoin);

        // Any state without a case here does nothing on entry on the client side.
        switch(gameState)
        {
            case GameState.GS_START :                        OnEnterStart();                      break;
            case GameState.GS_MISSION_GAME :                 OnEnterMissionGame();                break;
            case GameState.GS_CARDSHOE_SHUFFLE :             OnEnterShuffle(isOnJoin);            break;
            case GameState.GS_BETTING_MAIN :                 OnEnterBettingMain(isOnJoin);        break;
            case GameState.GS_DEALCARD_MAIN :                OnEnterDealCardMain();               break;
            case GameState.GS_DEALERHAND_ISACE :             OnEnterDealerHandIsAce(isOnJoin);    break;
            case GameState.GS_SETTLEMENT_INSURANCE :         OnEnterSettlementInsurance();        break;
            case GameState.GS_DEALERHAND_ISTEN :             OnEnterDealerHandIsTen();            break;
            case GameState.GS_PLAYERHAND :                   OnEnterPlayerHand();                 break;
            case GameState.GS_PLAYERHAND_2CARDS :            OnEnterPlayerHand2Cards();           break;
            case GameState.GS_PLAYERHAND_CHOICE :            OnEnterPlayerHandChoice(isOnJoin);   break;
            case GameState.GS_PLAYERHAND_HIT :               OnEnterPlayerHandHit();              break;
            case GameState.GS_PLAYERHAND_STAND :             OnEnterPlayerHandStand();            break;
            case GameState.GS_PLAYERHAND_DOUBLEDOWN :        OnEnterPlayerHandDoubleDown();       break;
            case GameState.GS_PLAYERHAND_SPLIT :             OnEnterPlayerHandSplit();            break;
            case GameState.GS_PLAYERHAND_ILLEGAL :           OnEnterPlayerHandIllegal();          break;
            case GameState.GS_PLAYERHAND_DONE :              OnEnterPlayerHandDone();             break;
            case GameState.GS_DEALERHAND :                   OnEnterDealerHand();                 break;
            case GameState.GS_SETTLEMENT :                   OnEnterSettlement();                 break;
            case GameState.GS_TABLESTUFF :                   OnEnterTableStuff();                 break;
            case GameState.GS_END :                          OnEnterEnd();                        break;
            case GameState.GS_RESULT :                       OnEnterResult();                     break;
            case GameState.GS_WAIT_GAMECLEAR :               OnEnterWaitGameClear();              break;
        }
    }

    /// <summary>
    /// Dispatches on the gameState field rather than on nextGameState; only OnLeaveBettingMain
    /// receives the next state, because it acts only when the next state is GS_BETTING_MAIN_RTT.
    /// </summary>
    protected override void OnLeaveGameState(GameState nextGameState) 
    {
        base.OnLeaveGameState(nextGameState);

        switch(gameState)
        {
            case GameState.GS_START :                        OnLeaveStart();                      break;
            case GameState.GS_MISSION_GAME :                 OnLeaveMissionGame();                break;
            case GameState.GS_CARDSHOE_SHUFFLE :             OnLeaveShuffle();                    break;
            case GameState.GS_BETTING_MAIN :                 OnLeaveBettingMain(nextGameState);   break;
            case GameState.GS_DEALCARD_MAIN :                OnLeaveDealCardMain();               break;
            case GameState.GS_DEALERHAND_ISACE :             OnLeaveDealerHandIsAce();            break;
            case GameState.GS_SETTLEMENT_INSURANCE :         OnLeaveSettlementInsurance();        break;
            case GameState.GS_DEALERHAND_ISTEN :             OnLeaveDealerHandIsTen();            break;
            case GameState.GS_PLAYERHAND :                   OnLeavePlayerHand();                 break;
            case GameState.GS_PLAYERHAND_2CARDS :            OnLeavePlayerHand2Cards();           break;
            case GameState.GS_PLAYERHAND_CHOICE :            OnLeavePlayerHandChoice();           break;
            case GameState.GS_PLAYERHAND_HIT :               OnLeavePlayerHandHit();              break;
            case GameState.GS_PLAYERHAND_STAND :             OnLeavePlayerHandStand();            break;
            case GameState.GS_PLAYERHAND_DOUBLEDOWN :        OnLeavePlayerHandDoubleDown();       break;
            case GameState.GS_PLAYERHAND_SPLIT :             OnLeavePlayerHandSplit();            break;
            case GameState.GS_PLAYERHAND_ILLEGAL :           OnLeavePlayerHandIllegal();          break;
            case GameState.GS_PLAYERHAND_DONE :              OnLeavePlayerHandDone();             break;
            case GameState.GS_DEALERHAND :                   OnLeaveDealerHand();                 break;
            case GameState.GS_SETTLEMENT :                   OnLeaveSettlement();                 break;
            case GameState.GS_TABLESTUFF :                   OnLeaveTableStuff();                 break;
            case GameState.GS_END :                          OnLeaveEnd();                        break;
            case GameState.GS_RESULT :                       OnLeaveResult();                     break;
            case GameState.GS_WAIT_GAMECLEAR :               OnLeaveWaitGameClear();              break;
        }
    }

    /// <summary>
    /// Begins a round: pending flush work in the job manager is cancelled, a seated local user gets
    /// the betting group, and the follow-bet panel is refreshed with no data.
    /// </summary>
    void OnEnterStart() 
    {
        JOB.Manager.Instance.CancelFlushWork();
        
        ShowBettingButton();

        // followbet
        if (followBet != null) followBet.UpdateStatus(null);
    }

    void OnLeaveStart() 
    {
    }

    void OnEnterMissionGame()
    {
    }

    void OnLeaveMissionGame()
    {
    }

    /// <summary>
    /// The dealer's shuffle action is shown for BJM_Define.DealerShuffleTalkShowTime, the same
    /// delay OnRcvShuffle waits before it animates the shoe.
    /// </summary>
    void OnEnterShuffle(bool isOnJoin) 
    {
        // 다이얼로그
        if (dealer != null)
        {
            // 딜러 Action
            dealer.ShowAction(DealerActionKind.DEALER_ACTION_SHUFFLE, BJM_Define.DealerShuffleTalkShowTime);
        }
    }

    void OnLeaveShuffle() 
    {
    }

    /// <summary>
    /// On join it returns without sound or timer; OnRcvSnapshot later calls the float overload with
    /// the server's remaining time. On a live entry the remaining time passed on is the full
    /// stateTime.
    /// </summary>
    void OnEnterBettingMain(bool isOnJoin)
    {
        if (isOnJoin == true)
        {
            return;
        }

        // vBetting의 시작 사운드가 재생되므로 여기서 플레이 한다
        SoundSystem.Instance.PlaySound(BJM_Sound.Start, 0f, false);

        OnEnterBettingMain(stateTime);
    }

    /// <summary>
    /// Starts the betting countdown, the dealer's bet action, the local player's betting hook and
    /// the delayed dealer line. The timer gets the full stateTime and the remaining time
    /// separately, so a snapshot can resume it partway through.
    /// </summary>
    void OnEnterBettingMain(float gameStateRemainTime)
    {
        // Betting Timer Start
        if (stateTimer != null)
        {
            stateTimer.StartTimer(stateTime, gameStateRemainTime);
        }

        // 딜러 Action
        if (dealer != null)
        {
            dealer.ShowAction(DealerActionKind.DEALER_ACTION_BET);

            // Observers only: Random.Range(0, 5) yields 0 to 4 and only 1 matches, so the
            // follow-bet line is queued one time in five, after the action time plus up to 2 more
            // seconds.
            if (GameDefine.IsPlayerMe == false)
            {
                if (UnityEngine.Random.Range(0, 5) == 1)
                {
                    JOB.Manager.Instance.StartJob(dealer.ShowNormalTalk(BJM_DEALER_NORMAL_TALK.DEALER_NORMAL_TALK_FOLLOWBET, dealer.ActionShowTime + UnityEngine.Random.Range(0f, 2f)));
                }
            }
        }

        // Player 
        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            player.OnEnterBettingMain();
        }

        // start normal routine talk
        Coroutine coroutine = JOB.Manager.Instance.StartJob(ShowDealerNormalTalkAtBettingMain(gameStateRemainTime));
    }

    /// <summary>
    /// Waits until about seven seconds before betting closes. With 15 seconds left the line appears
    /// after 8 seconds; with 7 or fewer left the wait is 0 and it appears at once. Integer
    /// Random.Range(2, 5) excludes 5, so index 2, 3 or 4 is chosen.
    /// </summary>
    IEnumerator ShowDealerNormalTalkAtBettingMain(float gameStateRemainTime)
    {
        // 상태변경 변경요청에 의한 베팅라운드 변경시 대사 금지,
        // 대사가 늦게 시작하면, 베팅시간 얼마 안 남은 상황에서 대사 출력되서, 가능한 정상적인 베팅라운드에서만 출력
        float time = 0f;
        if (gameStateRemainTime > 7f)
        {
            time = gameStateRemainTime - 7f;
        }
        yield return JOB.Manager.Instance.WaitForSeconds(time);

        if (dealer != null)
        {
            int index = UnityEngine.Random.Range(2, 5);
            dealer.ShowNormalTalk((BJM_DEALER_NORMAL_TALK)index);
        }
    }     

    /// <summary>
    /// Always stops the countdown; the remaining work runs only when the next state is
    /// GS_BETTING_MAIN_RTT. Then a local bet that is not yet done is sent as bet-done and marked
    /// done in BetControl, the zones are redrawn, and the dealer switches from the bet action to
    /// no-more-bet.
    /// </summary>
    void OnLeaveBettingMain(GameState nextGameState) 
    {
        // Betting Timer Stop
        if (stateTimer != null)
        {
            stateTimer.StopTimer();
        }
        
        if (nextGameState != GameState.GS_BETTING_MAIN_RTT)
        {
            return;
        }

        // 베팅완료 버튼이 체크되어 있지 않으면 체크되는 것으로 간주한다.
        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            // The request goes out before SetDone, so the local control is marked done even if the
            // send reports failure.
            if (player.BetControl.m_Done == false)
            {
                bool success = GameNetwork.Send(GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_BETDONE);               
                BJM_BetControl done = player.BetControl.SetDone();
            }
        }

        // 베팅존 상태 갱신
        UpdateBettingZoneStatus();

        // 딜러 Action
        if (dealer != null)
        {
            dealer.HideAction(DealerActionKind.DEALER_ACTION_BET, 0f);
            dealer.ShowAction(DealerActionKind.DEALER_ACTION_NOMOREBET);
        }        

        // finish coroutine
        StopCoroutine("ShowDealerNormalTalkAtBettingMain");
    }

    /// <summary>
    /// Decides which betting zones and x2 buttons the local player sees. It is rerun after every
    /// seat change, bet result, rebet and snapshot, and it hides every zone first whenever the
    /// local user may not bet now.
    /// </summary>
    void UpdateBettingZoneStatus()
    {
        PlaybackState status = null;
        if (bettingButton != null) status = bettingButton.status;

        // 베팅 완료했거나 서버에서 베팅요청이 없을 경우에는 모두 숨긴다
        if (status == null || status.Looping == true || this.gameState != GameState.GS_BETTING_MAIN
            || GameDefine.IsPlayerMe == false)
        {
            // Reached when the betting group has no status, its Looping flag is set, the state is
            // not GS_BETTING_MAIN, or the local user is an observer; every place loses its zone
            // and x2 button.
            for (int i = 0; i < places.Length; i++) 
            { 
                places[i].HideBettingZone();
                places[i].ShowX2Button(false);
            }
            return;
        }

        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player == null) 
        {
            return;
        }

        BJM_Place mainPlace = player.GetMainPlace();
        BJM_Place leftPlace = player.GetPlace(OccupyLeft);
        BJM_Place rightPlace = player.GetPlace(OccupyRight);

        if (mainPlace == null)
        {
            return;
        }

        // 베팅 해야할 지역만 베팅존을 표시한다
        mainPlace.ShowBettingZone();
        // x2 visibility follows status.Paused for every zone that is shown, main or side.
        mainPlace.ShowX2Button(status.Paused);

        // Side zones open only once the main hand's bet reaches the table minimum: with a minimum
        // of 100, a main bet of 50 hides both sides and a bet of 100 shows them.
        if (mainPlace.hands[0].betAmount < GameDataMan.Instance.Rule_MinBetMoney())
        {
            if (leftPlace != null) 
            {
                leftPlace.HideBettingZone();
                leftPlace.ShowX2Button(false);
            }
            if (rightPlace != null) 
            {
                rightPlace.HideBettingZone();
                rightPlace.ShowX2Button(false);
            }
        }
        else
        {
            // 메인지역에 노출되는 베팅존의 애니메이션 정보를 가져온다
            Hashtable hash = new Hashtable();
            // The main zone's animation info is copied into each side zone, so the side zones take
            // the same animation state as the main one.
            mainPlace.GetBettingZoneAnimationInfo(hash);

            if (leftPlace != null) 
            {
                leftPlace.ShowBettingZone();
                leftPlace.SetBettingZoneAnimationInfo(hash);
                leftPlace.ShowX2Button(status.Paused);
            }

            if (rightPlace != null) 
            {
                rightPlace.ShowBettingZone();
                rightPlace.SetBettingZoneAnimationInfo(hash);
                rightPlace.ShowX2Button(status.Paused);
            }
        }
    }    

    /// <summary>
    /// Cards are being dealt, so a seated local user gets the choice group in place of the betting
    /// group, and the follow-bet panel is refreshed.
    /// </summary>
    void OnEnterDealCardMain() 
    {
        ShowPlayChoiceButton();

        // followbet
        if (followBet != null) followBet.UpdateStatus(null);
    }

    void OnLeaveDealCardMain() 
    {        
    }

    /// <summary>
    /// Same join rule as betting: on join the timer is left for OnRcvSnapshot, which passes the
    /// server's remaining time to the float overload.
    /// </summary>
    void OnEnterDealerHandIsAce(bool isOnJoin) 
    {
        if (isOnJoin == true)
        {
            return;
        }

        OnEnterDealerHandIsAce(stateTime);
    }

    void OnEnterDealerHandIsAce(float gameStateRemainTime)
    {
        if (stateTimer != null)
        {
            stateTimer.StartTimer(stateTime, gameStateRemainTime);
        }
    }  

    /// <summary>
    /// Once the ace phase ends, the timer stops and every entry in places is told to hide its
    /// insurance popup, whether or not that place was offered insurance.
    /// </summary>
    void OnLeaveDealerHandIsAce() 
    {
        if (stateTimer != null)
        {
            stateTimer.StopTimer();
        }

        // 인슈어런스 팝업 없앰
        for (int i = 0; i < places.Length; i++)
        {
            BJM_Place place = GetPlace(i);
            place.HideInsurancePopup();
        }
    }

    void OnEnterSettlementInsurance() 
    {
    }

    void OnLeaveSettlementInsurance() 
    {        
    }

    void OnEnterDealerHandIsTen() 
    {        
    }

    void OnLeaveDealerHandIsTen() 
    {
    }

    void OnEnterPlayerHand() 
    {        
    }

    void OnLeavePlayerHand() 
    {        
    }    

    void OnEnterPlayerHand2Cards() 
    {        
    }

    void OnLeavePlayerHand2Cards() 
    {        
    }     

    /// <summary>
    /// The my-turn sound plays only when the active hand's place is held by the local user; on join
    /// both the sound and the timer are skipped.
    /// </summary>
    void OnEnterPlayerHandChoice(bool isOnJoin) 
    {
        if (isOnJoin == true)
        {
            return;
        }

        // 내차례일 경우 내차례사운드 플레이
        if (activeHandId != null)
        {
            BJM_Place place = GetPlace(activeHandId.Y);
            if (place.Occupant != null)
            {
                if (place.Occupant.IsMe() == true) SoundSystem.Instance.PlaySound(BJM_Sound.MyTurn, 0f, false);
            }
        }

        OnEnterPlayerHandChoice(stateTime);
    }

    /// <summary>
    /// Disables every choice button first, then gives the active hand's occupant a choice timer and
    /// lets that place rebuild the choice buttons for its current hand.
    /// </summary>
    void OnEnterPlayerHandChoice(float gameStateRemainTime)
    {
        // 내 선택 버튼 빼기
        if (playChoiceButton != null) playChoiceButton.DisableAll();

        // 현재 진행되고 있는 핸드에 대해서만 반응
        if (activeHandId != null)
        {
            BJM_Place place = GetPlace(activeHandId.Y);
            if (place.Occupant != null)
            {
                place.Occupant.ShowChoiceTimer(stateTime, activeHandId.Y, gameStateRemainTime);
                place.UpdatePlayChoiceButtonStatus();

                // With AutoPlay on, the choice group's own AutoChoice receives the hand at
                // CurrentHandIDX and decides the move for the local user.
                if (BJM_Define.AutoPlay)
                {
                    if (place.Occupant.IsMe() == true)
                    {
                        if (playChoiceButton != null)
                        {
                            BJM_Hand activeHand = place.hands[place.CurrentHandIDX];
                            Coroutine coroutine = JOB.Manager.Instance.StartJob(playChoiceButton.AutoChoice(activeHand));
                        }
                    }
                }
            }
            // Runs even when the place has no occupant, as long as a hand is active.
            place.ShowHandCardTurn(true);
        }
    }

    /// <summary>
    /// Waits a random 1 to 3 seconds, then checks again that AutoPlay is on and that the active
    /// hand belongs to the local user. It then sends exactly one choice, tried in order: split,
    /// double down, hit, and stand as the fallback.
    /// </summary>
    public IEnumerator AutoChoice()
    {
        yield return JOB.Manager.Instance.WaitForSeconds(UnityEngine.Random.Range(1f, 3f));

        if (BJM_Define.AutoPlay == false)
        {
            yield break;
        }

        if (activeHandId != null)
        {
            BJM_Place place = GetPlace(activeHandId.Y);
            if (place.Occupant != null)
            {
                if (place.Occupant.IsMe() == true)
                { 
                    // AutoPlay는 무조건 Stand가 아니라, Strategy를 보고, 추천해주는 옵션으로 사용한다
                    BJM_Hand activeHand = place.hands[place.CurrentHandIDX];
                    FeatureFlags status = activeHand.Status;

                    // 자동으로 선택될 확률이 있으면, 아무동작하지 않는다.
                    bool activeCalc = false;

                    // 카드의 총합계산
                    int handTotal = 0;
                    // With one entry the total is Codes[0]; with two or more it is Codes[1], so
                    // {7, 17} gives 17. With no entries it stays 0, which always falls into the
                    // hit branch.
                    if (status.Codes.Count > 0)
                    {
                        if (status.Codes.Count == 1) handTotal = status.Codes[0];
                        else handTotal = status.Codes[1];
                    }

                    if (status.Zeta)
                    {
                        // Integer Random.Range(0, 4) yields 0 to 3, and values below 3 take the
                        // split, so a split happens 75% of the time that Zeta is set.
                        if (UnityEngine.Random.Range(0,4) < 3)      // Split 수행 비율을 줄이기 위해 75%확률 곱하기 수행
                        {
                            OnClickChoice(BlackjackChoice.BJM_CHOICE_SPLIT);
                            activeCalc = true;
                        }
                    }
                    if (!activeCalc)
                    {
                        // Reached only when no split was taken; doubles down whenever Eta is set
                        // and the total is 9 to 12, e.g. 10 doubles down but 13 does not.
                        if (status.Eta && (handTotal > 8 && handTotal < 13))    // 9 ~ 12에 대해서 더블다운
                        {
                            OnClickChoice(BlackjackChoice.BJM_CHOICE_DOUBLEDOWN);
                            activeCalc = true;
                        }
                    }

                    // Calc
                    if (!activeCalc)
                    {
                        // Hit odds by total: 11 or less always, 12 to 16 half the time through
                        // Range(0, 2), 17 to 18 one in ten, 19 one in a hundred, 20 and above
                        // never.
                        if (handTotal <= 11)                                // 11이하 무조건 히트
                        {
                            activeCalc = true;
                        }
                        else if (handTotal > 11 && handTotal <= 16)         // 12 ~ 16, 50%, 50% 처리
                        {
                            if (UnityEngine.Random.Range(0,2) == 0)
                            {
                                activeCalc = true;
                            }
                        }
                        else if (handTotal > 16 && handTotal <= 18) // 17 ~ 18, 10%확률 히트
                        {
                            if (UnityEngine.Random.Range(0,10) == 0)
                            {
                                activeCalc = true;
                            }
                        }
                        else if (handTotal > 18 && handTotal <= 19)
                        {
                            if (UnityEngine.Random.Range(0,100) == 0)    // 19, 1%확률
                            {
                                activeCalc = true;                            
                            }
                        }
                        // activeCalc is true here only when the total rolled a hit, so this sends
                        // HIT; a false value falls through to STAND below.
                        if (activeCalc)
                        {
                            OnClickChoice(BlackjackChoice.BJM_CHOICE_HIT);
                        }
                    }

                    if (!activeCalc)                                        // 최종판단이 Stand이면 Stand
                    {
                        OnClickChoice(BlackjackChoice.BJM_CHOICE_STAND);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the choice timer and the turn marking from the hand that was active, then disables
    /// every choice button so nothing can be sent after the state ends.
    /// </summary>
    void OnLeavePlayerHandChoice() 
    {
        // 현재 진행되고 있는 핸드에 대해서만 반응
        if (activeHandId != null)
        {
            BJM_Place place = GetPlace(activeHandId.Y);
            if (place.Occupant != null) place.Occupant.HideChoiceTimer(activeHandId.Y);
            place.ShowHandCardTurn(false);
        }

        // 내 선택 버튼 빼기
        if (playChoiceButton != null) playChoiceButton.DisableAll();
    }    

    void OnEnterPlayerHandHit()
    {        
    }

    void OnLeavePlayerHandHit() 
    {        
    }    

    void OnEnterPlayerHandStand() 
    {        
    }

    void OnLeavePlayerHandStand() 
    {        
    }     

    void OnEnterPlayerHandDoubleDown()
    {        
    }

    void OnLeavePlayerHandDoubleDown() 
    {        
    }     

    void OnEnterPlayerHandSplit() 
    {        
    }

    void OnLeavePlayerHandSplit() 
    {        
    }     

    void OnEnterPlayerHandIllegal() 
    {        
    }

    void OnLeavePlayerHandIllegal() 
    {        
    }  

    void OnEnterPlayerHandDone() 
    {        
    }

    void OnLeavePlayerHandDone() 
    {        
    }  

    void OnEnterDealerHand() 
    {        
    }

    void OnLeaveDealerHand() 
    {        
    }     

    void OnEnterSettlement() 
    {        
    }    

    void OnLeaveSettlement() 
    {        
    }    

    void OnEnterTableStuff() 
    {
    }

    void OnLeaveTableStuff() 
    {
        // 테이블 아래 표시되는것 정리
        for (int i = 0; i < players.Length; i++)
        {
            // Runs for every entry in players, seated or not, as the table-item phase ends.
            players[i].HideTableStuffs();
        }
    }

    void OnEnterEnd() 
    {        
    }

    void OnLeaveEnd() 
    {        
    }    

    /// <summary>
    /// The client has no result animation of its own, so it calls NextFlowStateReq for GS_RESULT as
    /// soon as the state begins.
    /// </summary>
    void OnEnterResult() 
    {        
        // 세틀먼트가 없든, 결과CS가 왓든 빨리 끝나버렸기 때문에 서버에서 수동으로 맞춰달라고 요청함
        // 객체고갈로 늦춰질 수는 있다.
        NextFlowStateReq(GameState.GS_RESULT);
    }

    void OnLeaveResult() 
    {        
    }   

    /// <summary>
    /// Sends the server request only when the local user is the first invitee and no tutorial is
    /// playing; NextFlowStateReq then runs in every case.
    /// </summary>
    void OnEnterWaitGameClear()
    {
        // invitee가 나이고 invitee로 인해 게임이 진행되는 경우에는 종료신호 보냄
        if (GameDefine.IsFirstInviteeMe == true)
        {
            if (GameTutorial.IsActive == false || GameTutorial.Instance.IsPlaying() == false)
            {
                GameNetwork.Send(GroupId.GROUP_SERVER, 3);
            }
        }

        // 세틀먼트가 없든, 결과CS가 왓든 빨리 끝나버렸기 때문에 서버에서 수동으로 맞춰달라고 요청함
        // 객체고갈로 늦춰질 수는 있다.
        NextFlowStateReq(GameState.GS_WAIT_GAMECLEAR);
    }

    void OnLeaveWaitGameClear()
    {
    }   
    
    /// <summary>
    /// Rebuilds all place buttons from scratch in a fixed order: reset, sit buttons, occupy buttons
    /// beside the local seat, invite buttons on whatever is left, then UpdateButtonStatus on each
    /// place. The invite pass must come after the first two because it reads their flags.
    /// </summary>
    void UpdatePlaceButtonStatus()
    {
        // 일단 모든 버튼을 끈다
        for (int i = 0; i < places.Length; i++)
        {
            places[i].ResetButtonsActive();
        }

        bool isFollowing = false;
        if (followBet != null)
        {
            isFollowing = followBet.IsFollowing();
        }

        for (int i = 0; i < places.Length; i++)
        {
            // Sit buttons go only on empty places, for an observer who is not following someone's
            // bets and is not the first invitee. They stay visible but disabled when total money
            // is below the table minimum, e.g. 400 against a minimum of 500.
            if (places[i].IsEmpty() == true)
            {

                // 착석할 수 있는지 체크후 버튼 표시
                if (GameDefine.IsPlayerMe == false && isFollowing == false)
                {
                    if (GameDefine.IsFirstInviteeMe == false)
                    {
                        places[i].activeSitButton = true;

                        if (GameDefine.MyTotalMoney < GameDataMan.Instance.Rule_TableMin())
                        {
                            places[i].enableSitButton = false;
                        }
                    }
                }
            }
        }

        // 만약 자리가 두자리가 있다면, 좌우 버튼표시
        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            // Occupy buttons go on the empty neighbours of the local main seat: seat 2 checks
            // places 1 and 3, and seat 0 has no left neighbour, so only place 1 is checked.
            int index = player.constSeatIDX;
            if (index - 1 >= 0) // left
            {
                if (places[index - 1].IsEmpty() == true) places[index - 1].activeOccupyButton = true;
            }
            if (index + 1 < places.Length) // right
            {
                if (places[index + 1].IsEmpty() == true) places[index + 1].activeOccupyButton = true;
            }
        }

        // 비어있는 자리에 초대버튼 표시, 착석버튼도 없고, 좌우버튼도 없을경우에만
        for (int i = 0; i < places.Length; i++)
        {
            // An empty place gets an invite button only when neither a sit nor an occupy button
            // was set on it above.
            if (places[i].IsEmpty() == true 
                && places[i].activeSitButton == false
                && places[i].activeOccupyButton == false) places[i].activeInviteButton = true;
        }

        // 버튼 상태 갱신 1차 (다른상태도 고려)
        for (int i = 0; i < places.Length; i++)
        {
            places[i].UpdateButtonStatus();
        }
    }
    
    /// <summary>
    /// Forwards the status to the choice group; called by places when the active hand's options
    /// change.
    /// </summary>
    public void UpdatePlayChoiceButtonStatus(FeatureFlags status) 
    {       
        if (playChoiceButton != null)
        {
            playChoiceButton.UpdateStatus(status);
        }
    }

    /// <summary>
    /// Base runs first, then the place buttons and the observer group are refreshed, since both
    /// depend on seat and money state.
    /// </summary>
    protected override void UpdateMainMenuBtnState(bool dontShowObserveState = false) 
    {
        base.UpdateMainMenuBtnState(dontShowObserveState);

        UpdatePlaceButtonStatus();

        if (observerButton != null)
        {
            observerButton.UpdateStatus();
        }
    }

    void ShowObserverButton() 
    {
        // Already showing, so nothing is hidden or shown again.
        if (currentUnderButton == observerButton) return;

        if (currentUnderButton != null) { currentUnderButton.Hide(); }        
        if (observerButton != null) { currentUnderButton = observerButton.Show(); }
    }

    /// <summary>
    /// Observers never get the betting group. ShowWaiting is set to true when the game is running
    /// and gameState is past GS_BETTING_MAIN in enum order, and it is refreshed even when the
    /// betting group is already the current one.
    /// </summary>
    void ShowBettingButton() 
    {
        if (GameDefine.IsPlayerMe == false) return;

        if (bettingButton != null) 
        { 
            bettingButton.ShowWaiting(IsGamePlaying() && this.gameState > GameState.GS_BETTING_MAIN); 
        }

        if (currentUnderButton == bettingButton) return;

        if (currentUnderButton != null) { currentUnderButton.Hide(); }
        if (bettingButton != null) { currentUnderButton = bettingButton.Show(); }
    }

    /// <summary>
    /// Seated local users only; the early return on an equal currentUnderButton avoids hiding and
    /// showing the same group.
    /// </summary>
    void ShowPlayChoiceButton() 
    {
        if (GameDefine.IsPlayerMe == false) return;

        if (currentUnderButton == playChoiceButton) return;

        if (currentUnderButton != null) { currentUnderButton.Hide(); }
        if (playChoiceButton != null) { currentUnderButton = playChoiceButton.Show(); }
    }

    /// <summary>
    /// Tells the server which side of the local main seat the invite is for: one seat below is
    /// left, one above is right, and anything else, or an observer, sends SEAT_ANY.
    /// </summary>
    public void OnClickInvitePlace(int placeIndex) 
    {
        // seat를 서버에서 체크해주지만 
        SeatType type = SeatType.SEAT_ANY;
        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            if (placeIndex == player.constSeatIDX - 1) type = SeatType.SEAT_LEFT;
            else if (placeIndex == player.constSeatIDX + 1) type = SeatType.SEAT_RIGHT;
        }

        OnClickInvite(type);
    }

    /// <summary>
    /// Places a bet of the selected chip on a place the local user holds, only during
    /// GS_BETTING_MAIN; clicks on empty or other players' places are ignored.
    /// </summary>
    public void OnClickBettingZone(int placeIndex) 
    {
        if (gameState != GameState.GS_BETTING_MAIN) return; 

        // 자리에 사람이 있나 확인
        BJM_Place place = GetPlace(placeIndex);
        if (place.Occupant == null) return;

        // 내가 앉아 있는 자리인가 확인
        if (place.Occupant.IsMe() == false) return;

        // 직접 할당시에는 칩 선택을 지원 안하므로 선택된 칩이 없으면, 전체 베팅금액으로 맞추거나 할 수 있다.
        long money = 0;
        if (bettingChip != null) 
        {
            money = bettingChip.GetSelectedChipMoney();
        }

        // 칩 to 베팅시 선택된 칩이 없을경우, AllIn이면 전체금액, 아니면 종료
        if (money <= 0) 
        {
            // AllIn with no chip value bets what is left up to the table maximum, capped by the
            // user's money. With a maximum of 1000 and 400 already bet, 250 in hand sends 250 and
            // 2000 in hand sends 600.
            if (bettingChip.GetSelectedChip() == PokerChipsCommon.CHIPMONEY.Chip_ALLIN)
            {
                long remainBet = GameDataMan.Instance.Rule_MaxBetMoney() - place.CurrentHand.betAmount;
                if (GameDefine.MyInfo.Amount < remainBet)
                {
                    money = GameDefine.MyInfo.Amount;
                }
                else
                {
                    money = remainBet;
                }

                // When the hand is already at the maximum, the BETMAX alert is shown and nothing
                // is sent.
                if (remainBet == 0)
                {
                    place.ShowBetAlert(BetError.BETERROR_BETMAX, GameDataMan.Instance.Rule_MaxBetMoney());
                    return;
                }
            }
            // Any other chip with no value, or a zero amount, ends the click without a request.
            if (money <= 0) return;
        }
       
        // Tier carries the place index and Cost the amount. The same pair is recorded in
        // BetControl right after sending, before the server answers.
        TierRecord msg = new TierRecord();
        msg.Tier = placeIndex;   // Seat Index를 보낸다
        msg.Cost = money;
        bool success = GameNetwork.Send(GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_BET, msg);

        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            player.BetControl.BetChip(msg.Cost, msg.Tier);
        }
    }

    /// <summary>
    /// Only during GS_BETTING_MAIN. Row carries the place index and Column the command as an int,
    /// and BetControl records the command cast to ec right after sending.
    /// </summary>
    public void OnClickBettingButton(int placeIndex, BlackjackCommand button) 
    {
        if (gameState != GameState.GS_BETTING_MAIN) return; 

        GridPosition msg = new GridPosition();
        msg.Row = placeIndex;
        msg.Column = (int)button;
        GameNetwork.Send(GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_BETBUTTON, msg);

        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            player.BetControl.BetButton((ec)button, placeIndex);
        }      
    }

    /// <summary>
    /// Accepted only while in GS_PLAYERHAND_CHOICE, for the active hand whose X is the local user;
    /// clicks on other hands are dropped.
    /// </summary>
    public void OnClickChoice(BlackjackChoice choice) 
    {
        if (activeHandId == null) return;
        if (activeHandId.X != GameDefine.MyUSN) return;
        if (gameState != GameState.GS_PLAYERHAND_CHOICE) return;

        // The active hand's three coordinates are copied into the message and the choice value
        // goes into Revision.
        BaseRecord msg = new BaseRecord();
        msg.Info.X = activeHandId.X;
        msg.Info.Y = activeHandId.Y;
        msg.Info.Z = activeHandId.Z;
        msg.Revision = (int)choice;
        GameNetwork.Send(GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_CHOICE, msg);

        // 닉네임 타이머 제거
        BJM_Place place = GetPlace(activeHandId.Y);
        // The choice timer is hidden at once instead of waiting for the server's answer.
        if (place.Occupant != null) place.Occupant.HideChoiceTimer(activeHandId.Y);
    }

    /// <summary>
    /// Clicking one of the local user's extra places, held by the user but not the main seat,
    /// starts vacating it. Any other occupied place is redirected to its occupant's main seat
    /// before tracking and base handling.
    /// </summary>
    public override void OnClickPlayer(int seat) 
    {
        // 일단 착석유저를 확인한다.
        BJM_Place place = GetPlace(seat);
        if (place.Occupant != null)
        {
            // 자기자신의 경우에는 exit confirm으로 시작한다
            if (place.Occupant.IsMe() == true)
            {
                // 자신의 경우에도 타인보드를 누르면
                if (place.Occupant.constSeatIDX != seat)
                {
                    // Without the popup component, the vacate flow is skipped and the click falls
                    // through to the profile handling below.
                    if (vacateConfirmPopup != null)
                    {
                        // data에 자신의 USN이 들어있어야 한다.
                        vacateConfirmPopup.data["USN"] = place.Occupant.GetUSN();
                        vacateConfirmPopup.data["place"] = seat;

                        // When confirmExitObserve is set, the popup shows only if the place cannot
                        // stand up right now; otherwise, and whenever confirmExitObserve is false,
                        // OnClickOk sends the vacate request at once.
                        if (confirmExitObserve == true)
                        {
                            // 자리비우기나 게임진행 중일 경우 Popup 출력
                            if (place.IsEnableStandUp() == false)
                            {
                                CommonTools.SetActive(vacateConfirmPopup, true);
                            }
                            else // 아니면 바로 옵져버로 보내기
                            {
                                vacateConfirmPopup.OnClickOk();
                            }
                        }
                        else
                        {
                            vacateConfirmPopup.OnClickOk();
                        }

                        return;
                    }
                }
            }
        }

        if (place.Occupant != null) 
        {
            if (place.Occupant.constSeatIDX != seat)
            {
                // A click on an extra place opens the occupant's main seat instead, so
                // base.OnClickPlayer always receives a main seat index.
                seat = place.Occupant.constSeatIDX;
            }

            if (place.Occupant.IsMe() == true)
            {
                ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("BlackJack 게임", "본인 프로필");
            }
            else
            {
                ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("BlackJack 게임", "상대방 프로필");
            }

        }
        base.OnClickPlayer(seat);
    }

    /// <summary>
    /// Sends a place request with Enabled false for the USN and place that OnClickPlayer stored in
    /// the popup data. Null or empty data sends nothing, and both entries are unboxed as int.
    /// </summary>
    public void OnClickVacateConfirmOk(Hashtable data)
    {
        if (data == null || data.Count == 0) return;

        ScalarSettings msg = new ScalarSettings();
        msg.Mode = (int)data["USN"];
        msg.Level = (int)data["place"];
        msg.Enabled = false;

        bool success = GameNetwork.Send(GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_PLACE, msg);
    }

    /// <summary>
    /// Reads the first card of the dealer's current hand and tests its card index modulo 13. A
    /// positive index leaving 12 returns true, for example 25; remainders 8 to 11 also return true,
    /// for example 21. Index 20 leaves 7 and returns false, and a null hand returns false.
    /// </summary>
    public bool DealerFirstCardIsAceOrTen()
    {
        BJM_Place place = places[DealerPlaceIndex];
        BJM_Hand hand = place.CurrentHand;

        if (hand != null)
        {
            int cardIndex = BJM_CardManager.Instance.GetCardIndex(hand.GetCard(0));
            if (cardIndex > 0)
            {
                if (cardIndex % 13 == 12) return true;                      // 1
            }
            if (cardIndex > 0)
            {
                if ((cardIndex % 13 >= 8) && (cardIndex % 13 < 12)) return true;    // 10
            }
        }

        return false;
    }

    #region TUTORIAL
    /// <summary>
    /// Handles only tutorial step 1, and only when MyInfo exists with positive Revisions.
    /// </summary>
    public void OnHideGameTutorial(int step)
    {
        switch(step)
        {
            case 1: // Pay
            {
                if (GameDefine.MyInfo != null)
                {
                    if (GameDefine.MyInfo.Revisions > 0)//pay
                    {
                        bool sitDown = false;

                        // Sends when Edits is 2 or 3, or otherwise when any entry in places has no
                        // occupant; if every place is held, no request goes out.
                        if (GameDefine.MyInfo.Edits == 2 ||
                            GameDefine.MyInfo.Edits == 3)
                        {
                            sitDown = true;
                        }
                        else
                        {
                            foreach(BJM_Place place in places)
                            {
                                if (place.Occupant == null)
                                {
                                    sitDown = true;
                                    break;
                                }
                            }
                        }

                        if (sitDown)
                        {
                            GameNetwork.Send(GroupId.GROUP_SERVER, 3);
                        }
                    }
                }
            } break;
        }
    }
    #endregion

    /// <summary>
    /// The label text is always rewritten, but it is visible only when the count is above zero and
    /// the room category, as an int, is below 3.
    /// </summary>
    protected override void OnUpdateUI()
    {

        base.OnUpdateUI();

        if (cardsInShoeLabel != null)
        {
            cardsInShoeLabel.text = cardsInShoe.ToString();
            CommonTools.SetActive(cardsInShoeLabel, ((cardsInShoe > 0) && ((int)GameDataMan.Instance.GetRoomCategory() < 3)) ? true : false);
        }
    }

    /// <summary>
    /// The music source is kept in BJM_Sound.BgmPlayer and reused: it is created once and later
    /// only restarted if it has stopped.
    /// </summary>
    void PlayBGM() 
    {
        if (BJM_Sound.BgmPlayer == null)
        {
            BJM_Sound.BgmPlayer = SoundSystem.Instance.PlayBGM(BJM_Sound.Bgm, 0f, true);
        }
        else
        {
            if (BJM_Sound.BgmPlayer.isPlaying == false) BJM_Sound.BgmPlayer.Play();
        }
    }

    /// <summary>
    /// Stops the stored source through the sound system; the field itself is kept for the next
    /// PlayBGM.
    /// </summary>
    void StopBGM() 
    {
        if (BJM_Sound.BgmPlayer != null)
        {
            SoundSystem.Instance.StopBGM(BJM_Sound.BgmPlayer, true);
        }
    }

    public override void OnUpdateBuyInInfo()
    {
        base.OnUpdateBuyInInfo();

        observerButton.OnUpdateBuyInInfo();
    }


    public override bool OnKeyUpEscape1()
    {
        return base.OnKeyUpEscape1();
    }

    /// <summary>
    /// The follow-bet panel gets the escape key first; if it handles it, true is returned and base
    /// never sees the key.
    /// </summary>
    public override bool OnKeyUpEscape2()
    {
        if (followBet != null)
        {
            if (followBet.OnKeyUpEscape() == true)
            {
                return true;
            }
        }

        return (base.OnKeyUpEscape2());
    }
    
    /// <summary>
    /// Base handles the command first. This override adds three text commands: /mission with a
    /// number for the manager group, and /auto on or /auto off for AutoPlay.
    /// </summary>
    public override void OnAdminCommand(string command)
    {
        base.OnAdminCommand(command);

        // 미션판 시작
        if (command.Length > 8 && command.Substring(0, 8) == "/mission")
        {
            Counter2 msgBody = new Counter2();
            int testNum = 0;
            // Remove(0, 9) drops the eight-character prefix plus one separator, so "/mission 3"
            // sends 3; a number that fails to parse sends 0.
            bool success = int.TryParse( command.Remove(0,9), out testNum);
            msgBody.Sequence = testNum;

            success = GameNetwork.Send(GroupId.GROUP_MANAGER, AdminMissionControlTag, msgBody);

            GameChat.AddInfoMessage("[FF0000]Mission Setting...[-]");
        }

        // autoplay on/off
        if (command.Length >= 8 && command.Substring(0, 8) == "/auto on")
        {
            // Reached only when the first eight characters are exactly "/auto on"; "/auto off"
            // starts with "/auto of", fails that test and reaches the else branch below.
            BJM_Define.AutoPlay = true;
            GameChat.AddInfoMessage("[FF0000]AutoPlay On![-]");
        }
        else if (command.Length >= 9 && command.Substring(0, 9) == "/auto off")
        {
            BJM_Define.AutoPlay = false;
            GameChat.AddInfoMessage("[FF0000]AutoPlay Off![-]");
        }
    }

    void OnClickDealer()
    {
        if (dealer != null)
        {
            // Integer Random.Range(0, 11) picks one of the click talks 0 to 10.
            int index = UnityEngine.Random.Range(0, 11);
            dealer.ShowClickTalk((BJM_DEALER_CLICK_TALK)index);
        }

        // user_tracking
        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("딜러 영역:blackjack_multi", "딜러 영역 클릭");
    }

    /// <summary>
    /// Counts empty places, skipping the entry flagged isDealer.
    /// </summary>
    public int GetEmptyPlaceCount()
    {
        int count = 0;

        for(int i = 0; i < places.Length; ++i)
        {
            if(places[i].IsEmpty() == true && places[i].isDealer == false)
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Relies on GameState enum order: true from GS_BETTING_MAIN up to but not including
    /// GS_BETTING_RTT_0, and from GS_SETTLEMENT up to but not including GS_END.
    /// </summary>
    public override bool IsEnableFollowBet()
    {
        if((int)GameState.GS_BETTING_MAIN <= (int)CurrentGameState &&
           (int)CurrentGameState < (int)GameState.GS_BETTING_RTT_0)
        {
            return true;
        }
        else if((int)GameState.GS_SETTLEMENT <= (int)CurrentGameState &&
                (int)CurrentGameState < (int)GameState.GS_END)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream) 
    {
        if (groupID == GroupId.GROUP_GAME)
        {
            // Each game message gets its own coroutine, which polls every frame in RcvGameZalderen
            // until the dispatch flag is free.
            StartCoroutine(RcvGameZalderen(tagID, stream));
        }
        else if (tagID == StateChangeNtfTag)
        {
            // Any group other than GROUP_GAME with tag 1 is taken as a state change; other tags
            // from those groups go to base.
            StartCoroutine(OnRcvGameStateChange(stream));
        }
        else
        {
            base.OnRcvMsg(groupID, tagID, stream);
        }
    }

    /// <summary>
    /// Deserializes first, then waits for a running hidden-card reveal. If one is in progress,
    /// Flush is called on the job manager, and the coroutine polls every frame until
    /// delayerHiddenOpen is false.
    /// </summary>
    IEnumerator OnRcvGameStateChange(MemoryStream stream)
    {
        MarginRecord msg = new MarginRecord();
        msg.Serialize(stream);

        if (delayerHiddenOpen == true)
        {
            JOB.Manager.Instance.Flush();
        }

        while (true)
        {
            if (delayerHiddenOpen == false) break;

            yield return null;
        }

        // Top becomes the new state and Bottom, Inner and Outer are passed through; the channel
        // and mission popups refresh only after the state has changed.
        ChangeGameState((GameState)msg.Top, msg.Bottom, msg.Inner, msg.Outer, false);

        if (changeChannelPopup != null) changeChannelPopup.UpdateStatus();
        if (missionAlertPopup != null) missionAlertPopup.UpdateStatus();
    }

    /// <summary>
    /// Serializes dispatch through runningJob: the coroutine waits a frame at a time while another
    /// holder has the flag, then starts exactly one handler and exits.
    /// </summary>
    IEnumerator RcvGameZalderen(uint tagID, MemoryStream stream)
    {
        // 외부에서 특정 코루틴이 돌아가는 중에는 JOB.Manager.Instance.CancelFlushWork() 활성화
        // 한번에 상태가 여러번 바뀌는경우, Flush를 해줘서 안에서 처리하는 처리하는 Coroutine이 모두 수행하지 못하고 패스 되므로 절대 flush 배제
        while (true)
        {        
            // Inside this method the flag is set and cleared with no yield between, so the wait
            // only lasts while some other code holds runningJob.
            if (JOB.Manager.Instance.runningJob == false)      // 프로그램에서 강제로 돌고 있는 코루틴이 없으면 그냥 수행한다. 그렇지 않으면 카드건져내기할때 사라져버리다.
            {
                JOB.Manager.Instance.runningJob = true;

                switch((ExtendedRequest.ExtendedKind)tagID)
                {
                    // The snapshot runs to completion inside the switch. Every other tag only
                    // starts a job and does not wait for it, and an unknown tag does nothing.
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_SNAPSHOT             : OnRcvSnapshot(stream);                             break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_SHUFFLE              : JOB.Manager.Instance.StartJob(OnRcvShuffle(stream));                break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_DEAL_MAIN            : JOB.Manager.Instance.StartJob(OnRcvDealMain(stream));            break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_DEAL                 : JOB.Manager.Instance.StartJob(OnRcvDealCard(stream));            break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_DEALER_ISTEN         : JOB.Manager.Instance.StartJob(OnRcvDealerIsTen(stream));         break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_DEALER_HIDDEN        : JOB.Manager.Instance.StartJob(OnRcvDealerHidden(stream));        break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_NEXTHAND              : JOB.Manager.Instance.StartJob(OnRcvNextHand(stream));            break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_HANDDONE              : JOB.Manager.Instance.StartJob(OnRcvHandDone(stream));            break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_REBET_INFO           : JOB.Manager.Instance.StartJob(OnRcvRebetInfo(stream));           break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_BETCHIP_NTF :        JOB.Manager.Instance.StartJob(OnRcvBetChipNtf(stream));                break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_BETBUTTON_NTF :      JOB.Manager.Instance.StartJob(OnRcvBetButtonNtf(stream));              break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_INSURANCE :          JOB.Manager.Instance.StartJob(OnRcvInsurance(stream));             break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_INSURANCE_NTF :      JOB.Manager.Instance.StartJob(OnRcvInsuranceNtf(stream));          break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_PLACE_ANS :          JOB.Manager.Instance.StartJob(OnRcvPlaceAns(stream));              break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_PLACE_NTF :          JOB.Manager.Instance.StartJob(OnRcvPlaceNtf(stream));              break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_SETTLEMENT_INSURANCE:JOB.Manager.Instance.StartJob(OnRcvSettleInsurance(stream));       break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_SETTLEMENT_BET:      JOB.Manager.Instance.StartJob(OnRcvSettleBet(stream));             break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_HIT :                JOB.Manager.Instance.StartJob(OnRcvHit(stream));                break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_STAND :              JOB.Manager.Instance.StartJob(OnRcvStand(stream));                 break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_DOUBLEDOWN :         JOB.Manager.Instance.StartJob(OnRcvDoubleDown(stream));            break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_SPLIT :              JOB.Manager.Instance.StartJob(OnRcvSplit(stream));                 break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_ADVICESETTING_NTF :  JOB.Manager.Instance.StartJob(OnRcvAdviceSettingNtf(stream));     break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_ADVICE_NTF :         JOB.Manager.Instance.StartJob(OnRcvAdviceNtf(stream));             break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_TABLESTUFF :         JOB.Manager.Instance.StartJob(OnRcvTableStuff(stream));            break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_TABLESTUFFNTF :      JOB.Manager.Instance.StartJob(OnRcvTableStuffNtf(stream));         break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_DEALERGUIDE :        JOB.Manager.Instance.StartJob(OnRcvDealerGuide(stream));           break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_DEALERACTION :       JOB.Manager.Instance.StartJob(OnRcvDealerAction(stream));          break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_MISSIONGAME :        JOB.Manager.Instance.StartJob(OnRcvMissionGame(stream));           break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_MISSIONGAME_OPENREWARD_NTF: JOB.Manager.Instance.StartJob(OnRcvMissionGameRewardNtf(stream)); break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_MISSIONGAME_FAIL :   JOB.Manager.Instance.StartJob(OnRcvMissionFail(stream));           break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_RESULT_NTF :         JOB.Manager.Instance.StartJob(OnRcvResultNtf(stream));             break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_INVITEE_WAITS :      JOB.Manager.Instance.StartJob(OnRcvInviteeWaits(stream));          break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_INVITEE_LEFT :       JOB.Manager.Instance.StartJob(OnRcvInviteeLeft(stream));           break;
                    case ExtendedRequest.ExtendedKind.BJM_TAG_GC_BETADJUST_NTF:       JOB.Manager.Instance.StartJob(OnRcvBetAdjustNtf(stream));          break;
                }
                // Released before the one-frame yield, so the next waiting message can dispatch on
                // its following poll.
                JOB.Manager.Instance.runningJob = false;
                yield return null;
                break;
            }
            yield return null;
        }        
    }

    /// <summary>
    /// Rebuilds the table for a user who joins mid-game: mission state, side places and hands, the
    /// active hand, the bet controls and buttons, the shoe count, the timers for timed states, and
    /// first invitees.
    /// </summary>
    void OnRcvSnapshot(MemoryStream stream) 
    {
        ArchiveRecord snapshot = new ArchiveRecord();
        snapshot.Serialize(stream);

        if (snapshot.Toggles.IsMissionGame == true)
        {
            if (mission != null) mission.OnRcvSnapshot(snapshot.Toggles);
        }

        // 착석한유저들 다시 되돌리기 (다만, Empty인 경우에만)
        for (int i = 0; i < snapshot.Groups.Count; ++i)
        {
            ScheduleGroup snapshotPlayer = snapshot.Groups[i];

            BJM_Place place = GetPlace(snapshotPlayer.Depth);
            // Only empty places are occupied, and OccupyPlace accepts only places next to the
            // player's main seat, so main seats pass through unchanged while every listed hand is
            // still restored.
            if (place.IsEmpty() == true)
            {
                OccupyPlace(snapshotPlayer.Columns, snapshotPlayer.Depth, false);
            }

            // 핸드들 상황 넣기
            for (int handIndex = 0; handIndex < snapshotPlayer.Schedules.Count; ++handIndex)
            {
                ScheduleRecord handInfo = snapshotPlayer.Schedules[handIndex];
                place.SetHandSnapshot(handInfo);

                //스냅샷으로 진입했을 때 딜러에이스일 경우
                if (this.gameState == GameState.GS_DEALERHAND_ISACE)
                {
                    // Reopens the insurance popup for a hand whose Repeat is true and Mirror false
                    // when the snapshot arrives during the dealer-ace state.
                    if (handInfo.Repeat == true && handInfo.Mirror == false)
                    {
                        place.ShowInsurancePopup();
                    }
                }
            }
        }

        // 현재 중인 핸드가 무엇인지 적용
        for (int i = 0; i < places.Length; i++)
        {
            if (places[i].IsEmpty() == false)
            {
                // Each occupied place resumes at its last hand, without the activation effect, and
                // rebuilds its choice buttons.
                Coroutine coroutine = JOB.Manager.Instance.StartJob(places[i].SetCurrentHandIDX(places[i].GetLastHandIDX(), false));
                places[i].UpdatePlayChoiceButtonStatus();
            }
        }

        // 베팅중인 것에 대해서 건드림, OnEnterStart()와 비슷함
        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            // 내 베팅버튼 상태표시
            if (bettingButton != null)
            {
                bettingButton.SetStatus(snapshot.Playback);
            }

            // The betting group and the bet control both take the snapshot's playback data, so
            // later bet results continue from the server's view of the round.
            player.BetControl.SetSnapshot(snapshot.Playback, snapshot.Timestamps);
        }
        UpdateBettingZoneStatus();

        // 관찰자버튼 상태 표시
        if (observerButton != null)
        {
            observerButton.UpdateStatus();
        }

        // circle
        Coroutine showActiveHand = JOB.Manager.Instance.StartJob(ActiveHand(snapshot.Info2, false));

        // 카드슈
        cardsInShoe = snapshot.Minor;
        Invalidate();

        // state timer
        float gameStateRemainTime = (float)snapshot.Major / 1000f;
        // Major is in milliseconds: 5500 restarts the running timer at 5.5 seconds. Only the ace,
        // betting and choice states have timers to restart.
        switch (gameState)
        {
            case GameState.GS_DEALERHAND_ISACE :    OnEnterDealerHandIsAce(gameStateRemainTime);     break;
            case GameState.GS_BETTING_MAIN:         OnEnterBettingMain(gameStateRemainTime);         break;
            case GameState.GS_PLAYERHAND_CHOICE:    OnEnterPlayerHandChoice(gameStateRemainTime);    break;
        }

        // 내 선택버튼 상태표시(스냅샷)
        if (GameDefine.IsPlayerMe == true && this.gameState != GameState.GS_BETTING_MAIN)
        {
            ShowPlayChoiceButton();
        }

        // 첫 초대자 세팅
        foreach(KeyValuePair<int, int> kv in snapshot.Mapping)
        {
            // Mapping pairs a place index with its first invitee's user number.
            BJM_Place place = GetPlace(kv.Key);
            if (place != null)
            {
                place.SetFirstInvitee(kv.Value);
            }
        }
        
    }

    /// <summary>
    /// Waits for the dealer's shuffle talk, updates the shoe count from Build, plays the shuffle
    /// sound while the shoe_shuffle clip runs for its full length, then stops the sound and reports
    /// the state done. Without the animation there is no second wait.
    /// </summary>
    IEnumerator OnRcvShuffle(MemoryStream stream) 
    {
        Release shuffle = new Release();
        shuffle.Serialize(stream);

        // Talk 표시 끝날때까지 대기한다.
        yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.DealerShuffleTalkShowTime);

        // 잔여카드수 갱신
        cardsInShoe = shuffle.Build;
        Invalidate();

        // ShuffleAni
        AudioSource shuffleSound = SoundSystem.Instance.PlaySound(BJM_Sound.Shuffle, 0f, true);        
        if (shoeShuffleAni != null)
        {
            shoeShuffleAni.Play("shoe_shuffle");
            AnimationState state = shoeShuffleAni["shoe_shuffle"];
            if (state != null)
            {
                yield return JOB.Manager.Instance.WaitForSeconds(state.length);
            }
        }

        if (shuffleSound != null)
        {
            shuffleSound.Stop();
        }

        NextFlowStateReq(GameState.GS_CARDSHOE_SHUFFLE);
    }    

    /// <summary>
    /// Deals each entry in order and waits for each one, so cards land one after another, then
    /// reports GS_DEALCARD_MAIN done.
    /// </summary>
    IEnumerator OnRcvDealMain(MemoryStream stream) 
    {
        EntryList dealMain = new EntryList();
        dealMain.Serialize(stream);

        // 여기에서 카드 나누어 줌
        for (int i = 0; i < dealMain.Entries.Count; i++)
        {
            yield return JOB.Manager.Instance.StartJob(DealCard(dealMain.Entries[i], GameState.GS_DEALCARD_MAIN));
        }

        NextFlowStateReq(GameState.GS_DEALCARD_MAIN);
    }

    /// <summary>
    /// The shoe count is updated from Kind before the animation. The second argument to Dealing is
    /// true only while gameState still equals the state this card was dealt for; the parameter
    /// hides the field, so this.gameState is the live one.
    /// </summary>
    IEnumerator DealCard(Entry dealCard, GameState gameState)
    {
        // 카드셔플 수 표시
        cardsInShoe = dealCard.Kind;
        Invalidate();
        
        BJM_Place place = GetPlace(dealCard.Header.Y);
        if (place != null)
        {
            yield return JOB.Manager.Instance.StartJob(place.Dealing(dealCard, this.gameState == gameState));
        }
    }

    /// <summary>
    /// Waits for any hidden reveal, then deals only in GS_PLAYERHAND_2CARDS or GS_DEALERHAND; a
    /// card arriving in any other state is dropped without NextFlowStateReq.
    /// </summary>
    IEnumerator OnRcvDealCard(MemoryStream stream) 
    {
        EntryHolder dealCard = new EntryHolder();
        dealCard.Serialize(stream);

        // 히든카드 오픈중이면 끝날때까지 대기
        while (delayerHiddenOpen == true)
        {
            yield return null;
        }

        if (this.gameState == GameState.GS_PLAYERHAND_2CARDS) 
        {
            yield return JOB.Manager.Instance.StartJob(DealCard(dealCard.Entry, GameState.GS_PLAYERHAND_2CARDS));
            NextFlowStateReq(GameState.GS_PLAYERHAND_2CARDS);
        }
        else if (this.gameState == GameState.GS_DEALERHAND)
        {
            if (dealCard.IsEnabled == true)
            {
                // Hidden 딜링
                //딜러 카드위치 index로 약간 조정
                Entry vCard = new Entry(dealCard.Entry);
                BJM_Place place = GetPlace(vCard.Header.Y);
                vCard.Index = 52;

                //카드위치 조정과 카드 나누기
                vCard.Features = place.CurrentHand.Status;
                yield return JOB.Manager.Instance.StartJob(DealCard(vCard, GameState.GS_DEALERHAND));
                
                yield return JOB.Manager.Instance.StartJob(place.OpenHiddenForMissionGame(dealCard.Entry, this.gameState == GameState.GS_DEALERHAND));
                NextFlowStateReq(GameState.GS_DEALERHAND);
            }
            else
            {
                yield return JOB.Manager.Instance.StartJob(DealCard(dealCard.Entry, GameState.GS_DEALERHAND));
                NextFlowStateReq(GameState.GS_DEALERHAND);
            }
        }
    }

    /// <summary>
    /// Acts only in GS_DEALERHAND_ISTEN. The dealer peek is always awaited, but the active-hand
    /// change and the reveal happen only when IsLocked is true; the state is reported done either
    /// way.
    /// </summary>
    IEnumerator OnRcvDealerIsTen(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_DEALERHAND_ISTEN)
        {
            Container dealerIsTen = new Container();
            dealerIsTen.Serialize(stream);

            BJM_Place place = GetPlace(DealerPlaceIndex);

            // Peep - plzWaitAMoment 타이틀
            yield return JOB.Manager.Instance.StartJob(place.DealerPeep());

            // 딜러의 두장을 확인했을 경우에만 선택 표시하고, 카드 오픈 연출 처리한다
            if (dealerIsTen.IsLocked == true)
            {
                //카드위치 조정
                yield return JOB.Manager.Instance.StartJob(ActiveHand(dealerIsTen.Payload.Header, false));

                BJM_Place activePlace = GetPlace(dealerIsTen.Payload.Header.Y);

                // Deal 설정
                yield return JOB.Manager.Instance.StartJob(activePlace.OpenHidden(dealerIsTen.Payload));
            }
            
            NextFlowStateReq(GameState.GS_DEALERHAND_ISTEN);
        }
    }

    /// <summary>
    /// The flag covers both the active-hand change and the reveal, which are awaited in turn, so a
    /// state change or a dealt card that arrives during the reveal waits for both to finish.
    /// </summary>
    IEnumerator OnRcvDealerHidden(MemoryStream stream)
    {
        EntryHolder dealCard = new EntryHolder();
        dealCard.Serialize(stream);

        delayerHiddenOpen = true;
        yield return JOB.Manager.Instance.StartJob(ActiveHand(dealCard.Entry.Header, false));

        BJM_Place place = GetPlace(dealCard.Entry.Header.Y);
        yield return JOB.Manager.Instance.StartJob(place.OpenHidden(dealCard.Entry));
        delayerHiddenOpen = false;
    }    

    /// <summary>
    /// Acts only in GS_PLAYERHAND. It stores the Secondary status on hand Z, makes that hand active
    /// with the effect, and then reports done.
    /// </summary>
    IEnumerator OnRcvNextHand(MemoryStream stream) 
    {
        // 게임상태 확인
        if (this.gameState != GameState.GS_PLAYERHAND)
        {
            yield break;
        }

        PairRecord nextHand = new PairRecord();        
        nextHand.Serialize(stream);

        // GetPlace indexes the array directly, so this null test catches only an empty array slot;
        // an index out of range throws first.
        BJM_Place place = GetPlace(nextHand.Primary.Y);
        if (place == null) 
        {
            // 이곳에 들어오면 안된다;
            yield break;
        }

        // 핸드 상태 변경
        place.SetHandStatus(nextHand.Primary.Z, nextHand.Secondary);
        yield return JOB.Manager.Instance.StartJob(ActiveHand(nextHand.Primary));

        // invitee 일 때 내 자리가 아니면 대사 출력
        if (GameDefine.IsPlayerMe == true)
        {
            // 내 핸드쪽이 아니라 다른 지역 핸드 처리하러 들어오면 슈테이트 변경.
            // 슈테이트 변경으로 인해 내핸드는 자동으로 액션 진행하므로 이쪽에서는 플레이체크 하면 안된다.
            if (nextHand.Primary.X != GameDefine.MyUSN &&
                dealer != null)
            {
                int index = UnityEngine.Random.Range(5, 10);
                dealer.ShowNormalTalk((BJM_DEALER_NORMAL_TALK)index);
            }
        }

        NextFlowStateReq(GameState.GS_PLAYERHAND);
    }

    // activeHandId와 연관된 애니메이션 수행해준다
    public IEnumerator ActiveHand(Coordinate handId, bool showEffect = true)
    {
        // Makes handId the active hand and runs its turn presentation; a null handId, for example
        // an empty snapshot field, changes nothing. The clone keeps activeHandId independent of
        // the message object.
        if (handId != null)
        {
            // 현재 핸드 업데이트는 최근에 들어온 것으로 한다.
            activeHandId = handId.Clone() as Coordinate;

            BJM_Place place = GetPlace(activeHandId.Y);
            // Awaited, so the place's current hand is switched before CurrentHand is read below.
            yield return JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(activeHandId.Z, showEffect, true));

            // The advice group shows for another occupant's hand only while the local user's main
            // first hand holds cards; for the local user's own hands, for empty places, or before
            // the local user has cards, it is hidden.
            if (adviceButton != null)
            {
                BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
                if (place.Occupant != null)
                {
                    if (place.Occupant.IsMe() == false && player != null)
                    {
                        if (player.GetMainPlace().hands[0].CardCount > 0)
                        {
                            adviceButton.Show(place.Occupant.CurrentPlayerInfo);
                        }
                        else
                        {
                            adviceButton.Hide();
                        }
                    }
                    else
                    {
                        adviceButton.Hide();
                    }
                }
                else
                {
                    adviceButton.Hide();
                }
            }
            
            // The wait stays 0 without the effect and becomes BJM_Define.TurnHandScaleTween.time
            // with it, so the occupant's turn name waits for the scaling to finish.
            float autoChoiceWaitTime = 0f;

            // 해당 핸드에 대한 선택 상태 값을 갱신한다
            if (place.CurrentHand.Status == null || place.CurrentHand.Status.Alpha == false)
            {
                // The turn arrow is shown when the hand has no status yet or its Alpha flag is
                // false.
                place.SetTurn(true);
                place.ShowTurnArrow(true);
            }

            // 만약 핸드 활성 이펙트가 보이는 경우에는 진행 타이머를 대기해준다
            if (showEffect == true)
            {
                autoChoiceWaitTime = Mathf.Max(autoChoiceWaitTime, BJM_Define.TurnHandScaleTween.time);   
            }

            // 활성화 된 이펙트가 사라질때 까지 대기
            yield return JOB.Manager.Instance.WaitForSeconds(autoChoiceWaitTime);

            // 활성 닉네임 표시
            if (place.Occupant != null)
            {
                // Uses activeHandId.Y rather than handId, so a later ActiveHand call during the
                // wait would move this marking to the newer place.
                place.Occupant.SetTurn(true, activeHandId.Y);
            }
        }
    }

    /// <summary>
    /// In GS_PLAYERHAND_DONE the finished hand gets its final status, and its turn arrow and the
    /// occupant's turn name are removed. In GS_SETTLEMENT only the dealer's place is updated.
    /// </summary>
    IEnumerator OnRcvHandDone(MemoryStream stream) 
    {
        HeadTailRecord msg = new HeadTailRecord();        
        msg.Serialize(stream);

        if (this.gameState == GameState.GS_PLAYERHAND_DONE)
        {
            BJM_Place place = GetPlace(msg.Head.Y);

            // 핸드 상태 변경
            place.SetHandStatus(msg.Tail);

            // 방금 퍼진 핸드는 비활성화
            place.SetTurn(false);
            place.ShowTurnArrow(false);

            // 활성화 된 닉네임은 다음 핸드가 결정될 때 까지 제거해준다
            if (place.Occupant != null) place.Occupant.SetTurn(false, msg.Head.Y);
        }
        else if (this.gameState == GameState.GS_SETTLEMENT)
        {
            // 핸드 상태 변경
            if (msg.Head.Y != DealerPlaceIndex)
                yield break;

            // Any other place in settlement was already returned from above.
            BJM_Place dealer_place = GetPlace(msg.Head.Y);
            dealer_place.SetHandStatus(msg.Tail);            
        }
    }

    /// <summary>
    /// Acts only in GS_BETTING_MAIN. Each bundle restores one player's money and replays their bets
    /// on the places they hold, and the local user's betting group takes the bundle's Config.
    /// </summary>
    IEnumerator OnRcvRebetInfo(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_BETTING_MAIN)
        {
            BundleList betRoundInfo = new BundleList();
            betRoundInfo.Serialize(stream);

            for (int i = 0; i < betRoundInfo.Bundles.Count; i++)
            {
                SegmentBundle betInfo = betRoundInfo.Bundles[i];
                BJM_Player player = FindPlayer(betInfo.Version) as BJM_Player;
                if (player != null)
                {
                    player.Money = betInfo.Timeout;
                }

                for (int j = 0; j < betInfo.Segments.Count; j++)
                {
                    SlotRecord setHand = betInfo.Segments[j];
                    BJM_Place place = GetPlace(setHand.Slot);

                    if (place.Occupant == player)
                    {
                        // Each place's bet animation starts without waiting; the shared
                        // Betting.time wait below covers them all.
                        JOB.Manager.Instance.StartJob(place.Betting(setHand.Began, setHand.Ended, true));
                    }
                }

                // 내 버튼상태 갱신
                if (player != null && player.IsMe()) if (bettingButton != null) bettingButton.SetStatus(betInfo.Config);
            }

            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.Betting.time);

            UpdateBettingZoneStatus();

            // After the zones are redrawn, an AutoPlay seated user gets an automatic bet from the
            // betting group.
            if (BJM_Define.AutoPlay)
            {
                if (GameDefine.IsPlayerMe == true)
                {
                    if (bettingButton != null)
                    {
                        Coroutine coroutine = JOB.Manager.Instance.StartJob(bettingButton.AutoBet());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only during GS_BETTING_MAIN or GS_BETTING_MAIN_RTT. The local user's own notices are
    /// dropped here, because their results arrive through the bet-control callbacks registered in
    /// Awake.
    /// </summary>
    IEnumerator OnRcvBetChipNtf(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_BETTING_MAIN || this.gameState == GameState.GS_BETTING_MAIN_RTT)
        {
            ActiveState msg = new ActiveState();
            msg.Serialize(stream);

            // 본인은 응답을 처리하므로 본인몫은 처리하지 않는다
            if (msg.Retries == GameDefine.MyUSN)           
            {
                yield break;
            }

            OnRcvBetNtf(msg);
        }
    }

    /// <summary>
    /// Same filter as OnRcvBetChipNtf, for button-type bet notices.
    /// </summary>
    IEnumerator OnRcvBetButtonNtf(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_BETTING_MAIN || this.gameState == GameState.GS_BETTING_MAIN_RTT)
        {
            FullState msg = new FullState();
            msg.Serialize(stream);

            // 본인은 응답을 처리하므로 본인몫은 처리하지 않는다
            if (msg.Retries == GameDefine.MyUSN)           
            {
                yield break;
            }

            OnRcvBetNtf(msg);
        }
    }

    /// <summary>
    /// Starts the bet-result coroutine as a job; used by both notification handlers, the
    /// bet-control callbacks and OnRcvBetAdjustNtf.
    /// </summary>
    void OnRcvBetNtf(StatusRecord msg)
    {
        Coroutine coroutine = JOB.Manager.Instance.StartJob(_OnRcvBetNtf(msg));
    }

    /// <summary>
    /// Applies one bet result: a failed local request shows an alert and stops, anything else
    /// updates money, place bets and alerts, then waits for the longest expected animation and
    /// redraws the zones.
    /// </summary>
    IEnumerator _OnRcvBetNtf(StatusRecord msg)
    {
        // 베팅 CS는 두가지 종류이며, 에러시 일괄 처리 가능하도록 BJM_BetControl을 따로 구성해 처리한다
        BetError error = (BetError)msg.Threshold;

        // 내가 보낸 메세지일 경우
        if (msg.Retries == GameDefine.MyUSN)
        {
            // 에러는 CS Body쪽에 정보가 들어있고, 날아온 요청은 CS Body에 요청의 상태값이 있다
            if (onRcvBetButtonNtf != null)
            {
                onRcvBetButtonNtf(error);
            }

            // When Ceiling is not -1 and the error is BETMAX or MONEY, the alert appears on place
            // Ceiling with Deadline as the amount, and processing stops.
            if (msg.Ceiling != -1) // 정보가 들어있을때 
            {
                if (error == BetError.BETERROR_BETMAX || error == BetError.BETERROR_MONEY)
                {
                    BJM_Place place = GetPlace(msg.Ceiling);
                    place.ShowBetAlert(error, msg.Deadline);
                    yield break;
                }
            }

            // 에러이면 그냥 끝낸다
            if (error != BetError.BETERROR_SUCCESS)
            {
                // Any other failed local request stops here, leaving money and place bets
                // unchanged.
                yield break;
            }
        }

        // 베팅한 플레이어를 찾아서 money를 갱신해 준다
        BJM_Player player = FindPlayer(msg.Retries) as BJM_Player;
        // Elapsed carries the bettor's new money.
        if (player != null)
        {
            player.Money = msg.Elapsed;
        }

        // 자리마다 베팅정보를 넣어준다
        // 모두 Hide시점의 시간이 동일하도록 변수 체크
        // 초기화는 동작후 사라지는 시간에 Reset 초기화
        float waitTime = 0f;
        // Only slots on places held by the bettor are processed. A slot ending at 0 is a reset and
        // waits ResetBetting.time. An increase from a nonzero start waits Betting.time. A bet from
        // zero animates with no wait.
        for (int i = 0; i < msg.Slots.Count; i++)
        {
            SlotRecord playerBetInfo = msg.Slots[i];

            BJM_Place place = GetPlace(playerBetInfo.Slot);
            if (place.Occupant != player) continue;

            // 베팅돈이 0원일 경우는 초기화 관련이므로, 별도로 체크해줘야 한다.
            if (playerBetInfo.Ended == 0)
            {
                Coroutine coroutine = JOB.Manager.Instance.StartJob(place.ResetBetting(true));
                waitTime = BJM_Define.ResetBetting.time;
            }
            else if (playerBetInfo.Ended != place.hands[0].betAmount)
            {
                if (playerBetInfo.Began != 0) // 증액 칩 베팅 연출
                {
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.Betting(playerBetInfo.Began, playerBetInfo.Ended, true));
                    waitTime = BJM_Define.Betting.time;
                }
                else if (playerBetInfo.Began == 0) // 기본 칩 베팅 연출
                {
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.Betting(playerBetInfo.Began, playerBetInfo.Ended, false));
                }
            }
            // With a minimum of 100, a final bet of 50 shows the BETMIN alert; 0 or 150 hides any
            // alert.
            if (playerBetInfo.Ended > 0 && playerBetInfo.Ended < GameDataMan.Instance.Rule_MinBetMoney())
            {
                place.ShowBetAlert(BetError.BETERROR_BETMIN, GameDataMan.Instance.Rule_MinBetMoney());
            }
            else
            {
                place.HidBetAlert();
            }
        }

        // 내 베팅버튼 상태 표시
        if (player != null && player.IsMe())
        {
            if (bettingButton != null)
            {
                // The betting group takes the status only for the local user's results.
                bettingButton.SetStatus(msg.Status);
            }
        }

        // 대기시간
        yield return JOB.Manager.Instance.WaitForSeconds(waitTime);
            
        // 베팅존 상태 갱신
        UpdateBettingZoneStatus();
    }

    /// <summary>
    /// Acts only in the dealer-ace state; every coordinate listed opens an insurance popup on the
    /// place in its Y.
    /// </summary>
    IEnumerator OnRcvInsurance(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_DEALERHAND_ISACE)
        {
            DescriptorList msg = new DescriptorList();
            msg.Serialize(stream);

            for (int i = 0; i < msg.Descriptors.Count; i++)
            {
                Coordinate insuranceInfo = msg.Descriptors[i];
                BJM_Place place = GetPlace(insuranceInfo.Y);

                // Popup표시
                place.ShowInsurancePopup();
            }
        }
        yield break;
    }

    /// <summary>
    /// Acts only in the dealer-ace state. The player in Origin.X gets Mid as money, and the
    /// insurance bet of Low is animated on place Origin.Y when that place is theirs.
    /// </summary>
    IEnumerator OnRcvInsuranceNtf(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_DEALERHAND_ISACE)
        {
            OriginRecord msg = new OriginRecord();
            msg.Serialize(stream);

            BJM_Player player = FindPlayer(msg.Origin.X) as BJM_Player;
            if (player != null)
            {
                player.Money = msg.Mid;
            }

            BJM_Place place = GetPlace(msg.Origin.Y);
            if (place.Occupant == player)
            {
                Coroutine coroutine = JOB.Manager.Instance.StartJob(place.InsuranceBetting(msg.Low, true));
            }
        }        
        yield break;
    }

    /// <summary>
    /// During play, a place answer sets the local betting group's status unless betting is already
    /// done; the zones are redrawn in every case.
    /// </summary>
    IEnumerator OnRcvPlaceAns(MemoryStream stream) 
    {
        MutableState msg = new MutableState();
        msg.Serialize(stream);

        // 내 베팅버튼 상태 갱신
        if (GameDefine.IsPlayerMe == true)
        {
            if (bettingButton != null)
            {
                if (bettingButton.Done == false)
                {
                    bettingButton.SetStatus(msg.State);
                }
            }
        }

        UpdateBettingZoneStatus();

        yield return null;
    }

    /// <summary>
    /// Mode is the user, Level the place and Duration that user's new money. Enabled true occupies
    /// the place with the effect, false vacates it, and the observer group is refreshed afterwards.
    /// </summary>
    IEnumerator OnRcvPlaceNtf(MemoryStream stream) 
    {
        ScalarSettings msg = new ScalarSettings();
        msg.Serialize(stream);

        BJM_Player player = FindPlayer(msg.Mode) as BJM_Player;
        if (player != null)
        {
            player.Money = msg.Duration;
        }

        // 착석 또는 자리 비우기
        if (msg.Enabled == true)
        {
            OccupyPlace(msg.Mode, msg.Level, true);
        }
        else
        {
            VacatePlace(msg.Mode, msg.Level);
        }

        if (observerButton != null)
        {
            observerButton.UpdateStatus();
        }

        yield return null;
    }

    /// <summary>
    /// Gives a user an extra place. It is accepted only when the place sits directly beside that
    /// user's main seat: seat 2 may take place 1 or 3, while place 4 gives a distance of 2 and
    /// returns.
    /// </summary>
    void OccupyPlace(int USN, int placeIndex, bool showOccupyEffect = false)
    {
        // 자리에 앉으려는 유저 찾음
        BJM_Player player = FindPlayer(USN) as BJM_Player;
        if (player != null)
        {
            BJM_Place place = GetPlace(placeIndex);

            // 내 번호로부터 마주보는 자리가 아닌곳에 앉아있을 경우 리턴
            int diff = (place.constSeatIDX - player.constSeatIDX);
            // This early return also skips the button and zone refresh below.
            if (Math.Abs(diff) != 1) return;

            // 착석 처리
            player.OccupyPlace(place, player.GetLorR(place.constSeatIDX), GetPlayerUI(placeIndex) as BJM_PlayerUI, showOccupyEffect);
        }

        // Also runs when the user is not found, so the buttons still reflect the current seats.
        UpdatePlaceButtonStatus();
        UpdateBettingZoneStatus();
    }

    /// <summary>
    /// The mirror of OccupyPlace, with the same adjacency test and the same early return before the
    /// refresh.
    /// </summary>
    public void VacatePlace(int USN, int placeIndex)
    {
        // 비우려는 자리에 앉인 유저 찾음
        BJM_Player player = FindPlayer(USN) as BJM_Player;
        if (player != null)
        {
            BJM_Place place = GetPlace(placeIndex);

            // 내 번호로부터 마주보는 자리가 아닌곳에 앉아있을 경우 리턴
            int diff = (place.constSeatIDX - player.constSeatIDX);
            if (Math.Abs(diff) != 1) return;

            player.VacatePlace(place);
        }

        UpdatePlaceButtonStatus();
        UpdateBettingZoneStatus();
    }

    /// <summary>
    /// GetPlace indexes the array directly, so the null test only catches an empty slot.
    /// </summary>
    void SetFirstInvitee(int placeIndex, int inviteeUSN)
    {
        BJM_Place place = GetPlace(placeIndex);
        if (place != null)
        {
            place.SetFirstInvitee(inviteeUSN);
        }
    }

    /// <summary>
    /// Acts only in GS_SETTLEMENT_INSURANCE. It waits for the dealer peek and reveals the hidden
    /// card when Ready is true, then settles insurance in four passes: losses collected, wins paid
    /// out, winnings gathered, and winners' money shown.
    /// </summary>
    IEnumerator OnRcvSettleInsurance(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_SETTLEMENT_INSURANCE)
        {
            SampleGroup2 msg = new SampleGroup2();
            msg.Serialize(stream);

            BJM_Place place = GetPlace(DealerPlaceIndex);

            // Peep - plzWaitAMoment 타이틀
            yield return JOB.Manager.Instance.StartJob(place.DealerPeep());

            // 딜러의 두장을 확인했을 경우에만 선택 표시하고, 카드 오픈 연출 처리한다
            if (msg.Ready == true)
            {
                yield return JOB.Manager.Instance.StartJob(ActiveHand(msg.Detail.Header, false));

                yield return JOB.Manager.Instance.StartJob(place.OpenHidden(msg.Detail));
            }

            // 인슈어런스 결과에 따른 처리
            bool existLose = false;
            for (int i = 0; i < msg.Samples.Count; i++)
            {
                SampleRecord settlement = msg.Samples[i];

                // A losing player's money is set from Span and the lost Ticks is shown as a
                // negative amount.
                if (settlement.Code == (int)BonusKind2.INSURANCE_RESULT_LOSE)
                {
                    BJM_Player player = FindPlayer(settlement.Core.X) as BJM_Player;
                    if (player != null)
                    {
                        player.Money = settlement.Span;
                        player.ShowGetMoney(- settlement.Ticks, settlement.Core.Y);
                    }                    

                    BJM_Place losePlace = GetPlace(settlement.Core.Y);
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(losePlace.DealerInsuranceCollect());
                    existLose = true;
                }
            }
            // Each pass waits for its animation time only if some entry matched that pass.
            if (existLose == true)
            {
                yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.DealerInsuranceCollect.time);
            }
            

            // 인슈어런스 결과에 따른 처리
            bool existWin = false;
            for (int i = 0; i < msg.Samples.Count; i++)
            {
                SampleRecord settlement = msg.Samples[i];

                if (settlement.Code == (int)BonusKind2.INSURANCE_RESULT_WIN)
                {
                    BJM_Place winPlace = GetPlace(settlement.Core.Y);
                    // Payoff uses Stamp, the amount a win pays.
                    JOB.Manager.Instance.StartJob(winPlace.DealerInsurancePayoff(settlement.Stamp));
                    existWin = true;
                }
            }
            if (existWin == true)
            {
                yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.DealerInsurancePayoff.time);
            }
            

            bool existGet = false;
            for (int i = 0; i < msg.Samples.Count; i++)
            {
                SampleRecord settlement = msg.Samples[i];

                if (settlement.Code == (int)BonusKind2.INSURANCE_RESULT_WIN)
                {
                    BJM_Place winPlace = GetPlace(settlement.Core.Y);
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(winPlace.PlayerInsuranceGet());
                    existGet = true;
                }
            }
            if (existGet == true)
            {
                yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.PlayerInsuranceGet.time);
            }
            

            for (int i = 0; i < msg.Samples.Count; i++)
            {
                SampleRecord settlement = msg.Samples[i];

                if (settlement.Code == (int)BonusKind2.INSURANCE_RESULT_WIN)
                {
                    BJM_Player player = FindPlayer(settlement.Core.X) as BJM_Player;
                    if (player != null)
                    {
                        // Winners' money and the paid Stamp are shown last, after the chips have
                        // been gathered.
                        player.Money = settlement.Span;    
                        player.ShowGetMoney(settlement.Stamp, settlement.Core.Y);
                    }
                }
            }
            
            NextFlowStateReq(GameState.GS_SETTLEMENT_INSURANCE);
        }        
    }

    /// <summary>
    /// Settles bets in two ways. A single early result in the dealer-ace or hand-done state is
    /// played on its own. In GS_SETTLEMENT, all results play either as the mission success sequence
    /// or as losses, ties and wins in turn.
    /// </summary>
    IEnumerator OnRcvSettleBet(MemoryStream stream) 
    {
        ReadingBatch msg = new ReadingBatch();
        msg.Serialize(stream);

        // 딜러 에이스 단계나 핸드 종료 단계에서 단일 정산이라면
        if ((this.gameState == GameState.GS_DEALERHAND_ISACE || this.gameState == GameState.GS_PLAYERHAND_DONE) && msg.Readings.Count == 1)
        {
            // This early path awaits each step for one hand: win pays and gathers, lose collects,
            // tie shows the push and returns the bet.
            SampleRecord settlement = msg.Readings[0];
            BJM_Place plc = GetPlace(settlement.Core.Y);

            // 이펙트 출력할 핸드 변경
            yield return JOB.Manager.Instance.StartJob(plc.SetCurrentHandIDX(settlement.Core.Z, true, true));

            // A null player still gets the animations; only the money display is skipped.
            BJM_Player p = FindPlayer(settlement.Core.X) as BJM_Player;

            // 승패에 대한 결과 연출 수행
            if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_WIN) 
            {
                if (this.gameState == GameState.GS_PLAYERHAND_DONE)
                {
                    // The win effect plays here only in GS_PLAYERHAND_DONE; in the ace state the
                    // payoff starts directly.
                    yield return JOB.Manager.Instance.StartJob(plc.CurrentHand.ShowWinEffect(true)); 
                }

                yield return JOB.Manager.Instance.StartJob(plc.DealerPayoff(settlement.Stamp, true));       // 내가 가져갈 돈 표시
                yield return JOB.Manager.Instance.StartJob(plc.PlayerGet(true));

                if (p != null) 
                {
                    p.Money = settlement.Span;
                    p.ShowGetMoney(settlement.Stamp, settlement.Core.Y);
                }
            }
            else if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_LOSE)
            {
                if (p != null) 
                {
                    p.Money = settlement.Span;
                    p.ShowGetMoney(-settlement.Ticks, settlement.Core.Y);
                }
                yield return JOB.Manager.Instance.StartJob(plc.DealerCollect(true));                       // 딜러에게 돈 가져감
            }
            else if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_TIE)
            {
                yield return JOB.Manager.Instance.StartJob(plc.CurrentHand.ShowPushEffect(true));
                yield return JOB.Manager.Instance.StartJob(plc.PlayerGet(true));

                if (p != null) 
                {
                    p.Money = settlement.Span;
                }
            }

            // 미션 실패
            if (msg.Open == true && mission != null && msg.Closed == false)
            {
                // A mission that is open but not closed is shown as failed after this early
                // result.
                yield return JOB.Manager.Instance.StartJob(mission.ShowFail());
            }

            NextFlowStateReq(GameState.GS_PLAYERHAND_DONE);
        }
        // Settlement 단계라면, 여기에 들어옴
        else if (this.gameState == GameState.GS_SETTLEMENT)
        {
            // 미션 성공
            if (msg.Open == true && msg.Closed == true && mission != null)
            {
                // Open and Closed both true marks mission success: the success screen and chips
                // are awaited, every hand's bet is cleared, and the chips move to the mission
                // before the payouts are shown.
                yield return JOB.Manager.Instance.StartJob(mission.ShowSuccess(msg.Readings));
                yield return JOB.Manager.Instance.StartJob(mission.ShowChips(msg.Readings));

                // 각 핸드에 쌓인 칩 정리
                for (int i = 0; i < msg.Readings.Count; i++)
                {
                    SampleRecord settlement = msg.Readings[i];
                    BJM_Place place = GetPlace(settlement.Core.Y);
                    // Each reading first selects its hand, so CurrentHand in the next line refers
                    // to that reading's hand.
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));
                    place.CurrentHand.SetBettingMoney(0L, true);

                    GameObject chipHolder = new GameObject();
                    if (place.CurrentHand.GetChips(chipHolder) != null)
                    {
                        UnityEngine.Object.Destroy(chipHolder);
                    }
                }

                yield return JOB.Manager.Instance.StartJob(mission.GetChips(msg.Readings));

                // 지역별 획득 금액 표시
                long payoutSum = 0;
                // Readings for one place must be adjacent. Place 1 paying 100 and 50 then place 2
                // paying 30 shows 150 at place 1 and 30 at place 2.
                long myPayoutSum = 0;
                for (int i = 0; i < msg.Readings.Count; i++)
                {
                    SampleRecord settlement = msg.Readings[i];
                    BJM_Place place = GetPlace(settlement.Core.Y);
                    JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                    BJM_Player player = FindPlayer(settlement.Core.X) as BJM_Player;
                    if (player != null)
                    {
                        player.Money = settlement.Span;
                        payoutSum += settlement.Stamp;
                        if (player.IsMe())
                        {
                            // Holds the running sum at the local user's last reading, which is
                            // then the amount passed to the result feed.
                            myPayoutSum = payoutSum;
                        }

                        if (i < msg.Readings.Count - 1)
                        {
                            if (settlement.Core.Y == msg.Readings[i + 1].Core.Y)
                            {
                                continue;
                            }
                        }

                        player.ShowGetMoney(payoutSum, settlement.Core.Y);
                        payoutSum = 0;
                    }
                }

                // 게임 참여자면 미션 결과 피드 팝업
                BJM_Player joiner = FindPlayer(GameDefine.MyUSN) as BJM_Player;
                if (joiner != null)
                {
                    // The result feed opens only for a local user who joined this game.
                    if (joiner.IsGameJoiner())
                    {
                        PopupFacebookFeed feed = PopupTools.CreateFacebookFeed(PublishFacebook.Index.SHOW_RESULT_MISSION, myPayoutSum);
                    }
                }

                NextFlowStateReq(GameState.GS_SETTLEMENT);
                yield break;
            }

            // 마지막 액티브핸드 원상복귀
            for (int i = 0; i < msg.Readings.Count; i++)
            {
                // Restores the win/tie/lose effect position on every place in the results before
                // the three result passes.
                SampleRecord settlement = msg.Readings[i];
                BJM_Place place = GetPlace(settlement.Core.Y);
                place.UpdateWTLEffectPos();
            }

            // 패, 무승부, 승 순서로 진행한다
            bool missionFailed = false;

            // 패의 경우는 해당 지역이 COLLECT 되는 시간만큼 기다려준다
            yield return JOB.Manager.Instance.StartJob(ShowResultLose(msg.Readings));

            // The mission fail screen starts at the first loss and is not awaited; a tie triggers
            // it only if no loss did.
            for (int i = 0; i < msg.Readings.Count; i++)
            {
                if (msg.Open == true && msg.Closed == false && mission != null
                    && msg.Readings[i].Code == (int)BonusKind2.SETTLEMENT_RESULT_LOSE)
                {
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(mission.ShowFail());
                    missionFailed = true;
                    break;
                }
            }

            // 무승부의 경우는 해당 지역이 BETTINGZONE으로 변화하는 시간만큼 기다려준다
            yield return JOB.Manager.Instance.StartJob(ShowResultTie(msg.Readings));

            if (missionFailed == false)
            {
                for (int i = 0; i < msg.Readings.Count; i++)
                {
                    if (msg.Open == true && msg.Closed == false && mission != null
                        && msg.Readings[i].Code == (int)BonusKind2.SETTLEMENT_RESULT_TIE)
                    {
                        Coroutine coroutine = JOB.Manager.Instance.StartJob(mission.ShowFail());
                        missionFailed = true;
                        break;
                    }
                }
            }

            // 승의 경우는 해당 지역이 COLLECT 되는 시간만큼 기다려준다            
            yield return JOB.Manager.Instance.StartJob(ShowResultWin(msg.Readings));

            // The money popups start without waiting, so NextFlowStateReq runs right after the win
            // pass.
            JOB.Manager.Instance.StartJob(ShowGetMoney(msg.Readings));

            NextFlowStateReq(GameState.GS_SETTLEMENT);
        }
    }

    /// <summary>
    /// True when any settlement carries the given result code; an empty list gives false.
    /// </summary>
    bool IsExitWTLPlayer(List<SampleRecord> settlements, BonusKind2 wtl)
    {
        // 카운트 확인
        for (int i = 0; i < settlements.Count; i++)
        {
            SampleRecord settlement = settlements[i];
            if (settlement.Code == (int)wtl)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator ShowResultLose(List<SampleRecord> settlements) 
    {
        // Runs only when a loss exists. Losing hands get the bust and lose effect, then after
        // ShowLoseEffectTime the dealer collects them and the method waits DealerCollect.time.
        if (IsExitWTLPlayer(settlements, BonusKind2.SETTLEMENT_RESULT_LOSE) == true)
        {
            // 패에 대한 연출 처리 - 움직이지 않고 단독으로.
            for (int i = 0; i < settlements.Count; i++)
            {
                SampleRecord settlement = settlements[i];

                BJM_Place place = GetPlace(settlement.Core.Y);
                // Every reading re-selects its hand before any test, so CurrentHand below always
                // points at that reading's hand.
                Coroutine coroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_LOSE)
                {
                    // 겁나큰 숫자 이펙트
                    place.CurrentHand.SetCardBust(true);
                    JOB.Manager.Instance.StartJob(place.CurrentHand.ShowLoseEffect(false)); 
                }
            }

            // 패배 사운드
            SoundSystem.Instance.PlaySound(BJM_Sound.Lose, 0f, false);

            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.ShowLoseEffectTime);

            // 딜러에게 넘겨주고, 딜러 배팅 시간 기다리기
            for (int i = 0; i < settlements.Count; i++)
            {
                SampleRecord settlement = settlements[i];

                BJM_Place place = GetPlace(settlement.Core.Y);
                Coroutine handCoroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_LOSE)
                {
                    // All collections start together; the single DealerCollect.time wait after the
                    // loop covers them.
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.DealerCollect(false));   
                }
            }
            SoundSystem.Instance.PlaySound(BJM_Sound.BettingChips, 0f, false);
            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.DealerCollect.time);
        }
    }

    IEnumerator ShowResultTie(List<SampleRecord> settlements) 
    {
        // Runs only when a tie exists. Tied hands show the push, then after ShowPushEffectTime
        // their bets go back to the players and the method waits PlayerGet.time.
        if (IsExitWTLPlayer(settlements, BonusKind2.SETTLEMENT_RESULT_TIE) == true)
        {
            // 무승부에 대한 연출 처리 - 움직이지 않고 단독으로.
            for (int i = 0; i < settlements.Count; i++)
            {
                SampleRecord settlement = settlements[i];

                BJM_Place place = GetPlace(settlement.Core.Y);
                Coroutine handCoroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_TIE)
                {
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.CurrentHand.ShowPushEffect(false));
                }
            }

            AudioSource beep = SoundSystem.Instance.PlaySound(BJM_Sound.Push, 0f, false);
            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.ShowPushEffectTime);

            // 베팅존 상태로 만들어졌다가, 자기돈을 그대로 플레이어에게 간다.
            for (int i = 0; i < settlements.Count; i++)
            {
                SampleRecord settlement = settlements[i];

                BJM_Place place = GetPlace(settlement.Core.Y);
                JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_TIE)
                {
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.PlayerGet(false));
                }
            }

            AudioSource chip = SoundSystem.Instance.PlaySound(BJM_Sound.GatherChips, 0f, false);
            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.PlayerGet.time);
        }
    }

    IEnumerator ShowResultWin(List<SampleRecord> settlements) 
    {
        // Runs only when a win exists. Winning hands show the win effect, the dealer pays out
        // Stamp, and the players gather, each step followed by its own wait.
        if (IsExitWTLPlayer(settlements, BonusKind2.SETTLEMENT_RESULT_WIN) == true)
        {
            // 승에 대한 연출 처리 - 움직이지 않고 단독으로
            for (int i = 0; i < settlements.Count; i++)
            {
                SampleRecord settlement = settlements[i];

                BJM_Place place = GetPlace(settlement.Core.Y);
                Coroutine handCoroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_WIN)
                {
                    // Win Lose Effect
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.CurrentHand.ShowWinEffect(false));
                }
            }

            AudioSource beep = SoundSystem.Instance.PlaySound(BJM_Sound.Win, 0f, false);
            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.ShowWinEffectTime);

            // 딜러가 지불하고, 지불 시간 기다리기
            for (int i = 0; i < settlements.Count; i++)
            {
                SampleRecord settlement = settlements[i];

                BJM_Place place = GetPlace(settlement.Core.Y);
                Coroutine handCoroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_WIN)
                {
                    Coroutine coroutine = JOB.Manager.Instance.StartJob(place.DealerPayoff(settlement.Stamp, false));
                }
            }
            AudioSource chip = SoundSystem.Instance.PlaySound(BJM_Sound.BettingChips, 0f, false);
            // Half a second more than DealerPayoff.time before players gather the chips.
            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.DealerPayoff.time + 0.5f);   // 더블다운 연출 문제인지 늦어서 늘림

            // 플레이어가 가져간다
            for (int i = 0; i < settlements.Count; i++)
            {
                SampleRecord settlement = settlements[i];

                BJM_Place place = GetPlace(settlement.Core.Y);
                Coroutine handCoroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_WIN)
                {
                    JOB.Manager.Instance.StartJob(place.PlayerGet(false));
                }
            }

            AudioSource chip2 = SoundSystem.Instance.PlaySound(BJM_Sound.GatherChips, 0f, false);

            yield return JOB.Manager.Instance.WaitForSeconds(BJM_Define.PlayerGet.time);
        }
    }

    /// <summary>
    /// Sets each player's money from Span and sums per place: a win adds Stamp, a loss subtracts
    /// Ticks and a tie adds 0. Readings for one place must be adjacent; a place losing 40 on one
    /// hand and winning 100 on the next shows 60 once.
    /// </summary>
    IEnumerator ShowGetMoney(List<SampleRecord> settlements) 
    {
        long getMoney = 0;
        for (int i = 0; i < settlements.Count; i++)
        {
            SampleRecord settlement = settlements[i];

            BJM_Place place = GetPlace(settlement.Core.Y);
            Coroutine coroutine = JOB.Manager.Instance.StartJob(place.SetCurrentHandIDX(settlement.Core.Z, false, false));

            BJM_Player player = FindPlayer(settlement.Core.X) as BJM_Player;
            if (player != null)
            {
                player.Money = settlement.Span;

                if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_LOSE) getMoney += -settlement.Ticks;
                else if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_WIN) getMoney += settlement.Stamp;

                // 각 지역의 마지막 핸드를 정산한경우, 이펙트 처리
                if (i >= (settlements.Count - 1) || settlement.Core.Y != settlements[i + 1].Core.Y)
                {
                    // Shown at the last reading or when the next reading is for a different place,
                    // then the sum restarts at 0.
                    player.ShowGetMoney(getMoney, settlement.Core.Y);
                    getMoney = 0;
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Acts only in GS_PLAYERHAND_HIT. The choice is shown on the occupant and awaited, then the
    /// new card in Extra is dealt and the state is reported done.
    /// </summary>
    IEnumerator OnRcvHit(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_PLAYERHAND_HIT)
        {
            ExtendedRecord msg = new ExtendedRecord();
            msg.Serialize(stream);

            BJM_Place place = GetPlace(msg.Info.Y);
            if (place.Occupant != null)
            {
                yield return JOB.Manager.Instance.StartJob(place.Occupant.ShowChoice((BlackjackChoice)msg.Revision, msg.Info.Y));
            }

            //카드를 날린다.
            yield return JOB.Manager.Instance.StartJob(DealCard(msg.Extra, GameState.GS_PLAYERHAND_HIT));

            NextFlowStateReq(GameState.GS_PLAYERHAND_HIT);
        }
    }

    /// <summary>
    /// Acts only in GS_PLAYERHAND_STAND; shows the choice on the occupant and reports done, with no
    /// card dealt.
    /// </summary>
    IEnumerator OnRcvStand(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_PLAYERHAND_STAND)
        {
            BaseRecord msg = new BaseRecord();
            msg.Serialize(stream);

            BJM_Place place = GetPlace(msg.Info.Y);
            if (place.Occupant != null)
            {
                yield return JOB.Manager.Instance.StartJob(place.Occupant.ShowChoice((BlackjackChoice)msg.Revision, msg.Info.Y));
            }

            NextFlowStateReq(GameState.GS_PLAYERHAND_STAND);
        }
    }

    /// <summary>
    /// Acts only in GS_PLAYERHAND_DOUBLEDOWN. The occupant's money becomes End and the doubled bet
    /// Start starts without waiting. The choice display and the card in Meta are awaited before the
    /// state is reported done.
    /// </summary>
    IEnumerator OnRcvDoubleDown(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_PLAYERHAND_DOUBLEDOWN)
        {
            TimedRecord msg = new TimedRecord();
            msg.Serialize(stream);

            // 두배로 만들어 준다            
            BJM_Place place = GetPlace(msg.Info.Y);
            if (place.Occupant != null)
            {
                place.Occupant.Money = msg.End;
            }

            Coroutine coroutine = JOB.Manager.Instance.StartJob(place.DoubleDown(msg.Start));

            if (place.Occupant != null)
            {
                yield return JOB.Manager.Instance.StartJob(place.Occupant.ShowChoice((BlackjackChoice)msg.Revision, msg.Info.Y));
            }

            //카드를 날린다.
            yield return JOB.Manager.Instance.StartJob(DealCard(msg.Meta, GameState.GS_PLAYERHAND_DOUBLEDOWN));

            NextFlowStateReq(GameState.GS_PLAYERHAND_DOUBLEDOWN);
        }
    }

    /// <summary>
    /// Acts only in GS_PLAYERHAND_SPLIT. The choice display starts without waiting, and the split
    /// uses Second and Size, after the occupant's money is set from Limit.
    /// </summary>
    IEnumerator OnRcvSplit(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_PLAYERHAND_SPLIT)
        {
            PairedRecord msg = new PairedRecord();
            msg.Serialize(stream);

            // 스플릿에 대한 모션 설정
            BJM_Place place = GetPlace(msg.Info.Y);
            if (place.Occupant != null)
            {
                Coroutine coroutineShowAnswer = JOB.Manager.Instance.StartJob(place.Occupant.ShowChoice((BlackjackChoice)msg.Revision, msg.Info.Y));
            }

            // 같은 지역이 아니면 종료
            if (msg.Info.Y != msg.First.Header.Y)
            {
                // When the first card's place differs from the choosing place, the handler ends
                // without splitting and without NextFlowStateReq.
                yield break;
            }

            if (place.Occupant != null)
            {
                place.Occupant.Money = msg.Limit;
            }

            yield return JOB.Manager.Instance.StartJob(place.Split(msg.Second, msg.Size));

            NextFlowStateReq(GameState.GS_PLAYERHAND_SPLIT);
        }
    }

    /// <summary>
    /// The advice-setting notice is accepted and ignored.
    /// </summary>
    IEnumerator OnRcvAdviceSettingNtf(MemoryStream stream) 
    {
        yield return null;
    }

    /// <summary>
    /// Only during a choice: player Min shows the advised choice in Max, and the local user never
    /// sees their own advice here.
    /// </summary>
    IEnumerator OnRcvAdviceNtf(MemoryStream stream) 
    {
        if (this.gameState == GameState.GS_PLAYERHAND_CHOICE)
        {
            RangeBounds msg = new RangeBounds();
            msg.Serialize(stream);

            BJM_Player player = FindPlayer(msg.Min) as BJM_Player;
            if (player != null)
            {
                if (player.IsMe() == false) player.ShowAdvice((BlackjackChoice)msg.Max);
            }
        }
        yield break;
    }

    /// <summary>
    /// Only the local player's table-item choices are shown from the snapshot list.
    /// </summary>
    IEnumerator OnRcvTableStuff(MemoryStream stream) 
    {
        SnapshotList msg = new SnapshotList();
        msg.Serialize(stream);

        BJM_Player player = FindPlayer(GameDefine.MyUSN) as BJM_Player;
        if (player != null)
        {
            player.ShowTableStuffChoice(msg.Snapshots);
        }

        yield return null;
    }

    /// <summary>
    /// A Receiver of -1 throws the item from the sender to every other valid seated player;
    /// otherwise it goes only to that receiver, if found.
    /// </summary>
    IEnumerator OnRcvTableStuffNtf(MemoryStream stream) 
    {
        SnapshotHolder msg = new SnapshotHolder();
        msg.Serialize(stream);

        BJM_Player sender = FindPlayer(msg.Version) as BJM_Player;
        if (sender != null)
        {
            if (msg.Snapshot.Receiver != -1)
            {
                BJM_Player receiver = FindPlayer(msg.Snapshot.Receiver) as BJM_Player;
                if (receiver != null)
                {
                    sender.ThrowTableStuff((TableStuff)msg.Snapshot.Stuff, receiver.GetTableStuffReceivePos());
                }
            }
            else
            {
                for (int i = 0; i < this.constMaxPlayer; i++)
                {
                    BJM_Player dest = GetPlayer(i) as BJM_Player;
                    if (dest != null)
                    {
                        if (dest.IsValid() == true)
                        {
                            if (dest.GetUSN() != sender.GetUSN())
                            {
                                sender.ThrowTableStuff((TableStuff)msg.Snapshot.Stuff, dest.GetTableStuffReceivePos());
                            }
                        }
                    }
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Shown only to a seated local user, and only when the guide is addressed to them through
    /// Source.X.
    /// </summary>
    IEnumerator OnRcvDealerGuide(MemoryStream stream) 
    {
        // 가이드를 보내면 단순히 딜러의 talk로 표시
        SourcedRecord msg = new SourcedRecord();
        msg.Serialize(stream);

        if (GameDefine.IsPlayerMe == true)
        {
            if (msg.Source.X == GameDefine.MyUSN && dealer != null)
            {
                dealer.ShowGuide((DealerGuideModel)msg.Priority);
            }
        }

        yield return null;
    }

    /// <summary>
    /// The dealer plays whatever action kind the Weight value names.
    /// </summary>
    IEnumerator OnRcvDealerAction(MemoryStream stream) 
    {
        WeightRecord msg = new WeightRecord();
        msg.Serialize(stream);

        if (dealer != null)
        {
            dealer.ShowAction((DealerActionKind)msg.Weight);
        }

        yield return null;
    }

    /// <summary>
    /// Runs only when a mission component exists. The mission help popup opens unless the
    /// channel-change popup is visible, then the intro is awaited before GS_MISSION_GAME is
    /// reported done.
    /// </summary>
    IEnumerator OnRcvMissionGame(MemoryStream stream) 
    {
        EmptyRecord msg = new EmptyRecord();
        msg.Serialize(stream);

        if (mission != null)
        {
            if (missionAlertPopup != null)
            {
                // 채널 변경 팝업이 보이는동안은 미션설명 버튼 숨김
                if (changeChannelPopup.IsVisible == false)
                {
                    missionAlertPopup.Visiblepopup(true); 
                }
            }

            yield return JOB.Manager.Instance.StartJob(mission.ShowIntro());

            NextFlowStateReq(GameState.GS_MISSION_GAME);
        }
    }

    /// <summary>
    /// Hides the mission popup and plays the reward opening with Batch and Bytes from the message.
    /// </summary>
    IEnumerator OnRcvMissionGameRewardNtf(MemoryStream stream) 
    {
        BatchRecord msg = new BatchRecord();
        msg.Serialize(stream);

        if (mission != null)
        {
            if (missionAlertPopup != null)
            {
                missionAlertPopup.Visiblepopup(false);                      // 미션보드 버튼 숨김
            }
            yield return JOB.Manager.Instance.StartJob(mission.ShowOpenReward(msg.Batch, msg.Bytes));
        }

        yield return null;
    }

    /// <summary>
    /// The fail screen is started only when the mission still reports IsSucceed as true.
    /// </summary>
    IEnumerator OnRcvMissionFail(MemoryStream stream) 
    {
        if (mission != null)
        {
            if (mission.IsSucceed == true)
            {
                Coroutine coroutine = JOB.Manager.Instance.StartJob(mission.ShowFail());
            }
        }

        yield return null;
    }

    /// <summary>
    /// Writes a per-place result line into chat between two separator lines, updates player info
    /// from Items, and refreshes follow-bet. If the local user's net result is positive, it then
    /// runs CheckLimitMoney on their total money.
    /// </summary>
    IEnumerator OnRcvResultNtf(MemoryStream stream) 
    {
        ItemCollection ntf = new ItemCollection();
        ntf.Serialize(stream);

        //Chat창 표시
        GameChat.AddInfoMessage(SettingSystem.Instance.Localize("Game.Chat.Line"));
        int lastPlace = -1;
        long tempMoney = 0;        // 개인별 합산
        long tempMyMoney = 0;      // 본인 합산
        for (int i = 0; i < ntf.Traces.Count; i++)
        {
            SampleRecord settlement = ntf.Traces[i];
            // Traces for one place must be adjacent: a win of 100 and a loss of 30 at the same
            // place print one line with 70.
            lastPlace = settlement.Core.Y;

            if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_WIN) tempMoney += settlement.Stamp;
            else if (settlement.Code == (int)BonusKind2.SETTLEMENT_RESULT_LOSE) tempMoney += -settlement.Ticks;

            if (i == ntf.Traces.Count - 1 || lastPlace != ntf.Traces[i + 1].Core.Y) // 마지막 Index or lastPlace가 다를 경우 출력
            {
                string tempMoneyStr = CommonTools.MoneyFormat(tempMoney, GameDefine.GameMoneyCurrency, MoneyType.Normal);
                if (tempMoney > 0) tempMoneyStr = string.Format(SettingSystem.Instance.Localize("BlackjackMission.Result.PlusMoney"), tempMoneyStr);
                else if (tempMoney < 0) tempMoneyStr = string.Format(SettingSystem.Instance.Localize("BlackjackMission.Result.MinusMoney"), tempMoneyStr);

                BJM_Place place = GetPlace(lastPlace);

                // A missing place or occupant ends the whole coroutine, so any later lines, player
                // info updates, the follow-bet refresh and the money check are skipped.
                if (place == null) yield break;
                if (place.Occupant == null) yield break;

                // 팝업메시지, 각 지역 배팅결과
                string resultString = place.GetResultString();
                string nickName = GameChat.GetNickNameEllipsis(place.Occupant.NickName);

                if (place.Occupant.IsMe())
                    nickName = string.Format(SettingSystem.Instance.Localize("Game.Info.NickName.Me"), GameChat.GetNickNameEllipsis(place.Occupant.NickName));
                else
                    nickName = string.Format(SettingSystem.Instance.Localize("Game.Info.NickName"), GameChat.GetNickNameEllipsis(place.Occupant.NickName));

                string message = string.Format(SettingSystem.Instance.Localize("BlackjackMission.Result"), nickName, tempMoneyStr, resultString);

                // Chat창 결과 표시
                GameChat.AddInfoMessage(message);

                if (place.Occupant != null)
                {
                    if (place.Occupant.IsMe())
                    {
                        // Only the local user's lines add to the total that decides the money
                        // check.
                        tempMyMoney += tempMoney;
                    }
                }

                tempMoney = 0;      // 합산값 초기화
            }
        }
        GameChat.AddInfoMessage(SettingSystem.Instance.Localize("Game.Chat.Line"));

        // 플레이어 정보 갱신
        for (int i = 0; i < ntf.Items.Count; i++)
        {
            MarkedItem recordCard = ntf.Items[i];
            BJM_Player cardUpdatePlayer = FindPlayer(recordCard.Meta.Code) as BJM_Player;
            // Each item replaces the matching player's stored info with its Meta record.
            if (cardUpdatePlayer != null) { cardUpdatePlayer.CurrentPlayerInfo = recordCard.Meta; }
        }
        
        if (followBet != null)
        {
            followBet.UpdateStatus(null);
        }

        // 이긴것에 대한 판정 : B+데이터들을 업데이트 하지 않아서 별도로 건드림
        if(tempMyMoney > 0)
        {
            // 돈 상태 체크
            GameMain.CheckLimitMoney(GameDefine.MyTotalMoney, true);
        }
    }

    /// <summary>
    /// Red is the inviting user, Blue the place and Green the invitee; the invitee is recorded only
    /// when the place sits directly beside the inviter's main seat.
    /// </summary>
    IEnumerator OnRcvInviteeWaits(MemoryStream stream) 
    {
        ColorRecord rcv = new ColorRecord();
        rcv.Serialize(stream);

        // 초대한 유저의 번호로부터 유추
        BJM_Player player = FindPlayer(rcv.Red) as BJM_Player;
        if (player != null)
        {
            BJM_Place place = GetPlace(rcv.Blue);
            int diff = place.constSeatIDX - player.constSeatIDX;

            // 번호로부터 마주보는 자리가 아닌곳에 앉아있을 경우 리턴
            if (System.Math.Abs(diff) != 1) yield break;

            place.SetFirstInvitee(rcv.Green);
        }
    }

    /// <summary>
    /// Clears the invitee given in Left from place Right.
    /// </summary>
    IEnumerator OnRcvInviteeLeft(MemoryStream stream) 
    {
        BoundsRecord rcv = new BoundsRecord();
        rcv.Serialize(stream);

        // 해당 지역
        BJM_Place place = GetPlace(rcv.Right);
        if (place != null)
        {
            place.ClearFirstInvitee(rcv.Left);
        }

        yield return null;
    }

    /// <summary>
    /// Passes the adjusted bet straight to the bet-result path without the local-user filter, so
    /// the local user's own adjustments are applied too.
    /// </summary>
    IEnumerator OnRcvBetAdjustNtf(MemoryStream stream)
    {
        FullState msg = new FullState();
        msg.Serialize(stream);

        OnRcvBetNtf(msg);

        yield return null;
    }

}
