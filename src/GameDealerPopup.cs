/*
 * A window that shows the table rules: the ante and the minimum and maximum buy-in, read from the
 * GameDataMan instance through ZalbeZa, plus a jackpot count stored locally. Each amount is put
 * into a localized template and MoneyFormat. Show and JackpotCount both call Invalidate before the
 * labels are rebuilt in OnUpdateUI.
 */
using UnityEngine;
using System.Collections;

public class GameDealerPopup : GameWnd
{
    [SerializeField] private UILabel ante;
    [SerializeField] private UILabel buyInMin;
    [SerializeField] private UILabel buyInMax;
    [SerializeField] private UILabel jackpot;

    private int m_jackpotCount = 0;
    /// <summary>
    /// The setter stores the count before calling Invalidate, so OnUpdateUI reads the new value
    /// from m_jackpotCount.
    /// </summary>
    public int JackpotCount
    {
        get { return m_jackpotCount; }
        set
        {
            m_jackpotCount = value;
            Invalidate();
        }
    }
    
    [SerializeField] private float showTimeOnJoin = 3f;

    public bool IsActive()
    {
        // Unity's overloaded null check also treats a destroyed object as null, and this reports
        // it as inactive.
        if (gameObject != null)
        {
            return gameObject.activeSelf;
        }
        return false;
    }

	/// <summary>
	/// Run this with StartCoroutine. It hides the popup after showTimeOnJoin seconds of scaled time
	/// (3 by default). If the coroutine is stopped early, the popup stays open.
	/// </summary>
	public IEnumerator ShowOnRoomJoin()
    {
        Show();
        yield return new WaitForSeconds(showTimeOnJoin);

        SetActive(false);
    }

    public void Show()
    {
        Invalidate();
        SetActive(true);
    }

    void OnClickClose()
    {
        SetActive(false);
    }

    /// <summary>
    /// Each rule value is fetched even when its label is missing. Only the write to the label is
    /// skipped.
    /// </summary>
    protected override void OnUpdateUI()
    {
        long anteMoney = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_BETTING_Ante();
        if (ante != null)
        {
            ante.text = string.Format(SettingSystem.Instance.Localize("Game.DealerPopup.Ante"), CommonTools.MoneyFormat(anteMoney, GameDefine.GameMoneyCurrency, MoneyType.OneUnit, true, false) );
        }
        
        long buyInMinMoney = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin();
        if (buyInMin != null)
        {
            buyInMin.text = string.Format(SettingSystem.Instance.Localize("Game.DealerPopup.BuyInMin"), CommonTools.MoneyFormat(buyInMinMoney, GameDefine.GameMoneyCurrency, MoneyType.OneUnit, true, false));
        }
        
        long buyInMaxMoney = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMax();
        if (buyInMax != null)
        {
            buyInMax.text = string.Format(SettingSystem.Instance.Localize("Game.DealerPopup.BuyInMax"), CommonTools.MoneyFormat(buyInMaxMoney, GameDefine.GameMoneyCurrency, MoneyType.OneUnit, true, false));
        }
        
        // The jackpot count is a plain int and is passed to the template without money formatting.
        if (jackpot != null)
        {
            jackpot.text = string.Format(SettingSystem.Instance.Localize("Game.DealerPopup.Jackpot"), m_jackpotCount);
        }
    }
}
