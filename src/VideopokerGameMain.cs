/*
 * Runs one Unity scene's video poker hand from the player's side: chip betting, deal, hold, draw,
 * scoring, and the branches that lead into or out of the double round. Button handlers and the
 * Space key check the shared Videopoker.Instance.State, and most of them set it to VPS_Wait before
 * sending a request with GameNetwork.Send. Dealing, Drawing and the reconnect variants pop cards
 * from VideopokerDeck into dealCards, which stays index-aligned with cardScripts. The coroutines
 * animate those cards, and Result scores dealCards through VideopokerLogic into rankResult and
 * rankResultList. bettingMoney and lastDealMoney carry the stake between rounds so that Reset can
 * re-bet the previous amount automatically.
 */
using App.Models;
using DrareVo.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VideopokerGameMain : MonoBehaviour {
    //-------------------------------------------------------------------------
    // 멤버 변수
    //-------------------------------------------------------------------------
    public UIImageButtonColor autoButton;
    public UIImageButtonColor dealButton;
    public UIImageButtonColor drawButton;
    public UIImageButtonColor resetButton;
    public UIImageButtonColor payoutButton;
    public UIImageButtonColor doubleBonusButton;
    public UIImageButtonColor nextRoundButton;
    public VideopokerPot potScript;
    public VideopokerResultMain resultScript;
    public BettingChip bettingScript;
    /// <summary>
    /// Every loop here indexes entries 0 to 4, so at least five card scripts must be assigned.
    /// </summary>
    public VideopokerCard[] cardScripts;
    /// <summary>
    /// ThrowChip clamps its lookup index to the last element, so this array needs at least one
    /// entry.
    /// </summary>
    public GameObject[] prefabBetting;
    public GameObject effectWindow;
    bool autoHold;
    /// <summary>
    /// Chips already moved from the player's money to the table for this hand, before the deal.
    /// </summary>
    long bettingMoney;
    /// <summary>
    /// The stake of the last successful deal; when greater than zero, Reset uses it to re-bet
    /// automatically.
    /// </summary>
    long lastDealMoney;
    /// <summary>
    /// The five current card values, where slot i always matches cardScripts[i].
    /// </summary>
    int[] dealCards = new int[5];
    VideopokerLogic.Rank rankResult;
    /// <summary>
    /// Filled by VideopokerLogic.Result with whatever it records for the hand, then read by
    /// IsMadeCard to tell which cards count toward the rank.
    /// </summary>
    ArrayList rankResultList = new ArrayList();

    //-------------------------------------------------------------------------
    // 프로퍼티
    //-------------------------------------------------------------------------
    public bool IsPlayingGame { get; set; }

    //-------------------------------------------------------------------------
    public void PlayerSitdown() {
        // On reconnect the saved preference is not applied, because SetAutoHoldOnReconnect handles
        // the button instead.
        if (GameDefine.IsReconnect) {
            return;
        }
        // The stored string defaults to "True", so a player with no saved value starts with
        // auto-hold on.
        bool ah = System.Convert.ToBoolean(PlayerPrefs.GetString("Videopoker.AutoHoldtemp2", "True"));
        // OnClickAuto flips the flag and also reports it to the server, and then the button tweens
        // are played so the button matches the new state.
        if (AutoHold != ah) {
            OnClickAuto();
            UIButtonTween[] tweens = autoButton.GetComponents<UIButtonTween>();
            if (tweens != null) {
                for (int i = 0; i < tweens.Length; ++i) {
                    tweens[i].Play(true);
                }
            }
        }
    }
    /// <summary>
    /// Plays the auto button tweens forward without touching the AutoHold flag or sending anything.
    /// </summary>
    public void SetAutoHoldOnReconnect() {
        UIButtonTween[] tweens = autoButton.GetComponents<UIButtonTween>();
        if (tweens != null) {
            for (int i = 0; i < tweens.Length; ++i) {
                tweens[i].Play(true);
            }
        }
    }
    public void OnJoinRoom(int emptySeat, bool isReconnect) {
    }

    //-------------------------------------------------------------------------
    public void Reset() {
        // Activates the object first so the coroutines started below can run.
        gameObject.SetActive(true);

        // Turns every card face down; this also stops any running Showing coroutine.
        float last = ShowCards(false);
        CommonTools.SetActive(bettingScript, true);
        if (bettingScript != null) {
            if (bettingScript.GetComponent<UITweener>() != null) {
                bettingScript.GetComponent<UITweener>().Play(true);
            }
        }

        resultScript.Reset();
        potScript.Reset();

        // Clears the stake without refunding it, so any earlier bet must already be settled before
        // this is called.
        BettingMoney = 0;
        rankResult = VideopokerLogic.Rank.Nothing;
        IsPlayingGame = false;

        Videopoker.Instance.kenoAlarmScript.CheckReset();
        // If the player cannot cover the minimum bet, the table is left empty and no automatic
        // re-bet is tried.
        if(CasinoTools.GameMoney < ZalbeZa<GameDataMan>.Instance.Rule_MinBetMoney()) {
            return;
        }

        // Automatic re-bet: with LastDealMoney 500 and GameMoney 2000, the table gets 500,
        // UpdateGameMoney receives -500, and a BetReq carrying 500 is sent.
        if (LastDealMoney > 0) {
            if (CasinoTools.GameMoney >= LastDealMoney) {
                DrawCards();
                StartCoroutine("Showing");
                BettingMoney = LastDealMoney;
                VideopokerTools.UpdateGameMoney(-BettingMoney);
                potScript.Rebet();
                Videopoker.Instance.State = VideopokerState.VPS_Betting;

                // 게임 서버 베팅 패킷
                TableInfo packet = new TableInfo();
                // The bet amount goes to the server in the packet's Version field.
                packet.Version = BettingMoney;
                bool result = GameNetwork.Send(ProGame.GName, (uint)VP_PkCase.BetReq, packet);
            }
        }
    }

    //-------------------------------------------------------------------------
    public void OnReconnectWhileBetting() {
        // Chips already on the table are counted with the wallet, so a bet of 300 and a wallet of
        // 200 pass a minimum of 500.
        if ((BettingMoney + CasinoTools.GameMoney) < ZalbeZa<GameDataMan>.Instance.Rule_MinBetMoney()) {
            if (Videopoker.Instance.buyMoneyScript.ShowRefillOrBuyChips()) {
                Videopoker.Instance.HP.NotEnoughMoneyDoRefill();
            }
            else {
                Videopoker.Instance.HP.NotEnoughMoney();
                PopupTools.CreateIngameMorechipsPopup(PopupTools.Layer.INGAME, ZalbeZa<GameDataMan>.Instance.GetGSSN(), ZalbeZa<GameDataMan>.Instance.GetRoomCategory());
            }
            return;
        }

        // With a stake already placed, the face-down cards are brought back into view, but
        // IsPlayingGame stays false because no deal has happened.
        if (BettingMoney > 0) {
            DrawCards();
            StartCoroutine("Showing");
            IsPlayingGame = false;
        }
    }

    //-------------------------------------------------------------------------
    public void RestoreBetting() {
        // Returns the staked chips to the player's money before the stake is cleared.
        VideopokerTools.UpdateGameMoney(BettingMoney);
        BettingMoney = 0;
    }
    /// <summary>
    /// Clearing LastDealMoney as well keeps the next Reset from re-betting automatically.
    /// </summary>
    public void ResetBetting() {
        BettingMoney = 0;
        LastDealMoney = 0;
    }

    //-------------------------------------------------------------------------
    public VideopokerLogic.Rank RankResult {
        get { return rankResult; }
    }
    public ArrayList RankResultList {
        get { return rankResultList; }
    }
    public long BettingMoney {
        get { return bettingMoney; }
        set { bettingMoney = value; }
    }
    public long LastDealMoney {
        get { return lastDealMoney; }
        set { lastDealMoney = value; }
    }
    /// <summary>
    /// Each assignment is also saved to PlayerPrefs as "True" or "False".
    /// </summary>
    public bool AutoHold {
        get { return autoHold; }
        set {
            autoHold = value;
            PlayerPrefs.SetString("Videopoker.AutoHold", System.Convert.ToString(value));
        }
    }

    //-------------------------------------------------------------------------
    // 보여주기를 멈추지 않는다.
    //-------------------------------------------------------------------------
    public void DrawCards() {
        // Calls OnDrawCard on each of the five card scripts and does not stop the Showing
        // coroutine.
        for (int i = 0; i < 5; ++i) {
            cardScripts[i].OnDrawCard();
        }
    }
    //-------------------------------------------------------------------------
    // 카드를 보여준다.
    // show: true,이면 양쪽을 포시해주고
    //       false면 뒤쪽만 보여준ㄷ
    // return ; 보여주기가 마무리될떄까지의 시간
    //-------------------------------------------------------------------------
    public float ShowCards(bool show) {
        float time = 0.0f;
        // Stopping Showing first keeps it from flipping cards back while they are being set here;
        // it works by name because Showing is started with its string name.
        StopCoroutine("Showing");

        for (int i = 0; i < 5; ++i) {
            // Only the last card's duration is kept, so the value returned is the time reported by
            // card 4.
            time = cardScripts[i].ShowCard(show);
        }
        return time;
    }
    //-------------------------------------------------------------------------
    public IEnumerator Showing() {
        for (int i = 0; i < 5; ++i) {
            // Cards already shown are skipped, so restarting Showing only flips the ones still
            // hidden.
            if (cardScripts[i].IsShown() == false) {
                float wait_cardshow_time = cardScripts[i].ShowCard(true);
                // Waits a third of each card's flip time, so the flips overlap into a cascade.
                yield return new WaitForSeconds(wait_cardshow_time / 3.0f);
                SoundSystem.Instance.PlaySound(Videopoker.Instance.dealingSound, 0.0f);
            }
        }
    }
    //-------------------------------------------------------------------------
    public IEnumerator Dealing() {
        // 카드를 딜한다.
        for (int i = 0; i < 5; ++i) {
            // Cards are popped in slot order, and each one is opened before the next is drawn,
            // half an animation apart.
            dealCards[i] = VideopokerDeck.Pop();
            Videopoker.Instance.kenoAlarmScript.CheckCard(dealCards[i]);
            float wait_open_time = cardScripts[i].Open(dealCards[i]);
            yield return new WaitForSeconds(wait_open_time / 2.0f);
            SoundSystem.Instance.PlaySound(Videopoker.Instance.dealingSound, 0.0f);
        }
        yield return new WaitForSeconds(0.3f);        
        Videopoker.Instance.kenoAlarmScript.ShowAlarm(true);
        // Hold selection starts only after all five cards are open and a 0.3-second pause has
        // passed.
        Videopoker.Instance.State = VideopokerState.VPS_Hold;
        Videopoker.Instance.HP.ChoiceCard();
        ApplyAutoHold();
    }

    /// <summary>
    /// Replays the deal after a reconnect, then lays the server's hold flags over the auto-hold
    /// result.
    /// </summary>
    public IEnumerator DealingOnReconnect(List<bool> holdCards) {
        // 카드를 딜한다.
        for (int i = 0; i < 5; ++i) {
            dealCards[i] = VideopokerDeck.Pop();
            Videopoker.Instance.kenoAlarmScript.CheckCard(dealCards[i]);
            float wait_open_time = cardScripts[i].Open(dealCards[i]);
            yield return new WaitForSeconds(wait_open_time / 2.0f);
            SoundSystem.Instance.PlaySound(Videopoker.Instance.dealingSound, 0.0f);
        }
        yield return new WaitForSeconds(0.3f);
        Videopoker.Instance.kenoAlarmScript.ShowAlarm(true);
        Videopoker.Instance.State = VideopokerState.VPS_Hold;
        Videopoker.Instance.HP.ChoiceCard();
        ApplyAutoHold();
        int holdCount = 0;
        // Flags are applied in order to cards 0 to 4; extra entries are ignored, and if there are
        // fewer than five flags the remaining cards keep their auto-hold state.
        for(int i = 0; i <holdCards.Count; ++i) {
            cardScripts[holdCount++].Hold = holdCards[i];
            if (holdCount >= 5) {
                break;
            }
        }
        yield break;
    }
    //-------------------------------------------------------------------------
    public IEnumerator Drawing() {
        float wait_cardopen_time = 0.0f;
        // 홀드되지 않은 카드를 새 카드로 바꾼다.
        for (int i = 0; i < 5; ++i) {
            // Only unheld slots get new cards, so a held card keeps both its value and its
            // display.
            if (cardScripts[i].Hold == false) {
                dealCards[i] = VideopokerDeck.Pop();
                Videopoker.Instance.kenoAlarmScript.CheckCard(dealCards[i]);
                wait_cardopen_time = cardScripts[i].DrawOpen(dealCards[i]);
            }
        }
        // The wait time comes from the last card replaced; if all five are held it stays 0, so no
        // sound plays and scoring starts after 0.3 seconds.
        if (wait_cardopen_time > 0.0f) {
            SoundSystem.Instance.PlaySound(Videopoker.Instance.dealingSound, 0.0f);
            SoundSystem.Instance.PlaySound(Videopoker.Instance.dealingSound, wait_cardopen_time / 1.5f);
        }
        yield return new WaitForSeconds(wait_cardopen_time / 2.0f);
        Videopoker.Instance.kenoAlarmScript.ShowAlarm(true);
        Videopoker.Instance.HP.ShowMessage(false);
        yield return new WaitForSeconds(wait_cardopen_time / 2.0f + 0.3f);
        StartCoroutine(Result());
    }
    //-------------------------------------------------------------------------
    public IEnumerator DrawingOnDoubleTryState() {
        // Card values are replaced without any open animation, so this time stays 0: the sounds
        // are skipped and only the 0.3-second pause comes before ResultOnDoubleTryState.
        float wait_cardopen_time = 0.0f;
        // 홀드되지 않은 카드를 새 카드로 바꾼다.
        for (int i = 0; i < 5; ++i) {
            if (cardScripts[i].Hold == false) {
                dealCards[i] = VideopokerDeck.Pop();
                Videopoker.Instance.kenoAlarmScript.CheckCard(dealCards[i]);
            }
        }
        if (wait_cardopen_time > 0.0f) {
            SoundSystem.Instance.PlaySound(Videopoker.Instance.dealingSound, 0.0f);
            SoundSystem.Instance.PlaySound(Videopoker.Instance.dealingSound, wait_cardopen_time / 1.5f);
        }
        yield return new WaitForSeconds(wait_cardopen_time / 2.0f);
        Videopoker.Instance.kenoAlarmScript.ShowAlarm(true);
        Videopoker.Instance.HP.ShowMessage(false);
        yield return new WaitForSeconds(wait_cardopen_time / 2.0f + 0.3f);
        ResultOnDoubleTryState();
    }

    //-------------------------------------------------------------------------
    public void SetDealCards() {
        // Sets card values and sprites directly with no animation, then scores the hand right
        // away.
        for (int i = 0; i < 5; ++i) {
            dealCards[i] = VideopokerDeck.Pop();
            cardScripts[i].Index = dealCards[i];
            cardScripts[i].cardSprite.spriteName = VideopokerTools.CardSpriteName(cardScripts[i].Index);
        }
        rankResultList.Clear();
        rankResult = VideopokerLogic.Result(dealCards, rankResultList);
    }
    //-------------------------------------------------------------------------
    IEnumerator Result( ) {
        // The list is cleared before each scoring call so that earlier hands do not leak into
        // IsMadeCard checks.
        rankResultList.Clear();
        rankResult = VideopokerLogic.Result(dealCards, rankResultList);
        if (rankResult == VideopokerLogic.Rank.Nothing) {
            // A losing hand dims all cards and moves to VPS_Restart after 1.5 seconds, passing a
            // callback that hides the draw and deal buttons.
            Videopoker.Instance.OnResult(false, true);
            float time = potScript.Lose();

            for (int i = 0; i < 5; ++i) {
                float time2 = cardScripts[i].Disable();
            }

            StartCoroutine(Videopoker.Instance.NextState(VideopokerState.VPS_Restart, 1.5f, () => {
                drawButton.GetComponent<UITweener>().Play(false);
                dealButton.GetComponent<UITweener>().Play(false);
            }));
        }
        else {
            resultScript.Result();

            // 리셋버튼 활성화
            float time = resetButton.GetComponent<UITweener>().duration;
            resetButton.GetComponent<UITweener>().Play(true);

            // 드로우버튼 비활성화
            drawButton.GetComponent<UITweener>().Play(false);
            dealButton.GetComponent<UITweener>().Play(true);

            // 꽝인 카드는 비활성화
            for (int i = 0; i < 5; ++i) {
                // Only cards that did not count toward the rank are dimmed, which leaves the
                // winning combination highlighted.
                if (!VideopokerLogic.IsMadeCard(cardScripts[i].Index, rankResultList)) {
                    float time2 = cardScripts[i].Disable();
                }
            }

            // Double 버튼 활성화
            StartCoroutine(Videopoker.Instance.NextState(VideopokerState.VPS_DoubleStart, 0.2f));
            yield return new WaitForSeconds(time);

            // Bouns, DoubleBouns 버튼 활성화
            payoutButton.GetComponent<UITweener>().Play(true);
            doubleBonusButton.GetComponent<UITweener>().Play(true);
        }
    }
    //-------------------------------------------------------------------------
    public void ResultOnDoubleTryState() {
        rankResultList.Clear();
        rankResult = VideopokerLogic.Result(dealCards, rankResultList);
        if (rankResult == VideopokerLogic.Rank.Nothing) {
            Videopoker.Instance.OnResult(false, true);
            float time = potScript.Lose();

            for (int i = 0; i < 5; ++i) {
                cardScripts[i].Disable();
            }

            StartCoroutine(Videopoker.Instance.NextState(VideopokerState.VPS_Restart, 1.5f));
        }
        else {
            resultScript.Result();

            // 꽝인 카드는 비활성화
            for (int i = 0; i < 5; ++i) {
                if (!VideopokerLogic.IsMadeCard(cardScripts[i].Index, rankResultList)) {
                    float time2 = cardScripts[i].Disable();
                }
            }
            Videopoker.Instance.ReconnectOnDoubleTryState();
        }
    }
    //-------------------------------------------------------------------------
    // 칩을 클릭
    //-------------------------------------------------------------------------
    public IEnumerator OnClickChip(GameObject chip) {
        // Chips are accepted only while betting is open, or during the double round, which ends
        // first.
        if (Videopoker.Instance.State == VideopokerState.VPS_Reset ||
            Videopoker.Instance.State == VideopokerState.VPS_Betting ||
            Videopoker.Instance.State == VideopokerState.VPS_DoubleTry) {
            if (Videopoker.Instance.State == VideopokerState.VPS_DoubleTry) {
                Videopoker.Instance.OnResult(false, false);
                Videopoker.Instance.DG.OnClickYesNo(chip);
                Videopoker.Instance.State = VideopokerState.VPS_Restart;
                // Waits until the round has been reset, or betting is open, before the chip is
                // placed.
                yield return StartCoroutine(Videopoker.Instance.WaitState(VideopokerState.VPS_Reset, VideopokerState.VPS_Betting));

            }
            // Captured before ThrowChip because ThrowChip switches the state to VPS_Betting; only
            // the first chip after a reset brings the cards back into view.
            bool wasReset = Videopoker.Instance.State == VideopokerState.VPS_Reset;
            if (ThrowChip(chip) == true) {
                if (wasReset) {
                    DrawCards();
                    StartCoroutine("Showing");
                }
            }
        }
    }
    //-------------------------------------------------------------------------
    bool ThrowChip(GameObject chip) {
        int spriteIndex = VideopokerTools.ChipSpriteIndex(chip);
        long chipMoney = PokerChipsCommon.ChipMoneyToLong(chip.GetComponentInChildren<PokerChip>().chipMoney);
        // Example: with a maximum of 1000, a current stake of 800 and a chip worth 500, the total
        // of 1300 is refused.
        if (CasinoTools.GameMoney < chipMoney) {
            Videopoker.Instance.HP.NotEnoughMoney();
            return false;
        }
        if (BettingMoney + chipMoney > ZalbeZa<GameDataMan>.Instance.Rule_MaxBetMoney()) {
            Videopoker.Instance.HP.MaxMoney();
            return false;
        }

        // The local stake and wallet change right away, before the server replies to the BetReq.
        BettingMoney += chipMoney;
        VideopokerTools.UpdateGameMoney(-chipMoney);

        // Clamps the index from bettingScript to at most the last index of prefabBetting before
        // choosing which betting prefab to spawn for this chip.
        int bettingIndex = Mathf.Min(bettingScript.Index(chip), prefabBetting.Length - 1);
        GameObject spawn = NGUITools.AddChild(effectWindow, prefabBetting[bettingIndex]);
        potScript.AddChip(spawn);
        spawn.GetComponent<UISprite>().spriteName = VideopokerTools.ChipSpriteName(spriteIndex);
        bool result = spawn.GetComponent<Animation>().Play();
        Videopoker.Instance.State = VideopokerState.VPS_Betting;

        // 게임 서버 베팅 패킷
        TableInfo packet = new TableInfo();
        packet.Version = chipMoney;
        bool result2 = GameNetwork.Send(ProGame.GName, (uint)VP_PkCase.BetReq, packet);

        return true;
    }
    //-------------------------------------------------------------------------
    void ApplyAutoHold() {
        // With auto-hold off, every hold flag is cleared, including any the player set by hand.
        if (AutoHold == false) {
            for (int i = 0; i < 5; ++i) {
                cardScripts[i].Hold = false;
            }
            return;
        }
        // A local list is used so the shared rankResultList is not changed before Result runs.
        ArrayList rankResultList = new ArrayList();
        VideopokerLogic.Rank rank = VideopokerLogic.Result(dealCards, rankResultList);
        if (rank != VideopokerLogic.Rank.Nothing) {
            bool mind = false;
            for (int i = 0; i < 5; ++i) {
                // Holds every card that counts toward the rank; the lock sound plays once at most,
                // and only if a card was held.
                if (VideopokerLogic.IsMadeCard(dealCards[i], rankResultList)) {
                    mind = true;
                    cardScripts[i].Hold = true;
                }
            }
            if (mind) {
                AudioSource asource = SoundSystem.Instance.PlaySound(Videopoker.Instance.lockSound, 0.0f);
            }
            return;
        }
        for (int i = 0; i < 5; ++i) {
            // With no ranked hand, only the first card whose Shape value is 4 is held.
            if (VideopokerLogic.Shape(dealCards[i]) == 4) {
                cardScripts[i].Hold = true;
                AudioSource asource = SoundSystem.Instance.PlaySound(Videopoker.Instance.lockSound, 0.0f);
                break;
            }
        }
    }
    public IEnumerator OnClickDeal(GameObject button) {
        if (Videopoker.Instance.State == VideopokerState.VPS_Betting ||
            Videopoker.Instance.State == VideopokerState.VPS_DoubleTry) {
            // Pressing deal during the double round ends that round, waits for the reset, then
            // pauses 0.6 seconds before the stake is checked.
            if (Videopoker.Instance.State == VideopokerState.VPS_DoubleTry) {
                Videopoker.Instance.OnResult(false, false);
                Videopoker.Instance.DG.OnClickYesNo(button);
                Videopoker.Instance.State = VideopokerState.VPS_Restart;
                yield return StartCoroutine(Videopoker.Instance.WaitState(VideopokerState.VPS_Reset, VideopokerState.VPS_Betting));
                Videopoker.Instance.State = VideopokerState.VPS_Wait;
                yield return new WaitForSeconds(0.6f);
            }

            // The stake must stay within the room's minimum and maximum, or the deal is refused
            // and nothing is sent.
            if (BettingMoney < ZalbeZa<GameDataMan>.Instance.Rule_MinBetMoney()) {
                Videopoker.Instance.HP.NotEnoughMoney();
                yield break;
            }
            if (BettingMoney > ZalbeZa<GameDataMan>.Instance.Rule_MaxBetMoney()) {
                Videopoker.Instance.HP.MaxMoney();
                yield break;
            }
            Videopoker.Instance.buyMoneyScript.HideRefillAndBuyChips();
            dealButton.GetComponent<UITweener>().Play(true);
            drawButton.GetComponent<UITweener>().Play(true);

            // Saved so the next Reset can place the same stake again automatically.
            LastDealMoney = BettingMoney;
            potScript.Deal();
            // VPS_Wait blocks more input until the server answers the DealReq.
            Videopoker.Instance.State = VideopokerState.VPS_Wait;

            bool result = GameNetwork.Send(ProCommon.GName, (uint)CM_PkCase.UI_EVENT, (int)NmEventUIType.ETYPE_CLOSE);
            bool result2 = GameNetwork.Send(ProGame.GName, (uint)VP_PkCase.DealReq);

            IsPlayingGame = true;
        }
    }
    public IEnumerator OnClickReset(GameObject button) {
        if (Videopoker.Instance.State == VideopokerState.VPS_Betting ||
            Videopoker.Instance.State == VideopokerState.VPS_DoubleTry) {
            // Cleared first so the next Reset does not re-bet the stake that is being refunded
            // here.
            LastDealMoney = 0;
            if (Videopoker.Instance.State == VideopokerState.VPS_DoubleTry) {
                Videopoker.Instance.OnResult(false, false);
                Videopoker.Instance.DG.OnClickYesNo(button);
                Videopoker.Instance.State = VideopokerState.VPS_Restart;
                yield return StartCoroutine(Videopoker.Instance.WaitState(VideopokerState.VPS_Reset, VideopokerState.VPS_Betting));
                Videopoker.Instance.State = VideopokerState.VPS_Wait;
                yield return new WaitForSeconds(0.6f);
            }
            // Refunds the stake locally before the ResetReq is sent.
            RestoreBetting();
            Videopoker.Instance.State = VideopokerState.VPS_Wait;
            bool result = GameNetwork.Send(ProGame.GName, (uint)VP_PkCase.ResetReq);
        }
    }
    //-------------------------------------------------------------------------
    public void OnClickAuto() {
        AutoHold = !AutoHold;
        bool apply = false;
        // Holds are recalculated right away only while cards are being dealt or held; in other
        // states only the flag changes.
        if (Videopoker.Instance.State == VideopokerState.VPS_Deal ||
            Videopoker.Instance.State == VideopokerState.VPS_Hold) {
            apply = true;
        }
        if (apply) {
            ApplyAutoHold();
        }

        // Both flags are sent as 1 or 0: the new setting and whether it was applied to the current
        // hand.
        bool result = GameNetwork.Send(ProGame.GName, (uint)VP_PkCase.AutoSelectReq, System.Convert.ToInt32(AutoHold), System.Convert.ToInt32(apply));

        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("Videopoker게임", "Auto Hold 버튼");
    }
    public void OnClickDraw() {
        // Ignored unless the player is in the hold phase, so repeated presses send only one
        // DrawReq.
        if (Videopoker.Instance.State != VideopokerState.VPS_Hold) {
            return;
        }
        Videopoker.Instance.State = VideopokerState.VPS_Wait;
        bool result = GameNetwork.Send(ProGame.GName, (uint)VP_PkCase.DrawReq);
    }
    //-------------------------------------------------------------------------
    IEnumerator OnClickPayout() {
        // Only works during the double round: it hides the double buttons, starts a reset that
        // refunds the stake, and after the double-bonus tween finishes hides the reset and deal
        // buttons.
        if (Videopoker.Instance.State == VideopokerState.VPS_DoubleTry) {
            float time = doubleBonusButton.GetComponent<UITweener>().duration;
            doubleBonusButton.GetComponent<UITweener>().Play(false);
            nextRoundButton.GetComponent<UITweener>().Play(false);
            StartCoroutine(OnClickReset(resetButton.gameObject));
            yield return new WaitForSeconds(time);

            resetButton.GetComponent<UITweener>().Play(false);
            dealButton.GetComponent<UITweener>().Play(false);
        }
    }
    //-------------------------------------------------------------------------
    protected void Update() {
        bool space = Input.GetKeyUp(KeyCode.Space);
        if (space == false) {
            // Without a Space release, only the first card whose ShortCut is set gets clicked in
            // each frame.
            foreach(var hook in cardScripts) {
                if(hook.ShortCut == true) {
                    hook.OnClick();
                    break;
                }
            }
        }
        else {
            // Space triggers at most one action each frame, checked in order: deal, draw, double
            // bonus, next round, and only on a button that is active and has an enabled collider.
            if (dealButton.gameObject.activeSelf) {
                if (dealButton.GetComponent<Collider>().enabled) {
                    StartCoroutine(OnClickDeal(dealButton.gameObject));
                    return;
                }
            }
            if (drawButton.gameObject.activeSelf) {
                if (drawButton.GetComponent<Collider>().enabled) {
                    OnClickDraw();
                    return;
                }
            }
            if (doubleBonusButton.gameObject.activeSelf) {
                if (doubleBonusButton.GetComponent<Collider>().enabled) {
                    Videopoker.Instance.DG.OnClickYesNo(doubleBonusButton.gameObject);
                    return;
                }
            }
            if (nextRoundButton.gameObject.activeSelf) {
                if (nextRoundButton.GetComponent<Collider>().enabled) {
                    Videopoker.Instance.DG.OnClickYesNo(nextRoundButton.gameObject);
                }
            }
        }
    }
}
