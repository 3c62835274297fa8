/*
 * Shows either a free-refill button or a buy-chips button for the local player and runs the refill
 * flow. The Show methods decide with CanRefill and set permit flags that gate the click handlers.
 * They then animate each button through a coroutine that a later call stops and restarts. A refill
 * click records the current money and sends the request one of two ways. The OnDoRefill callback
 * works out the amount, and OnRefillMoney plays particles and sound and informs the linked
 * CasinoMyInfo. After refillAniPlaytime seconds it hides the button and raises onMoneyRefill.
 * Callbacks are registered in Awake and removed in OnDestroy.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;

public class CasinoBuyMoney : MonoBehaviour
{
    [SerializeField]
    private GameObject      refillObject;
    [SerializeField]
    private GameObject      refillParticle;
    [SerializeField]
    private GameObject      buyChipsObject;

    [SerializeField]
    private CasinoMyInfo    myInfo;

    /// <summary>
    /// Selects the refill source. When true, eligibility and count come from the local GamePlayer's
    /// Score, and the request goes through GameModule.GameMain. When false, ContentsInfo and
    /// SequenceContents are used.
    /// </summary>
    [SerializeField]
    private bool doRefillByGRC;

    [SerializeField]
    float refillAniPlaytime = 1.0f;

    /// <summary>
    /// Interval between count-up updates in ShowRefillingMoney; values of zero or less fall back to
    /// 0.2.
    /// </summary>
    [SerializeField]
    float refillMoneyTick   = 0.2f;

    [SerializeField]
    AudioClip refillSound;

    /// <summary>
    /// Kept so EndOfChanging can stop the refill sound; while it is non-null, OnRefillMoney does
    /// not start a second one.
    /// </summary>
    private AudioSource refillSoundPlayer = null;

    /// <summary>
    /// PokerMoney captured on click; OnDoRefill subtracts it when the answer carries no refillMoney
    /// entry.
    /// </summary>
    private long moneyBeforeRefill          = 0L;

    /// <summary>
    /// Last visibility applied by the coroutines, so the open or close animation only plays on an
    /// actual change.
    /// </summary>
    private bool refillVisible              = false;
    private bool buyChipsVisible            = false;

    /// <summary>
    /// Amount of the current refill, handed to onMoneyRefill in EndOfChanging and then reset to 0.
    /// </summary>
    private long refillMoney                = 0;

    public System.Action<long>  onMoneyRefill       = null;
    /// <summary>
    /// Set by SetVisibleRefill and cleared by the first accepted click, so repeated taps send one
    /// request per showing.
    /// </summary>
    private bool                permitRefillClick   = false;
    private bool                permitBuyChipsClick = false;

    #region Custom
    public CasinoMyInfo MyInfo { set { myInfo = value; } }

    void Awake()
    {
        // Callbacks are registered before the objects are hidden, so the buttons stay hidden until
        // a Show call.
        InitCallback();

        CommonTools.SetActive(refillObject, false);
        CommonTools.SetActive(refillParticle, false);
        CommonTools.SetActive(buyChipsObject, false);
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        // Ends the tracking group the Show paths begin; IsActive is checked because the tracker
        // may already be gone during teardown.
        if(ZalbeZaMono<UserTracking>.IsActive) ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("비디오포커 상단우측");

        RemoveCallback();
    }

    #region Callback
    private void InitCallback()
    {
        // SequenceContents delivers the answer to DoRefill here; of the purchase events, only a
        // verify changes the buttons.
        NmZalderenMonoSingleton<SequenceContents>.Instance.Callback.AddCallback("OnDoRefill", OnDoRefill);

        NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseCancel", OnPurchaseCancel);
        NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseFail", OnPurchaseFail);
        NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);
    }
    private void RemoveCallback()
    {
        // Each singleton is checked because either may be destroyed before this component.
        if (NmZalderenMonoSingleton<SequenceContents>.IsActive)
        {
            NmZalderenMonoSingleton<SequenceContents>.Instance.Callback.RemoveCallback("OnDoRefill", OnDoRefill);
        }

        if (NmZalderenMonoSingleton<InAppBuy>.IsActive)
        {
            NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseCancel", OnPurchaseCancel);
            NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseFail", OnPurchaseFail);
            NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);
        }
        NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseResultStart", OnPurchaseResultStart);
    }
    #endregion

    /// <summary>
    /// Hides at once, with no animation or tracking; the permit flags and the
    /// refillVisible/buyChipsVisible values keep their old state.
    /// </summary>
    public void Reset()
    {
        CommonTools.SetActive(refillParticle, false);
        CommonTools.SetActive(refillObject, false);
        CommonTools.SetActive(buyChipsObject, false);
    }

    public bool ShowRefillOrBuyChips()
    {
        // Exactly one of the two buttons ends up shown; the return value tells the caller whether
        // it was refill.
        bool canRefill = CanRefill();

        SetVisibleRefill(canRefill);
        SetVisibleBuyChips(!canRefill);

        return canRefill;
    }

    public bool ShowRefillOrBuyChips(long money)
    {
        bool canRefill = CanRefill();
        // Refill is offered only if it would cover money. Example: GameMoney 3,000 + 10,000 =
        // 13,000, so money 15,000 shows buy chips and money 13,000 shows refill.
        canRefill = canRefill && !(CasinoTools.GameMoney + MONEY_REFILL < money);

        SetVisibleRefill(canRefill);
        SetVisibleBuyChips(!canRefill);

        return canRefill;
    }

    public void ShowBuyChips()
    {
        SetVisibleRefill(false);
        SetVisibleBuyChips(true);
    }

    public void HideRefillAndBuyChips()
    {
        SetVisibleRefill(false);
        SetVisibleBuyChips(false);
    }

	private void OnClickBuyChips()
    {
        // Reached from the button; ignored unless SetVisibleBuyChips last permitted it.
        if (!permitBuyChipsClick)
            return;

        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("비디오포커 상단우측", "Buy Chips 버튼");

        NmZalderenMonoSingleton<GameModule>.Instance.OnClickBuyChips();
    }

    public void CreateIngameMorechipsPopup(long money)
    {
        // Uses the same test as ShowRefillOrBuyChips(long). The popup opens only when a refill
        // cannot cover money; otherwise the call does nothing.
        if (CanRefill() == true && CasinoTools.GameMoney + MONEY_REFILL >= money)
        {
            // 리필로 가능
        }
        else
        {
            PopupTools.CreateIngameMorechipsPopup(PopupTools.Layer.INGAME, ZalbeZa<GameDataMan>.Instance.GetGSSN(), ZalbeZa<GameDataMan>.Instance.GetRoomCategory());
        }
    }
    #endregion

    #region Custom Method
    private bool CanRefill()
    {
        // Always false outside FREE rooms. In the Score mode it needs a found player with Score
        // above 0, the same Score that SetRefillCount displays.
        if(IsRefillCategory() == true)
        {
            if (doRefillByGRC)
            {
                GamePlayer player = GameModule.GameMain.FindPlayer(ZalbeZa<MyInfo>.Instance.USN);
                if (player != null)
                {
                    if (player.CurrentPlayerInfo.Score > 0)
                    {
                        return true;
                    }
                }
            }
            else
            {
                return ZalbeZa<ContentsInfo>.Instance.CanRefill;
            }
        }
        return false;
    }

	public bool IsRefillCategory()
	{
        return ZalbeZa<GameDataMan>.Instance.GetRoomCategory() == (uint)eROOM_KIND.FREE;
	}

    /// <summary>
    /// Fixed refill amount used in the coverage checks and as the fallback when the answer's
    /// refillMoney cannot be parsed.
    /// </summary>
    long MONEY_REFILL { get { return 10000; } }

    private void SetVisibleRefill(bool show)
    {
        permitRefillClick = show;

        // The object is activated first so the activeSelf check below passes and the open
        // coroutine runs. When hiding, the close coroutine only runs if the object is still
        // active; otherwise only the flag and tracking change.
        if (show)
        {
            CommonTools.SetActive(refillObject, show);
            SetRefillCount();
        }

        if (refillObject != null && refillObject.activeSelf)
        {
            // Stopping by name cancels a pending close, so a show right after a hide is not undone
            // when the one-second wait ends. The string form of StartCoroutine is what makes the
            // named stop work.
            StopCoroutine("_SetVisibleRefill");
            StartCoroutine("_SetVisibleRefill", show);
        }
        TrackRefill(show);
    }

    IEnumerator _SetVisibleRefill(bool show)
    {
        if (refillObject != null)
        {
            if (refillVisible != show)
            {
                // Takes the first Animation found, inactive children included, and plays nothing
                // if there is none.
                Animation[] anis = refillObject.GetComponentsInChildren<Animation>(true);
                if (anis.Length > 0)
                {
                    Animation ani   = anis[0];
                    string playAni  = show ? "RefillBtn_Open" : "RefillBtn_Close";

                    float playtime = CommonTools.PlayAnimation(ani, playAni);
                }
            }
            refillVisible = show;
        }

        // On hide, the object stays active for one second, presumably so the close animation can
        // play before deactivation.
        if (!show)
            yield return new WaitForSeconds(1.0f);

        CommonTools.SetActive(refillObject, show);

        yield break;
    }
    /// <summary>
    /// Begins or ends the same tracking group key that OnDestroy ends.
    /// </summary>
    private void TrackRefill(bool show)
    {
        if (show)
        {
            ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("비디오포커 상단우측");
        }
        else
        {
            ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("비디오포커 상단우측");
        }
    }

    /// <summary>
    /// Mirrors SetVisibleRefill for the buy-chips object, except that tracking runs before the
    /// coroutine check.
    /// </summary>
    private void SetVisibleBuyChips(bool show)
    {
        permitBuyChipsClick = show;

        if (show)
            CommonTools.SetActive(buyChipsObject, show);

        TrackBuyChips(show);

        if (buyChipsObject != null && buyChipsObject.activeSelf)
        {
            StopCoroutine("_SetVisibleBuyChips");
            StartCoroutine("_SetVisibleBuyChips", show);
        }
    }
    IEnumerator _SetVisibleBuyChips(bool show)
    {
        if (buyChipsObject != null)
        {
            if (buyChipsVisible != show)
            {
                Animation[] anis = buyChipsObject.GetComponentsInChildren<Animation>(true);
                if (anis.Length > 0)
                {
                    Animation ani   = anis[0];
                    string playAni  = show ? "UI.BuyChips.Open" : "UI.BuyChips.Close";
                    float playtime  = CommonTools.PlayAnimation(ani, playAni);
                }
            }
            buyChipsVisible = show;
        }

        if (!show)
            yield return new WaitForSeconds(1.0f);

        CommonTools.SetActive(buyChipsObject, show);
        yield break;
    }

	private void TrackBuyChips(bool show)
    {
        if (show)
        {
            ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("비디오포커 상단우측");
        }
        else
        {
            ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("비디오포커 상단우측");
        }
	}

    private void SetRefillCount()
    {
        int refillCnt = 0;

        // In the Score mode the player's Score is shown when a player is found and Score is 0 or
        // more. A missing player or a negative Score falls back to ContentsInfo.RefillCount.
        if (doRefillByGRC)
        {
            GamePlayer player = GameModule.GameMain.FindPlayer(ZalbeZa<MyInfo>.Instance.USN);
            if (player != null && player.CurrentPlayerInfo.Score >= 0)
            {
                refillCnt = player.CurrentPlayerInfo.Score;
            }
            else
            {
                refillCnt = ZalbeZa<ContentsInfo>.Instance.RefillCount;
            }
        }
        else
        {
            refillCnt = ZalbeZa<ContentsInfo>.Instance.RefillCount;
        }

        // set text
        if (refillObject != null)
        {
            UILabel[] refillCount = refillObject.GetComponentsInChildren<UILabel>(true);
            // The count and the fixed value 5 fill the localized format; only the first UILabel
            // under refillObject is written.
            if (refillCount.Length > 0)
                refillCount[0].text = string.Format(SettingSystem.Instance.Localize("GameCommon.FreeChips.Refill"), refillCnt, 5);
        }
    }

    private void OnClickRefill()
    {
        if (!permitRefillClick)
            return;

        // Cleared before any request, so it stays false when the Score path finds no GameMain or
        // player and sends nothing.
        permitRefillClick = false;

        // Captured before the request so OnDoRefill can derive the amount from the change in
        // money.
        moneyBeforeRefill = ZalbeZa<MyInfo>.Instance.PokerMoney;

        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("비디오포커 상단우측", "FREE Chips 클릭 - 활성화상태");

        if (doRefillByGRC)
        {
            if (GameModule.GameMain != null)
            {
                GamePlayer player = GameModule.GameMain.FindPlayer(ZalbeZa<MyInfo>.Instance.USN);
                if (player != null)
                {
                    GameModule.GameMain.OnClickRefill(ZalbeZa<MyInfo>.Instance.USN);
                }
            }
        }
        else
        {
            // The room's GSSN is passed cast to int.
            NmZalderenMonoSingleton<SequenceContents>.Instance.DoRefill((int)ZalbeZa<GameDataMan>.Instance.GetGSSN());
        }
    }

    private void OnDoRefill(object ans)
    {
        // A null answer is ignored, and neither the count nor the effect is touched.
        if (ans == null)
            return;

        if (doRefillByGRC)
        {
            GamePlayer player = GameModule.GameMain.FindPlayer(ZalbeZa<MyInfo>.Instance.USN);
            if (player != null)
            {
                // In the Score mode the player's Score is reset to ContentsInfo.RefillCount once
                // the answer arrives.
                player.CurrentPlayerInfo.Score = ZalbeZa<ContentsInfo>.Instance.RefillCount;
            }
        }

        Dictionary<string, object> jsonData = ans as Dictionary<string, object>;
        long refillmoney = 0;
        // A dictionary with refillMoney gives the amount directly, and a FormatException falls
        // back to MONEY_REFILL. Any other answer uses the money difference; for example, 2,000
        // before and 12,000 now gives 10,000.
        if (jsonData != null && jsonData.ContainsKey("refillMoney"))
        {
            try
            {
                refillmoney = Convert.ToInt64(jsonData["refillMoney"]);
            }
            catch (FormatException)
            {
                refillmoney = MONEY_REFILL;
            }
        }
        else
        {
            refillmoney = ZalbeZa<MyInfo>.Instance.PokerMoney - moneyBeforeRefill;
        }

        // Only a positive amount starts the effect; 0 or less leaves the button and the listeners
        // untouched.
        if (refillmoney > 0)
        {
            OnRefillMoney(refillmoney);
        }
    }
    public void OnRefillMoney(long addedMoney)
    {
        // Stored first so that even the early return below keeps the amount, though no effect or
        // onMoneyRefill call follows there.
        refillMoney = addedMoney;

        SetRefillCount();

        if (refillObject == null)
            return;

        CommonTools.SetActive(refillParticle, true);

        if (refillSoundPlayer == null)
            refillSoundPlayer = SoundSystem.Instance.PlaySound(refillSound);

        myInfo.OnRefillStart(addedMoney);
        var duration = refillAniPlaytime;

        // Invoke by name calls OnRefillingDone after the delay; nothing here cancels it if another
        // refill arrives first.
        Invoke("OnRefillingDone", duration);
    }

    void OnRefillingDone()
    {
        EndOfChanging();
        myInfo.OnRefillEnd();
    }
    private void StartRefillEffect(long addedMoney)
    {
        float duration  = refillAniPlaytime;

        if (refillParticle != null)
        {
            refillParticle.SetActive(true);
        }

        // 텍스트 카운팅 처리부 
        float showtick  = refillMoneyTick;
        // Assumes PokerMoney already includes addedMoney, so the count runs from the old balance
        // up to the current one.
        long startMoney = ZalbeZa<MyInfo>.Instance.PokerMoney - addedMoney;
        long endMoney   = ZalbeZa<MyInfo>.Instance.PokerMoney;

        StartCoroutine(ShowRefillingMoney(duration, showtick, startMoney, endMoney, ShowAddingMoney, EndOfChanging));
    }

    private void ShowAddingMoney(long money, bool effect)
    {
        if (myInfo != null)
        {
            myInfo.ShowChangingMoney(money, effect);
        }
    }

    private void EndOfChanging()
    {
        if (refillParticle != null)
        {
            // Stops every ParticleSystem under refillParticle, including inactive ones, before
            // deactivating it.
            ParticleSystem[] pss = refillParticle.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem ps in pss)
            {
                if (ps != null)
                {
                    ps.Stop();
                }
            }
            refillParticle.SetActive(false);
        }
        if (refillSoundPlayer != null)
            SoundSystem.Instance.StopSound(refillSoundPlayer);
        refillSoundPlayer = null;

        // Hides the refill button with its close animation before listeners are told of the
        // amount.
        SetVisibleRefill(false);

        if (onMoneyRefill != null)
            onMoneyRefill(refillMoney);

        refillMoney = 0;
    }

    /// <summary>
    /// Counts the shown money from startMoney to endMoney in steps of about showtick seconds. It
    /// then shows endMoney with effect false and calls callAfterDone.
    /// </summary>
    IEnumerator ShowRefillingMoney(float duration, float showtick, long startMoney, long endMoney, System.Action<long, bool> ShowMoney, System.Action callAfterDone)
    {
        if (ShowMoney != null)
        {
            ShowMoney(startMoney, true);
        }

        if(showtick <= 0)
        {
            showtick = 0.2f;
        }

        float timer     = duration;
        // Example: duration 1.0 and tick 0.2 give 5. The inner loop waits frames until the
        // truncated quotient changes, so an update lands about every 0.2 s.
        int displayTick = (int)(timer / showtick);
        long curMoney   = 0L;

        while (timer > 0.0f)
        {
            // Truncation toward zero maps timer values from -0.2 to 0.2 to 0. As a result, the
            // last step arrives about one tick after duration.
            while (displayTick == (int)(timer / showtick))
            {
                yield return null;
                timer -= Time.deltaTime;
            }
            displayTick = (int)(timer / showtick);

            curMoney = 0L;
            if (timer < 0.0f)
            {
                timer = 0f;
                // Once timer passes below zero, the full difference is shown and the outer loop
                // ends.
                curMoney = (long)(endMoney - startMoney);
            }
            else
            {
                // Computed in float and rounded. With timer 0.79 and duration 1.0, a 10,000
                // difference shows start + 2,100.
                curMoney = Convert.ToInt64((endMoney - startMoney) * (duration - timer) / duration);
            }

            if (ShowMoney != null)
            {
                ShowMoney(startMoney + curMoney, true);
            }
        }

        if (ShowMoney != null)
        {
            ShowMoney(endMoney, false);
        }

        if (callAfterDone != null)
            callAfterDone();
    }
    #endregion

    #region Callback
    void OnPurchaseCancel(object message) { }
    void OnPurchaseFail(object message) { }
    /// <summary>
    /// Cancel and fail leave both buttons as they are; a verified purchase hides both.
    /// </summary>
    void OnPurchaseVerify(object message)
    {
        HideRefillAndBuyChips();
    }
    void OnPurchaseResultStart(object message) { }
    #endregion
}
