/*
 * Runs the client side of one slot-machine table. It keeps the bet, free-spin and auto-spin
 * counters and a BgmTrack state value that decides which buttons are enabled and which background
 * loop plays. Betting, game-info and spin requests go out through SlotMachineGRC, and the replies
 * handled in OnRcvMsg copy their fields into the state, the counters and the SlotMachineLogic
 * tables. Each reply then either restarts the machine through Startup or hands the reels a spin to
 * play. OnResult starts the result coroutine for the current state; that coroutine plays tickers
 * and line animations, applies the money and level held in DelayResultWin, and chains into the
 * next free spin or auto spin. In tournament mode wins go to the tournament score instead of the
 * normal ticker, and a game-over or time-out check can end the chain with a result popup.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using CONNECTION;
using DataPool;
using DrareVo.Common;
using DrareVo.Util;
using SlotMachine.Common;

namespace SlotMachine
{
    namespace TYPE
    {
        namespace G00
        {
            /// <summary>
            /// In Awake, claims the shared SlotMachineBase.instance only when no other machine
            /// holds it; OnDestroy checks that ownership before touching the music.
            /// </summary>
            public class SlotMachine : SlotMachineBase
            {

#region Editor Variables
                /// <summary>
                /// Played with "Loading" in Start when a connection or the local server exists, and
                /// with "Loading.End" at the end of Startup.
                /// </summary>
                [SerializeField]
                Animation loadingPopup;
                [SerializeField]
                SlotMachineReelPlayer reelPlayer;
                [SerializeField]
                SlotMachineBonusGame bonusGame;
                [SerializeField]
                SlotMachineUI uiSpin;
                [SerializeField]
                SlotMachineUI uiFreeSpin;
                [SerializeField]
                SlotMachineUI uiBonusGame;
                [SerializeField]
                SlotMachineResultWin resultWin;
                /// <summary>
                /// Normal win ticker; PlayResultWinTicker drives it only outside tournaments.
                /// </summary>
                [SerializeField]
                SlotMachineResultWin resultWinTicker;
                /// <summary>
                /// Win ticker inside the free-spin UI; during free spins it shows only the amount
                /// won by the current spin.
                /// </summary>
                [SerializeField]
                SlotMachineResultWin resultFreespinWinTicker;
                /// <summary>
                /// Shows the free-spin count and multiplier; OnResultFreeSpinStart reads its
                /// LastSpinCount when free spins are retriggered.
                /// </summary>
                [SerializeField]
                SlotMachineResultScatter resultFreespinTicker;
                [SerializeField]
                SlotMachineResultFreeSpin resultFreeSpin;
                [SerializeField]
                SlotMachineResultScatter resultScatter;
                [SerializeField]
                SlotMachineBonusTransition transitionBonus;
                [SerializeField]
                SlotMachinePayTable payTablePopup;
                [SerializeField]
                SlotMachineLogoController logoController;
                /// <summary>
                /// Hidden in Start.
                /// </summary>
                [SerializeField]
                SlotMachineDebug debugContainer;
                /// <summary>
                /// Optional; PlayMachineFx returns at once when it is null.
                /// </summary>
                [SerializeField]
                Animation machineFx;

                /// <summary>
                /// OnUpdateState enables these bet and spin buttons through
                /// SlotMachineTools.EnableButton. For the spin and bet-money buttons, Update also
                /// reads activeSelf and the Collider's enabled flag, so those two must carry a
                /// Collider.
                /// </summary>
                [SerializeField]
                GameObject betMoneyPlusButton;
                [SerializeField]
                GameObject betMoneyMinusButton;
                [SerializeField]
                UILabel betMoneyLabel;
                [SerializeField]
                GameObject betLinePlusButton;
                [SerializeField]
                GameObject betLineMinusButton;
                [SerializeField]
                UILabel betLineLabel;
                /// <summary>
                /// Every label gets the same formatted TotalBetMoney; null entries in the array are
                /// skipped.
                /// </summary>
                [SerializeField]
                UILabel[] totalBetMoneyLabels;
                [SerializeField]
                GameObject maxBetButton;
                [SerializeField]
                UILabel maxBetMoneyLabel;
                [SerializeField]
                GameObject autoSpinButton;
                /// <summary>
                /// Opened by OnShowAutoSpinPopup and closed each time AutoSpinCount is assigned.
                /// </summary>
                [SerializeField]
                GameObject autoSpinPopup;
                [SerializeField]
                GameObject autoSpinCounter;
                [SerializeField]
                UILabel autoSpinCounterLabel;
                [SerializeField]
                GameObject autoSpinStart;
                [SerializeField]
                GameObject autoSpinStop;
                [SerializeField]
                GameObject spinButton;
#endregion
#region Inner Variables
                /// <summary>
                /// Copied from the spin and reconnect replies; OnResultFreeSpinResult clears the
                /// count and multiplier after paying out.
                /// </summary>
                int freeSpinCount = 0;
                int freeSpinMultiplier = 0;
                /// <summary>
                /// Running free-spin loot before the multiplier; FreeSpinReward multiplies the two.
                /// </summary>
                long freeSpinAccLoot = 0;
                int betLineCount = 0;
                int betMoneyPerLine = 0;
                /// <summary>
                /// Remaining automatic spins; any value above zero blocks manual spins and bet
                /// changes.
                /// </summary>
                int autoSpinCount = 0;
                /// <summary>
                /// Money and level data from the newest server reply. It is held here until the
                /// result presentation reaches OnDelayResultWin, which applies it and clears it
                /// back to null.
                /// </summary>
                ResultWinForDelay delayResultWin = null;

                /// <summary>
                /// A non-null source means that loop is playing; the handle is kept so the loop can
                /// be stopped later and is not started twice.
                /// </summary>
                AudioSource reelBGMPlayer = null;
                AudioSource freeSpinBGMPlayer = null;
                AudioSource bonusGameBGMPlayer = null;

                /// <summary>
                /// The current machine state. Assign it only through State so statePrev and the
                /// button states stay in step.
                /// </summary>
                BgmTrack state;
                BgmTrack statePrev;
#endregion
#region Properties
                /// <summary>
                /// Shared singletons reached through Instance on every access.
                /// </summary>
                SlotMachineSound Sound {
                    get {
                        return SlotMachineSound.Instance;
                    }
                }

                SlotMachineLogic Logic {
                    get {
                        return SlotMachineLogic.Instance;
                    }
                }

                SlotMachineGRC Server {
                    get {
                        return SlotMachineGRC.Instance;
                    }
                }

                public SlotMachineReelPlayer ReelPlayer {
                    get {
                        return reelPlayer;
                    }
                }

                public SlotMachineBonusGame BonusGame {
                    get {
                        return bonusGame;
                    }
                }

                public SlotMachineResultScatter ResultScatter {
                    get {
                        return resultScatter;
                    }
                }

                public SlotMachineResultScatter ResultFreespinTicker {
                    get {
                        return resultFreespinTicker;
                    }
                }

                public SlotMachineBonusTransition TransitionBonus {
                    get {
                        return transitionBonus;
                    }
                }

                public SlotMachineResultWin ResultWin {
                    get {
                        return resultWin;
                    }
                }

                public SlotMachineResultFreeSpin ResultFreeSpinWin {
                    get {
                        return resultFreeSpin;
                    }
                }

                public SlotMachineResultWin ResultWinTicker {
                    get {
                        return resultWinTicker;
                    }
                }

                public SlotMachineResultWin ResultFreespinWinTicker {
                    get {
                        return resultFreespinWinTicker;
                    }
                }

                public SlotMachineUI UISpin {
                    get {
                        return uiSpin;
                    }
                }

                public SlotMachineUI UIFreeSpin {
                    get {
                        return uiFreeSpin;
                    }
                }

                public SlotMachineUI UIBonusGame {
                    get {
                        return uiBonusGame;
                    }
                }

                public SlotMachinePayTable PayTablePopup {
                    get {
                        return payTablePopup;
                    }
                }

                public SlotMachineLogoController LogoController {
                    get {
                        return logoController;
                    }
                }

                public Animation MachineFx {
                    get {
                        return machineFx;
                    }
                }

                public int FreeSpinCount {
                    get {
                        return freeSpinCount;
                    }
                    set {
                        freeSpinCount = value;
                    }
                }

                public int FreeSpinMultiplier {
                    get {
                        return freeSpinMultiplier;
                    }
                    set {
                        freeSpinMultiplier = value;
                    }
                }

                public long FreeSpinAccLoot {
                    get {
                        return freeSpinAccLoot;
                    }
                    set {
                        freeSpinAccLoot = value;
                    }
                }

                /// <summary>
                /// Payout for a finished free-spin round, e.g. loot 1,500 with multiplier 3 gives
                /// 4,500; the long product avoids int overflow on the multiplier.
                /// </summary>
                public long FreeSpinReward {
                    get {
                        return FreeSpinAccLoot * FreeSpinMultiplier;
                    }
                }

                public ResultWinForDelay DelayResultWin {
                    get {
                        return delayResultWin;
                    }
                    set {
                        delayResultWin = value;
                    }
                }

                //오토스핀
                public int AutoSpinCount {
                    get {
                        return autoSpinCount;
                    }
                    // Each assignment refreshes the auto-spin UI: the counter is shown only above
                    // zero, the start and stop toggles swap, and the selection popup is closed.
                    set {
                        autoSpinCount = value;

                        // IsEnableSpin and IsEnableChangeBet return false while the count is
                        // positive, so reaching zero re-applies the current state to enable the
                        // spin and bet buttons again.
                        if (autoSpinCount <= 0) OnUpdateState(State);
                        if (autoSpinCounter != null) autoSpinCounter.SetActive(autoSpinCount > 0);
                        if (autoSpinCounterLabel != null) autoSpinCounterLabel.text = autoSpinCount.ToString();
                        if (autoSpinPopup != null) autoSpinPopup.SetActive(false);
                        if (autoSpinCount > 0) {
                            if (autoSpinStart != null) autoSpinStart.SetActive(false);
                            if (autoSpinStop != null) autoSpinStop.SetActive(true);
                        } else {
                            if (autoSpinStart != null) autoSpinStart.SetActive(true);
                            if (autoSpinStop != null) autoSpinStop.SetActive(false);
                        }
                    }
                }

                public int BetLineCount {
                    get {
                        return betLineCount;
                    }
                    // Writing the line count refreshes its own label and every total-bet label,
                    // because the total depends on it.
                    set {
                        betLineCount = value;
                        if (betLineLabel != null) betLineLabel.text = betLineCount.ToString();
                        UpdateTotalBetMoneyLabel();
                    }
                }

                public int BetMoneyPerLine {
                    get {
                        return betMoneyPerLine;
                    }
                    set {
                        betMoneyPerLine = value;
                        // The per-line amount uses the shared money format, the same one the total
                        // and max-bet labels use.
                        if (betMoneyLabel != null) betMoneyLabel.text = CommonTools.MoneyFormat(betMoneyPerLine, MoneyCurrency.None, MoneyType.Normal, true, false);
                        UpdateTotalBetMoneyLabel();
                    }
                }

                /// <summary>
                /// E.g. 100 per line on 25 lines gives 2,500; OnClickSpin deducts this sum locally
                /// and checks funds against it.
                /// </summary>
                public int TotalBetMoney {
                    get {
                        return BetMoneyPerLine * BetLineCount;
                    }
                }

                //스핀이 가능한 상태인가
                public bool IsEnableSpin {
                    // PlaySpin also accepts the free-spin states, so this check only gates the
                    // spin button and the Space key, not the automatic free-spin chain.
                    get {
                        if (
                            State != BgmTrack.Bet &&
                            State != BgmTrack.BetAnswer
                            ) return false;
                        //오토스핀 중이면 버튼 셋팅을 넘긴다.
                        if (AutoSpinCount > 0) return false;
                        return true;
                    }
                }

                //배팅조작이 가능한 상태인가
                public bool IsEnableChangeBet {
                    // Same rule as IsEnableSpin, with the added bar that bets can't change during
                    // a tournament.
                    get {
                        if (
                            State != BgmTrack.Bet &&
                            State != BgmTrack.BetAnswer
                            ) return false;
                        //오토스핀 중이면 버튼 셋팅을 넘긴다.
                        if (AutoSpinCount > 0) return false;
                        //토너먼트 토너먼트 기간중이면 넘긴다.
                        if(SlotMachineCommon.IsTournament()) return false;
                        return true;
                    }
                }

                /// <summary>
                /// The instance is registered before base.Awake. Playing the Bet track stops any
                /// reel, free-spin or bonus loop left running.
                /// </summary>
                protected override void Awake() {
                    if (global::SlotMachine.Common.SlotMachineBase.instance == null) global::SlotMachine.Common.SlotMachineBase.instance = this;
                    SoundSystem.Instance.State = SoundSystem.StageState.Casino;
                    PlayBGM(BgmTrack.Bet);
                    PlayMachineFx(BgmTrack.Bet);
                    base.Awake();

                }

                /// <summary>
                /// Under the local server, a profile with the current PokerMoney is seated with
                /// isOnJoin false, which sets Entering and requests game info at once. Setting
                /// AutoSpinCount to zero runs its setter, which puts the auto-spin UI into its idle
                /// layout.
                /// </summary>
                protected override void Start() {
                    base.Start();

                    if (loadingPopup != null) {
                        // The loading animation plays only when some server can answer; otherwise
                        // it is left as it is.
                        if (NCSLink.Instance.IsConnected() || SlotMachineGRC.Instance.UseLocalServer) {
                            PopupTools.ShowLoading(false);
                            CommonTools.PlayAnimation(loadingPopup, "Loading");
                        }
                    }
                    if (SlotMachineGRC.Instance.UseLocalServer) {
                        ExtendedProfile playerInfo = new ExtendedProfile();
                        playerInfo.Amount = MyInfo.Instance.PokerMoney;
                        PlayerSitdown(playerInfo, false);
                    }
                    AutoSpinCount = 0;
                    PayTablePopup.Reset();
                    UISpin.Reset();
                    UIFreeSpin.Reset();
                    UIBonusGame.Reset();
                    if (debugContainer != null) {
                        debugContainer.gameObject.SetActive(false);
                    }
                }

                /// <summary>
                /// Only the registered instance plays the Bet track on teardown; that track stops
                /// all three loops this class started.
                /// </summary>
                protected override void OnDestroy() {
                    if (global::SlotMachine.Common.SlotMachineBase.instance == this) PlayBGM(BgmTrack.Bet);
                    base.OnDestroy();
                }

                /// <summary>
                /// The base always receives false for isInvited. A reconnect moves to Entering,
                /// which disables the bet and spin buttons until the server's game info arrives.
                /// </summary>
                public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited) {
                    base.OnJoinRoom(emptySeat, isReconnect, false);

                    if (isReconnect) {
                        State = BgmTrack.Entering;
                    }
                }

                /// <summary>
                /// Only a seat taken outside the join flow sends the game-info request. Its reply
                /// comes back through OnRcvMsg.
                /// </summary>
                public override void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin) {
                    base.PlayerSitdown(playerInfo, isOnJoin);
                    if(isOnJoin == false)
                    {
                        State = BgmTrack.Entering;
                        Server.SendToGRC(GroupId.GameCaroIIMessage, (uint)SlotMessageID.CLIENT_TO_SLOT_REQUEST_GAMEINFO);
                    }
                }

                public override void PlayDefaultBGM() {
                    PlayBGM(BgmTrack.Spin);
                }

                #region for Common Menu
                /// <summary>
                /// Clones the buy-chips button into the top-right menu anchor, shifted 195 units
                /// left, and keeps its component in buyChips.
                /// </summary>
                protected override void LoadMenu(MenuInitialize menuInit) {
                    base.LoadMenu(menuInit);

                    //BuyChips
                    GameObject buyChipsButton = CommonTools.LoadResourceClone<SlotMachineBuyChips>("Prefabs/SlotMachine.BuyChips.Button", menuInit.AnchorMenuTopRight);
                    if (buyChipsButton != null) {
                        buyChips = buyChipsButton.GetComponent<SlotMachineBuyChips>();
                        buyChipsButton.transform.localPosition = new Vector3(-195f, 0f, 0f);
                    }

                }
                #endregion
                /// <summary>
                /// Keyboard shortcuts are processed before base.Update. The else-if chain means
                /// Space wins over the arrow and keypad keys in a frame where several are released.
                /// Each shortcut repeats the gate its button would face: the state check, an active
                /// button and an enabled Collider.
                /// </summary>
                protected override void Update() {
                    if (Input.GetKeyUp(KeyCode.Space)) {
                        if (IsEnableSpin) {
                            if (spinButton.activeSelf) {
                                if (spinButton.GetComponent<Collider>().enabled) OnClickSpin();
                            }
                        }
                    } else if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.KeypadPlus)) {
                        if (IsEnableChangeBet) {
                            if (betMoneyPlusButton.activeSelf) {
                                if (betMoneyPlusButton.GetComponent<Collider>().enabled) OnClickBetMoneyPlus();
                            }
                        }
                    } else if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.KeypadMinus)) {
                        if (IsEnableChangeBet) {
                            if (betMoneyMinusButton.activeSelf) {
                                if (betMoneyMinusButton.GetComponent<Collider>().enabled) OnClickBetMoneyMinus();
                            }
                        }
                    }
                    base.Update();
                }

                /// <summary>
                /// Coroutine that assigns the state after a delay, e.g. NextState(BgmTrack.Bet, 2f)
                /// switches to Bet two seconds later.
                /// </summary>
                public IEnumerator NextState(BgmTrack state, float time) {
                    yield return new WaitForSeconds(time);
                    State = state;
                }

                /// <summary>
                /// Polls once per frame until State matches any listed value; with no values given
                /// it never finishes.
                /// </summary>
                public IEnumerator WaitState(params BgmTrack[] state) {
                    while (true) {
                        for (int i = 0; i < state.Length; i++) {
                            if (State == state[i]) yield break;
                        }
                        yield return null;
                    }
                }
#endregion
#region State
                /// <summary>
                /// The state before the last change, with one exception: it is not overwritten when
                /// leaving Entering. For example, FreeSpin, then Entering from PlaySpin, then
                /// FreeSpinStart from the reply still leaves StatePrev at FreeSpin, which is how a
                /// retrigger is detected.
                /// </summary>
                public BgmTrack StatePrev {
                    get {
                        return statePrev;
                    }
                }
                public BgmTrack State {
                    get {
                        return state;
                    }
                    set {
                        // Compared before the field changes, so reassigning the same state skips
                        // OnUpdateState while still updating statePrev.
                        bool sameState = state == value;
                        if (state != BgmTrack.Entering) statePrev = state;
                        state = value;
                        if (!sameState) OnUpdateState(value);
                    }
                }

                /// <summary>
                /// Maps a state to the set of enabled buttons. Initialize disables everything, the
                /// playing states keep only auto spin enabled, and the betting states follow
                /// IsEnableChangeBet and IsEnableSpin. States not listed leave the buttons
                /// untouched.
                /// </summary>
                void OnUpdateState(BgmTrack state) {
                    switch (state) {
                        case BgmTrack.Initialize:
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betMoneyPlusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betMoneyMinusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betLinePlusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betLineMinusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(maxBetButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(spinButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(autoSpinButton, false);
                            break;
                        case BgmTrack.Entering:
                        case BgmTrack.Spin:
                        case BgmTrack.FreeSpinStart:
                        case BgmTrack.FreeSpin:
                        case BgmTrack.FreeSpinResult:
                        case BgmTrack.BonusGameStart:
                        case BgmTrack.BonusGameResult:
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betMoneyPlusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betMoneyMinusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betLinePlusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betLineMinusButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(maxBetButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(spinButton, false);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(autoSpinButton, true);
                            break;
                        // The checks here use the live AutoSpinCount and tournament flag, which is
                        // why the AutoSpinCount setter calls this again when the count reaches
                        // zero.
                        case BgmTrack.Bet:
                        case BgmTrack.BetAnswer:
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betMoneyPlusButton, IsEnableChangeBet);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betMoneyMinusButton, IsEnableChangeBet);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betLinePlusButton, IsEnableChangeBet);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(betLineMinusButton, IsEnableChangeBet);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(maxBetButton, IsEnableChangeBet);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(spinButton, IsEnableSpin);
                            global::SlotMachine.Common.SlotMachineTools.EnableButton(autoSpinButton, true);
                            break;
                    }
                }

                /// <summary>
                /// Tests StatePrev, so during OnResultFreeSpinStart it reports whether the scatter
                /// hit came while free spins were already running.
                /// </summary>
                public bool FreeSpinState() {
                    return FreeSpinState(StatePrev);
                }

                public bool FreeSpinState(BgmTrack state) {
                    return state == BgmTrack.FreeSpinStart || state == BgmTrack.FreeSpin;
                }
#endregion
#region 초기화, 애니메이션, 사운드
                /// <summary>
                /// Clears every result display, the reels and the bonus game before a new spin or a
                /// bet change.
                /// </summary>
                public override void Reset() {
                    base.Reset();

                    TransitionBonus.Reset();
                    ResultScatter.Reset();

                    ResultWin.Reset();
                    ResultFreeSpinWin.Reset();
                    ReelPlayer.Reset();
                    BonusGame.Reset();

                    // Stopping by name reaches the result coroutines because OnResult starts them
                    // with the string overload. A new spin therefore cuts short a line-by-line
                    // display still running from the previous result.
                    StopCoroutine("OnResultWin");
                    StopCoroutine("OnResultSpin");
                    StopCoroutine("OnResultFreeSpinStart");
                    StopCoroutine("OnResultFreeSpin");
                    StopCoroutine("OnResultFreeSpinResult");
                    StopCoroutine("OnResultBonusGameStart");
                    StopCoroutine("OnResultBonusGameResult");
                }

                /// <summary>
                /// Runs after a game-info or betting reply has filled the Logic tables.
                /// </summary>
                protected override void Startup() {
                    base.Startup();
                    if (maxBetMoneyLabel != null) maxBetMoneyLabel.text = CommonTools.MoneyFormat(Logic.MaxBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false);
                    // With a stored result table, the reels show that last result directly;
                    // otherwise the intro plays, with the tutorial outside tournaments and
                    // play-event logging.
                    if (Logic.ResultTable != null) {
                        ReelPlayer.UpdateRandom();
                        ReelPlayer.UpdateResult();
                        ReelPlayer.Show(true);
                    } else {
                        if(SlotMachineCommon.IsTournament() == false)
                            GameTutorial.Instance.Show((int)SlotMachineGRC.Instance.GSSN, false, true);

                        ReelPlayer.UpdateRandom();
                        StartCoroutine(ReelPlayer.ShowIntro());
                        PublishFacebook.Opengraph(PublishFacebook.Index.PLAY_GAME_GENRE.ToString() + "_" + GameDataMan.Instance.GetGSSN() + "_" + GameDataMan.Instance.GetRoomCategory());
                        UserTracking.Instance.LogEvent(GameDataMan.Instance.GetGSSN());
                    }
                    UISpin.Show(true);
                    PlayBGM(BgmTrack.Bet);
                    PlayMachineFx(BgmTrack.Bet);
                    if (loadingPopup != null) {
                        float sec = CommonTools.PlayAnimation(loadingPopup, "Loading.End");
                    }
                }

                /// <summary>
                /// Idempotent: stopping clears the handle, and starting happens only when no handle
                /// is held, so repeated calls never stack loops.
                /// </summary>
                public void PlayReelBGM(bool play) {
                    if (!play) {
                        if (reelBGMPlayer != null) {
                            SoundSystem.Instance.StopBGM(reelBGMPlayer);
                            reelBGMPlayer = null;
                        }
                    }
                    if (play) {
                        if (reelBGMPlayer == null) {
                            reelBGMPlayer = SoundSystem.Instance.PlayBGM(Sound.ReelPlayBGM.clip, 0f, true, true, Sound.ReelPlayBGM.volume);
                        }
                    }
                }

                public void PlayFreeSpinBGM(bool play) {
                    if (!play) {
                        if (freeSpinBGMPlayer != null) {
                            SoundSystem.Instance.StopBGM(freeSpinBGMPlayer);
                            freeSpinBGMPlayer = null;
                        }
                    }
                    if (play) {
                        if (freeSpinBGMPlayer == null) {
                            freeSpinBGMPlayer = SoundSystem.Instance.PlayBGM(Sound.FreeSpinPlayBGM.clip, 0f, true, true, Sound.FreeSpinPlayBGM.volume);
                        }
                    }
                }

                /// <summary>
                /// With alt set, the current bonus loop is stopped first so the alternate clip can
                /// replace it; alt with play false just stops the loop.
                /// </summary>
                public void PlayBonusGameBGM(bool play, bool alt) {
                    if (alt) PlayBonusGameBGM(false, false);
                    if (!play) {
                        if (bonusGameBGMPlayer != null) {
                            SoundSystem.Instance.StopBGM(bonusGameBGMPlayer);
                            bonusGameBGMPlayer = null;
                        }
                    }
                    if (play) {
                        if (bonusGameBGMPlayer == null) {
                            if (alt) {
                                bonusGameBGMPlayer = SoundSystem.Instance.PlayBGM(Sound.BonusGamePlayBGMAlt.clip, 0f, true, true, Sound.BonusGamePlayBGMAlt.volume);
                            } else {
                                bonusGameBGMPlayer = SoundSystem.Instance.PlayBGM(Sound.BonusGamePlayBGM.clip, 0f, true, true, Sound.BonusGamePlayBGM.volume);
                            }
                        }
                    }
                }

                /// <summary>
                /// Keeps at most one of the three loops running for the given state; Bet stops all
                /// of them. States not listed leave the music as it is.
                /// </summary>
                public void PlayBGM(BgmTrack state) {
                    switch (state) {
                        case BgmTrack.Bet:
                            PlayReelBGM(false);
                            PlayFreeSpinBGM(false);
                            PlayBonusGameBGM(false, false);
                            break;
                        case BgmTrack.Spin:
                            PlayReelBGM(true);
                            PlayFreeSpinBGM(false);
                            PlayBonusGameBGM(false, false);
                            break;
                        case BgmTrack.FreeSpinStart:
                        case BgmTrack.FreeSpin:
                            PlayReelBGM(false);
                            PlayFreeSpinBGM(true);
                            PlayBonusGameBGM(false, false);
                            break;
                        case BgmTrack.BonusGameStart:
                            PlayReelBGM(false);
                            PlayFreeSpinBGM(false);
                            PlayBonusGameBGM(true, false);
                            break;
                    }
                }

                /// <summary>
                /// Picks the machine frame animation; the free-spin and bonus entries have Open and
                /// Close clips, while Bet and Spin reset the frame.
                /// </summary>
                public void PlayMachineFx(BgmTrack state) {
                    if (MachineFx == null) return;
                    switch (state) {
                        case BgmTrack.Bet:
                        case BgmTrack.Spin:
                            MachineFx.Play("UI.MACHINE.Reset");
                            break;
                        case BgmTrack.FreeSpinStart:
                        case BgmTrack.FreeSpin:
                            MachineFx.Play("UI.MACHINE.FreeSpin.Open");
                            break;
                        case BgmTrack.FreeSpinResult:
                            MachineFx.Play("UI.MACHINE.FreeSpin.Close");
                            break;
                        case BgmTrack.BonusGameStart:
                            MachineFx.Play("UI.MACHINE.BonusGame.Open");
                            break;
                        case BgmTrack.BonusGameResult:
                            MachineFx.Play("UI.MACHINE.BonusGame.Close");
                            break;
                    }
                }
#endregion
#region Plays
                //스핀 시작
                public bool PlaySpin() {
                    // The free-spin states are accepted here so the free-spin coroutines can start
                    // the next spin without the bet checks in OnClickSpin.
                    if (
                        State != BgmTrack.Bet &&
                        State != BgmTrack.BetAnswer &&
                        State != BgmTrack.FreeSpinStart &&
                        State != BgmTrack.FreeSpin
                    ) return false;
                    // A spin is refused while the reels are still turning, even in an allowed
                    // state.
                    if (ReelPlayer.IsPlayReels()) return false;
                    Reset();
                    ReelPlayer.PlaySpin();
                    // Entering disables the bet and spin buttons until the spin reply sets the
                    // real result state.
                    State = BgmTrack.Entering;
                    Server.SendToGRC(GroupId.GameCaroIIMessage, (uint)SlotMessageID.CLIENT_TO_SLOT_REQUEST_SPIN);
                    return true;
                }

                //오토스핀 시작
                public bool PlayAutoSpin() {
                    // The count drops only when a spin actually starts, e.g. 3 becomes 2. A
                    // refused spin, such as one blocked by low funds, keeps the count. Reaching
                    // zero vibrates, and the setter re-enables the buttons.
                    if (AutoSpinCount <= 0) return false;
                    bool spinStarted = OnClickSpin();

                    if (spinStarted) {
                        AutoSpinCount -= 1;
                        if (AutoSpinCount == 0) {
                            NmVibration.Instance.Vibrate(400, 1);
                        }
                    }
                    return spinStarted;
                }

                /// <summary>
                /// No feed in tournaments. The final-stage feed needs a bonus jackpot. Mega and
                /// super win feeds are dropped while a jackpot bonus result is showing, so only one
                /// feed appears.
                /// </summary>
                void ShowFacebookFeed(PublishFacebook.Index index, long reward) {
                    if(SlotMachineCommon.IsTournament()) return;
                    if (index == PublishFacebook.Index.REACH_GOAL_FINALSTAGE) {
                        if (!BonusGame.Jackpot) return;
                    } else if (index == PublishFacebook.Index.HIT_WIN_MEGAWIN) {
                        if (State == BgmTrack.BonusGameResult && BonusGame.Jackpot) return; // hide in jackpot feed
                    } else if (index == PublishFacebook.Index.HIT_WIN_SUPERWIN) {
                        if (State == BgmTrack.BonusGameResult && BonusGame.Jackpot) return; // hide in jackpot feed
                    }
                    PopupFacebookFeed popFeed = PopupTools.CreateFacebookFeed(index, reward);
                }
#endregion
#region Utils
                /// <summary>
                /// Formats the total once and writes it to every non-null label; a null or empty
                /// array leaves everything unchanged.
                /// </summary>
                void UpdateTotalBetMoneyLabel() {
                    if (totalBetMoneyLabels != null) {
                        if (totalBetMoneyLabels.Length > 0) {
                            string totalBetString = CommonTools.MoneyFormat(TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false);
                            for (int i = 0; i < totalBetMoneyLabels.Length; i++) {
                                if (totalBetMoneyLabels[i] != null) totalBetMoneyLabels[i].text = totalBetString;
                            }
                        }
                    }
                }
#endregion
                /// <summary>
                /// Snapshot filled by UpdateDelayResultWin and applied by OnDelayResultWin.
                /// </summary>
                public class ResultWinForDelay {
                    public long playerMoney = 0;
                    public long changeMoney = 0;
                    public Grid userLevelInfo = new Grid();
                }

#region Results
                /// <summary>
                /// Playing marks a live result. Restore replays the saved state after reconnecting
                /// and skips the money and score changes that are gated on Playing.
                /// </summary>
                public enum PlayMode {
                    Nothing = 0,
                    Playing = 1,
                    Restore = 2,
                }
                /// <summary>
                /// The state set by the server reply picks the coroutine, e.g. FreeSpin starts
                /// OnResultFreeSpin. Bet, BetAnswer, Entering and Initialize start nothing. The
                /// string overload lets Reset stop these coroutines by name.
                /// </summary>
                public void OnResult(PlayMode playmode) {
                    switch (State) {
                        case BgmTrack.Spin:
                            StartCoroutine("OnResultSpin", playmode);
                            break;
                        case BgmTrack.FreeSpinStart:
                            StartCoroutine("OnResultFreeSpinStart", playmode);
                            break;
                        case BgmTrack.FreeSpin:
                            StartCoroutine("OnResultFreeSpin", playmode);
                            break;
                        case BgmTrack.FreeSpinResult:
                            StartCoroutine("OnResultFreeSpinResult", playmode);
                            break;
                        case BgmTrack.BonusGameStart:
                            StartCoroutine("OnResultBonusGameStart", playmode);
                            break;
                        case BgmTrack.BonusGameResult:
                            StartCoroutine("OnResultBonusGameResult", playmode);
                            break;
                    }
                }

                /// <summary>
                /// Applies the buffered money and level once, then clears it, so later calls do
                /// nothing until a new reply arrives. The money-limit check runs only for a
                /// positive change outside tournaments. Grid fields map as Duration to
                /// LevelUpReward, Rows to Level, Columns to LevelGrade and IsActive to LevelUp.
                /// </summary>
                protected void OnDelayResultWin() {
                    if (DelayResultWin != null) {
                        if (!SlotMachineCommon.IsTournament() && DelayResultWin.changeMoney > 0) {
                            //일정 머니가 넘어가면 로비로 나갈 수 있게 PopupOff이벤트팝업이 켜진다.
                            GameMain.CheckLimitMoney(DelayResultWin.playerMoney, true);
                        }
                        SlotMachineCommon.GameMoney = DelayResultWin.playerMoney;
                        MyInfo.Instance.LevelUpReward = DelayResultWin.userLevelInfo.Duration;
                        MyInfo.Instance.Level = DelayResultWin.userLevelInfo.Rows;
                        MyInfo.Instance.LevelGrade = DelayResultWin.userLevelInfo.Columns;
                        MyInfo.Instance.LevelUp = DelayResultWin.userLevelInfo.IsActive;

                        DelayResultWin = null;
                    }
                }

                /// <summary>
                /// In a tournament, the amount is added to the score only for live play, so
                /// restored results are not counted twice; outside tournaments the named ticker
                /// plays.
                /// </summary>
                void PlayResultWinTicker(string clipName, long rewardMoney, PlayMode playmode) {
                    //토너먼트 진행중이면 토너먼트 로직
					if(SlotMachineCommon.IsTournament()) {
						if (playmode == PlayMode.Playing) {
							TOURNAMENT.TNMTDataPool.Instance.Score += rewardMoney;
						}
					} else {

                        ResultWinTicker.PlayTicker(clipName, rewardMoney);
					}
                }

                /// <summary>
                /// Tiers are tested from mega down to big against TotalBetMoney. A tiered win shows
                /// its ticker at zero, waits, plays the win animation, then shows the full amount
                /// before moving to BetAnswer and applying the buffered money.
                /// </summary>
                IEnumerator OnResultWin(float delay, long reward, PlayMode playmode) {
                    if (Logic.IsMegaWin(TotalBetMoney, reward)) {
                        PlayResultWinTicker("RESULT.Win.Mega.Ticker", 0, playmode);
                        yield return new WaitForSeconds(delay);
                        yield return StartCoroutine(ResultWin.PlayResult(reward, SlotMachineLogic.WinTableIndex.MegaWin));
                        ShowFacebookFeed(PublishFacebook.Index.HIT_WIN_MEGAWIN, reward);
                        PlayResultWinTicker("RESULT.Win.Mega.Ticker", reward, playmode);
                        State = BgmTrack.BetAnswer;
                        OnDelayResultWin();
                    } else if (Logic.IsSuperWin(TotalBetMoney, reward)) {
                        PlayResultWinTicker("RESULT.Win.Super.Ticker", 0, playmode);
                        yield return new WaitForSeconds(delay);
                        yield return StartCoroutine(ResultWin.PlayResult(reward, SlotMachineLogic.WinTableIndex.SuperWin));
                        ShowFacebookFeed(PublishFacebook.Index.HIT_WIN_SUPERWIN, reward);
                        PlayResultWinTicker("RESULT.Win.Super.Ticker", reward, playmode);
                        State = BgmTrack.BetAnswer;
                        OnDelayResultWin();
                    } else if (Logic.IsBigWin(TotalBetMoney, reward)) {
                        PlayResultWinTicker("RESULT.Win.Big.Ticker", 0, playmode);
                        yield return new WaitForSeconds(delay);
                        yield return StartCoroutine(ResultWin.PlayResult(reward, SlotMachineLogic.WinTableIndex.BigWin));

                        PlayResultWinTicker("RESULT.Win.Big.Ticker", reward, playmode);
                        State = BgmTrack.BetAnswer;
                        OnDelayResultWin();
                    } else {
                        // A plain win applies the money and unlocks betting first, then runs the
                        // ticker and the delay, so the player can spin while it counts.
                        OnDelayResultWin();
                        State = BgmTrack.BetAnswer;
                        PlayResultWinTicker("RESULT.Win.Ticker", reward, playmode);
                        yield return new WaitForSeconds(delay);
                    }
                }

                IEnumerator OnResultSpin(PlayMode playmode) {
                    if (Logic.IsMadeLine()) {
                        SoundSystem.Instance.PlaySound(Sound.LineMadeSound.clip);
                    }

                    // Stays 0 when the line show is skipped, so OnResultWin then gets no delay.
                    float lightTime = 0f;
                    int madeCount = Logic.LineMadeCount();
                    SlotMachineCard[,] resultCards = ReelPlayer.FindVisibleCards();

                    // Auto spin skips the line show of a plain line win; the result still pays and the next spin starts.
                    if (!(AutoSpinCount > 0 && madeCount >= 1 && !Logic.IsMadeBonus() && !Logic.IsMadeScatter()))
                    {
                        lightTime = ReelPlayer.ActivatePayLine(resultCards);
                        yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));
                    }

                    // The line reward is computed from the per-line bet, and the tier choice
                    // inside OnResultWin compares it with the total bet.
                    yield return StartCoroutine(OnResultWin(lightTime, Logic.RewardLine(BetMoneyPerLine), playmode));

                    // A finished tournament ends the chain here, before any auto spin or line
                    // cycling.
                    if (SlotMachineCommon.IsTournament()) {
                        if (TOURNAMENT.TNMTGameMain.IsGameOver) {
                            TOURNAMENT.TNMTGameMain.ShowResultPopup();
                            yield break;
                        }
                    }
                    // A started auto spin ends this coroutine, so the line-by-line display below
                    // runs only when play stops.
                    if (PlayAutoSpin()) yield break;

                    // By now the state is BetAnswer, so this display can be cut short by the next
                    // spin's Reset. Each ranked line plays its card sound: a wild line falls back
                    // to sound 10 when its own clip is null, and the line-made sound covers any
                    // missing clip. The line's cards are then selected, hidden for the animation
                    // and reset.
                    bool isAllRank = false;
                    if (madeCount > 0) {
                        for (int i = 0; i < Logic.ResultRank.Count; i++) {
                            SlotMachineLogic.RankInfo rankInfo = Logic.ResultRank[i];
                            if (rankInfo.rank == SlotMachineLogic.Rank.Line) {
                                if (isAllRank) {
                                    AudioSource bgs = SoundSystem.Instance.PlaySound(Sound.LineMadeSound.clip);
                                } else {
                                    AudioClip clip = Sound.CardSounds[rankInfo.card].clip;
                                    if (clip == null && rankInfo.wild) {
                                        clip = Sound.CardSounds[10].clip;
                                    }
                                    if (clip == null) {
                                        SoundSystem.Instance.PlaySound(Sound.LineMadeSound.clip);
                                    } else {
                                        AudioSource bgs = SoundSystem.Instance.PlaySound(clip);
                                    }
                                }
                                for (int j = 0; j < rankInfo.count; j++) {
                                    // LineRule gives the row used on reel j for that pay line, and
                                    // resultCards is indexed as [row, reel]. For example, a rule
                                    // value of 1 for reel 0 picks the card in row 1 of the first
                                    // reel.
                                    ReelPlayer.Lines[rankInfo.line].SelectCard(resultCards[Logic.LineRule[rankInfo.line, j], j]);
                                }

                                // One frame passes between selecting the cards and hiding the reel
                                // originals, so the line copies are in place first.
                                yield return null;

                                for (int j = 0; j < rankInfo.count; j++) {
                                    resultCards[Logic.LineRule[rankInfo.line, j], j].gameObject.SetActive(false);
                                }
                                lightTime = ReelPlayer.Lines[rankInfo.line].Show(false);

                                // Waits for the length returned by the line's Show animation
                                // before resetting the line.
                                yield return new WaitForSeconds(lightTime);

                                ReelPlayer.Lines[rankInfo.line].ResetAnimation();
                                ReelPlayer.Lines[rankInfo.line].ResetReelCards();
                                yield return null;

                                ReelPlayer.Lines[rankInfo.line].ResetLineCards();
                                ReelPlayer.Lines[rankInfo.line].ResetLine();
                            }
                        }
                        isAllRank = true;
                    }
                }

                /// <summary>
                /// Runs when a scatter awards free spins, either fresh from a normal spin or
                /// retriggered during free spins; FreeSpinState, read from StatePrev, tells the two
                /// apart.
                /// </summary>
                IEnumerator OnResultFreeSpinStart(PlayMode playmode) {
                    //이펙트 출력
                    NmVibration.Instance.Vibrate(400, 1);
                    PublishFacebook.Opengraph(PublishFacebook.Index.EARN_PROFIT_FREESPIN);

                    ShowFeverLogo(true);
                    PlayBGM(BgmTrack.FreeSpinStart);

                    UnityEngine.AudioSource audioSource = SoundSystem.Instance.PlaySound(Sound.ScatterMadeSound.clip);

                    long rewardMoney = Logic.RewardLine(BetMoneyPerLine);
                    // On a retrigger, only the free-spin win ticker shows this spin's amount; no
                    // money is added here.
                    if (FreeSpinState()) {
                        //프리스핀 일경우 획득금액만 출력
                        ResultFreespinWinTicker.PlayTicker("RESULT.Win.Ticker", rewardMoney);
                    } else {
                        // On a fresh trigger, the line reward is added to the game money only for
                        // live play outside tournaments, and the free-spin multiplier display
                        // starts at zero.
                        if (playmode == PlayMode.Playing) {
                            if(SlotMachineCommon.IsTournament() == false)
                                SlotMachineCommon.GameMoney += rewardMoney;
                        }
                        PlayResultWinTicker("RESULT.Win.Ticker", rewardMoney, playmode);
                        ReelPlayer.PlayCharacter("Open.FreeSpin");
                        ResultFreespinTicker.UpdateMultiplier(0);
                    }

                    //연출시간 셋팅
                    float waitTime = 0f;
                    SlotMachineCard[,] resultCards = ReelPlayer.FindVisibleCards();
                    float lightTime = ReelPlayer.ActivatePayLine(resultCards);
                    // waitTime ends up as the value returned by the last scatter found in
                    // reel-major order (all rows of reel 0 first), not the longest one.
                    for (int reel = 0; reel < Logic.ReelCount; reel++) {
                        for (int row = 0; row < Logic.RowCount; row++) {
                            if (resultCards[row, reel].Kind == (int)SlotMachineLogic.Symbol.Scatter) {
                                waitTime = resultCards[row, reel].MadeScatter();
                            }
                        }
                    }
                    yield return new WaitForSeconds(waitTime);

                    UISpin.Show(false);
                    UIFreeSpin.Show(true);
                    // A retrigger shows the previous count minus one, because the spin that
                    // retriggered used one free spin.
                    if (FreeSpinState()) {
                        ResultFreespinTicker.UpdateSpinCount(ResultFreespinTicker.LastSpinCount - 1);
                    } else {
                        ResultFreespinTicker.UpdateSpinCount(0);
                        ResultFreespinWinTicker.PlayTicker("RESULT.Win.Ticker", 0);
                        PlayMachineFx(BgmTrack.FreeSpinStart);
                    }
                    // Waits for the scatter award presentation before loading the new count and
                    // multiplier into the ticker.
                    yield return StartCoroutine(ResultScatter.PlayResult(FreeSpinCount, FreeSpinMultiplier));

                    ResultFreespinTicker.UpdateMultiplier(FreeSpinMultiplier);
                    ResultFreespinTicker.UpdateSpinCount(FreeSpinCount);
                    UIFreeSpin.Run();

					// 토너먼트 타임오버시 토너먼트 결과 팝업 띄운다.
					if(SlotMachineCommon.IsTournament() && TOURNAMENT.TNMTGameMain.IsTimeOut == true) {
						// 토너먼트 타임오버 시 결과 팝업
						TOURNAMENT.TNMTGameMain.ShowTimeOutResultPopup();
					} else {
	                    // Calls PlaySpin rather than OnClickSpin, so free spins cost no bet; the
	                    // FreeSpinStart state is allowed by PlaySpin.
	                    bool spinStarted = PlaySpin();
					}
                }

                /// <summary>
                /// Handles a finished free spin that did not retrigger.
                /// </summary>
                IEnumerator OnResultFreeSpin(PlayMode playmode) {
                    PlayBGM(BgmTrack.FreeSpin);
                    UISpin.Show(false);
                    UIFreeSpin.Show(true);

                    // After a reconnect the start coroutine never ran, so the ticker and the
                    // free-spin UI are set up here instead.
                    if (playmode == PlayMode.Restore) {
                        ResultFreespinTicker.UpdateMultiplier(FreeSpinMultiplier);
                        ResultFreespinTicker.UpdateSpinCount(FreeSpinCount);
                        UIFreeSpin.Run();
                    }

                    if (Logic.IsMadeLine()) {
                        SoundSystem.Instance.PlaySound(Sound.LineMadeSound.clip);
                    }

                    ResultFreespinTicker.UpdateSpinCount(FreeSpinCount);
                    // Shows only this spin's line reward on the free-spin ticker; the accumulated
                    // loot is paid out when free spins end.
                    ResultFreespinWinTicker.PlayTicker("RESULT.Win.Ticker", Logic.RewardLine(BetMoneyPerLine));
                    SlotMachineCard[,] resultCards = ReelPlayer.FindVisibleCards();
                    float lightTime = ReelPlayer.ActivatePayLine(resultCards);
                    // Only the best-paying line animates before the next free spin starts.
                    yield return StartCoroutine(ShowCardAnimationAfterLineMade(resultCards));
                    if (SlotMachineCommon.IsTournament()) {
                        if (TOURNAMENT.TNMTGameMain.IsTimeOut) {
                            TOURNAMENT.TNMTGameMain.ShowTimeOutResultPopup();
                            yield break;
                        }
                    }
                    // Continues the chain without deducting a bet, like the start coroutine.
                    bool spinStarted = PlaySpin();
                }

                /// <summary>
                /// Ends free spins: it restores the normal UI and logo, plays the round summary,
                /// then pays FreeSpinReward through the normal win tiers.
                /// </summary>
                IEnumerator OnResultFreeSpinResult(PlayMode playmode) {
                    UISpin.Show(true);
                    UIFreeSpin.Show(false);
                    ShowFeverLogo(false);
                    PlayMachineFx(BgmTrack.FreeSpinResult);
                    PlayBGM(BgmTrack.Bet);
                    if (ResultFreeSpinWin != null) {
                        yield return StartCoroutine(ResultFreeSpinWin.PlayResult(FreeSpinAccLoot, FreeSpinMultiplier));
                    }

                    // E.g. loot 1,500 and multiplier 3 gives 4,500, which is tiered against
                    // TotalBetMoney. OnResultWin already moves to BetAnswer and applies the
                    // buffered money, so the repeat calls below change nothing.
                    yield return StartCoroutine(OnResultWin(0f, FreeSpinReward, playmode));
                    // In a tournament, OnResultWin has already added the win to the score once.
                    if (!SlotMachineCommon.IsTournament())
                        PlayResultWinTicker("RESULT.Win.Big.Ticker", FreeSpinReward, playmode);

                    State = BgmTrack.BetAnswer;
                    OnDelayResultWin();

                    // The count and multiplier are cleared locally; FreeSpinAccLoot is left as is
                    // until the next spin reply overwrites it.
                    FreeSpinCount = 0;
                    FreeSpinMultiplier = 0;
                    ReelPlayer.PlayCharacter("Close.FreeSpin");
                    PlayBGM(BgmTrack.Spin);

                    if (SlotMachineCommon.IsTournament() && TOURNAMENT.TNMTGameMain.IsGameOver) {
                        TOURNAMENT.TNMTGameMain.ShowResultPopup();
                        yield break;
                    }

                    // Auto spin resumes once free spins are over, unless the tournament has ended.
                    bool spinStarted = PlayAutoSpin();
                }

                /// <summary>
                /// Sets up bonus-game entry: it marks the bonus symbols and times the wait from
                /// them, then either resumes the bonus game or starts its transition.
                /// </summary>
                IEnumerator OnResultBonusGameStart(PlayMode playmode) {
                    NmVibration.Instance.Vibrate(400, 1);
                    ShowFeverLogo(true);
                    PlayBGM(BgmTrack.Bet);
                    ReelPlayer.PlayCharacter("Open.BonusGame");
                    PublishFacebook.Opengraph(PublishFacebook.Index.EARN_PROFIT_BONUSGAME);
                    float waitTime = 0f;
                    SlotMachineCard[,] resultCards = ReelPlayer.FindVisibleCards();
                    float lightTime = ReelPlayer.ActivatePayLine(resultCards);
                    // As in the free-spin start, waitTime comes from the last bonus symbol found
                    // in reel-major order.
                    for (int reel = 0; reel < Logic.ReelCount; reel++) {
                        for (int row = 0; row < Logic.RowCount; row++) {
                            if (resultCards[row, reel].Kind == (int)SlotMachineLogic.Symbol.Bonus) {
                                waitTime = resultCards[row, reel].MadeBonus();
                            }
                        }
                    }
                    // Restore skips the sound, payout and transition and goes straight into the
                    // bonus game.
                    if (playmode == PlayMode.Restore) {
                        BonusGame.PlayGame(playmode);
                    } else if (playmode == PlayMode.Playing) {
                        SoundSystem.Instance.PlaySound(Sound.BonusMadeSound.clip);
                        long rewardMoney = Logic.RewardLine(BetMoneyPerLine);
                        if (!SlotMachineCommon.IsTournament()) {
                            SlotMachineCommon.GameMoney += rewardMoney;
                        }
                        PlayResultWinTicker("RESULT.Win.Ticker", rewardMoney, playmode);
                        yield return new WaitForSeconds(waitTime);
                        StartCoroutine(TransitionBonus.PlaySetup(playmode));
                    }
                }


                /// <summary>
                /// Ends the bonus game: it plays the summary and pays the reward, then restores the
                /// logo, character and music before any auto spin.
                /// </summary>
                IEnumerator OnResultBonusGameResult(PlayMode playmode) {
                    PlayBGM(BgmTrack.Bet);

                    // Without a transition object there is no summary, no payout display and no
                    // call to OnDelayResultWin in this coroutine.
                    if (TransitionBonus != null) {
                        yield return StartCoroutine(TransitionBonus.PlaySummary(BonusGame.AccumulatedLoot, BonusGame.AccumulatedMultiplier, BonusGame.Jackpot));

                        yield return StartCoroutine(OnResultWin(0f, BonusGame.Reward, playmode));
                        if (!SlotMachineCommon.IsTournament())
                            PlayResultWinTicker("RESULT.Win.Big.Ticker", BonusGame.Reward, playmode);

                        State = BgmTrack.BetAnswer;
                        OnDelayResultWin();
                    }

                    ShowFeverLogo(false);
                    ReelPlayer.PlayCharacter("Close.BonusGame");
                    PlayBGM(BgmTrack.Spin);


                    // Reported only for a jackpot outside tournaments, as ShowFacebookFeed
                    // decides.
                    ShowFacebookFeed(PublishFacebook.Index.REACH_GOAL_FINALSTAGE, BonusGame.Reward);

                    if (SlotMachineCommon.IsTournament()) {
                        if (TOURNAMENT.TNMTGameMain.IsGameOver) {
                            TOURNAMENT.TNMTGameMain.ShowResultPopup();
                            yield break;
                        }
                    }

                    bool spinStarted = PlayAutoSpin();
                }

                /// <summary>
                /// Animates only the highest-paying line once, using the same select, hide, show
                /// and reset steps as OnResultSpin. MostRewardLine is used as an index into
                /// ResultRank.
                /// </summary>
                IEnumerator ShowCardAnimationAfterLineMade(SlotMachineCard[,] resultCards) {
                    float lightTime = 0f;
                    int madeCount = Logic.LineMadeCount();
                    int mostRewardLine = Logic.MostRewardLine(BetMoneyPerLine);
                    if (madeCount >= 1) {
                        SlotMachineLogic.RankInfo rankInfo = Logic.ResultRank[mostRewardLine];
                        if (rankInfo.rank == SlotMachineLogic.Rank.Line) {
                            AudioClip cardSound = Sound.CardSounds[rankInfo.card].clip;
                            // Unlike the loop in OnResultSpin, a missing clip falls back only for
                            // wild lines, to card sound 10.
                            if (cardSound == null && rankInfo.wild) {
                                cardSound = Sound.CardSounds[10].clip;
                            }
                            AudioSource bgs = SoundSystem.Instance.PlaySound(cardSound);
                            for (int j = 0; j < rankInfo.count; j++) {
                                ReelPlayer.Lines[rankInfo.line].SelectCard(resultCards[Logic.LineRule[rankInfo.line, j], j]);
                            }

                            yield return null;

                            for (int j = 0; j < rankInfo.count; j++) {
                                resultCards[Logic.LineRule[rankInfo.line, j], j].gameObject.SetActive(false);
                            }
                            lightTime = ReelPlayer.Lines[rankInfo.line].Show(false);

                            yield return new WaitForSeconds(lightTime);

                            ReelPlayer.Lines[rankInfo.line].ResetAnimation();
                            ReelPlayer.Lines[rankInfo.line].ResetReelCards();
                            yield return null;

                            ReelPlayer.Lines[rankInfo.line].ResetLineCards();
                            ReelPlayer.Lines[rankInfo.line].ResetLine();
                        }
                    }
                }
#endregion
#region UI
                /// <summary>
                /// Switches the logo between its fever and default animations; it does nothing when
                /// no logo controller is set.
                /// </summary>
                public void ShowFeverLogo(bool show) {
                    if (LogoController != null) {
                        if (show) {
                            LogoController.PlayFever();
                        } else {
                            LogoController.PlayDefault();
                        }
                    }
                }

                /// <summary>
                /// Outside BetAnswer the previous result is cleared first, so the pay-line preview
                /// does not overlap a result display.
                /// </summary>
                void ShowPayLine(bool show) {
                    if (State != BgmTrack.BetAnswer) {
                        Reset();
                    }
                    ReelPlayer.ShowPayLine(show);
                }

                /// <summary>
                /// Sends the current bet to the server and sets BetAnswer first; OnRcvResetAns
                /// handles the reply.
                /// </summary>
                void SendBettingNtf() {
                    if (!IsEnableChangeBet) return;
                    State = BgmTrack.BetAnswer;
                    Server.SendToGRC(GroupId.GameCaroIIMessage, (uint)SlotMessageID.CLIENT_TO_SLOT_REQUEST_BETTING, BetMoneyPerLine, BetLineCount);
                }


                /// <summary>
                /// Each bet change stops auto spin and clears the result display. Next and
                /// PrevBetMoneyPerLine choose the step, and the setter refreshes the labels before
                /// the server is told.
                /// </summary>
                void OnClickBetMoneyPlus() {
                    if (!IsEnableChangeBet) return;
                    Reset();
                    AutoSpinCount = 0;
                    BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);
                    SendBettingNtf();
                }

                void OnClickBetMoneyMinus() {
                    if (!IsEnableChangeBet) return;
                    Reset();
                    AutoSpinCount = 0;
                    BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);
                    SendBettingNtf();
                }

                /// <summary>
                /// Line changes keep the current result display except outside BetAnswer, where
                /// ShowPayLine resets it, and they preview the selected pay lines.
                /// </summary>
                void OnClickBetLinePlus() {
                    if (!IsEnableChangeBet) return;
                    AutoSpinCount = 0;
                    BetLineCount = Logic.NextBetLineCount(BetLineCount);
                    ShowPayLine(true);
                    SendBettingNtf();
                    UserTracking.Instance.OneGroupEvent("슬롯 게임", "Bet 조정 +");
                }

                void OnClickBetLineMinus() {
                    if (!IsEnableChangeBet) return;
                    AutoSpinCount = 0;
                    BetLineCount = Logic.PrevBetLineCount(BetLineCount);
                    ShowPayLine(true);
                    SendBettingNtf();
                    UserTracking.Instance.OneGroupEvent("슬롯 게임", "Bet 조정 -");
                }

                /// <summary>
                /// Sets both bet values to their maximums, notifies the server, then spins at once;
                /// the spin still needs enough money for the new total.
                /// </summary>
                void OnClickMaxBet() {
                    if (!IsEnableChangeBet) return;

                    Reset();
                    AutoSpinCount = 0;
                    BetMoneyPerLine = Logic.MaxBetMoneyPerLine;
                    BetLineCount = Logic.MaxBetLineCount;
                    SendBettingNtf();
                    bool spinStarted = OnClickSpin();
                    UserTracking.Instance.OneGroupEvent("슬롯 게임", "MaxBet 버튼");
                }

                /// <summary>
                /// The button's name is the spin count, parsed by int.Parse, which throws a
                /// FormatException for a non-numeric name. E.g. a button named "10" sets 10, and an
                /// immediate spin leaves 9. While a result is still playing, the first auto spin
                /// starts from the result coroutines instead.
                /// </summary>
                void OnSelectAutoSpin(GameObject button) {
                    if (autoSpinPopup != null) autoSpinPopup.SetActive(false);
                    AutoSpinCount = int.Parse(button.name);
                    if (State == BgmTrack.Bet || State == BgmTrack.BetAnswer) {   // Only spin right away when state is initial only
                        if (OnClickSpin()) AutoSpinCount -= 1;
                    }
                    UserTracking.Instance.OneGroupEvent(SlotMachineCommon.IsTournament() ? "슬롯 토너먼트 게임" : "슬롯 게임", "자동 스핀 " + button.name);
                }

                /// <summary>
                /// The same control opens the count popup when idle and stops auto spin when it is
                /// running.
                /// </summary>
                void OnShowAutoSpinPopup() {
                    if (AutoSpinCount <= 0) {
                        if (autoSpinPopup != null) autoSpinPopup.SetActive(true);
                    } else {
                        AutoSpinCount = 0;
                    }
                }

                /// <summary>
                /// Checks funds against the total bet (the tournament balance in a tournament,
                /// BuyChips otherwise), starts the spin, and only then deducts locally. E.g. 10,000
                /// with a total of 2,500 leaves 7,500.
                /// </summary>
                bool OnClickSpin() {
                    //토너먼트 중이면 토너먼트 보유금액으로 확인 후 로직진행

                    if (SlotMachineCommon.IsTournament()) {
                        if (SlotMachineCommon.GameMoney < TotalBetMoney) {
                            return false;
                        }
                    } else if (BuyChips.NotEnoughMoney(TotalBetMoney)) {
                        return false;
                    }

                    if (PlaySpin()) {
                        SlotMachineCommon.GameMoney = SlotMachineCommon.GameMoney - TotalBetMoney;
                        return true;
                    } else {
                        return false;
                    }
                }

                void OnClickPayTable() {
                    if (PayTablePopup != null) PayTablePopup.Visible(true);
                    UserTracking.Instance.OneGroupEvent(SlotMachineCommon.IsTournament() ? "슬롯 토너먼트 게임" : "슬롯 게임", "Paytable 버튼");
                }
#endregion
#region Receives
                /// <summary>
                /// Keeps the more advanced level data across replies that arrive before the result
                /// is shown. A held level 5 grade 2 is replaced by level 5 grade 3, by any higher
                /// level, or by a larger Duration. The money values always take the newest reply.
                /// </summary>
                void UpdateDelayResultWin(Grid userLevelInfo, long playerMoney, long changeMoney) {
                    if (DelayResultWin == null) {
                        DelayResultWin = new ResultWinForDelay();
                        DelayResultWin.userLevelInfo = userLevelInfo;
                    } else {
                        if (DelayResultWin.userLevelInfo.Rows == userLevelInfo.Rows && DelayResultWin.userLevelInfo.Columns < userLevelInfo.Columns) {
                          //레벨 그레이드 체크
                          DelayResultWin.userLevelInfo = userLevelInfo;

                        } else if (DelayResultWin.userLevelInfo.Rows < userLevelInfo.Rows) {
                          //레벨 체크
                          DelayResultWin.userLevelInfo = userLevelInfo;
                        } else if (DelayResultWin.userLevelInfo.Duration < userLevelInfo.Duration) {
                          //마지막 체크
                          DelayResultWin.userLevelInfo = userLevelInfo;
                        }
                    }

                    DelayResultWin.playerMoney = playerMoney;
                    DelayResultWin.changeMoney = changeMoney;
                }

                /// <summary>
                /// Only this machine's message group is handled here; everything else goes to the
                /// base handler.
                /// </summary>
                public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream) {
                    if (groupID == GroupId.GameCaroIIMessage) {
                        switch ((SlotMessageID)tagID) {
                            case SlotMessageID.SLOT_TO_CLIENT_RECONNECTION_GAMEINFO:
                                OnRcvReconnectGameInfo(stream);
                                break;
                            case SlotMessageID.SLOT_TO_CLIENT_RESPONSE_BETTING:
                                OnRcvResetAns(stream);
                                break;
                            case SlotMessageID.SLOT_TO_CLIENT_RESPONSE_SPIN:
                                OnRcvSpinAns(stream);
                                break;
                            case SlotMessageID.SLOT_TO_CLIENT_RESPONSE_BONUS:
                                OnRcvBonusGameAns(stream);
                                break;
                        }
                    } else {
                        base.OnRcvMsg(groupID, tagID, stream);
                    }
                }

                /// <summary>
                /// Rebuilds the machine after a reconnect. BetLineCount is set before the result
                /// table is built from it, and the table must exist before Startup so the saved
                /// reels are shown instead of the intro. The bonus state is restored before
                /// OnResult replays the current stage in Restore mode.
                /// </summary>
                void OnRcvReconnectGameInfo(MemoryStream stream) {
                    ExtendedState res = new ExtendedState();
                    res.Serialize(stream);

                    // The state arrives as a raw number cast to BgmTrack; the setter also
                    // refreshes the buttons.
                    State = (BgmTrack)res.Stamina;
                    MyInfo.Instance.PokerMoney = res.Experience;
                    BetMoneyPerLine = res.Vitality;
                    BetLineCount = res.Wisdom;
                    FreeSpinCount = res.Ammo;
                    FreeSpinMultiplier = res.Charges;
                    FreeSpinAccLoot = res.Recovered;

                    Logic.MaxBetLineCount = res.Luck;
                    Logic.BetMoneyTable = res.Perks;

                    Logic.UpdateWinLevelTable(res.Cooldowns);
                    Logic.UpdateReelTables(res.Sequences);
                    Logic.UpdatePayTable(res.Markers);
                    Logic.UpdateResultTable(res.Sockets, res.Unlocks, BetLineCount);

                    Startup();

                    switch (State) {
                        case BgmTrack.BonusGameStart:
                        case BgmTrack.BonusGameResult:
                            BonusGame.OnRestore(res.Shield, res.Armor, res.Notes, res.Expires, res.Rerolls, res.Streak);
                            break;
                    }
                    OnResult(PlayMode.Restore);
                }



                /// <summary>
                /// A non-zero UserId drops the reply unchanged, so the state stays as it was
                /// (BetAnswer when SendBettingNtf sent the request). Otherwise the bet, limits and
                /// tables are reloaded and the machine restarts without rebuilding the result
                /// table.
                /// </summary>
                void OnRcvResetAns(MemoryStream stream) {
                    SessionData res = new SessionData();
                    res.Serialize(stream);

                    if (res.UserId != 0) {
                        return;
                    }
                    State = (BgmTrack)res.ServerId;
                    MyInfo.Instance.PokerMoney = res.LoginTime;
                    BetMoneyPerLine = res.Platform;
                    BetLineCount = res.Locale;

                    Logic.BonusStrikeoutCount = res.Revision;
                    Logic.MaxBetLineCount = res.SessionLength;
                    Logic.BetMoneyTable = res.Features;
                    Logic.UpdateWinLevelTable(res.Timings);
                    Logic.UpdateReelTables(res.Tracks);
                    Logic.UpdatePayTable(res.Badges);

                    Reset();
                    Startup();
                }

                /// <summary>
                /// A non-zero Round drops the reply, leaving the state that PlaySpin set. Otherwise
                /// the result state, free-spin and bonus counters and the result table are stored
                /// before the reels are told to play the spin.
                /// </summary>
                void OnRcvSpinAns(MemoryStream stream) {
                    BattleState res = new BattleState();
                    res.Serialize(stream);

                    if (res.Round != 0) {
                        return;
                    }

                    State = (BgmTrack)res.Attackers;
                    FreeSpinCount = res.Damage;
                    FreeSpinMultiplier = res.Healing;
                    FreeSpinAccLoot = res.ElapsedTime;
                    BonusGame.AccumulatedLoot = res.TurnLimit;
                    BonusGame.AccumulatedMultiplier = res.Initiative;

                    Logic.UpdateResultTable(res.Defenders, res.Moves, BetLineCount);

                    // The change is the balance after minus the balance before, e.g. 12,500 minus
                    // 10,000 gives 2,500, which later decides whether the money-limit check runs.
                    UpdateDelayResultWin(res.Effects, res.Ended, res.Ended - res.Started);

                    ReelPlayer.OnPlaySpin();
                }


                /// <summary>
                /// The change is measured against the local PokerMoney, e.g. a new total of 8,000
                /// against 7,000 gives 1,000. The bonus result itself then runs as a coroutine in
                /// BonusGame.
                /// </summary>
                void OnRcvBonusGameAns(MemoryStream stream) {
                    InventoryData res = new InventoryData();
                    res.Serialize(stream);
                    if (res.Capacity != 0) {
                        return;
                    }
                    State = (BgmTrack)res.Slots;

                    UpdateDelayResultWin(res.Bonuses, res.Revision, res.Revision - MyInfo.Instance.PokerMoney);

                    StartCoroutine(BonusGame.OnResult(res.Encumbrance, res.Entries, res.Keys, res.Refreshed, res.Sorting, res.Filter));

                }

#endregion
            }
        }
    }
}
