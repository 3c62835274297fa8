/*
 * Renders one match row of a sportsbook list with NGUI widgets and keeps its outcome checkboxes in
 * step with a shared bet slip. SetData copies a MatchBetItemData into the header (league name,
 * live progress or start time, flags), the team names and scores, and the odds labels and change
 * arrows of either the three-way "00" layout or the two-way "01" layout, then unchecks every
 * outcome. SetBetslipItems can then re-check the outcomes found in a slip list. A checkbox click
 * runs checkBetslip to delete or save a slip entry through SportsBookAPI, updates the row's
 * checkbox visuals, and notifies sportsbookUI only when checking. Most widget writes sit in their
 * own try block catching UnityException, so one failing widget leaves the rest updated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
using WebSocketSharp;

public partial class MatchBetItem : MonoBehaviour
{
#region Inspector
	
    /// <summary>
    /// Each outcome has a money label and up and down arrows in a CheckIn and a CheckOut variant.
    /// State00 carries Home, Draw and Away; State01 carries only Home and Away.
    /// </summary>
    [SerializeField]
    GameObject TopStateLive;

    [SerializeField]
    UILabel TopStateLiveLabelFC;

    [SerializeField]
    UILabel TopStateLiveLabelLive;

    [SerializeField]
    GameObject TopStateLiveFlags;

    [SerializeField]
    GameObject TopStateNormal;

    [SerializeField]
    UILabel TopStateNormalLabelFC;

    [SerializeField]
    UILabel TopStateNormalLabelNormal;

    [SerializeField]
    GameObject TopStateNormalFlags;

    [SerializeField]
    UILabel CenterBtnFcScoreHomeLabelScore;

    [SerializeField]
    UILabel CenterBtnFcScoreHomeCenterLabelFC;

    [SerializeField]
    UILabel CenterBtnFcScoreAwayLabelScore;

    [SerializeField]
    UILabel CenterBtnFcScoreAwayCenterLabelFC;

    [SerializeField]
    GameObject LowState00;

    [SerializeField]
    UILabel LowState00CheckboxHomeCheckInLabelMoney;

    [SerializeField]
    GameObject LowState00CheckboxHomeCheckInIconArrowUp;

    [SerializeField]
    GameObject LowState00CheckboxHomeCheckInIconArrowDown;

    [SerializeField]
    UILabel LowState00CheckboxHomeCheckOutLabelMoney;

    [SerializeField]
    GameObject LowState00CheckboxHomeCheckOutIconArrowUp;

    [SerializeField]
    GameObject LowState00CheckboxHomeCheckOutIconArrowDown;

    [SerializeField]
    UILabel LowState00CheckboxDrawCheckInLabelMoney;

    [SerializeField]
    GameObject LowState00CheckboxDrawCheckInIconArrowUp;

    [SerializeField]
    GameObject LowState00CheckboxDrawCheckInIconArrowDown;

    [SerializeField]
    UILabel LowState00CheckboxDrawCheckOutLabelMoney;

    [SerializeField]
    GameObject LowState00CheckboxDrawCheckOutIconArrowUp;

    [SerializeField]
    GameObject LowState00CheckboxDrawCheckOutIconArrowDown;

    [SerializeField]
    UILabel LowState00CheckboxAwayCheckInLabelMoney;

    [SerializeField]
    GameObject LowState00CheckboxAwayCheckInIconArrowUp;

    [SerializeField]
    GameObject LowState00CheckboxAwayCheckInIconArrowDown;

    [SerializeField]
    UILabel LowState00CheckboxAwayCheckOutLabelMoney;

    [SerializeField]
    GameObject LowState00CheckboxAwayCheckOutIconArrowUp;

    [SerializeField]
    GameObject LowState00CheckboxAwayCheckOutIconArrowDown;

    [SerializeField]
    GameObject LowState01;

    [SerializeField]
    UILabel LowState01CheckboxHomeCheckInLabelMoney;

    [SerializeField]
    GameObject LowState01CheckboxHomeCheckInIconArrowUp;

    [SerializeField]
    GameObject LowState01CheckboxHomeCheckInIconArrowDown;

    [SerializeField]
    UILabel LowState01CheckboxHomeCheckOutLabelMoney;

    [SerializeField]
    GameObject LowState01CheckboxHomeCheckOutIconArrowUp;

    [SerializeField]
    GameObject LowState01CheckboxHomeCheckOutIconArrowDown;

    [SerializeField]
    UILabel LowState01CheckboxAwayCheckInLabelMoney;

    [SerializeField]
    GameObject LowState01CheckboxAwayCheckInIconArrowUp;

    [SerializeField]
    GameObject LowState01CheckboxAwayCheckInIconArrowDown;

    [SerializeField]
    UILabel LowState01CheckboxAwayCheckOutLabelMoney;

    [SerializeField]
    GameObject LowState01CheckboxAwayCheckOutIconArrowUp;

    [SerializeField]
    GameObject LowState01CheckboxAwayCheckOutIconArrowDown;

    [SerializeField]
    GameObject BetDisableOverlay;
#endregion

	/// <summary>
	/// Assigned from outside and used only to forward a checkbox that has just been checked; the
	/// team click handlers look up their own SportsBookUI instead.
	/// </summary>
	public SportsBookUI sportsbookUI;

    /// <summary>
    /// Set the first time SetData caches the league label's starting position, so later calls shift
    /// from that origin rather than from an already shifted one. Example: origin x = 100, an NHL
    /// row sets 62, a later non-NHL row restores 100; without the cache a second NHL row would land
    /// at 24.
    /// </summary>
    bool						bStarted = false;
	/// <summary>
	/// Always read from TopStateLiveLabelFC, even in the non-live branches, so the live and normal
	/// league labels share one origin.
	/// </summary>
	Vector3 					TopStateLabellocalPosition;

	/// <summary>
	/// Last item passed to SetData; every checkbox and team handler reads it, so SetData has to run
	/// before any of them.
	/// </summary>
	MatchBetItemData			data;

    void Start() {
    }

    public MatchBetItemData GetData() {
        return data;
    }

	public void SetData(MatchBetItemData data) {
		this.data = data;

		DateTime now = DateTime.Now;
		// Live needs both a start time already past on the local clock and isLive() true; a live
		// flag on a match that has not yet started shows the normal header.
		bool							bLive               = data.startAt < now && data.isLive();

		Vector3							pos;

		try {
			string leagueName = data.LeagueName;

			// The overlay covers the row when the bet is flagged closed or when a close time
			// exists and has passed; a null BetCloseAt relies only on BetClosed.
			if (data.BetClosed ||
				(data.BetCloseAt != null && ((DateTime)data.BetCloseAt) < DateTime.Now)) {
				if (BetDisableOverlay != null) BetDisableOverlay.SetActive(true);
			} else {
				if (BetDisableOverlay != null) BetDisableOverlay.SetActive(false);
			}

			TopStateLiveLabelFC.text = leagueName;
			TopStateNormalLabelFC.text = leagueName;

			if (bLive) {
				/* top state */
				TopStateLive.SetActive (true);
				TopStateNormal.SetActive (false);
				/* live - just under national flag */
				TopStateLiveLabelLive.text = data.matchProgressStr != null ? data.matchProgressStr : "";
				// NHL rows hide the flags and move the league label 38 units left of the cached
				// origin; other leagues put the label back at the origin and show flags through
				// ShowFlag.
				if (leagueName.Equals ("NHL")) {
					if (!bStarted) {
						bStarted = true;
						TopStateLabellocalPosition = TopStateLiveLabelFC.transform.localPosition;
					}
					/* move into the left */
					pos = TopStateLabellocalPosition;
					pos.x -= 38;
					TopStateLiveLabelFC.transform.localPosition = pos;

					TopStateLiveFlags.SetActive (false);
				} else {
					if (!bStarted) {
						bStarted = true;
						TopStateLabellocalPosition = TopStateLiveLabelFC.transform.localPosition;
					}
					TopStateLiveLabelFC.transform.localPosition = TopStateLabellocalPosition;

					ShowFlag (TopStateLiveFlags, leagueName);
				}
			} else {
				/* top state */
				TopStateLive.SetActive (false);
				TopStateNormal.SetActive (true);
				/* normal - just under national flag */
				TopStateNormalLabelNormal.text = data.startAt.ToString("dd MMM HH:mm");
				if (leagueName.Equals ("NHL")) {
					if (!bStarted) {
						bStarted = true;
						TopStateLabellocalPosition = TopStateLiveLabelFC.transform.localPosition;
					}
					/* move into the left */
					pos = TopStateLabellocalPosition;
					pos.x -= 38;
					TopStateNormalLabelFC.transform.localPosition = pos;

					TopStateNormalFlags.SetActive (false);
				} else {
					if (!bStarted) {
						bStarted = true;
						TopStateLabellocalPosition = TopStateLiveLabelFC.transform.localPosition;
					}
					TopStateNormalLabelFC.transform.localPosition = TopStateLabellocalPosition;

					ShowFlag (TopStateNormalFlags, leagueName);
				}
			}
		} catch(UnityException) {

		}

		/* center */
		try {
			CenterBtnFcScoreHomeCenterLabelFC.text = data.TeamHomeName;
			var score = "-";
			// Scores show only once matchState is past MATCHBET_STATE_SCHEDULED; a scheduled match
			// shows "-" even if a score value is present.
			if (data.matchState > MatchBetItemData.MATCHBET_STATE_SCHEDULED) {
				score = data.TeamHomeScore.ToString();
			}
			CenterBtnFcScoreHomeLabelScore.text = score;
		} catch(UnityException) {

		}

		try {
			if (CenterBtnFcScoreAwayCenterLabelFC) {
				CenterBtnFcScoreAwayCenterLabelFC.text = data.TeamAwayName;
			}
			var score = "-";
			if (data.matchState > MatchBetItemData.MATCHBET_STATE_SCHEDULED) {
				score = data.TeamAwayScore.ToString();
			}
			CenterBtnFcScoreAwayLabelScore.text = score;
		} catch(UnityException) {

		}

		/* low state 00 or 01 */
		try {
			// Exactly one layout is active for "00" or "01"; any other string hides both.
			if (LowState00) {
				LowState00.SetActive (data.BetTypeStr.Equals ("00"));
			}
			if (LowState01) {
				LowState01.SetActive (data.BetTypeStr.Equals ("01"));
			}
		} catch (UnityException) {

		}

		/* rate */

		try {
			UILabel labelhomerate;
			// Layout choice here uses the integer BetType: 0 selects State00 widgets and any other
			// value selects State01, independent of the string used to show the layouts above.
			labelhomerate = (data.BetType == 0 ? LowState00CheckboxHomeCheckInLabelMoney : LowState01CheckboxHomeCheckInLabelMoney);
			if (labelhomerate) {
				// Two decimals, so a rate of 1.5 reads "1.50".
				labelhomerate.text = data.BetHomeRate.ToString ("F2");
			}
		} catch (UnityException) {

		}

		// CheckIn and CheckOut both receive the same rate, so whichever variant
		// SetBetslipItemForPath leaves visible shows the current odds.
		try {
			UILabel labelhomerate;
			labelhomerate = (data.BetType == 0 ? LowState00CheckboxHomeCheckOutLabelMoney : LowState01CheckboxHomeCheckOutLabelMoney);
			if (labelhomerate) {
				labelhomerate.text = data.BetHomeRate.ToString ("F2");
			}
		} catch (UnityException) {

		}

        try {
            GameObject img;
            img = (data.BetType == 0 ? LowState00CheckboxHomeCheckInIconArrowUp : LowState01CheckboxHomeCheckInIconArrowUp);
            // Up shows when the rate rose, down when it fell, and both hide when unchanged.
            // Example: 1.80 against an old 1.75 shows only the up arrow.
            if(img != null) img.SetActive(data.BetHomeRate > data.BetHomeRateOld);

            img = (data.BetType == 0 ? LowState00CheckboxHomeCheckInIconArrowDown : LowState01CheckboxHomeCheckInIconArrowDown);
            if(img != null) img.SetActive(data.BetHomeRate < data.BetHomeRateOld);

        } catch (UnityException) {

        }

        try {
            GameObject img;
            img = (data.BetType == 0 ? LowState00CheckboxHomeCheckOutIconArrowUp : LowState01CheckboxHomeCheckOutIconArrowUp);
            if(img != null) img.SetActive(data.BetHomeRate > data.BetHomeRateOld);

            img = (data.BetType == 0 ? LowState00CheckboxHomeCheckOutIconArrowDown : LowState01CheckboxHomeCheckOutIconArrowDown);
            if(img != null) img.SetActive(data.BetHomeRate < data.BetHomeRateOld);

        } catch (UnityException) {

        }

        // draw
		
		if (data.BetType == 0) {
			try {
				UILabel labeldrawrate;
				labeldrawrate = (data.BetType == 0 ? LowState00CheckboxDrawCheckInLabelMoney : null);
				if (labeldrawrate) {
					labeldrawrate.text = data.BetDrawRate.ToString ("F2");
				}
			} catch (UnityException) {

			}

			try {
				UILabel labeldrawrate;
				labeldrawrate = (data.BetType == 0 ? LowState00CheckboxDrawCheckOutLabelMoney : null);
				if (labeldrawrate) {
					labeldrawrate.text = data.BetDrawRate.ToString ("F2");
				}
			} catch (UnityException) {

			}

            try {
                GameObject img;
                img = (data.BetType == 0 ? LowState00CheckboxDrawCheckInIconArrowUp : null);
                if(img != null) img.SetActive(data.BetDrawRate > data.BetDrawRateOld);

                img = (data.BetType == 0 ? LowState00CheckboxDrawCheckInIconArrowDown : null);
                if(img != null) img.SetActive(data.BetDrawRate < data.BetDrawRateOld);

            } catch (UnityException) {

            }

            try {
                GameObject img;
                img = (data.BetType == 0 ? LowState00CheckboxDrawCheckOutIconArrowUp : null);
                if(img != null) img.SetActive(data.BetDrawRate > data.BetDrawRateOld);

                img = (data.BetType == 0 ? LowState00CheckboxDrawCheckOutIconArrowDown : null);
                if(img != null) img.SetActive(data.BetDrawRate < data.BetDrawRateOld);

            } catch (UnityException) {

            }
		}

		// away
		
		try {
			UILabel labelawayrate;
			labelawayrate = (data.BetType == 0 ? LowState00CheckboxAwayCheckInLabelMoney : LowState01CheckboxAwayCheckInLabelMoney);
			if (labelawayrate) {
				labelawayrate.text = data.BetAwayRate.ToString ("F2");
			}
		} catch (UnityException) {

		}

		try {
			UILabel labelawayrate;
			labelawayrate = (data.BetType == 0 ? LowState00CheckboxAwayCheckOutLabelMoney : LowState01CheckboxAwayCheckOutLabelMoney);
			if (labelawayrate) {
				labelawayrate.text = data.BetAwayRate.ToString ("F2");
			}

		} catch (UnityException) {

		}

        try {
            GameObject img;
            img = (data.BetType == 0 ? LowState00CheckboxAwayCheckInIconArrowUp : LowState01CheckboxAwayCheckInIconArrowUp);
            if(img != null) img.SetActive(data.BetAwayRate > data.BetAwayRateOld);

            img = (data.BetType == 0 ? LowState00CheckboxAwayCheckInIconArrowDown : LowState01CheckboxAwayCheckInIconArrowDown);
            if(img != null) img.SetActive(data.BetAwayRate < data.BetAwayRateOld);

        } catch (UnityException) {

        }

        try {
            GameObject img;
            img = (data.BetType == 0 ? LowState00CheckboxAwayCheckOutIconArrowUp : LowState01CheckboxAwayCheckOutIconArrowUp);
            if(img != null) img.SetActive(data.BetAwayRate > data.BetAwayRateOld);

            img = (data.BetType == 0 ? LowState00CheckboxAwayCheckOutIconArrowDown : LowState01CheckboxAwayCheckOutIconArrowDown);
            if(img != null) img.SetActive(data.BetAwayRate < data.BetAwayRateOld);

        } catch (UnityException) {

        }

        // Every outcome ends unchecked here; selections already on the slip reappear only after a
        // later SetBetslipItems call.
        SetBetslipItemForHome(false);
        SetBetslipItemForDraw(false);
        SetBetslipItemForAway(false);
    }

	/// <summary>
	/// Hides the BetSlipChip_Fx node under each row of both layouts, with lp formatted as "00" and
	/// "01"; for example the path Low/State.01/Checkbox_Drow/BetSlipChip_Fx. Rows whose node is not
	/// found are skipped.
	/// </summary>
	public void OnEnable() {
		/* clear Betslip - FX */
		for(int lp = 0; lp < 2; lp ++) {
			string betTypeStr = lp.ToString("D2");

			for(int row = 0; row < 3; row ++) {
				string rowStr = "Checkbox_Home";
				if(row == 1) rowStr = "Checkbox_Drow";
				if(row == 2) rowStr = "Checkbox_Away";

				/* BetSlipChip_Fx */
				Transform fx = transform.Find("Low/State." + betTypeStr + "/" + rowStr + "/BetSlipChip_Fx");
				if(fx) {
					fx.gameObject.SetActive(false);
				}
			}
		}
	}

    /// <summary>
    /// Only BetCode is read: 0, 1 and 2 mark Home, Draw and Away; other codes are ignored,
    /// duplicates count once, and an empty list unchecks all three. Items are not compared with
    /// data.BetId here, so the caller supplies the list for this match.
    /// </summary>
    public void SetBetslipItems(List<BetslipItemData> list) {
		bool		bHome = false;
		bool		bDrow = false;
		bool		bAway = false;

		for(int lp = 0; lp < list.Count; lp ++) {
			var a = list[lp];

			if(a.BetCode == 0) bHome = true;
			else if(a.BetCode == 1) bDrow = true;
			else if(a.BetCode == 2) bAway = true;
		}

		SetBetslipItemForHome (bHome);
		SetBetslipItemForDraw (bDrow);
		SetBetslipItemForAway (bAway);
    }

	public void SetBetslipItemForHome(bool isChecked) {
		SetBetslipItemForPath ("Low/State." + data.BetTypeStr + "/Checkbox_Home", isChecked);
	}

	/// <summary>
	/// Draw visuals are touched only for BetType 0, matching the layout that has a draw row.
	/// </summary>
	public void SetBetslipItemForDraw(bool isChecked) {
		if(data.BetType == 0) {
			SetBetslipItemForPath ("Low/State." + data.BetTypeStr + "/Checkbox_Drow", isChecked);
		}
	}

	public void SetBetslipItemForAway(bool isChecked) {
		SetBetslipItemForPath ("Low/State." + data.BetTypeStr + "/Checkbox_Away", isChecked);
	}

	/// <summary>
	/// Checked shows the CheckIn node and hides CheckOut; unchecked does the reverse. A node that
	/// is not found is skipped, and each step has its own try block so one failure leaves the
	/// others applied.
	/// </summary>
	public void SetBetslipItemForPath(string path, bool isChecked) {
		try {
			Transform	node;
			UICheckbox	checkbox;
			node = transform.Find (path + "/Checkbox");
			if (node != null) {
				checkbox = node.gameObject.GetComponent<UICheckbox> ();
				checkbox.isChecked = isChecked;
			}
		} catch (UnityException) {

		}

		try {
			Transform node;
			node = transform.Find (path + "/CheckIn");
			if (node != null) node.gameObject.SetActive (isChecked);
		} catch (UnityException) {

		}

		try {
			Transform node;
			node = transform.Find (path + "/CheckOut");
			if (node != null) node.gameObject.SetActive (!isChecked);
		} catch (UnityException) {

		}
	}

	/// <summary>
	/// Looks up the slip dictionary stored under "BetSlipItems" and searches for an entry with the
	/// same BetId and BetCode. Found and unchecked deletes it; found and checked leaves it; not
	/// found and checked saves a new entry with the initial stake; not found and unchecked does
	/// nothing. Checking also replays the chip effect.
	/// </summary>
	void checkBetslip(string BetId, int BetCode, bool isChecked) {
		DateTime			now;
		long 				time;
		ulong				stake = SportsBookUtil.BetSlipStakeInit;

		now = DateTime.Now;
		// File-time ticks give the new entry its key, "betslipitem" followed by the tick count;
		// the post-increment means the key uses the current tick value.
		time = now.ToFileTime ();
		/* get current list and save the new item */
		bool		bFound = false;

		var Data2 = DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.GetData("BetSlipItems");

		Dictionary<string, BetslipItemData> List = Data2 as Dictionary<string, BetslipItemData>;

		if(List != null) {
			foreach(var item in List) {
				if(item.Value.BetId == BetId && item.Value.BetCode == BetCode) {
					if(!isChecked) SportsBookAPI.BetslipItemDelete(this, item.Value);

					bFound = true;

					break;
				}
			}
		}

		if(!bFound) {
			if (isChecked) {
				double rate = 0;

				// The rate is copied from the current odds at click time; a BetCode outside 0 to 2
				// leaves it at 0.
				if (BetCode == 0) rate = data.BetHomeRate;
				if (BetCode == 1) rate = data.BetDrawRate;
				if (BetCode == 2) rate = data.BetAwayRate;

				var code = "betslipitem" + (time++);
				BetslipItemData	aa = new BetslipItemData () {
					BetId = data.BetId,
					TeamHomeName = data.TeamHomeName,
					TeamAwayName = data.TeamAwayName,
					LeagueName = data.LeagueName,
					oddsInfo = data.oddsInfo,
					BetCode = BetCode,
					BetRate = rate,
					Stake = stake
				};

				SportsBookAPI.BetslipItemAPISave(this, code, aa);
			}
		}

		string path = "Checkbox_Home";
		if (BetCode == 1) path = "Checkbox_Drow";
		if (BetCode == 2) path = "Checkbox_Away";

		if (isChecked) {
			/* BetSlipChip_Fx */
			Transform fx = transform.Find("Low/State." + data.BetTypeStr + "/" + path + "/BetSlipChip_Fx");
			if(fx) {
				// Deactivating and then reactivating restarts the effect, so repeated checks
				// replay it even when it was still active.
				fx.gameObject.SetActive(false);
				fx.gameObject.SetActive(true);
			}
		}
	}

    /// <summary>
    /// obj is the clicked checkbox GameObject and its isChecked already holds the new state. The
    /// slip is updated first, then the row visuals, and the list UI is told only about checks, not
    /// unchecks.
    /// </summary>
    public void OnHomeCheckboxClick(object obj)
    {
        GameObject tmpGameObject = obj as GameObject;
        if (tmpGameObject == null)
            return;

        UICheckbox checkbox = tmpGameObject.GetComponent<UICheckbox>();

        checkBetslip (data.BetId, 0, checkbox.isChecked);

        SetBetslipItemForHome(checkbox.isChecked);

		if (checkbox.isChecked) {
			this.sportsbookUI.OnMatchBetListCheckboxClick (tmpGameObject);
		}
    }

    /// <summary>
    /// Same flow as the home handler with BetCode 1; the visual update does nothing on a two-way
    /// row.
    /// </summary>
    public void OnDrawCheckboxClick(object obj)
    {
        GameObject tmpGameObject = obj as GameObject;
        if (tmpGameObject == null)
            return;

        UICheckbox checkbox = tmpGameObject.GetComponent<UICheckbox>();

        checkBetslip (data.BetId, 1, checkbox.isChecked);

        SetBetslipItemForDraw(checkbox.isChecked);

		if (checkbox.isChecked) {
			this.sportsbookUI.OnMatchBetListCheckboxClick (tmpGameObject);
		}
    }

    /// <summary>
    /// Same flow as the home handler with BetCode 2.
    /// </summary>
    public void OnAwayCheckboxClick(object obj)
    {
        GameObject tmpGameObject = obj as GameObject;
        if (tmpGameObject == null)
            return;

        UICheckbox checkbox = tmpGameObject.GetComponent<UICheckbox>();

        checkBetslip (data.BetId, 2, checkbox.isChecked);

        SetBetslipItemForAway(checkbox.isChecked);

		if (checkbox.isChecked) {
			this.sportsbookUI.OnMatchBetListCheckboxClick (tmpGameObject);
		}
    }

	/// <summary>
	/// Finds the nearest SportsBookUI among the parents rather than using the sportsbookUI field;
	/// with none found the click does nothing.
	/// </summary>
	public void OnClickTeamHome() {
		SportsBookUI sportsbookUI = GetComponentInParent<SportsBookUI> ();

		if (sportsbookUI) {
			sportsbookUI.ShowTeamDetails (data.TeamHomeId, data.BetId, data);
		}
	}
	
	/// <summary>
	/// Mirrors OnClickTeamHome with the away team's id.
	/// </summary>
	public void OnClickTeamAway() {
		SportsBookUI sportsbookUI = GetComponentInParent<SportsBookUI> ();

		if (sportsbookUI) {
			sportsbookUI.ShowTeamDetails (data.TeamAwayId, data.BetId, data);
		}
	}
}
