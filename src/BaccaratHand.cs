/*
 * Drives the on-table display of one baccarat side, chosen by the serialized hand value, with up
 * to three card slots, a score label, a nine effect, a pair effect and a win or lose animation.
 * Start registers handlers by event name on the BaccaratCallback instance, and the game-state,
 * deal, snapshot and result events then update the slots and the label. Card data arrives as
 * Geometry records whose Width is the side, Height the slot index, Depth the card, Offset the
 * score and Enabled the pair flag; records for the other side are ignored. The score and pair flag
 * are kept in fields so the label and effects can be refreshed later, when a slot raises
 * onShowUpNumber.
 */
using UnityEngine;
using DrareVo.Common;
using System.Collections.Generic;
using App.Models;

public class BaccaratHand : MonoBehaviour
{
    /// <summary>
    /// Highest slot index, not a count: valid slots are 0, 1 and 2, and index 2 is the third card,
    /// which has its own animation path.
    /// </summary>
    private const int maxCount = 2;
    [SerializeField]
    ToggleState hand;
    [SerializeField]
    UILabel label;
    [SerializeField]
    GameObject nineEffect;
    [SerializeField]
    GameObject pairEffect;
    /// <summary>
    /// Only its length is read, as a bound on the slot index in OnChangeScore.
    /// </summary>
    [SerializeField]
    float[] delay;
    /// <summary>
    /// Holds the label colour read in Awake so OnLeaveResult and OnEnterStart can restore it.
    /// </summary>
    Color labelColor = Color.white;
    [SerializeField]
    GameObject handNumber;
    [SerializeField]
    Animation ani;
    [SerializeField]
    AnimationClip handWin;
    [SerializeField]
    AnimationClip handLose;

    [SerializeField]
    BaccaratPlayerHandUI[] handUI = new BaccaratPlayerHandUI[3];
    [SerializeField]
    float dealCardPrepDelay = 0.3f;
    [SerializeField]
    float dealCardEntryDelay = 0.3f;

    bool isPair = false;    // 為對子
    int score = 0;          // 分數

    void Awake()
    {
        if (label != null)
            labelColor = label.color;

        // Only slot 0 turns the number background on when it signals; every non-null slot
        // refreshes the number when it raises onShowUpNumber.
        List<BaccaratPlayerHandUI> list = new List<BaccaratPlayerHandUI>();
        list.AddRange(handUI);
        for (int i = 0; i < list.Count; ++i)
        {
            if (i == 0)
            {
                list[i].onShowNumberBG += this.ShowNumberBG;
            }
            if (list[i] != null)
            {
                list[i].onShowUpNumber += OnShowUpNumber;
            }
        }
    }

    void Start()
    {
        // Registration happens in Start, after every Awake has run, and ends with ResetDealCard so
        // the hand stays hidden until events arrive.
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvSnapShot", this.OnRcvSnapShot);

        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvDealHiddens", OnRcvDealHiddens);
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnRcvDealCard", OnRcvDealCard);
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterStart", OnEnterStart);
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveDealCardHiddens", OnLeaveDealCardHiddens);
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterWaitGameClear", OnEnterWaitGameClear);

        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting0", OnEnterBetting0);
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnEnterBetting1", OnEnterBetting1);

        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting0", OnLeaveBetting0);
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveBetting1", OnLeaveBetting1);
        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("OnLeaveResult", OnLeaveResult);

        ZalbeZaMono<BaccaratCallback>.Instance.Callback.AddCallback("ShowResult", ShowResult);

        this.ResetDealCard();
    }

    private void OnEnterBetting0(object param)
    {
        this.transform.localPosition = Vector3.zero;
    }

    private void OnEnterBetting1(object param)
    {
        transform.localPosition = Vector3.zero;
    }

    private void OnLeaveBetting0(object param)
    {

    }

    private void OnLeaveBetting1(object param)
    {

    }

    private void OnLeaveResult(object param)
    {
        CommonTools.SetActive(this.handNumber, false);
        CommonTools.SetActive(this.handUI[0].gameObject, false);
        CommonTools.SetActive(this.handUI[1].gameObject, false);
        CommonTools.SetActive(this.handUI[2].gameObject, false);
        this.handUI[0].Init();
        this.handUI[1].Init();
        this.handUI[2].Init();
        this.label.color = this.labelColor;
    }

    private void OnRcvSnapShot(object param)
    {
        WorldState snapShot = param as WorldState;

        GameState cur = GameModule.GameMain.CurrentGameState;
        // The snapshot rebuilds the cards only in the listed betting, dealing, end, result and
        // table states; in any other state it is ignored.
        if (cur == GameState.GS_BETTING_0_RTT || cur == GameState.GS_BETTING_1 || cur == GameState.GS_BETTING_1_RTT || cur == GameState.GS_DEALCARD_START || cur == GameState.GS_DEALCARD_HIDDENS || cur == GameState.GS_DEALCARD_BREAK || cur == GameState.GS_END || cur == GameState.GS_RESULT || cur == GameState.GS_BCR_TABLESTUFF)
        {
            // Marks which side and slot pairs the snapshot held; the second dimension is maxCount
            // + 1 so that slot 2 fits.
            bool[,] flag = new bool[2, BaccaratHand.maxCount + 1];
            int count = snapShot.Geometries.Count;
            for (int i = 0; i < count; ++i)
            {
                Geometry list = snapShot.Geometries[i];
                if (list != null)
                {
                    if (list.Width == (int)this.hand)
                    {
                        int hand = list.Width;
                        int count_1 = list.Height;
                        int card = list.Depth;
                        // Each matching record overwrites score and pair, so the last matching
                        // record in the list decides what the label shows.
                        this.score = list.Offset;
                        this.isPair = list.Enabled;
                        flag[hand, count_1] = true;
                        this.UpdateDealCardUI((ToggleState)hand, count_1, card, false);
                        this.ShowNumberBG();
                        this.UpdateNumber();
                    }
                }
            }
            // Slots 0 and 1 that no record covered are still shown, with card -1 and no animation;
            // slot 2 is left as it was when absent.
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < BaccaratHand.maxCount; ++j)
                {
                    if (!flag[i, j])
                    {
                        if (i == (int)this.hand)
                        {
                            this.UpdateDealCardUI((ToggleState)i, j, -1, false);
                            this.ShowNumberBG();
                            this.UpdateNumber();
                        }
                    }
                }
            }
        }
    }

    private void OnRcvDealHiddens(object param)
    {
        // Staggers the two face-down entries: each slot gets the running offset, then its returned
        // time plus dealCardPrepDelay is added. With both delays at 0.3 and slot 0 returning 0.5,
        // slot 0 starts at 0.3 and slot 1 at 0.3 + 0.5 + 0.3 = 1.1.
        float offset = 0.0f;
        offset += dealCardEntryDelay;

        if (handUI[0] != null) // cards
        {
            offset += handUI[0].PlayAnimationFromShoeWithDelay(offset);
            offset += dealCardPrepDelay;
        }
        if (handUI[1] != null)
        {
            offset += handUI[1].PlayAnimationFromShoeWithDelay(offset);
            offset += dealCardPrepDelay;
        }
    }

    private void OnLeaveDealCardHiddens(object param)
    {
        // Only slots 0 and 1 are stopped, matching the two slots OnRcvDealHiddens starts.
        if (handUI[0] != null)
        {
            handUI[0].StopAnimationFromShoe();
        }
        if (handUI[1] != null)
        {
            handUI[1].StopAnimationFromShoe();
        }
    }

    private void OnRcvDealCard(object param)
    {
        GeometryHolder data = param as GeometryHolder;
        Geometry backCurHand = data.Shape;
        // Height is both the new card's slot and the number of cards already on the table before
        // it.
        int count = backCurHand.Height;
        int card = backCurHand.Depth;
        int hand = backCurHand.Width;
        int score = backCurHand.Offset;

        if (hand != (int)this.hand)
        {
            return;
        }

        // Settles every earlier slot face up in its final pose before the new card arrives; for
        // the third card (count 2) slots 0 and 1 are settled. The number is refreshed while score
        // still holds the previous value.
        for (int i = 0; i < count; ++i)
        {
            if (this.handUI[i] != null && i < count)
            {
                this.handUI[i].ShowFrontCard(true);
                this.handUI[i].ShowAnimationLastState();

                this.ShowNumberBG();

                this.UpdateNumber();
            }
        }

        // The new score and pair flag are stored only after the loop, and then the new slot is
        // flipped with animation.
        this.score = score;
        this.isPair = backCurHand.Enabled;
        UpdateDealCardUI((ToggleState)hand, count, card);
    }

    private void OnEnterStart(object param)
    {
        // Does the same hiding as ResetDealCard, also hides the nine effect, then deactivates and
        // re-inits every slot and restores the label colour, as OnLeaveResult does.
        this.ResetDealCard();
        this.ShowNineEffect(false);

        this.transform.localPosition = Vector3.zero;
        CommonTools.SetActive(this.handUI[0].gameObject, false);
        CommonTools.SetActive(this.handUI[1].gameObject, false);
        CommonTools.SetActive(this.handUI[2].gameObject, false);
        this.handUI[0].Init();
        this.handUI[1].Init();
        this.handUI[2].Init();
        this.label.color = this.labelColor;
    }

    public void ShowResult(object param)
    {
        BACCARAT.OUTCOMEBACCARAT result = (BACCARAT.OUTCOMEBACCARAT)param;

        bool isWin = false;
        bool needPlay = true;
        // P and PB count as a Player win and B and BB as a Banker win; any other outcome plays no
        // animation but still hides the pair effect.
        if (result.winner == BACCARAT.OUTCOME.P || result.winner == BACCARAT.OUTCOME.PB)
            isWin = (this.hand == ToggleState.Player);
        else if (result.winner == BACCARAT.OUTCOME.B || result.winner == BACCARAT.OUTCOME.BB)
            isWin = (this.hand == ToggleState.Banker);
        else
            needPlay = false;

        this.ShowPairEffect(false);
        if (needPlay)
        {
            CommonTools.SetActive(ani.gameObject, true);
            // Stops any clip still running so the new one starts from its beginning.
            ani.Stop();
            bool result_play = ani.Play((isWin ? handWin.name : handLose.name));
            Coroutine job = JOB.Manager.Instance.StartJob(ani);
        }
    }

    private void OnEnterWaitGameClear(object param)
    {
        this.ResetDealCard();
    }

    /// <summary>
    /// Accepts slots 0 to 2 for this side only and shows the card face up at once, with no flip.
    /// </summary>
    public void OnAssignDealCard(int _hand, int _count, int _card)
    {
        if (_count < 0 || _count > BaccaratHand.maxCount)
            return;

        if (this.hand == (ToggleState)_hand)
        {
            this.UpdateDealCardUI((ToggleState)_hand, _count, _card, false);
        }
    }

    /// <summary>
    /// Same checks as OnAssignDealCard, but the card is flipped with animation.
    /// </summary>
    public void OnChangeDealCard(int _hand, int _count, int _card)
    {
        if (_count < 0 || _count > BaccaratHand.maxCount)
            return;

        if (this.hand == (ToggleState)_hand)
        {
            this.UpdateDealCardUI((ToggleState)_hand, _count, _card, true);
        }
    }

    public void ResetDealCard()
    {
        if (this.label != null)
            CommonTools.SetActive(this.label.gameObject, false);
        this.transform.localPosition = Vector3.zero;
        CommonTools.SetActive(this.nineEffect, false);

        // Init runs only on non-null slots, while every slot is deactivated.
        for (int i = 0, icnt = this.handUI.Length; i < icnt; ++i)
        {
            if (this.handUI[i] != null)
            {
                this.handUI[i].Init();
            }

            CommonTools.SetActive(this.handUI[i].gameObject, false);
        }

        CommonTools.SetActive(this.handNumber, false);
        CommonTools.SetActive(this.pairEffect, false);
    }

    public void ShowPairEffect(bool show)
    {
        CommonTools.SetActive(this.pairEffect, show);
    }

    /// <summary>
    /// The score is stored for the matching side whatever _assign is; the label is redrawn only
    /// when _assign is true and _count is below the length of delay, so with three delays slots 0
    /// to 2 redraw.
    /// </summary>
    public void OnChangeScore(int _hand, int _count, int _score, bool _assign)
    {
        if ( this.hand == (ToggleState)_hand )
        {
            this.score = _score;

            if (this.delay.Length > _count && _assign)
            {
                this.UpdateNumber();
            }
        }
    }

    public void OnShowUpNumber()
    {
        this.UpdateNumber();
        // A score of exactly 9 turns the nine effect on; any other score turns it off.
        this.ShowNineEffect(score == 9);

        // Within this class the pair effect is switched on only here; ResetDealCard and ShowResult
        // switch it off.
        if ( this.isPair )
        {
            CommonTools.SetActive(this.pairEffect, true);
        }
    }

    public void UpdateNumber()
    {
        if (this.label != null)
        {
            CommonTools.SetActive(this.label.gameObject, true);
            this.label.text = this.score.ToString();
        }
    }

    public void ShowNineEffect(bool show)
    {
        CommonTools.SetActive(this.nineEffect, show);
    }

    public void ShowNumberBG()
    {
        CommonTools.SetActive(this.handNumber, true);
    }
    public void HideNumberBG()
    {
        CommonTools.SetActive(this.handNumber, false);
    }

    #region Internal functions

    private void UpdateDealCardUI(ToggleState _hand, int _dealCount, int _cardIndex, bool _withAnimation = true)
    {
        // Ignores the other side and any slot outside 0 to 2; a null slot at a valid index is
        // skipped without error.
        if (_hand != this.hand)
            return;

        if (_dealCount >= 0 && _dealCount < BaccaratHand.maxCount)
        {
            if (this.handUI[_dealCount] == null)
                return;
            CommonTools.SetActive(this.handUI[_dealCount], true);

            // First two cards: set the card, then either start a flip with no delay or show the
            // face directly.
            this.handUI[_dealCount].SetCard(_cardIndex);
            if (_withAnimation)
                JOB.Manager.Instance.StartJob(this.handUI[_dealCount].CardFlipAnimation(0.0f));
            else
                this.handUI[_dealCount].ShowFrontCard(true);
        }
        else if (_dealCount == BaccaratHand.maxCount)
        {
            if (this.handUI[_dealCount] == null)
                return;
            CommonTools.SetActive(this.handUI[_dealCount], true);

            // Third card: the shoe animation always starts and its coroutine is kept on the slot,
            // and the flip is delayed by GetAnimationTime so it follows the entry. Without
            // animation the card goes straight to face up in the animation's last state.
            this.handUI[_dealCount].SetCard(_cardIndex);
            this.handUI[_dealCount].playAnimationFromShoeCoroutine = JOB.Manager.Instance.StartJob(this.handUI[_dealCount].PlayAnimationFromShoe(0.0f));
            if (_withAnimation)
                JOB.Manager.Instance.StartJob(this.handUI[_dealCount].CardFlipAnimation(this.handUI[_dealCount].GetAnimationTime()));
            else
            {
                this.handUI[_dealCount].ShowFrontCard(true);
                this.handUI[_dealCount].ShowAnimationLastState();
            }

        }
    }

    #endregion


}
