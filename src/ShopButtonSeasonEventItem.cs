/*
 * Season-event shop button that updates only while the shop event is active, GetGSSN() is 0 and
 * the user class is not "1". These are the same conditions ShopButton uses to choose the seasonal
 * sale. On the event's last day it writes the ".1" text to labelLast and shows a countdown;
 * earlier, it writes ".1" and ".2" texts to label and label2. After each refresh,
 * CheckAndShowAnimation switches between the lastDay and nonLastDay objects, and flags that
 * OnDisable resets limit how often that switch happens.
 */
using UnityEngine;
using DrareVo.Common;
using DataPool;

public class ShopButtonSeasonEventItem : ShopButtonItem
{
	[SerializeField]
	private UILabel		labelLast;
	
	[SerializeField]
	private GameObject 	lastDay;
	
	[SerializeField]
	private GameObject 	nonLastDay;
	
	
	/// <summary>
	/// Once the last-day object is shown, no further switching happens until the component is
	/// disabled again.
	/// </summary>
	private bool			isLastDayShown		= false;
	private bool			isNonLastDayShown	= false;
	

	[SerializeField]
	public string eventName = string.Empty;

	private void OnDisable()
	{
		isLastDayShown		= false;
		isNonLastDayShown	= false;
	}
	
	private string EventName() 
	{ 
		// Fixed key segment, so keys become e.g. "Lobby.BuyChips.Event.1".
		return "Event"; 
	}
	
	private void CheckAndShowAnimation()
	{
		if (haveDate == false)								return;
		if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData == null) 	return;
		
		if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData.shopEventInfo.isActive == false)		return;
		if (ZalbeZa<GameDataMan>.Instance.GetGSSN() != 0)										return;

		string userClass = ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass;
		if( userClass == "1" )																		return;

		if (isLastDayShown == false)
		{
			// Last day is checked first, so an item showing the non-last-day object can still move
			// to the last-day one later.
			if (IsEventLastDay())
			{
				this.isLastDayShown = true;
				CommonTools.SetActive(lastDay, true);
				CommonTools.SetActive(nonLastDay, false);
			}
			else if (isNonLastDayShown == false)
			{
				if (IsTimeSaleNow())
				{
					this.isNonLastDayShown = true;
					CommonTools.SetActive(lastDay, false);
					CommonTools.SetActive(nonLastDay, true);
				}
			}
		}
	}
	
	protected override void	SetLabelText()
	{
		if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData == null) return;
		
		if (haveDate == false) return;
		if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData.shopEventInfo.isActive == false) return;
		if (ZalbeZa<GameDataMan>.Instance.GetGSSN() != 0) return;

		string userClass = ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass;
		if( userClass == "1" ) return;
		if (IsEventLastDay())
		{
			if (this.labelLast != null)
				this.labelLast.text = SettingSystem.Instance.Localize(string.Format("Lobby.BuyChips.{0}.1", EventName()));

			if (this.labelTimer != null)
			{
				System.TimeSpan basis = endDate - startDate;
				System.TimeSpan diff = basis - (System.DateTime.UtcNow - getLocalDate);
				labelTimer.text = string.Format("{0:D2}:{1:D2}", System.Math.Max(diff.Hours, 0), System.Math.Max(diff.Minutes, 0));
			}
		}
		else
		if (IsTimeSaleNow())
		{
			if (this.label != null)	this.label.text  = SettingSystem.Instance.Localize(string.Format("Lobby.BuyChips.{0}.1", EventName()));
			if (this.label2 != null) this.label2.text = SettingSystem.Instance.Localize(string.Format("Lobby.BuyChips.{0}.2", EventName()));
		}
		
		// Runs on every refresh, including each CheckTimer tick, so the switch follows the clock.
		CheckAndShowAnimation();
	}

	
	private bool	IsEventLastDay()
	{
		if (haveDate == false)
			return false;

		System.TimeSpan localDiff = System.DateTime.UtcNow - getLocalDate;
		System.TimeSpan day = new System.TimeSpan( 24, 0, 0 );
		// Last day means the estimated server time plus 24 hours has reached the end. Example:
		// with a sale length of 48h, 25h elapsed gives 49h, so true; 23h elapsed gives 47h, so
		// false.
		localDiff += day;
		return IsTimeSaleNow() && (startDate + localDiff >= endDate );
	}
}
