/*
 * Buy-in popup where the player picks an amount between the table limits, capped by their total
 * money, using a slider and min/max buttons, with an auto buy-in checkbox. OnEnable clamps the
 * saved amount and positions the slider. OnSliderChange maps the slider position back to money.
 * OnClickOk writes both choices to GameDefine and sends them through GameModule. The initialized
 * flag stops slider callbacks from changing the amount during setup or while the popup is hidden.
 */
using UnityEngine;

public class GameBuyInPopup : GameWnd
{
	[SerializeField]
	private MoneyType moneyType = MoneyType.FullMoney;
	
	#region Serialize Objects
	[SerializeField]
	private UILabel buyInMoneyLabel;
	[SerializeField]
	private UISlider buyInMoneySlider;
	[SerializeField]
	private UICheckbox buyInAutoCheckBox;
	[SerializeField]
	private GameObject minButton;
	[SerializeField]
	private GameObject maxButton;
	[SerializeField]
	private GameObject okButton;
	#endregion
	#region Variables
	private long buyInMoney = 0;
	private bool buyInAuto = false;

	private long minBuyInMoney = 0;
	private long maxBuyInMoney = 0;
	
	private bool initialized = false;
	#endregion

	#region Unity Methods
	private void OnEnable()
	{
		buyInMoney = GameDefine.BuyInMoney;
		buyInAuto = GameDefine.BuyInAuto;
		
		long totalMoney = GameDefine.MyTotalMoney;
		long ruleMin = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin();
		long ruleMax = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMax();
		
		// Clamps the saved amount. Below the table minimum it rises to the minimum. Above the
		// maximum it drops to the lesser of the maximum and total money. Otherwise it is capped at
		// total money. Example: min 100, max 1000, total 600, saved 2000 gives 600.
		if (buyInMoney < ruleMin)
		{
			buyInMoney = ruleMin;
		}
		else if (buyInMoney > ruleMax)
		{
			buyInMoney = (totalMoney < ruleMax) ? totalMoney : ruleMax;
		}
		else if (buyInMoney > totalMoney)
		{
			buyInMoney = totalMoney;
		}
		
		// The slider range is the table limits, each lowered to total money when the player has
		// less.
		minBuyInMoney = (totalMoney > ruleMin) ? ruleMin : totalMoney;
		maxBuyInMoney = (totalMoney > ruleMax) ? ruleMax : totalMoney;
		
		long width = maxBuyInMoney - minBuyInMoney;
		long value = buyInMoney - minBuyInMoney;
		// Example: range 100..600 with amount 350 puts the slider at 0.5. A zero or negative width
		// disables the slider and all three buttons instead.
		if (width > 0)
		{
			// The clamped amount is saved and restored around the slider update, so the slider
			// position cannot overwrite it.
			var oldBuyIn = buyInMoney;
			
			if (buyInMoneySlider != null)
			{
				buyInMoneySlider.sliderValue = value * 1.0f / width;
				buyInMoneySlider.enabled = true;
			}
			
			CommonTools.SetButtonEnable(minButton, true);
			CommonTools.SetButtonEnable(maxButton, true);
			CommonTools.SetButtonEnable(okButton, true);
			
			buyInMoney = oldBuyIn;
		}
		else
		{
			if (buyInMoneySlider != null)
			{
				buyInMoneySlider.sliderValue = 0;
				buyInMoneySlider.enabled = false;
			}
			
			CommonTools.SetButtonEnable(minButton, false);
			CommonTools.SetButtonEnable(maxButton, false);
			CommonTools.SetButtonEnable(okButton, false);
		}
		
		if (buyInAutoCheckBox != null)
			buyInAutoCheckBox.isChecked = buyInAuto;
		
		initialized = true;
		
		Invalidate();
	}
	
	private void OnDisable()
	{
		initialized = false;
	}
	#endregion
	
	#region Event Methods
	private void OnSliderChange(float value)
	{
		// Ignores slider changes before OnEnable finishes and after OnDisable.
		if (!initialized)
			return;
		
		long width = maxBuyInMoney - minBuyInMoney;
		
		// The ends snap exactly to the limits; values in between are truncated. Example: width
		// 500, min 100 and value 0.333 give 266.
		if(value <= 0)
			buyInMoney = minBuyInMoney;
		else if(value >= 1)
			buyInMoney = maxBuyInMoney;
		else
			buyInMoney = (long)(width * value + minBuyInMoney);
		
		Invalidate();
	}
	
	private void OnClickMin()
	{
		// Only moves the slider; buyInMoney is not set here.
		buyInMoneySlider.sliderValue = 0;
	}
	
	private void OnClickMax()
	{
		buyInMoneySlider.sliderValue = 1;
	}
	
	private void OnClickOk()
	{
		if (buyInAutoCheckBox != null)
			buyInAuto = buyInAutoCheckBox.isChecked;
		
		GameDefine.BuyInMoney = buyInMoney;
		GameDefine.BuyInAuto = buyInAuto;
		
		DrareVo.Network.NmZalderenMonoSingleton<GameModule>.Instance.SendBuyInInfo();
		
		CommonTools.SetActive(gameObject, false);
	}
	
	private void OnClickClose()
	{
		CommonTools.SetActive(gameObject, false);
	}
	#endregion
	
	#region Public Methods
	/// <summary>
	/// Returns true when the popup was open and is now closed, so the caller can treat the Escape
	/// key as handled.
	/// </summary>
	public bool OnKeyUpEscape()
	{
		if (gameObject.activeSelf)
		{
			CommonTools.SetActive(gameObject, false);
			return true;
		}
		
		return false;
	}
	#endregion

	#region Override Methods
	/// <summary>
	/// Formats buyInMoney using this popup's moneyType.
	/// </summary>
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		if (buyInMoneyLabel != null)
			buyInMoneyLabel.text = CommonTools.MoneyFormat(buyInMoney, GameDefine.GameMoneyCurrency, moneyType, true, false);
	}
	#endregion
}
