/*
 * Holds one betslip entry, with its teams, league, bet code, current and previous odds, and stake.
 */
using System;
using System.Collections.Generic;

public class BetslipItemData
{
	public string BetslipItemId{ get; set; }
	public string BetId{ get; set; }

	public bool BetClosed{ get; set; }
	public DateTime BetCloseAt{ get; set; }

	public string TeamHomeName{ get; set; }
	public string TeamAwayName{ get; set; }
	public string LeagueName{ get; set; }

	public int BetCode{ get; set; }
	public Dictionary<string, object> oddsInfo{ get; set; }
	public Dictionary<string, object> oldOddsInfo{ get; set; }
	public double BetRate{ get; set; }
	public double OldBetRate{ get; set; }
	public double Stake{ get; set; }

	/// <summary>
	/// Rounds (1 + rate) × stake down to a whole value: a rate of 0.25 and a stake of 10 give
	/// floor(12.5) = 12.
	/// </summary>
	public double ToReturn
	{
		get {
			return Math.Floor((1.0 + BetRate) * Stake);
		}
	}
}
