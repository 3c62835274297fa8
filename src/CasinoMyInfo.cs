/*
 * Shows the player's chip balance, a signed running betting result and a refill badge. It
 * subscribes to MyInfo.onPokerMoney in Awake and shows the current balance in Start.
 * CasinoBuyMoney drives the badge and the count-up through OnRefillStart, ShowChangingMoney and
 * OnRefillEnd. Enabling and disabling the component begin and end a tracking group keyed by the
 * session name.
 */
using UnityEngine;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;

public class CasinoMyInfo : MonoBehaviour
{
    public UILabel gameMoney;
    public GameObject moneyBackground;
    public UILabel resultMoney;
    public GameObject refillEffect;
    public UILabel refillMoneyLabel;

    /// <summary>
    /// Accumulated by ResultBettingMoney and replaced by SetResultBettingMoneyTo.
    /// </summary>
    private long bettingResultMoney = 0L;

	#region Unity Method
    void Awake()
    {
		MyInfo.Instance.onPokerMoney += OnChangeMoney;
    }

	void Start ()
	{
		OnChangeMoney(MyInfo.Instance.PokerMoney);
	}

	void OnDestroy()
	{
		// Unsubscribes only while MyInfo still exists, since it may be destroyed first.
		if (MyInfo.IsActive)
		{
			MyInfo.Instance.onPokerMoney -= OnChangeMoney;
		}
	}
    #endregion
	
    #region Etc
    private void OnEnable()
    {
        string HUD_DIFF_KEY_NAME = "_" + UserTracking.SSNtoName();

        ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("상단 좌측 고정 소지 칩 영역" + HUD_DIFF_KEY_NAME);
    }
    private void OnDisable()
    {
        string HUD_DIFF_KEY_NAME = "_" + UserTracking.SSNtoName();

        if (ZalbeZaMono<UserTracking>.IsActive)
            ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("상단 좌측 고정 소지 칩 영역" + HUD_DIFF_KEY_NAME);
    }

	private void OnChangeMoney(long money)
    {
		if (gameMoney != null)
        {
            gameMoney.text = CommonTools.MoneyFormat(money, CasinoDefine.MONEY_CURRENCY, MoneyType.FullMoney, true, false);
        }
    }
	
    public void ResultBettingMoney(long money)
    {
        bettingResultMoney += money;
        UpdateResultMoney();
    }
    public void SetResultBettingMoneyTo(long money)
    {
        bettingResultMoney = money;
        UpdateResultMoney();
    }
    private void UpdateResultMoney()
    {
        if (resultMoney != null)
        {
            // Writes a sign, then the magnitude: -2,500 shows "-" with 2,500 formatted, and 0
            // shows "+".
            var minus   = (bettingResultMoney < 0L ? "-" : "+");
            resultMoney.text = minus + CommonTools.MoneyFormat(bettingResultMoney < 0L ? -bettingResultMoney : bettingResultMoney, CasinoDefine.MONEY_CURRENCY, MoneyType.FullMoney, true, false);
        }
    }

    public void ShowChangingMoney(long money, bool effect)
    {        
        // Shows an intermediate amount on the balance label without changing the stored money.
        OnChangeMoney(money);
    }

    public void OnRefillStart(long refillmoney)
    {
        if(refillMoneyLabel != null)
        {
            refillMoneyLabel.text = "+" + CommonTools.MoneyFormat(refillmoney, CasinoDefine.MONEY_CURRENCY, MoneyType.Normal, true, false);
        }
        CommonTools.SetActive(refillEffect, true);
    }


    public void OnRefillEnd()
    {
        CommonTools.SetActive(refillEffect, false);
    }
    #endregion

    public void OnClickMyChips()
    {
        string HUD_DIFF_KEY_NAME = "_" + UserTracking.SSNtoName();

        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("상단 좌측 고정 소지 칩 영역" + HUD_DIFF_KEY_NAME, "소지 칩 영역");
        NmZalderenMonoSingleton<GameModule>.Instance.OnClickBuyChips();
    }
}
