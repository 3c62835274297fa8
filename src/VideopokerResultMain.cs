/*
 * Drives the main game's result panel. Result turns the object on and calls Show(true), which
 * refreshes the rank caption and reward and plays the panel forward. It then picks a tier from the
 * main game's rank. Five of a kind and royal flush get the superwin animation, sunshine, a sound
 * and optional vibration. Four of a kind, straight flush and royal flush with joker get the bigwin
 * version. Lower winning ranks get the win animation and sound without sunshine, and any other
 * rank gets only the panel.
 */
using System;
using UnityEngine;

public class VideopokerResultMain : MonoBehaviour {
    public Animation resultPanel;
    public Animation resultAnimation;
    public Animation resultSunshine;

    public UILabel rankText;
    public UILabel moneyText;

    /// <summary>
    /// Show(false) and StopAnimation never touch the sunshine, so this is the only method here that
    /// turns it off after a big or super win.
    /// </summary>
    public void Reset() {
        resultSunshine.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Result() {
        gameObject.SetActive(true);
        Show(true);

        switch (Videopoker.Instance.MG.RankResult) {
        case VideopokerLogic.Rank.FiveOfKind:
        case VideopokerLogic.Rank.RoyalFlush:
            resultAnimation.gameObject.SetActive(true);
            resultAnimation.Play("result_superwin");
            resultSunshine.gameObject.SetActive(true);

            SoundSystem.Instance.PlaySound(Videopoker.Instance.superWinSound);

            string superVibration;
            // The vibration setting is read as a string. Convert.ToBoolean accepts only "True" or
            // "False", ignoring case and surrounding spaces, returns false for null and throws on
            // any other text.
            SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.CasinoVibration, out superVibration);
            if (Convert.ToBoolean(superVibration))
                Handheld.Vibrate();
            break;
        case VideopokerLogic.Rank.FourOfKind:
        case VideopokerLogic.Rank.StraightFlush:
        case VideopokerLogic.Rank.RoyalFlushJoker:
            resultAnimation.gameObject.SetActive(true);
            resultAnimation.Play("result_bigwin");
            resultSunshine.gameObject.SetActive(true);
            SoundSystem.Instance.PlaySound(Videopoker.Instance.bigWinSound);

            string bigVibration;
            SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.CasinoVibration, out bigVibration);
            if (Convert.ToBoolean(bigVibration))
                Handheld.Vibrate();
            break;
        case VideopokerLogic.Rank.KingOrBetter:
        case VideopokerLogic.Rank.TwoPairs:
        case VideopokerLogic.Rank.Triple:
        case VideopokerLogic.Rank.Straight:
        case VideopokerLogic.Rank.Flush:
        case VideopokerLogic.Rank.FullHouse:
            resultAnimation.gameObject.SetActive(true);
            resultAnimation.Play("result_win");
            SoundSystem.Instance.PlaySound(Videopoker.Instance.winSound);
            break;
        default:
            break;
        }
    }

    public void Show(bool show) {
        if (show) {
            gameObject.SetActive(true);
            UpdateReward();
            ActiveAnimation.Play(resultPanel, AnimationOrTween.Direction.Forward);
        } else {
            // Hiding stops and disables the rank animation before reversing the panel, but it
            // leaves the sunshine as it is.
            resultAnimation.Stop();
            resultAnimation.gameObject.SetActive(false);
            ActiveAnimation.Play(resultPanel, AnimationOrTween.Direction.Reverse);
        }
    }

    public void StopAnimation() {
        resultAnimation.Stop();
        resultAnimation.gameObject.SetActive(false);
    }

    public void UpdateReward() {
        long reward = VideopokerLogic.Reward(Videopoker.Instance.MG.RankResult, Videopoker.Instance.DG.DoubleScore, Videopoker.Instance.MG.BettingMoney);

        // Any positive double-up score replaces the rank name with the double-win caption. Zero or
        // a negative score shows the main rank's text followed by the win caption.
        if (Videopoker.Instance.DG.DoubleScore > 0) {
            rankText.text = SettingSystem.Instance.Localize("Videopoker.DoubleWin");
        } else {
            rankText.text = VideopokerLogic.RankText(Videopoker.Instance.MG.RankResult, Videopoker.Instance.MG.RankResultList) + SettingSystem.Instance.Localize("Videopoker.YouWin");
        }

        // The "+" is prepended whatever the amount, so a reward of 0 still shows as "+" followed
        // by the formatted zero.
        moneyText.text = "+" + CommonTools.MoneyFormat(reward, CasinoDefine.MONEY_CURRENCY, MoneyType.OneUnit);
    }

    void OnSettings(SettingSystem.SettingTypes type) {
        if (type == SettingSystem.SettingTypes.CurrencyPosition) {
            // A hidden panel is skipped here because Show(true) calls UpdateReward anyway when it
            // next appears.
            if (gameObject.activeSelf)
                UpdateReward();
        }
    }
}
