/*
 * Shows a small alarm panel for a player's three chosen keno cards. SetKenoInfo loads the stake,
 * choices and remaining count; setting Buy fills the mini card sprites and plays the show tween.
 * Matched cards are first queued by CheckCard and then ticked by ShowAlarm(true), and Result
 * counts the ticked cards to get the reward and rank text. The alarm runs as a coroutine in which
 * alarmTimer counts 0.1-second ticks up to alarmCounter; IsShowAlarm, PlayAlarm and StopAlarm all
 * read or move that timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class KenoAlarm : MonoBehaviour
{
    public UITweener tweenerShow = null;
    public UICheckbox[] cardObjects = null;
    public UILabel rankText = null;
    public UILabel rewardText = null;
    public UISlider progress = null;
    public GameObject buyCountObject = null;
    public UILabel buyCountText = null;

    private List<int> choiceCards = null;
    private long bettingMoney = 0;
    private bool buy = false;
    /// <summary>
    /// -1 means no count is set yet, so the Buy setter picks a default.
    /// </summary>
    private int buyCount = -1;
    private bool reservation = true;
    private int bettingIndex = -1;
    private int alarmTimer = 30;
    private int alarmCounter = 30;
    /// <summary>
    /// Matched cards waiting for ShowAlarm(true) to tick them.
    /// </summary>
    private LinkedList<UICheckbox> tempCards = new LinkedList<UICheckbox>();

    public void Reset()
    {
        alarmCounter = 30;
        StopAlarm();
        Buy = false;
        BuyCount = -1;
        ShowBuyCountText(false);
    }

    public bool Buy
    {
        get => buy;
        set
        {
            buy = value;
            if (IsValid())
            {
                if (buyCount < 0)
                    buyCount = reservation ? 10 : 1;
                ShowBuyCountText(true);
                tempCards.Clear();
                ShowRank(false);
                ShowCards(true);
                ClearCheck();
                int i = 0;
                foreach (int card in choiceCards)
                {
                    var minicard = cardObjects[i].transform.GetChild(0).GetComponent<UISprite>();
                    minicard.spriteName = KenoTools.MiniCardSpriteName(card);
                    // Only the first three choices get a sprite, which matches the three
                    // checkboxes.
                    if (++i >= 3)
                        break;
                }
                PlayAlarm();
            }
        }
    }

    public int BuyCount
    {
        get => buyCount;
        set => buyCount = value;
    }

    public List<int> ChoiceCards
    {
        get => choiceCards;
        set => choiceCards = value;
    }

    public bool Reservation
    {
        get => reservation;
        set => reservation = value;
    }

    public int BettingIndex
    {
        get => bettingIndex;
        set => bettingIndex = value;
    }

    public long BettingMoney
    {
        get => bettingMoney;
        set => bettingMoney = value;
    }
    public int AlarmCounter
    {
        get => alarmCounter;
        set => alarmCounter = value;
    }

    public bool IsValid()
    {
        // Exactly three choices and a stake found in the money list are needed; every other method
        // that acts on the cards checks this first.
        return buy && choiceCards != null && choiceCards.Count == 3 && bettingIndex >= 0;
    }

    public bool RebuyState()
    {
        // True when no ticket is active but a reservation still has purchases left with a complete
        // selection.
        return !buy && reservation && buyCount > 0 && choiceCards != null && choiceCards.Count == 3 && bettingIndex >= 0;
    }

    public UICheckbox CardObject(int card)
    {
        for (int i = 0; i < 3; ++i)
        {
            var minicard = cardObjects[i].transform.GetChild(0).GetComponent<UISprite>();
            // Works only while the sprite names follow the KenoTools.MiniCardSpriteName pattern.
            if (card == KenoTools.MiniCardSpriteIndex(minicard.spriteName))
                return cardObjects[i];
        }
        return null;
    }

    public void ShowRank(bool show)
    {
        rankText.gameObject.SetActive(show);
        rewardText.gameObject.SetActive(show);
    }

    public void ShowCards(bool show)
    {
        for (int i = 0; i < 3; ++i)
            cardObjects[i].gameObject.SetActive(show);
    }

    public void ShowBuyCountText(bool show)
    {
        if (buyCountObject != null)
            buyCountObject.gameObject.SetActive(show);
        if (buyCountText != null)
        {
            buyCountText.gameObject.SetActive(show);
            buyCountText.text = buyCount.ToString();
        }
    }

    public void ClearCheck()
    {
        for (int i = 0; i < 3; ++i)
            cardObjects[i].isChecked = false;
    }

    public int CheckCount()
    {
        int count = 0;
        for (int i = 0; i < 3; ++i)
            if (cardObjects[i].isChecked)
                count++;
        return count;
    }

    public void CheckCard(int card)
    {
        if (!IsValid())
            return;

        var cardObject = CardObject(card);
        if (cardObject == null)
            return;
        // Cards that are already ticked are not queued again.
        if (cardObject.isChecked)
            return;
        var node = tempCards.AddLast(cardObject);
    }

    public void ShowAlarm(bool show)
    {
        if (show)
        {
            if (!IsValid())
                return;
            if (tempCards.Count <= 0)
                return;
            foreach (var card in tempCards)
                card.isChecked = true;
            tempCards.Clear();
            PlayAlarm();
        }
        else
            StopAlarm();
    }

    public bool IsShowAlarm()
    {
        return alarmTimer < alarmCounter;
    }

    public void PlayAlarm()
    {
        // While the alarm is running, putting the timer back to 0 makes it last longer without
        // restarting the tween.
        if (IsShowAlarm())
            alarmTimer = 0;
        else
        {
            alarmTimer = 0;
            // The coroutine is started and stopped by name, so the method must keep the name
            // Alarm.
            StopCoroutine("Alarm");
            StartCoroutine("Alarm");
        }
    }

    public void StopAlarm()
    {
        StopCoroutine("Alarm");
        tweenerShow.Play(false);
        // Setting the timer to the limit makes IsShowAlarm false at once.
        alarmTimer = alarmCounter;
    }

    public IEnumerator Alarm()
    {
        tweenerShow.Reset();
        tweenerShow.Play(true);

        // Starting from 0 with a limit of 30, the loop waits 29 times, about 2.9 seconds.
        while (++alarmTimer < alarmCounter)
        {
            yield return new WaitForSeconds(0.1f);
        }

        tweenerShow.Play(false);
    }

    public long Result()
    {
        if (!IsValid())
            return 0;

        // The count label is refreshed even when nothing matched and the method returns 0.
        ShowBuyCountText(buyCount > 0);

        int match = CheckCount();
        if (match <= 0)
            return 0;

        long reward = KenoLogic.Reward(BettingMoney, match);
        // Three matches give rank "1" and one match gives rank "3". With a stake of 100 and two
        // matches, KenoLogic pays 1000.
        string matchIndex = (3 - match + 1).ToString();
        rankText.text = SettingSystem.Instance.Localize("Keno.Rank" + matchIndex);
        rewardText.text = SettingSystem.Instance.Localize("Keno.RankReward" + matchIndex);

        // Clearing Buy marks the ticket as finished, so IsValid fails for later CheckCard and
        // Result calls.
        Buy = false;
        ShowRank(true);
        ShowCards(false);
        PlayAlarm();

        return reward;
    }

    public void OnDownloading(float progress)
    {
        this.progress.gameObject.SetActive(true);
        this.progress.sliderValue = progress;
    }

    public void OnDownloaded()
    {
        progress.gameObject.SetActive(false);
    }

    public void SetKenoInfo(List<int> cards, List<int> matchedCards,
                            long money, bool reserv, int remainCount,
                            long[] moneyList)
    {
        // moneyIndex
        for (int i = 0; i < moneyList.Length; ++i)
        {
            // When the stake is not in the list, BettingIndex and BettingMoney keep their old
            // values.
            if (money == moneyList[i])
            {
                BettingIndex = i;
                BettingMoney = money;
                break;
            }
        }
        ChoiceCards = cards;
        Reservation = reserv;
        BuyCount = remainCount;
        // This runs the Buy setter, which redraws the cards before the matched cards are queued
        // below.
        Buy = money > 0;

        tempCards.Clear();
        for (int i = 0; i < matchedCards.Count; ++i)
            CheckCard(matchedCards[i]);
        if (Buy)
            ShowAlarm(true);
    }

    public void CheckReset()
    {
        if (BuyCount > 0)
        {
            if (BettingMoney > 0)
            {
                // A reservation is dropped when the stake is more than the player's current game
                // money.
                if (BettingMoney > CasinoTools.GameMoney)
                    Reset();
            }
        }

        if (BuyCount == 0 && BettingMoney > 0)
            Reset();
    }
}
