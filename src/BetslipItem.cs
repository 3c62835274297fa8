/*
 * Displays one bet slip entry and turns its buttons and stake input into sportsbook requests that
 * identify the entry by its GameObject name. SetData fills the labels, the bet icons and the
 * closed overlay from a BetslipItemData. Plus, minus and delete clicks go straight to
 * SportsBookAPI, and delete waits for the scale tween. A typed stake is clamped, written back to
 * the input and held by a short debounce, so a burst of edits sends one BetslipItemSetStake with
 * the last value.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class BetslipItem : MonoBehaviour {
	
    [SerializeField]
    private UILabel TitleGameName;
    [SerializeField]
    private UILabel TeamHomeLabelTeam;
    [SerializeField]
    private UILabel TeamAwayLabelTeam;
    [SerializeField]
    private UILabel TitleDetailsTeam;
    [SerializeField]
    private UILabel TitleDetailsBetRate;
	[SerializeField]
	private GameObject TitleDetailsBetRateChange;
    [SerializeField]
    private UILabel TitleDetailsNewBetRate;
    [SerializeField]
    private UILabel TitleDetailsOldBetRate;
	
    [SerializeField]
    private GameObject TitleDetailsIconHome;
	
    [SerializeField]
    private GameObject TitleDetailsIconAway;
	
    [SerializeField]
    private GameObject TitleDetailsIconDraw;
    [SerializeField]
    private UILabel CartLabelMoney;
    [SerializeField]
    private UILabel ToReturnLabelNum;
	
    [SerializeField]
    private GameObject BetDisableOverlay;
	
	/// <summary>
	/// Debounce timings in milliseconds. Each edit schedules a check after 200 ms. The check sends
	/// once the last edit is at least 100 ms old, or once the burst has lasted 1000 ms.
	/// </summary>
	private const double InvokeDelayedBetslipItemSetDelayTime		= 200.0;
	private const double InvokeDelayedBetslipItemSetDelayTimeMin	= 100.0;
	private const double InvokeDelayedBetslipItemSetDelayTimeMin2	=1000.0;
	
	/// <summary>
	/// Time of the most recent edit. Null means nothing is pending, so a later scheduled check
	/// returns at once.
	/// </summary>
	private DateTime? InvokeDelayedBetslipItemSetStakeTime		= null;
	/// <summary>
	/// Time of the first edit of the current burst. It is set only when null and cleared when the
	/// stake is sent.
	/// </summary>
	private DateTime? InvokeDelayedBetslipItemSetStakeTime2		= null;
	private string InvokeDelayedBetslipItemSetStakeName			= string.Empty;
	private ulong InvokeDelayedBetslipItemSetStakeValue			= 0UL;
			
	void OnEnable()
	{
	}
	
	/// <summary>
	/// Reads the current stake back from the money label, which SetData formats with N0. Commas are
	/// removed and the first run of digits is parsed, so "12,000" becomes 12000. At or above the
	/// maximum the click is dropped; if no digits are found, the plus request still goes out.
	/// </summary>
	public void OnClickPlus(GameObject obj) {
		string valueText = CartLabelMoney.text.Trim().Replace(",", string.Empty);
		ulong value = 0;
		Match match = Regex.Match(valueText, "[\\d]+");
		valueText = match.Value;
		
		if (UInt64.TryParse(valueText, out value) == true) {
			if (value >= SportsBookUtil.BetSlipStakeMaximum) {
				return;
			}
		}
		
		SportsBookAPI.BetslipItemPlus(this, base.name);
	}
	
	public void OnClickMinus(GameObject obj) {
		SportsBookAPI.BetslipItemMinus(this, base.name);
	}
	
    /// <summary>
    /// Only plays the scale tween; the delete request itself is sent from TweenScaled.
    /// </summary>
    public void OnClickDelete() {
		GetComponent<TweenScale>().Play(true);
	}
	
	public void TweenScaled() {
		SportsBookAPI.BetslipItemDeleteForId(this, base.name);
	}
	
	/// <summary>
	/// Each part runs in its own try block, so a UnityException in one part still lets the later
	/// parts run.
	/// </summary>
	public void SetData(BetslipItemData data)
	{
		bool isBetDisabled = false;
		
		if(data.BetClosed == true) {
			isBetDisabled = true;
		} else if(data.BetCloseAt < DateTime.Now) {
			isBetDisabled = true;
			data.BetClosed = true;
		}
		
		try {
			if(isBetDisabled == true) {
				if(BetDisableOverlay) {
					BetDisableOverlay.gameObject.SetActive(true);
				}
			} else {
				if(BetDisableOverlay) {
					BetDisableOverlay.gameObject.SetActive(false);
				}
			}
		} catch(UnityException) {
		}
		
		#region ## 리그명
		try {
			if (TitleGameName != null) {
				TitleGameName.text = data.LeagueName;
			}
		} catch(UnityException exception) {
		}
		#endregion
		
		#region ## 홈 팀명
		try {
			if (TeamHomeLabelTeam != null) {
				TeamHomeLabelTeam.text = data.TeamHomeName;
			}
		} catch(UnityException exception) {
		}
		#endregion
		
		#region ## 어웨이 팀명
		try {
			if (TeamAwayLabelTeam != null) {
				TeamAwayLabelTeam.text = data.TeamAwayName;
			}
		} catch(UnityException exception) {
		}
		#endregion
		
		#region ## 내가 선택한 팀
		try {
			string selectedTeamName = string.Empty;

         	// BetCode 0 is the home side, 1 a draw and 2 the away side; any other code shows a
         	// placeholder name. The icons below use the same mapping and are all hidden for other
         	// codes.
         	if ( data.BetCode == 0 ) {
				selectedTeamName = data.TeamHomeName;
			}
			else if ( data.BetCode == 1 ) {
				selectedTeamName = "Draw";
			}
			else if ( data.BetCode == 2 ) {
				selectedTeamName = data.TeamAwayName;
			}
			else {
				selectedTeamName = "-- ??? --";
			}
			
			if (TitleDetailsTeam != null) {
				TitleDetailsTeam.text = selectedTeamName;
			}
		} catch(UnityException exception) {
		}
		#endregion
		
		#region ##선택한 기조 배당
		try {
			if (TitleDetailsBetRate != null) {
	            // F2 keeps two decimals, e.g. 1.5 shows as "1.50".
	            TitleDetailsBetRate.text = data.BetRate.ToString("F2");
			}
		} catch(UnityException exception) {
		}
		
		try {
			if(TitleDetailsIconHome) {
				TitleDetailsIconHome.gameObject.SetActive(data.BetCode == 0);
			}
			if(TitleDetailsIconAway) {
				TitleDetailsIconAway.gameObject.SetActive(data.BetCode == 2);
			}
			if(TitleDetailsIconDraw) {
				TitleDetailsIconDraw.gameObject.SetActive(data.BetCode == 1);
			}
		} catch(UnityException exception) {
		}
		#endregion
		
		#region ## My Bet 배팅 금액
		try {
			if (CartLabelMoney != null) {
				// N0 adds group separators, e.g. 12000 shows as "12,000"; OnClickPlus strips the
				// commas again when reading it back.
				CartLabelMoney.text = data.Stake.ToString("N0");
			}
		} catch(UnityException exception) {
		}
		#endregion

		#region ## 예상 당첨 금
		try {
			if (ToReturnLabelNum != null) {
				ToReturnLabelNum.text = data.ToReturn.ToString("N0");
			}
		} catch(UnityException exception) {
		}
		#endregion
		
		// An OldBetRate of zero means no earlier rate is known. In that case, or when it equals
		// BetRate, only the plain rate label is shown; otherwise the change group shows the new
		// and old rates. Nothing here changes unless TitleDetailsBetRateChange is assigned.
		if(data.OldBetRate == 0.0f || data.OldBetRate == data.BetRate) {
			if(TitleDetailsBetRateChange != null) {
				TitleDetailsBetRate.gameObject.SetActive(true);
				TitleDetailsBetRateChange.SetActive(false);
				TitleDetailsOldBetRate.text = string.Empty;
			}
		} else {
			if(TitleDetailsBetRateChange != null) {
				TitleDetailsBetRate.gameObject.SetActive(false);
				TitleDetailsBetRateChange.SetActive(true);
				
				if(TitleDetailsOldBetRate != null) {
		            TitleDetailsNewBetRate.text = data.BetRate.ToString("F2");
					TitleDetailsOldBetRate.text = data.OldBetRate.ToString("F2");
				}
			}
		}
	}
	
	/// <summary>
	/// Parses the typed text the same way as OnClickPlus, then clamps it to the stake range. Empty
	/// or non-digit input parses to 0 and becomes the minimum, and a value above the maximum
	/// becomes the maximum. The clamped value is written back without separators ("D0") before
	/// being queued for sending.
	/// </summary>
	public void OnInputChanged(object data)
	{
		UIInput uiInput = data as UIInput;
		if (uiInput != null) {
			string valueText = uiInput.text.Trim().Replace(",", string.Empty);
			ulong value = 0;
			Match match = Regex.Match(valueText, "[\\d]+");
			valueText = match.Value;
			
			UInt64.TryParse(valueText, out value);
			
			if (value > SportsBookUtil.BetSlipStakeMaximum) {
				value = SportsBookUtil.BetSlipStakeMaximum;
			}
			
			if (value < SportsBookUtil.BetSlipStakeMinimum) {
				value = SportsBookUtil.BetSlipStakeMinimum;
			}
			
			uiInput.label.text = value.ToString("D0");
			uiInput.text = value.ToString("D0");
			
			InvokeDelayedBetslipItemSetStake(base.name, value);
		}
	}
	
	/// <summary>
	/// Records the latest name and stake and schedules DelayedBetslipItemSetStake after 0.2 s.
	/// Every edit adds its own Invoke, so several checks may be pending at once.
	/// </summary>
	private void InvokeDelayedBetslipItemSetStake(string name, ulong stake) {
		InvokeDelayedBetslipItemSetStakeName	= name;
		InvokeDelayedBetslipItemSetStakeValue	= stake;
		InvokeDelayedBetslipItemSetStakeTime	= DateTime.Now;
		
		if(InvokeDelayedBetslipItemSetStakeTime2 == null) {
			InvokeDelayedBetslipItemSetStakeTime2	= DateTime.Now;
		}
		
		Invoke("DelayedBetslipItemSetStake", (float)InvokeDelayedBetslipItemSetDelayTime / 1000.0f);
	}
	
	/// <summary>
	/// Decides whether the pending stake is sent now. With edits at 0, 50 and 120 ms, the check at
	/// 200 ms skips (last edit 80 ms ago, burst only 200 ms old). The check at 250 ms sends the 120
	/// ms value and clears both times, and the check at 320 ms returns at the null test.
	/// </summary>
	private void DelayedBetslipItemSetStake() {
		if(InvokeDelayedBetslipItemSetStakeTime == null) {
			return;
		}
		
		DateTime now = DateTime.Now;
		
		TimeSpan timeSpan = now - (InvokeDelayedBetslipItemSetStakeTime ?? now);
		
		if(timeSpan.TotalMilliseconds < InvokeDelayedBetslipItemSetDelayTimeMin) {
			TimeSpan timeSpan2 = now - (InvokeDelayedBetslipItemSetStakeTime2 ?? now);
	
			if(timeSpan2.TotalMilliseconds < InvokeDelayedBetslipItemSetDelayTimeMin2) {
				return;
			}
		}
		
		// Both times are cleared before sending, so the remaining scheduled checks do nothing and
		// the next edit starts a new burst.
		InvokeDelayedBetslipItemSetStakeTime = null;
		InvokeDelayedBetslipItemSetStakeTime2 = null;
		
		SportsBookAPI.BetslipItemSetStake(this, InvokeDelayedBetslipItemSetStakeName, InvokeDelayedBetslipItemSetStakeValue);
	}
}
