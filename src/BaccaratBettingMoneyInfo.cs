/*
 * Shows one betting zone's table-wide stake and the local player's stake. Setting either money
 * property fires a change delegate that formats the value into the labels. ShowMyMoney switches
 * between the total-only panel and the player's panel.
 */
using UnityEngine;
using DrareVo.Common;

public class BaccaratBettingMoneyInfo : MonoBehaviour {

    [SerializeField]
    UILabel labelMoneyAllOnly;
	
	[SerializeField]
	UILabel labelMoneyAll;
	
	[SerializeField]
	UILabel labelMoneyMine;
	
	[SerializeField]
	UISpriteFittedLabels infoAll;
	
	[SerializeField]
	UISpriteFittedLabels infoMine;
	
	delegate void DelegateMoneyChange(long money);
	
	DelegateMoneyChange delegateMoneyAllChange;
	DelegateMoneyChange delegateMoneyMineChange;

	long _moneyAll;
	long _moneyMine;
	
	MoneyType moneyType = MoneyType.Normal;

	long moneyAll
	{
		get
		{
			return _moneyAll;
		}
		
		set
		{
			_moneyAll = value;
			if(delegateMoneyAllChange != null)
				delegateMoneyAllChange(_moneyAll);
		}
	}

	long moneyMine
	{
		get
		{
			return _moneyMine;
		}
		
		set
		{
			_moneyMine = value;
			if(delegateMoneyMineChange != null)
				delegateMoneyMineChange(_moneyMine);
		}
	}
	
	// Use this for initialization
	void Start () {
		// These values are set before the handlers are attached, so they update no label.
		moneyAll = 0;
		moneyMine = 0;
		
		delegateMoneyAllChange += OnChangeMoneyAll;
		delegateMoneyMineChange += OnChangeMoneyMine;
		
        CommonTools.SetActive(this.infoAll,false);
        CommonTools.SetActive(this.infoMine, false);
	}
	
	public void ShowMyMoney(bool show)
	{
		if(infoAll != null)
			CommonTools.SetActive(infoAll.gameObject, (show) ? false : moneyAll > 0); 
			
		if(infoMine != null)
			CommonTools.SetActive(infoMine.gameObject, show);
	}
	
	public void SetMoney(long all, long mine)
	{
		moneyAll = all;
		moneyMine = mine;
		
		// The player's panel is shown only while they have a stake on this zone.
		ShowMyMoney(mine > 0);
	}
	
	public void HideMoneyInfo()
	{
		CommonTools.SetActive(infoAll.gameObject, false);
		CommonTools.SetActive(infoMine.gameObject, false);
	}
	
	void OnChangeMoneyAll(long value)
	{
		if(labelMoneyAll != null)
			labelMoneyAll.text = CommonTools.MoneyFormat(value, GameDefine.GameMoneyCurrency, moneyType);
            
        if (labelMoneyAllOnly != null)
            labelMoneyAllOnly.text = CommonTools.MoneyFormat(value, GameDefine.GameMoneyCurrency, moneyType);
	}
	
	void OnChangeMoneyMine(long value)
	{
		if(labelMoneyMine != null)
			labelMoneyMine.text = CommonTools.MoneyFormat(value, GameDefine.GameMoneyCurrency, moneyType);
		
		if(infoMine != null)
			infoMine.UpdateNow(true);
	}
	
	void OnUpdatePlayerBetting(BACCARAT.PLAYERBETTING data)
	{
		if(GameDefine.MyUSN != data.USN)
			return;
	}
}
