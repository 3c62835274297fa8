/*
 * Runs a single-player video poker table on top of GameMain. It builds the menu widgets, keeps the
 * round's state machine, turns server answers into card and money updates, and runs a side keno
 * bet. Server answers arrive through OnRcvMsg. Each handler sets State from a field of the answer,
 * then starts a coroutine on MG or DG after pushing the answer's cards into VideopokerDeck. The
 * State setter enables or disables the betting, deal, draw, payout and double buttons for each
 * state, and Update turns the one-shot Restart and DoubleStart states into reset and snapshot
 * requests. OnResult settles a round, and OnRcvGameSnapShot rebuilds one after reconnecting.
 */
using System;
using System.Collections;
using System.IO;
using zalderen;
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Implements IKeno and passes itself as that argument to kenoScript.Initialize when the keno
/// window opens.
/// </summary>
public class Videopoker : GameMain, IKeno
{
    public VideopokerGameMain MG;
    public VideopokerGameDouble DG;
    public VideopokerHelp HP;
    public CasinoMyInfo MY;
    /// <summary>
    /// Holds the keno selection between window openings. Its ChoiceCards, BettingIndex,
    /// BettingMoney and Reservation are copied back when the window closes and handed to Initialize
    /// when it opens.
    /// </summary>
    public KenoAlarm kenoAlarmScript;
    /// <summary>
    /// Cloned from a prefab in LoadMenu. Its refill event is subscribed in Start and unsubscribed
    /// in OnDestroy.
    /// </summary>
    public CasinoBuyMoney buyMoneyScript;
    /// <summary>
    /// Enabled in every state by the State setter; outside Reset and Betting it follows
    /// kenoAlarmScript.Buy.
    /// </summary>
    public UIImageButtonColor kenoButton;
    public BlurEffect blurEffect;
    /// <summary>
    /// Tweens played forward when the keno window opens and backward when it closes.
    /// </summary>
    public UITweener[] windows;
    /// <summary>
    /// Filled by UpdateRoomInfo from the room's bet rules.
    /// </summary>
    public UILabel minBet;
    public UILabel maxBet;
    public GameObject payTable;
    public GameObject plusMoneyEffect;
    
    //AudioClip
    public AudioClip dealingSound;
    public AudioClip lockSound;
    public AudioClip loseSound;
    public AudioClip winSound;
    public AudioClip bigWinSound;
    public AudioClip superWinSound;
    public AudioClip doubleBGM; //double 진입 bgm
    public AudioClip mainBGM; //기본 bgm
    public AudioClip winAllinSound;
    public AudioClip loseAllinSound;

    /// <summary>
    /// Optional label; when it is assigned, Update writes the current state name into it every
    /// frame.
    /// </summary>
    public UILabel labelState;
    /// <summary>
    /// Handles of the running background tracks. Each is non-null only between PlayBGM starting
    /// that track and stopping it, which keeps PlayBGM from starting a second copy.
    /// </summary>
    AudioSource doubleBGMPlayer = null;
    AudioSource mainBGMPlayer = null;

    /// <summary>
    /// Position saved by ShowKenoAlarmScript(false) and restored by ShowKenoAlarmScript(true). The
    /// initial value is used only if a show comes before any hide.
    /// </summary>
    [HideInInspector]
    private Vector3 posKenoAlarmScript = new Vector3(0f, 0f, -10f);
    /// <summary>
    /// Non-null while the keno window exists; IsShowKeno and OnShowKeno use it as the open flag.
    /// </summary>
    Keno kenoScript;
    /// <summary>
    /// Backing field that Update reads directly; it is written only through the State setter.
    /// </summary>
    VideopokerState state;
    VideopokerState statePrev;

    /// <summary>
    /// The single seat's player, returned by GetPlayer for any index.
    /// </summary>
    [SerializeField]
    VideopokerPlayer player;
    /// <summary>
    /// Set once a refill or buy prompt has been shown, so each check shows at most one.
    /// OnStateRestart and OnRcvDealAns clear it to re-arm the prompt.
    /// </summary>
    bool ShownRefillBuyWindow;
    /// <summary>
    /// Set by OnResult after a win with three or more double tries. Reset consumes it to open the
    /// feed popup with moneyHighLowFeed.
    /// </summary>
    bool showHighlowFeed;
    long moneyHighLowFeed;
    /// <summary>
    /// Static, so it is shared by every instance. It is set when a purchase reward is requested and
    /// cleared by the next poker-money change or a failed verification; while it is set,
    /// PlayerSitdown skips the low-money prompt.
    /// </summary>
    static bool WaitChangeMoneyNtfOnPurchase;
    static Videopoker instance = null;

    /// <summary>
    /// Clones the chip info, refill/buy and pay-table button prefabs into the menu anchors, then
    /// links them. The pot's playerChipbox points at MY.moneyBackground and buyMoneyScript.MyInfo
    /// at MY, so both links need MY to be loaded first.
    /// </summary>
    protected override void LoadMenu(MenuInitialize menuInit)
    {
        base.LoadMenu(menuInit);

        GameObject go = null;
        go = CommonTools.LoadResourceClone<CasinoMyInfo>("Prefabs/Videopoker.MyChipsInfo", menuInit.AnchorMenuTopLeft);
        if (go != null)
        {
            MY = go.GetComponent<CasinoMyInfo>();
        }
        if (MY != null)
        {
            if (MG != null)
            {
                if (MG.potScript != null)
                    MG.potScript.playerChipbox = MY.moneyBackground;
            }
        }

        go = CommonTools.LoadResourceClone<CasinoBuyMoney>("Prefabs/Refill, BuyChips", menuInit.AnchorMenuTopRight);
        if (go != null)
        {
            buyMoneyScript = go.GetComponent<CasinoBuyMoney>();
        }
        if (buyMoneyScript != null)
        {
            buyMoneyScript.MyInfo = MY;
        }

        go = CommonTools.LoadResourceClone<VideopokerPayTableButton>("Prefabs/Videopoker.PayTable.Button", menuInit.AnchorMenuTopRight);
        if (go != null)
        {
            // Routes the pay-table button's message to this object.
            go.GetComponent<UIButtonMessage>().target = gameObject;
        }

        // Opens the tracking group that OnDestroy closes.
        UserTracking.Instance.BeginGroupEvent("Videopoker게임");
    }

    /// <summary>
    /// Puts the table into VPS_Wait and subscribes to the refill, poker-money and purchase
    /// callbacks. OnDestroy removes each of these subscriptions.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        State = VideopokerState.VPS_Wait;

        if (buyMoneyScript != null)
        {
            buyMoneyScript.onMoneyRefill += OnMoneyRefill;
        }
        MyInfo.Instance.onPokerMoney += OnChangeMoney;

        UserTracking.Instance.LogEvent(GALVELIOGameSSN.NGSSN_VIDEOPOKER);

        NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnRequestPurchaseReward", OnRequestPurchaseReward);
        NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);
    }

    /// <summary>
    /// The table has one seat, so every index returns the same player.
    /// </summary>
    public override GamePlayer GetPlayer(int index)
    {
        return player;
    }

    /// <summary>
    /// No per-seat UI is used; callers get null for every index.
    /// </summary>
    public override GamePlayerUI GetPlayerUI(int index)
    {
        return null;
    }

    public override void OnUpdateRoomInfo()
    {
        UpdateRoomInfo();
    }

    /// <summary>
    /// Formats the rule's minimum and maximum bet into the labels. It runs on room info updates and
    /// when settings report ENV_CHANGED.
    /// </summary>
    void UpdateRoomInfo()
    {
        if (minBet != null)
        {
            minBet.text = "min " + CommonTools.MoneyFormat(GameDataMan.Instance.Rule_MinBetMoney(), CasinoDefine.MONEY_CURRENCY, MoneyType.OneUnit, true);
        }
        if (maxBet != null)
        {
            maxBet.text = "Max " + CommonTools.MoneyFormat(GameDataMan.Instance.Rule_MaxBetMoney(), CasinoDefine.MONEY_CURRENCY, MoneyType.OneUnit, true);
        }
    }

    /// <summary>
    /// Marks the local user and takes the seat's Amount as game money before MG and the base run.
    /// Then, on a fresh join, it prompts once if money is below the minimum bet: refill when
    /// ShowRefillOrBuyChips returns true, otherwise the more-chips popup, which waits for the
    /// tutorial to hide if one is active.
    /// </summary>
    public override void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin)
    {
        if (GameDefine.MyUSN == playerInfo.Code)
        {
            GameDefine.IsPlayerMe = true;
        }

        CasinoTools.GameMoney = playerInfo.Amount;
        MG.PlayerSitdown();

        base.PlayerSitdown(playerInfo, isOnJoin);

        // A pending purchase reward is about to change the money, so the prompt is skipped.
        // ShownRefillBuyWindow stays false, so CheckRefillBuyWindow can still prompt later.
        if (WaitChangeMoneyNtfOnPurchase)
            return;
        //리필만 했을때는 뜨지 않게
        if (GameDefine.IsReconnect == false && ShownRefillBuyWindow == false)
        {
            // The comparison is strict: with a 500 minimum bet, 400 prompts and exactly 500 does
            // not.
            if (CasinoTools.GameMoney < GameDataMan.Instance.Rule_MinBetMoney())
            {
                ShownRefillBuyWindow = true;
                if (buyMoneyScript.ShowRefillOrBuyChips())
                {
                    HP.NotEnoughMoneyDoRefill();
                }
                else
                {
                    HP.NotEnoughMoney();
                    if (GameTutorial.IsActive)
                    {
                        // OnHideGameTutorial opens the popup later and removes itself from onHide.
                        GameTutorial.Instance.onHide += OnHideGameTutorial;
                    }
                    else
                    {
                        PopupTools.CreateIngameMorechipsPopup(PopupTools.Layer.INGAME, GameDataMan.Instance.GetGSSN(), GameDataMan.Instance.GetRoomCategory());
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only for FREE rooms.
    /// </summary>
    public bool IsRefillCategory()
    {
        return RoomCategory.FREE == GameDataMan.Instance.GetRoomCategory();
    }

    /// <summary>
    /// Marks that a purchase reward is on its way; OnChangeMoney or a failed verify clears the
    /// flag.
    /// </summary>
    void OnRequestPurchaseReward(object message)
    {
        WaitChangeMoneyNtfOnPurchase = true;
    }

    /// <summary>
    /// Clears the pending-purchase flag only when the message is a VerifyAnswer with a non-zero
    /// ErrorCode. A successful verify leaves the flag set until OnChangeMoney runs.
    /// </summary>
    void OnPurchaseVerify(object message)
    {
        if (message == null)
            return;

        VerifyAnswer result = message as VerifyAnswer;
        if (result != null)
        {
            if (result.ErrorCode != 0)
            {
                if (WaitChangeMoneyNtfOnPurchase)
                    WaitChangeMoneyNtfOnPurchase = false;
            }
        }
    }

    /// <summary>
    /// Any poker-money change ends the wait, whatever the amount.
    /// </summary>
    void OnChangeMoney(long money)
    {
        WaitChangeMoneyNtfOnPurchase = false;
    }

    /// <summary>
    /// Always passes false for isInvited to the base. On a fresh join it sets VPS_Restart, which
    /// Update turns into a reset request on the next frame; on reconnect the current state is kept.
    /// </summary>
    public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
    {
        base.OnJoinRoom(emptySeat, isReconnect, false);

        if (isReconnect == false)
        {
            //룸입장시
            State = VideopokerState.VPS_Restart;
        }

        int roomCategory = (int)GameDataMan.Instance.GetRoomCategory();
        if (MG.bettingScript != null)
        {
            // Seeds the betting chips from the winnerData of each category entry that matches the
            // room category. Null entries are skipped; if several entries match, each is applied
            // in order and the last one wins.
            for (int i = 0; i < GameDefine.Categories.Count; i++)
            {
                if (GameDefine.Categories[i] != null && roomCategory == GameDefine.Categories[i].category)
                {
                    Histogram winnerData = GameDefine.Categories[i].winnerData;
                    MG.bettingScript.SettingChips(winnerData.Seed, winnerData.Samples, winnerData.Weights);
                }
            }
        }


        // Runs after the chips are seeded.
        MG.OnJoinRoom(emptySeat, isReconnect);
    }

    //스태이트 조작.
    public override void OnExitRoom(int USN)
    {
        //해당 상황에 맞는 함수 호출
        if (State == VideopokerState.VPS_Betting) //Video 방 나갈 때만 배팅 복구
            MG.RestoreBetting();
        else
            MG.ResetBetting();

        //init
        State = VideopokerState.VPS_Wait;

        //케노 데이 다운로드 중지.
        AssetBundleSystem.Instance.Cancel("keno");
        // Before this step, the bet is restored only when leaving during VPS_Betting and reset
        // otherwise, and the state drops to VPS_Wait. Here the keno download is cancelled and its
        // callback unregistered, so the callback does not stay registered after leaving.
        AssetBundleSystem.Instance.RemoveCallback("keno", OnKenoDownloading);
    }

    /// <summary>
    /// Coroutine that waits the given seconds of scaled time, then sets State through the setter so
    /// the buttons update, then runs the optional callback. For example, NextState(VPS_Betting,
    /// 1.5f, cb) switches state 1.5 s later and then calls cb.
    /// </summary>
    public IEnumerator NextState(VideopokerState state, float time, Action DoOnTime = null)
    {
        yield return new WaitForSeconds(time);
        this.State = state;

        if (DoOnTime != null)
            DoOnTime();
    }

    /// <summary>
    /// Yields a frame before each check, so it always waits at least one frame even if State
    /// already matches. It ends when State equals any listed value and never ends if the list is
    /// empty.
    /// </summary>
    public IEnumerator WaitState(params VideopokerState[] state)
    {
        while (true)
        {
            yield return null;

            for (int i = 0; i < state.Length; i++)
            {
                if (this.State == state[i])
                    yield break;
            }
        }
    }

    public VideopokerState StatePrev
    {
        get { return statePrev; }
    }

    /// <summary>
    /// Each change to a different value sets the enabled state of every listed button for the new
    /// state. The keno button follows kenoAlarmScript.Buy except in Reset and Betting, where it is
    /// always enabled.
    /// </summary>
    public VideopokerState State
    {
        get { return state; }
        set
        {
            // Buttons change only on a real transition, but statePrev and state are written even
            // when value equals state. Setting the same state twice therefore makes StatePrev
            // equal State.
            if (state != value)
            {
                switch (value)
                {
                    // Restart disables every control; its work happens in Update through
                    // OnStateRestart.
                    case VideopokerState.VPS_Restart:
                        kenoButton.Enable(kenoAlarmScript.Buy);
                        MG.dealButton.Enable(false);
                        MG.bettingScript.Enable(false);
                        MG.drawButton.Enable(false);
                        MG.resetButton.Enable(false);
                        MG.payoutButton.Enable(false);
                        MG.doubleBonusButton.Enable(false);
                        MG.nextRoundButton.Enable(false);
                        CommonTools.SetButtonEnable(DG.highButton, false);
                        CommonTools.SetButtonEnable(DG.swingButton, false);
                        CommonTools.SetButtonEnable(DG.lowButton, false);
                        break;
                    // Only betting and the keno button are enabled; deal waits for the Betting
                    // state.
                    case VideopokerState.VPS_Reset:
                        kenoButton.Enable(true);
                        MG.dealButton.Enable(false);
                        MG.bettingScript.Enable(true);
                        MG.drawButton.Enable(false);
                        MG.resetButton.Enable(false);
                        MG.payoutButton.Enable(false);
                        MG.doubleBonusButton.Enable(false);
                        MG.nextRoundButton.Enable(false);
                        CommonTools.SetButtonEnable(DG.highButton, false);
                        CommonTools.SetButtonEnable(DG.swingButton, false);
                        CommonTools.SetButtonEnable(DG.lowButton, false);
                        break;
                    // Betting, deal and reset are enabled.
                    case VideopokerState.VPS_Betting:
                        kenoButton.Enable(true);
                        MG.bettingScript.Enable(true);
                        MG.dealButton.Enable(true);
                        MG.drawButton.Enable(false);
                        MG.resetButton.Enable(true);
                        MG.payoutButton.Enable(false);
                        MG.doubleBonusButton.Enable(false);
                        MG.nextRoundButton.Enable(false);
                        CommonTools.SetButtonEnable(DG.highButton, false);
                        CommonTools.SetButtonEnable(DG.swingButton, false);
                        CommonTools.SetButtonEnable(DG.lowButton, false);
                        break;
                    // After a main-game win, payout is always enabled. The double-bonus button is
                    // enabled only before the first double try (TryDoubleCount 0), and next round
                    // only after one or more tries.
                    case VideopokerState.VPS_DoubleTry:
                        kenoButton.Enable(kenoAlarmScript.Buy);
                        MG.bettingScript.Enable(false);
                        MG.dealButton.Enable(false);
                        MG.drawButton.Enable(false);
                        MG.resetButton.Enable(false);
                        MG.payoutButton.Enable(true);
                        MG.doubleBonusButton.Enable(DG.TryDoubleCount == 0);
                        MG.nextRoundButton.Enable(DG.TryDoubleCount > 0);
                        CommonTools.SetButtonEnable(DG.highButton, false);
                        CommonTools.SetButtonEnable(DG.swingButton, false);
                        CommonTools.SetButtonEnable(DG.lowButton, false);
                        break;
                    // These states disable every control except the keno button.
                    case VideopokerState.VPS_Wait:
                    case VideopokerState.VPS_Deal:
                    case VideopokerState.VPS_ResultMain:
                    case VideopokerState.VPS_ResultDouble:
                    case VideopokerState.VPS_DoubleStart:
                        kenoButton.Enable(kenoAlarmScript.Buy);
                        MG.bettingScript.Enable(false);
                        MG.dealButton.Enable(false);
                        MG.drawButton.Enable(false);
                        MG.resetButton.Enable(false);
                        MG.payoutButton.Enable(false);
                        MG.doubleBonusButton.Enable(false);
                        MG.nextRoundButton.Enable(false);
                        CommonTools.SetButtonEnable(DG.highButton, false);
                        CommonTools.SetButtonEnable(DG.swingButton, false);
                        CommonTools.SetButtonEnable(DG.lowButton, false);
                        break;
                    // Only draw is enabled while cards are being held.
                    case VideopokerState.VPS_Hold:
                        kenoButton.Enable(kenoAlarmScript.Buy);
                        MG.bettingScript.Enable(false);
                        MG.dealButton.Enable(false);
                        MG.drawButton.Enable(true);
                        MG.resetButton.Enable(false);
                        MG.payoutButton.Enable(false);
                        MG.doubleBonusButton.Enable(false);
                        MG.nextRoundButton.Enable(false);
                        CommonTools.SetButtonEnable(DG.highButton, false);
                        CommonTools.SetButtonEnable(DG.swingButton, false);
                        CommonTools.SetButtonEnable(DG.lowButton, false);
                        break;
                    // Only the high, swing and low choice buttons are enabled.
                    case VideopokerState.VPS_DoubleDeal:
                        kenoButton.Enable(kenoAlarmScript.Buy);
                        MG.bettingScript.Enable(false);
                        MG.dealButton.Enable(false);
                        MG.drawButton.Enable(false);
                        MG.resetButton.Enable(false);
                        MG.payoutButton.Enable(false);
                        MG.doubleBonusButton.Enable(false);
                        MG.nextRoundButton.Enable(false);
                        CommonTools.SetButtonEnable(DG.highButton, true);
                        CommonTools.SetButtonEnable(DG.swingButton, true);
                        CommonTools.SetButtonEnable(DG.lowButton, true);
                        break;
                }
            }
            statePrev = state;
            state = value;
        }
    }

    /// <summary>
    /// Keeps the first instance as the static one; a later duplicate does not replace it.
    /// constMaxPlayer is set to 1 before base.Awake runs.
    /// </summary>
    protected override void Awake()
    {
        if ( instance == null )
        {
            instance = this;
        }
        constMaxPlayer = 1;
        // Sound
        SoundSystem.Instance.State = SoundSystem.StageState.Casino;

        base.Awake();
    }

    /// <summary>
    /// Restart and DoubleStart are one-shot states. Their handlers move State to VPS_Wait before
    /// sending, so each request goes out once per entry rather than every frame.
    /// </summary>
    protected override void Update()
    {
        switch (state)
        {
            case VideopokerState.VPS_Restart: OnStateRestart(); break;
            case VideopokerState.VPS_DoubleStart: OnStateDoubleStart(); break;
        }

        if (labelState != null)
        {
            labelState.text = state.ToString();
        }

        base.Update();
    }

    /// <summary>
    /// Asks the server to reset the round; OnRcvResetAns sets the next state from the answer.
    /// Clearing ShownRefillBuyWindow lets the next low-money check prompt again.
    /// </summary>
    private void OnStateRestart()
    {
        State = VideopokerState.VPS_Wait;

        bool result = GameNetwork.Send(GroupId.GID_VIDEOPOKER, (uint)EVMessageKind.VMK_CS_RESET_REQ);
        MG.IsPlayingGame = false;
        ShownRefillBuyWindow = false;
    }

    /// <summary>
    /// Requests a snapshot, which OnRcvGameSnapShot uses to rebuild the table.
    /// </summary>
    private void OnStateDoubleStart()
    {
        State = VideopokerState.VPS_Wait;
        bool result = GameNetwork.Send(GroupId.GID_VIDEOPOKER, (uint)EVMessageKind.VMK_CS_SNAPSHOT_REQ);
    }


    /// <summary>
    /// Lazy lookup. It returns the cached instance, otherwise searches the scene, otherwise creates
    /// a new GameObject carrying a fresh Videopoker.
    /// </summary>
    public static Videopoker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(Videopoker)) as Videopoker;

                if (instance == null)
                {
                    GameObject container = new GameObject("Videopoker");
                    instance = container.AddComponent<Videopoker>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Removes the callbacks added in Start, touching InAppBuy, MyInfo and UserTracking only when
    /// their IsActive reports true. Only the registered instance stops both background tracks and
    /// clears the static reference.
    /// </summary>
    void OnDestroy()
    {
        if (buyMoneyScript != null)
        {
            buyMoneyScript.onMoneyRefill -= OnMoneyRefill;
        }

        if (NmZalderenMonoSingleton<InAppBuy>.IsActive)
        {
            NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnRequestPurchaseReward", OnRequestPurchaseReward);
            NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);
        }

        if (MyInfo.IsActive)
        {
            MyInfo.Instance.onPokerMoney -= OnChangeMoney;
        }

        if (instance == this)
        {
            PlayBGM(VideopokerState.VPS_Restart);
            instance = null;
        }

        if (UserTracking.IsActive)
        {
            UserTracking.Instance.EndGroupEvent("Videopoker게임", false);
        }
    }

    /// <summary>
    /// Resets HP, MG and DG and starts the main track. It opens the high-low feed that OnResult
    /// queued, at most once, because the flag is cleared first.
    /// </summary>
    public void Reset()
    {
        HP.Reset();
        MG.Reset();
        DG.Reset();
        PlayBGM(VideopokerState.VPS_Reset);

        if (showHighlowFeed)
        {
            showHighlowFeed = false;
            var popup = PopupTools.CreateFacebookFeed(PublishFacebook.Index.EARN_PROFIT_HIGHLOW, moneyHighLowFeed);
        }
    }

    /// <summary>
    /// Settles the round. The reward from rank, double score and bet, plus the keno result, is
    /// applied as one delta to the game money; a refill check is then scheduled and the bet
    /// cleared. Example: reward 1000 and keno 200 give UpdateGameMoneyWithDelta(1200).
    /// </summary>
    public void OnResult(bool resetBGM, bool playSound)
    {
        if (resetBGM)
        {
            PlayBGM(VideopokerState.VPS_Restart);
        }

        long resultMoney = VideopokerLogic.Reward(MG.RankResult, DG.DoubleScore, MG.BettingMoney);
        if (playSound)
        {
            // The sound is chosen before keno is added, so a zero reward plays a losing sound even
            // when keno pays. Three or more double tries switch to the all-in variants.
            if (resultMoney > 0)
            {
                if (DG.TryDoubleCount >= 3)
                {
                    var audio = SoundSystem.Instance.PlaySound(winAllinSound);
                }
                else
                {
                    var audio = SoundSystem.Instance.PlaySound(winSound);
                }
            }
            else
            {
                if (DG.TryDoubleCount >= 3)
                {
                    var audio = SoundSystem.Instance.PlaySound(loseAllinSound);
                }
                else
                {
                    var audio = SoundSystem.Instance.PlaySound(loseSound);
                }
            }
        }

        //피드 열기
        if (DG.TryDoubleCount >= 3 && resultMoney > 0)
        {
            // Only recorded here; Reset opens the feed later.
            showHighlowFeed = true;
            moneyHighLowFeed = resultMoney;
        }

        // Cleared every round so the next round's double streak starts at zero.
        DG.ConsecutiveDoubleWinCount = 0;

        //keno result
        long kenoResult = 0;
        // Result() is read in every branch. The keno feed opens only when the alarm is valid and
        // CheckCount() is 2 or more.
        if (kenoAlarmScript.IsValid())
        {
            //피드 열기
            if (kenoAlarmScript.CheckCount() >= 2)
            {
                kenoResult = kenoAlarmScript.Result();
                var popup = PopupTools.CreateFacebookFeed(PublishFacebook.Index.EARN_PROFIT_KENO_VIDEO, kenoResult);
            }
            else
            {
                kenoResult = kenoAlarmScript.Result();
            }
        }
        else
        {
            kenoResult = kenoAlarmScript.Result();
        }

        resultMoney += kenoResult;

        VideopokerTools.UpdateGameMoneyWithDelta(resultMoney);

        //자동으로 리필창 띄워주기
        StartCoroutine(CheckRefillBuyWindow());

        // StartCoroutine has already run CheckRefillBuyWindow up to its first yield. Its checks
        // therefore saw the updated money and the bet from before this reset to 0.
        MG.BettingMoney = 0;
        MG.IsPlayingGame = false;
    }

    /// <summary>
    /// Runs two checks, each gated by ShownRefillBuyWindow so only one prompt appears. In refill
    /// categories, money under the minimum bet prompts refill or more chips; otherwise, money under
    /// the bet just played prompts buy chips. Both wait 2.5 s before opening the prompt.
    /// </summary>
    IEnumerator CheckRefillBuyWindow()
    {
        if (buyMoneyScript != null)
        {
            if (buyMoneyScript.IsRefillCategory())
            {
                if (ShownRefillBuyWindow == false)
                {
                    // Example: in a FREE room with 300 money and a 500 minimum bet, the flag is
                    // set, the code pauses 2.5 s, then shows refill or more chips.
                    if (CasinoTools.GameMoney < GameDataMan.Instance.Rule_MinBetMoney())
                    {
                        ShownRefillBuyWindow = true;
                        yield return new WaitForSeconds(2.5f);
                        if (buyMoneyScript.ShowRefillOrBuyChips())
                        {
                            HP.NotEnoughMoneyDoRefill();
                        }
                        else
                        {
                            HP.NotEnoughMoney();
                            StartCoroutine(NmZalderenMonoSingleton<GameModule>.Instance.CreateIngameMorechipsPopup());
                        }
                    }
                }
            }
        }

        // A prompt in the first block sets the flag before yielding, so this test is then false.
        // Example: outside refill rooms, 300 money after a 500 bet takes this buy-chips path.
        if (ShownRefillBuyWindow == false && CasinoTools.GameMoney < MG.BettingMoney)
        {
            ShownRefillBuyWindow = true;
            yield return new WaitForSeconds(2.5f);
            if (buyMoneyScript != null)
            {
                buyMoneyScript.ShowBuyChips();
            }
            HP.NotEnoughMoney();
            StartCoroutine(NmZalderenMonoSingleton<GameModule>.Instance.CreateIngameMorechipsPopup());
        }
    }



    /// <summary>
    /// Resets each child tween before playing it forward, so every opening animates from the start.
    /// </summary>
    public void OnClickPayTable()
    {
        payTable.SetActive(true);
        UITweener[] uits = payTable.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < uits.Length; i++)
        {
            uits[i].Reset();
            uits[i].Play(true);
        }

        UserTracking.Instance.OneGroupEvent("Videopoker게임", "Paytable 버튼");
    }

    public void OnClosePayTable()
    {
        payTable.SetActive(false);
    }

    /// <summary>
    /// Cancels the "keno" bundle load started by OnShowKeno.
    /// </summary>
    public void OnClickKenoCancel()
    {
        AssetBundleSystem.Instance.Cancel("keno");
    }

    /// <summary>
    /// Hide sets AlarmCounter to 30 and stops the alarm; show plays it and sets the counter to
    /// int.MaxValue.
    /// </summary>
    public void ToggleKenoAlarm()
    {
        if (kenoAlarmScript.IsShowAlarm())
        {
            HideKenoAlarm();
        }
        else
        {
            ShowKenoAlarm();
        }
    }

    public void HideKenoAlarm()
    {
        kenoAlarmScript.AlarmCounter = 30;
        kenoAlarmScript.StopAlarm();
    }

    public void ShowKenoAlarm()
    {
        kenoAlarmScript.PlayAlarm();
        kenoAlarmScript.AlarmCounter = int.MaxValue;
    }

    /// <summary>
    /// In Reset or Betting, an existing purchase or rebuy toggles the alarm, and otherwise the keno
    /// window opens. In every other state the button only toggles the alarm.
    /// </summary>
    public void OnClickKeno()
    {
        if (State == VideopokerState.VPS_Reset || State == VideopokerState.VPS_Betting)
        {
            if (kenoAlarmScript.Buy || kenoAlarmScript.RebuyState())
            {
                ToggleKenoAlarm();
            }
            else
            {
                OnShowKeno();
            }
        }
        else
        {
            ToggleKenoAlarm();
        }
    }

    /// <summary>
    /// Initializes the open keno window with the chip values and the alarm's saved selection,
    /// passing this table as the IKeno callback. It then blurs the background and plays the window
    /// tweens forward.
    /// </summary>
    void ShowKeno()
    {
        if (kenoScript == null)
            return;

        kenoScript.Initialize(VideopokerTools.ChipMoneys(), kenoAlarmScript.ChoiceCards,
                              kenoAlarmScript.BettingIndex, kenoAlarmScript.Reservation, this);

        blurEffect.enabled = true;
        for (int i = 0; i < windows.Length; i++)
        {
            if (windows[i] != null)
            {
                windows[i].Play(true);
            }
        }
    }

    /// <summary>
    /// Closing goes through OnShowKeno's close branch, which runs only in VPS_Reset or VPS_Betting.
    /// </summary>
    void HideKeno()
    {
        if (kenoScript != null)
        {
            OnShowKeno();
        }
    }

    bool IsShowKeno()
    {
        return kenoScript != null;
    }

    /// <summary>
    /// Download callback registered by OnShowKeno. Every terminal case calls OnDownloaded and sets
    /// State back to StatePrev, undoing the VPS_Wait set before the load; Canceled and Failed also
    /// restore the alarm and show a message. For example, Betting, then Wait, then Succeeded
    /// returns to Betting with the betting buttons enabled again.
    /// </summary>
    public void OnKenoDownloading(AssetBundleSystem.State state, float progress, AssetBundle bundle)
    {
        switch (state)
        {
            case AssetBundleSystem.State.Succeeded:
                // Built before ShowKeno, which returns early if this is null.
                kenoScript = KenoTools.CreateKeno(bundle.mainAsset);

                kenoAlarmScript.OnDownloaded();
                ShowKeno();
                State = StatePrev;
                break;
            case AssetBundleSystem.State.Canceled:
                kenoAlarmScript.OnDownloaded();
                ShowKenoAlarmScript(true);
                HP.DownloadCancel();
                State = StatePrev;
                break;
            case AssetBundleSystem.State.Failed:
                kenoAlarmScript.OnDownloaded();
                ShowKenoAlarmScript(true);
                HP.DownloadError();
                State = StatePrev;
                break;
            case AssetBundleSystem.State.Downloading:
                kenoAlarmScript.OnDownloading(progress);
                break;
        }
    }

    /// <summary>
    /// Toggles the keno window and acts only in VPS_Reset and VPS_Betting: it opens the window when
    /// none exists and closes it otherwise.
    /// </summary>
    public void OnShowKeno()
    {
        if (State == VideopokerState.VPS_Reset || State == VideopokerState.VPS_Betting)
        {
            if (kenoScript == null)
            {
                // The alarm is moved out of view while the window is open. The close branch below,
                // or a cancelled or failed download, brings it back.
                ShowKenoAlarmScript(false);

                // A keno that is available locally is shown at once; otherwise the "keno" bundle
                // is loaded.
                kenoScript = KenoTools.CreateKeno();
                if (kenoScript != null)
                {
                    ShowKeno();
                }
                else
                {
                    AssetBundle bundle = AssetBundleSystem.Instance.Load("keno", 0, OnKenoDownloading);
                    // Switching to VPS_Wait disables the controls during the load and makes the
                    // current state StatePrev, which OnKenoDownloading restores.
                    State = VideopokerState.VPS_Wait;
                    // A non-null return means the bundle is already available, so the success path
                    // runs directly.
                    if (bundle != null)
                    {
                        OnKenoDownloading(AssetBundleSystem.State.Succeeded, 1.0f, bundle);
                    }
                }
            }
            else
            {
                ShowKenoAlarmScript(true);

                // Copies the window's selection back to the alarm before the window is dropped, so
                // the next ShowKeno starts from it.
                long need = kenoScript.failBuyMinMoney;
                kenoAlarmScript.ChoiceCards = kenoScript.ChoiceCards;
                kenoAlarmScript.BettingIndex = kenoScript.BettingIndex;
                kenoAlarmScript.BettingMoney = kenoScript.BettingMoney;
                kenoAlarmScript.Reservation = kenoScript.Reservation;
                kenoScript.Show(false);
                kenoScript = null;
                blurEffect.enabled = false;

                for (int i = 0; i < windows.Length; i++)
                {
                    if (windows[i] != null)
                    {
                        windows[i].Play(false);
                    }
                }

                // A positive failBuyMinMoney is passed to UserNeedMoreMoney as the required
                // amount.
                if (need > 0)
                {
                    UserNeedMoreMoney(need);
                }
            }
        }
    }

    /// <summary>
    /// Hides the alarm by pushing its local z to 1000 after saving the old position, and shows it
    /// by restoring that position. Calls must alternate, because a second hide in a row saves the
    /// hidden position.
    /// </summary>
    void ShowKenoAlarmScript(bool show)
    {
        if (kenoAlarmScript == null)
            return;

        if (!show)
        {
            //숨기기.
            posKenoAlarmScript = kenoAlarmScript.gameObject.transform.localPosition;
            kenoAlarmScript.gameObject.transform.localPosition = new Vector3(posKenoAlarmScript.x, posKenoAlarmScript.y, 1000);
        }
        else
        {
            //보여주기.
            kenoAlarmScript.gameObject.transform.localPosition = posKenoAlarmScript;
        }
    }

    /// <summary>
    /// Prompts refill when ShowRefillOrBuyChips(money) returns true, and otherwise opens the
    /// more-chips popup for that amount.
    /// </summary>
    public void UserNeedMoreMoney(long money)
    {
        if (buyMoneyScript.ShowRefillOrBuyChips(money))
        {
            HP.NotEnoughMoneyDoRefill();
        }
        else
        {
            HP.NotEnoughMoney();
            buyMoneyScript.CreateIngameMorechipsPopup(money);
        }
    }

    /// <summary>
    /// If game money is below the keno bet, the selection is reset. Otherwise Buy is set and, for a
    /// valid selection, a buy request is sent. Money is not deducted here: OnRcvBuyKenoAns
    /// subtracts BettingMoney once the server answers with error 0.
    /// </summary>
    public void OnBuyKeno()
    {
        if (CasinoTools.GameMoney < kenoAlarmScript.BettingMoney)
        {
            kenoAlarmScript.Reset();
            HP.NotEnoughMoney();
        }
        else
        {
            kenoAlarmScript.Buy = true;
            if (kenoAlarmScript.IsValid())
            {
                Selection msg = new Selection();
                msg.Items = kenoAlarmScript.ChoiceCards;
                msg.Offset = kenoAlarmScript.BettingMoney;
                msg.Count = kenoAlarmScript.BuyCount;
                msg.Enabled = kenoAlarmScript.Reservation;
                bool result = GameNetwork.Send(GroupId.GID_KENO, (uint)EVMessageKind.VMK_CS_KENO_BUY_REQ, msg);
            }
        }
    }

    protected override void OnSettings(SettingSystem.SettingTypes type)
    {
        if (type == SettingSystem.SettingTypes.ENV_CHANGED)
        {
            UpdateRoomInfo();
        }
        base.OnSettings(type);
    }

    /// <summary>
    /// Blocks outside money changes while a game is in progress; it reads the static Instance
    /// rather than this.
    /// </summary>
    public override bool IsEnableChangeMyMoneyByOutside()
    {
        if (Videopoker.Instance.MG.IsPlayingGame)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Escape closes the keno window first, then an open pay table, and each of these consumes the
    /// key; otherwise the base decides.
    /// </summary>
    public override bool OnKeyUpEscape1()
    {
        if (IsShowKeno())
        {
            HideKeno();
            return true;
        }

        if (payTable != null)
        {
            if (payTable.activeSelf)
            {
                payTable.SetActive(false);
                return true;
            }
        }

        return base.OnKeyUpEscape1();
    }

    public override bool OnKeyUpEscape2()
    {
        return base.OnKeyUpEscape2();
    }

    void OnClickDealer()
    {
    }

    /// <summary>
    /// Switches between the main and double tracks. Restart stops both; the main-game states keep
    /// the main track playing and stop the double one; DoubleTry and DoubleDeal do the opposite;
    /// any other state leaves the tracks unchanged.
    /// </summary>
    public void PlayBGM(VideopokerState state)
    {
        switch (state)
        {
            case VideopokerState.VPS_Restart:
                            {
                                if (mainBGMPlayer != null)
                                {
                                    SoundSystem.Instance.StopBGM(mainBGMPlayer);
                                    mainBGMPlayer = null;
                                }

                                if (doubleBGMPlayer != null)
                                {
                                    SoundSystem.Instance.StopBGM(doubleBGMPlayer);
                                    doubleBGMPlayer = null;
                                }
                            }
                            break;
            case VideopokerState.VPS_Reset:
            case VideopokerState.VPS_Betting:
            case VideopokerState.VPS_Deal: //card deal state
            case VideopokerState.VPS_Hold://card change state
            case VideopokerState.VPS_ResultMain: //win state, continue dealing
                            {
                                if (mainBGMPlayer == null)
                                {
                                    mainBGMPlayer = SoundSystem.Instance.PlayBGM(mainBGM);
                                }

                                if (doubleBGMPlayer != null)
                                {
                                    SoundSystem.Instance.StopBGM(doubleBGMPlayer);
                                    doubleBGMPlayer = null;
                                }
                            }
                            break;
            case VideopokerState.VPS_DoubleTry://double game try start, double game card deal
            case VideopokerState.VPS_DoubleDeal://double result
                            {
                                if (mainBGMPlayer != null)
                                {
                                    SoundSystem.Instance.StopBGM(mainBGMPlayer);
                                    mainBGMPlayer = null;
                                }

                                if (doubleBGMPlayer == null)
                                {
                                    doubleBGMPlayer = SoundSystem.Instance.PlayBGM(doubleBGM);
                                }
                            }
                            break;
        }
    }

    /// <summary>
    /// Routes keno and video poker answers by tag to their handlers and sends other groups to the
    /// base. Unknown tags within these two groups are ignored.
    /// </summary>
    public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream)
    {
        if (groupID == GroupId.GID_KENO)
        {
            switch ((EVMessageKind)tagID)
            {
                case EVMessageKind.VMK_SC_KENO_BUY_ANS:
                    {
                        OnRcvBuyKenoAns(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_KENO_RESET_NTF:
                    {
                        OnRcvResetKenoNtf(stream);
                    }
                    break;
            }
        }
        else if (groupID == GroupId.GID_VIDEOPOKER)
        {
            switch ((EVMessageKind)tagID)
            {
                case EVMessageKind.VMK_SC_RESET_ANS:
                    {
                        OnRcvResetAns(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_DEAL_ANS:
                    {
                        OnRcvDealAns(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_CHANGE_ANS:
                    {
                        OnRcvDrawAns(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_DTT_RESET_ANS:
                    {
                        OnRcvDoubleResetAns(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_DTT_TRY_ANS:
                    {
                        OnRcvTryDoubleAns(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_DTT_SELECT_ANS:
                    {
                        OnRcvSelectDoubleAns(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_SNAPSHOT_ANS:
                    {
                        OnRcvGameSnapShot(stream);
                    }
                    break;
                case EVMessageKind.VMK_SC_PLAYERINFO_ON_RESULT:
                    {
                        OnRcvPlayerInfoOnResult(stream);
                    }
                    break;
            }
        }
        else
        {
            base.OnRcvMsg(groupID, tagID, stream);
        }
    }

    /// <summary>
    /// Reads the error code; a read failure or a non-zero code changes nothing. On success the keno
    /// bet is subtracted from the game money if the alarm still holds a valid selection.
    /// </summary>
    void OnRcvBuyKenoAns(MemoryStream stream)
    {
        int err = -1;
        if (GameNetwork.GetData(stream, ref err) == false)
        {
            return;
        }

        if (err != 0)
        {
            return;
        }

        if (kenoAlarmScript.IsValid())
        {
            VideopokerTools.UpdateGameMoney(-kenoAlarmScript.BettingMoney);
        }
    }

    /// <summary>
    /// The server's keno reset clears the alarm's selection and purchase.
    /// </summary>
    void OnRcvResetKenoNtf(MemoryStream stream)
    {
        kenoAlarmScript.Reset();
    }

    /// <summary>
    /// Applies the keno part of a deal answer. Index is the buy count and a negative value is
    /// ignored; IsVisible resets the alarm; otherwise the count is shown, Buy is set, and IsLocked
    /// also deducts the keno bet here.
    /// </summary>
    void OnRcvBoughtKenoNtf(WindowState msg)
    {
        //등록 문제로 다시 로비로 나가는 경우.
        if (msg.Index < 0)
        {
            return;
        }

        //리셋.
        if (msg.IsVisible)
        {
            kenoAlarmScript.Reset();
        }
        else
        {
            //변경내용 적용
            kenoAlarmScript.BuyCount = msg.Index;
            kenoAlarmScript.ShowBuyCountText(true);
            kenoAlarmScript.Buy = true;

            //자동으로 구매가 된 경우.
            if (msg.IsLocked == true)
            {
                if (kenoAlarmScript.IsValid())
                {
                    VideopokerTools.UpdateGameMoney(-kenoAlarmScript.BettingMoney);
                }
            }
        }
    }

    /// <summary>
    /// A non-zero Index aborts. Timestamp carries the server's money and Level the next state.
    /// CheckLimitMoney receives the local money before it is overwritten, and only when the two
    /// differ.
    /// </summary>
    void OnRcvResetAns(MemoryStream stream)
    {
        RoomStatusInfo msg = new RoomStatusInfo();
        msg.Serialize(stream);

        if (msg.Index != 0)
        {
            return;
        }

        if (msg.Timestamp != CasinoTools.GameMoney)
        {
            GameMain.CheckLimitMoney(CasinoTools.GameMoney);
        }

        State = (VideopokerState)msg.Level;
        CasinoTools.GameMoney = msg.Timestamp;

        // Runs after the server's state and money are applied.
        Reset();
    }

    /// <summary>
    /// A non-zero Id aborts. Otherwise Round gives the state, Detail carries the keno purchase, and
    /// each card code is pushed onto VideopokerDeck before MG.Dealing starts.
    /// </summary>
    void OnRcvDealAns(MemoryStream stream)
    {
        BetRecord msg = new BetRecord();
        msg.Serialize(stream);

        if (msg.Id != 0)
        {
            return;
        }

        State = (VideopokerState)msg.Round;

        OnRcvBoughtKenoNtf(msg.Detail);

        if (msg.Codes.Count > 0)
        {
            for (int i = 0; i < msg.Codes.Count; i++)
            {
                VideopokerDeck.Push(msg.Codes[i]);
            }
            StartCoroutine(MG.Dealing());
        }

        // A new deal re-arms the low-money prompt for this round's result.
        ShownRefillBuyWindow = false;
    }

    /// <summary>
    /// Same pattern for the draw: a non-zero Seat aborts, Slot gives the state, and the Values
    /// codes are pushed before MG.Drawing starts.
    /// </summary>
    void OnRcvDrawAns(MemoryStream stream)
    {
        SeatList msg = new SeatList();
        msg.Serialize(stream);

        if (msg.Seat != 0)
        {
            return;
        }

        State = (VideopokerState)msg.Slot;

        for (int i = 0; i < msg.Values.Count; i++)
        {
            VideopokerDeck.Push(msg.Values[i]);
        }

        StartCoroutine(MG.Drawing());
    }

    /// <summary>
    /// Reads the error and the next state in that order; only a zero error applies the state and
    /// starts DG.Choice.
    /// </summary>
    void OnRcvDoubleResetAns(MemoryStream stream)
    {
        int err = -1, nextState = -1;
        if (GameNetwork.GetData(stream, ref err, ref nextState) == false)
        {
            return;
        }

        if (err != 0)
        {
            return;
        }

        State = (VideopokerState)nextState;

        StartCoroutine(DG.Choice());
    }

    /// <summary>
    /// Reads the error, the next state and one card. On success the card is pushed before DG.Deal
    /// runs.
    /// </summary>
    void OnRcvTryDoubleAns(MemoryStream stream)
    {
        int err = -1, nextState = -1, card = -1;
        if (GameNetwork.GetData(stream, ref err, ref nextState, ref card) == false)
        {
            return;
        }

        if (err != 0)
        {
            return;
        }

        State = (VideopokerState)nextState;

        VideopokerDeck.Push(card);

        StartCoroutine(DG.Deal());
    }

    /// <summary>
    /// Same layout as the try answer. The card is pushed, then DG.Result starts with false, where
    /// the snapshot path passes true.
    /// </summary>
    void OnRcvSelectDoubleAns(MemoryStream stream)
    {
        int err = -1, nextState = -1, card = -1;
        if (GameNetwork.GetData(stream, ref err, ref nextState, ref card) == false)
        {
            return;
        }

        if (err != 0)
        {
            return;
        }

        State = (VideopokerState)nextState;

        VideopokerDeck.Push(card);

        StartCoroutine(DG.Result(false));
    }

    /// <summary>
    /// Rebuilds a round from the server's snapshot, and a Rank of 0 sends the table to VPS_Restart
    /// instead. Otherwise the views are reset, keno and the bet are restored, State is set from
    /// Rank, and the cards and buttons are replayed for that state. StartTime is used as the bet,
    /// EndTime as the result betting money, and Points as the double try count.
    /// </summary>
    void OnRcvGameSnapShot(MemoryStream stream)
    {
        RoomState msg = new RoomState();
        msg.Serialize(stream);

        if (msg.Rank == 0)
        {
            State = VideopokerState.VPS_Restart;
            return;
        }

        //reset
        HP.Reset();
        // Cleared before the snapshot's values are written, so nothing from the previous view
        // remains.
        MG.Reset();
        DG.Reset();

        //Keno 초기화 및 Chip 배팅 이미지 갱신.
        kenoAlarmScript.SetKenoInfo(msg.PrimaryIds, msg.SecondaryIds, msg.Sequence, msg.IsActive, msg.Mode, VideopokerTools.ChipMoneys());

        MG.LastDealMoney = msg.StartTime;

        MG.BettingMoney = msg.StartTime;
        Videopoker.Instance.MY.SetResultBettingMoneyTo(msg.EndTime);

        MG.potScript.RebetOnReconnect(msg.StartTime);
        DG.TryDoubleCount = msg.Points;

        State = (VideopokerState)msg.Rank;

        if (State == VideopokerState.VPS_DoubleTry) //double 진입시 도중 접속
            PlayBGM(VideopokerState.VPS_Reset); //bgm 리셋
        else
            PlayBGM(State);
        // Double score, both double card indices, the high/low/swing choice and the streak are
        // restored before the per-state branch.
        DG.DoubleScore = msg.Total;
        DG.cardLeft.Index = msg.Bonus;
        DG.cardRight.Index = msg.Penalty;
        DG.choiceHighLowSwing = (VideopokerLogic.RankDouble)msg.Phase;
        DG.ConsecutiveDoubleWinCount = msg.Limit;
        // Assumed in play; only the Restart and Reset branch sets it back to false.
        MG.IsPlayingGame = true;
        switch (State)
        {
            case VideopokerState.VPS_Wait: break;
            case VideopokerState.VPS_Restart:
            // On reconnect, money is judged together with the restored bet. With a 500 minimum, a
            // 200 bet plus 250 money prompts, while a 300 bet plus 250 money does not.
            case VideopokerState.VPS_Reset://add moneycheck
                MG.IsPlayingGame = false;
                if (GameDefine.IsReconnect)
                {
                    if (MG.BettingMoney + CasinoTools.GameMoney < GameDataMan.Instance.Rule_MinBetMoney())
                    {
                        if (buyMoneyScript.ShowRefillOrBuyChips())
                        {
                            HP.NotEnoughMoneyDoRefill();
                        }
                        else
                        {
                            HP.NotEnoughMoney();
                            if (GameTutorial.IsActive)
                            {
                                GameTutorial.Instance.onHide += OnHideGameTutorial;
                            }
                            else
                            {
                                PopupTools.CreateIngameMorechipsPopup(PopupTools.Layer.INGAME, GameDataMan.Instance.GetGSSN(), GameDataMan.Instance.GetRoomCategory());
                            }
                        }
                    }
                }
                
                break;
            case VideopokerState.VPS_Betting://bet only state
                MG.OnReconnectWhileBetting();
                break;
            // With no double try yet, the five dealt cards are shown with their holds, and
            // non-held ones are queued again for DrawingOnDoubleTryState. After a try, the double
            // table is shown with its buttons disabled, and Penalty, the right card, is queued for
            // ResultOnDoubleTryState.
            case VideopokerState.VPS_DoubleTry://double game, try start
                MG.resetButton.GetComponent<UITweener>().Play(true);
                MG.dealButton.GetComponent<UITweener>().Play(true);
                MG.payoutButton.GetComponent<UITweener>().Play(true);
                // Counts must hold at least five codes; the first five are the dealt hand.
                for (int i = 0; i < 5; i++)
                {
                    VideopokerDeck.Push(msg.Counts[i]);
                }
                MG.SetDealCards();
                if (DG.TryDoubleCount == 0)
                {
                    // Flags is indexed against cardScripts, so it must not be longer than the card
                    // list.
                    for (int i = 0; i < msg.Flags.Count; i++)
                    {
                        MG.cardScripts[i].ShowCard(true);
                        MG.cardScripts[i].Hold = msg.Flags[i];
                        if (msg.Flags[i] == false)
                        {
                            VideopokerDeck.Push(msg.Counts[i]);
                        }
                    }
                    MG.doubleBonusButton.GetComponent<UITweener>().Play(true);
                    StartCoroutine(MG.DrawingOnDoubleTryState());
                }
                else
                {
                    DG.gameObject.SetActive(true);
                    DG.cardLeft.OnOpenCard();
                    DG.cardLeft.ShowCard(true);
                    DG.cardRight.OnOpenCard();
                    DG.cardRight.ShowCard(true);
                    CommonTools.SetButtonEnable(DG.highButton, false);
                    CommonTools.SetButtonEnable(DG.swingButton, false);
                    CommonTools.SetButtonEnable(DG.lowButton, false);

                    DG.highButton.gameObject.SetActive(true);
                    DG.swingButton.gameObject.SetActive(true);
                    DG.lowButton.gameObject.SetActive(true);

                    DG.highButton.UpdateColor(false);
                    DG.swingButton.UpdateColor(false);
                    DG.lowButton.UpdateColor(false);

                    VideopokerDeck.Push(msg.Penalty);
                    if (DG.TryDoubleCount > 0)
                    {
                        MG.nextRoundButton.GetComponent<UITweener>().Play(true);
                    }
                    StartCoroutine(DG.ResultOnDoubleTryState());
                }
                break;
            // Replays the main result: the hand is shown without animation, unheld cards are
            // queued again, and MG.Drawing settles the round.
            case VideopokerState.VPS_ResultMain://main game win/continue
                for (int i = 0; i < 5; i++)
                {
                    VideopokerDeck.Push(msg.Counts[i]);
                }
                MG.SetDealCards();
                for (int i = 0; i < msg.Flags.Count; i++)
                {
                    MG.cardScripts[i].ShowCardWithNoAnimation(true);
                    MG.cardScripts[i].Hold = msg.Flags[i];
                    if (msg.Flags[i] == false)
                    {
                        VideopokerDeck.Push(msg.Counts[i]);
                    }
                }
                StartCoroutine(MG.Drawing());
                break;
            // A deal in progress: every code in Counts is queued, and DealingOnReconnect receives
            // the hold flags. An empty Counts skips the dealing.
            case VideopokerState.VPS_Deal://card deal during game
                MG.dealButton.GetComponent<UITweener>().Play(true);
                MG.drawButton.GetComponent<UITweener>().Play(true);
                if (msg.Counts.Count > 0)
                {
                    for (int i = 0; i < msg.Counts.Count; i++)
                    {
                        VideopokerDeck.Push(msg.Counts[i]);
                    }
                    StartCoroutine(MG.DealingOnReconnect(msg.Flags));
                }
                break;
            // Hold and DoubleStart need no work beyond the state and button setup above.
            case VideopokerState.VPS_Hold://card holding state
                break;
            case VideopokerState.VPS_DoubleStart:
                break;
            // Re-enters the double deal. Points 0 brings back the double-bonus button and a
            // positive value the next-round button; TryDoubleCount becomes Points + 1, so Points 2
            // gives 3. Bonus, the left card, is queued before DG.Deal.
            case VideopokerState.VPS_DoubleDeal:
                MG.resultScript.gameObject.SetActive(true);
                MG.resetButton.GetComponent<UITweener>().Play(true);
                MG.dealButton.GetComponent<UITweener>().Play(true);
                MG.payoutButton.GetComponent<UITweener>().Play(true);
                if (msg.Points == 0)
                {
                    MG.resultScript.Show(true);
                    MG.resultScript.Show(false);
                    MG.doubleBonusButton.GetComponent<UITweener>().Play(true);
                }
                else
                {
                    MG.resultScript.Show(true);
                    MG.resultScript.Show(false);
                    if (msg.Points > 0)
                        MG.nextRoundButton.GetComponent<UITweener>().Play(true);
                }
                for (int i = 0; i < 5; i++)
                {
                    VideopokerDeck.Push(msg.Counts[i]);
                }
                MG.SetDealCards();
                //re init
                Instance.HP.StartDoubleGame();
                DG.gameObject.SetActive(true);
                DG.TryDoubleCount = msg.Points + 1;
                VideopokerDeck.Push(msg.Bonus);
                StartCoroutine(DG.Deal());
                break;
            // Replays the double result: the hand, both double cards and the three disabled choice
            // buttons are restored, Penalty is queued, and DG.Result runs with sound.
            case VideopokerState.VPS_ResultDouble: //return double game result
                MG.dealButton.GetComponent<UITweener>().Play(true);
                for (int i = 0; i < 5; i++)
                {
                    VideopokerDeck.Push(msg.Counts[i]);
                }
                MG.SetDealCards();
                //re init
                DG.gameObject.SetActive(true);
                DG.cardLeft.OnOpenCard();
                float xx = DG.cardLeft.ShowCard(true);
                DG.cardRight.OnOpenCard();
                float xx2 = DG.cardRight.ShowCard(true);
                DG.highButton.gameObject.SetActive(true);
                DG.swingButton.gameObject.SetActive(true);
                DG.lowButton.gameObject.SetActive(true);

                CommonTools.SetButtonEnable(DG.highButton, false);
                CommonTools.SetButtonEnable(DG.swingButton, false);
                CommonTools.SetButtonEnable(DG.lowButton, false);

                DG.highButton.UpdateColor(false);
                DG.swingButton.UpdateColor(false);
                DG.lowButton.UpdateColor(false);

                VideopokerDeck.Push(msg.Penalty);
                Videopoker.Instance.MG.resultScript.StopAnimation();//stop 이유 -> 리절트팝업이 2번치기때문에
                bool playSound = true;
                StartCoroutine(DG.Result(playSound));
                break;
        }

        // Auto-hold is synced after every snapshot with a non-zero Rank, and
        // SetAutoHoldOnReconnect runs only when the server value differs.
        if (MG.AutoHold != msg.IsLocked)
        {
            MG.AutoHold = msg.IsLocked;
            MG.SetAutoHoldOnReconnect();
        }
    }

    /// <summary>
    /// Forwards to DG.
    /// </summary>
    public void ReconnectOnDoubleTryState()
    {
        DG.ReconnectOnDoubleTryState();
    }

    /// <summary>
    /// Copies the level-up reward and the level fields from the result message into MyInfo.
    /// </summary>
    public void OnRcvPlayerInfoOnResult(MemoryStream stream)
    {
        FollowBetWrapper msg = new FollowBetWrapper();
        msg.Serialize(stream);

        //코인 선물 정보 업데이트.
        MyInfo.Instance.LevelUpReward = msg.Status.Dimensions.LevelUpReward;

        //레벨 정도 업데이트.
        MyInfo.Instance.Level = msg.Status.Dimensions.Level;
        MyInfo.Instance.LevelGrade = msg.Status.Dimensions.LevelGrade;
        MyInfo.Instance.LevelUp = msg.Status.Dimensions.LevelUpFlag;
    }

    /// <summary>
    /// Plays the plus-money effect for the refilled amount.
    /// </summary>
    void OnMoneyRefill(long refillMoney)
    {
        VideopokerTools.PlusMoneyEffect(refillMoney);
    }

    public void OnClickToShowFpsPopup()
    {

    }

    /// <summary>
    /// Opens the deferred more-chips popup, then unsubscribes so the handler fires only on the
    /// first tutorial hide after subscribing.
    /// </summary>
    public void OnHideGameTutorial(int step)
    {
        PopupTools.CreateIngameMorechipsPopup(PopupTools.Layer.INGAME, GameDataMan.Instance.GetGSSN(), GameDataMan.Instance.GetRoomCategory());
        if (GameTutorial.IsActive)
        {
            GameTutorial.Instance.onHide -= OnHideGameTutorial;
        }
    }
}
