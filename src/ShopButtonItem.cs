/*
 * A shop button that shows sale text and a countdown for a time-limited offer. SetData stores the
 * server start and end times and a local UTC stamp, refreshes the labels, and starts a refresh
 * loop if the sale is running. The current server time is estimated as start plus the UTC time
 * elapsed since the local stamp. CheckTimer repeats every interval seconds while the sale lasts,
 * and CancelSelect stops it.
 */
using UnityEngine;
using DrareVo.Common;
using DataPool;

public class ShopButtonItem : MonoBehaviour
{
	[SerializeField]
	public BuyUserType		buyUserType;

	[SerializeField]
	protected UILabel		label;
	
	[SerializeField]
	protected UILabel		label2;
	
	[SerializeField]
	protected UILabel		labelTimer;	

	protected System.DateTime	startDate;
	protected System.DateTime	endDate;
	/// <summary>
	/// Subtracted from DateTime.UtcNow, so it must be a UTC stamp taken when startDate was
	/// received.
	/// </summary>
	protected System.DateTime	getLocalDate;
	/// <summary>
	/// False until the first SetData, so every sale check returns false before then.
	/// </summary>
	protected bool				haveDate = false;

	protected float				interval = 5.0f;

	public void SetData(System.DateTime start, System.DateTime end, System.DateTime local)
	{
		startDate		= start;
		endDate			= end;
		getLocalDate	= local;
		haveDate		= true;
		SetLabelText();
		
		if (IsTimeSaleNow())
		{
			CheckTimer();
		}
	}
	
	protected bool IsTimeSaleNow()
	{
		if (haveDate == false)
			return false;

		System.TimeSpan localDiff = System.DateTime.UtcNow - getLocalDate;
		// Example: start 10:00, stamp 08:00 UTC, now 08:30 UTC gives an estimate of 10:30, which
		// is before an end of 12:00, so the result is true.
		System.DateTime now = startDate + localDiff;
		return now <= endDate;
	}
	
	private void	CheckTimer()
	{
		// Cancelling first keeps repeated SetData calls from stacking several loops.
		CancelInvoke("CheckTimer");

		if (IsTimeSaleNow())
		{
			SetLabelText();
			// The loop stops on its own once the sale has ended, leaving the last text shown.
			Invoke("CheckTimer", interval);
		}
		else
		{
			return;
		}
	}

	protected virtual void	SetLabelText()
	{
		if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData == null) return;

		if (this.buyUserType==BuyUserType.Normal)
		{
			if (this.label2 != null)
			{
				string userClass = ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass;
				if (userClass == "2")
				     this.label2.text = SettingSystem.Instance.Localize("Lobby.SaleChips");
				else this.label2.text = SettingSystem.Instance.Localize("Lobby.BuyChips");
			}
		}
		
		// Timer
		if (this.labelTimer != null)
		{
			if (IsTimeSaleNow())
			{
				System.TimeSpan basis = endDate - startDate;
				// The time left is the sale length minus the elapsed time. Example: 2h minus 30m
				// shows "01:30". Only the Hours and Minutes parts are used, and negative parts are
				// clamped to 0.
				System.TimeSpan diff = basis - (System.DateTime.UtcNow - getLocalDate);
				labelTimer.text = string.Format("{0:D2}:{1:D2}", System.Math.Max(diff.Hours, 0), System.Math.Max(diff.Minutes, 0));
			}
		}
	}
	
	public void		CancelSelect()
	{
		CancelInvoke("CheckTimer");
	}
}
