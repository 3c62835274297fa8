/*
 * Flattens one bet and its match into typed properties by resolving the bet's match, the match's
 * league and its two teams through id lookups in the supplied dictionary tables. The constructor
 * fills values in a fixed order: league, teams, start time, state and progress, scores, then bet
 * id, closing info, current odds and previous odds. Each rate comes from CalcBetRate, which reads
 * one outcome's happen and nothappen odds and passes them to SportsBookAPI.GetRate2. isLive then
 * judges the stored start time and match state against the local clock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MatchBetItemData
{
    /// <summary>
    /// Left at the default of 0, which is also the fallback value given to the parse of matchState.
    /// </summary>
    public static int MATCHBET_STATE_UNKNOWN;
    public static int MATCHBET_STATE_CANCELED = -1;
    public static int MATCHBET_STATE_SCHEDULED = 1;
    public static int MATCHBET_STATE_POSTPONED = 2;
    public static int MATCHBET_STATE_HALFTIME = 7;
    public static int MATCHBET_STATE_COMPLETE = 8;
    public static int MATCHBET_STATE_CLOSED = 9;

    public MatchBetItemData()
    {
    }
    /// <summary>
    /// If bet or matches is null, or the match id is missing from matches, no match data is read.
    /// If leagues is null, no league data is read. Once a match is found, teams must be non-null.
    /// </summary>
    public MatchBetItemData(int BetType,
		Dictionary<string, object> bet,
		Dictionary<string, Dictionary<string, object> > matches, 
		Dictionary<string, Dictionary<string, object> > teams, 
		Dictionary<string, Dictionary<string, object> > leagues)
	{
		this.BetType = BetType;
		
		// matchDic stays null when the lookup fails, and every later match-dependent step is then
		// skipped.
		Dictionary<string, object> matchDic = null;
		if(bet != null && matches != null) {
			object matchIdObj = bet["matchId"];
			string matchId = matchIdObj as string;
			if(matchId != null) {
				matches.TryGetValue(matchId, out matchDic);
			}
		}
		Dictionary<string, object> leagueDic = null;
		if(matchDic != null && leagues != null) {
			string leagueId = matchDic["leagueId"] as string;
			if (leagueId != null) {
				leagues.TryGetValue(leagueId, out leagueDic);
			}
		}
		if(leagueDic != null) {
			LeagueId = leagueDic["_id"] as string;
			LeagueName = leagueDic["name"] as string;
		}
		
		if(matchDic != null) {
			List<object> teamIds = matchDic["teamIds"] as List<object>;
			
			Dictionary<string, object> teamDic = null;
			// Entry 0 is taken as the home team and entry 1 as the away team, so teamIds needs at
			// least two entries.
			TeamHomeId = teamIds[0] as string;
			if (teams.TryGetValue(TeamHomeId, out teamDic)) {
				TeamHomeName = teamDic["name"] as string;
			}
			
			teamDic = null;
			TeamAwayId = teamIds[1] as string;
			if (teams.TryGetValue(TeamAwayId, out teamDic)) {
				TeamAwayName = teamDic["name"] as string;
			}

			startAt = DateTime.Parse(matchDic["startAt"] as string);
                        
			int tmpMatchState = 0;
			SportsBookAPI.TryParseNumber(matchDic["matchState"], out tmpMatchState);
			matchState = tmpMatchState;
                        
			matchProgressStr = null;
			object progressStr;
			matchDic.TryGetValue("matchProgressStr", out progressStr);
			if(progressStr != null) {
				matchProgressStr = progressStr as string;
			}
                        
			// Scores are read only for states above scheduled, such as postponed (2), halftime (7)
			// or complete (8). For canceled (-1) or scheduled (1), both scores stay 0.
			if(matchState > MATCHBET_STATE_SCHEDULED) {
				Dictionary<string, object> matchScoreDic = matchDic["matchScore"] as Dictionary<string, object>;
				if(matchScoreDic != null)
				{
					List<object> scoresList = matchScoreDic["scores"] as List<object>;
					if(scoresList != null && scoresList.Count >= 2) {
						int tmp = 0;
						SportsBookAPI.TryParseNumber(scoresList[0], out tmp);
						TeamHomeScore = tmp;
												
						tmp = 0;
						SportsBookAPI.TryParseNumber(scoresList[1], out tmp);
						TeamAwayScore = tmp;
					}
				}
			}
		}
		
		if(bet != null) {
			BetId = bet["_id"] as string;
                        
			// Only a boxed long yields a value here. An int or double under betState gives null,
			// which becomes 0.
			long betState = (bet["betState"] as long?).GetValueOrDefault(0);
			// A bet counts as closed for negative states or states of 9 and up. For example, -1
			// and 9 are closed, while 0 through 8 are open.
			BetClosed = betState < 0 || betState >= 9;
			BetCloseAt = null;
			string df = bet["betCloseAt"] as string;
			if(df != null) {
				BetCloseAt =  DateTime.Parse(df);
			}
			
			Dictionary<string, object> oddsList = bet["oddsList"] as Dictionary<string, object>;
			BetHomeRate = CalcBetRate(oddsList, "win_0");
			BetDrawRate = CalcBetRate(oddsList, "draw");
			BetAwayRate = CalcBetRate(oddsList, "win_1");
			
			string oddsListChanged = null;
			if (bet.ContainsKey("oddsListChanged")) {
				oddsListChanged = bet["oddsListChanged"] as string;
			}
			string oddsListSign = null;
			if(bet.ContainsKey("oddsListSign")) {
				oddsListSign = bet["oddsListSign"] as string;
			}
			
			// Bundles the raw odds with the change and signature strings. Either string is null
			// when its key is absent.
			Dictionary<string, object> tmp = new Dictionary<string, object> ();
			tmp["oddsList"] = oddsList;
			tmp["oddsListChanged"] = oddsListChanged;
			tmp["oddsListSign"] = oddsListSign;
			oddsInfo = tmp;
			
			// process oddsListOld
			BetHomeRateOld = BetHomeRate;
			// The old rates default to the current ones, so a bet without a "last" entry shows no
			// odds movement.
			BetDrawRateOld = BetDrawRate;
			BetAwayRateOld = BetAwayRate;
			if (bet.ContainsKey("last")) {
				Dictionary<string, object> lastDic = bet["last"] as Dictionary<string, object>;
				// lastDic must be a dictionary here, because ContainsKey is called on it without a
				// null check.
				if (lastDic.ContainsKey("oddsList")) {
					Dictionary<string, object> lastOddsList = lastDic["oddsList"] as Dictionary<string, object>;
					BetHomeRateOld = CalcBetRate(lastOddsList, "win_0");
					BetDrawRateOld = CalcBetRate(lastOddsList, "draw");
					BetAwayRateOld = CalcBetRate(lastOddsList, "win_1");
				}
			}
		}
	}
    public string LeagueId { get; set;}
    public string LeagueName { get; set; }
    public string TeamHomeName { get; set; }
    public string TeamAwayName { get; set; }
    public string TeamHomeId { get; set; }
    public string TeamAwayId { get; set; }
    public DateTime startAt { get; set; }
    public int matchState { get; set; }
    public string matchProgressStr { get; set; }
    public int TeamHomeScore { get; set; }
    public int TeamAwayScore { get; set; }
    public string BetId { get; set; }
    public bool BetClosed { get; set; }
    public DateTime? BetCloseAt { get; set; }
    public Dictionary<string, object> oddsInfo { get; set; }
    public double BetHomeRate { get; set; }
    public double BetDrawRate { get; set; }
    public double BetAwayRate { get; set; }
    public double BetHomeRateOld { get; set; }
    public double BetDrawRateOld { get; set; }
    public double BetAwayRateOld { get; set; }
	public int BetType {get; set; }

	public string BetTypeStr {
		get {
			// Pads to at least two digits, so 3 becomes "03" and 12 stays "12".
			return BetType.ToString("D2");
		}
	}

    /// <summary>
    /// The betPayName key must exist in oddsList, and both "nothappen" and "happen" must exist in
    /// its table. The happen odd is passed to GetRate2 as the first argument.
    /// </summary>
    public static double CalcBetRate(Dictionary<string, object> oddsList, string betPayName)
    {
        var winTable = oddsList[betPayName] as Dictionary<string, object>;
        double odd1 = SportsBookAPI.ObjectToDouble(winTable["nothappen"]);
        double odd2 = SportsBookAPI.ObjectToDouble(winTable["happen"]);
        double rate = SportsBookAPI.GetRate2(odd2, odd1);
        return rate;
    }

    /// <summary>
    /// Returns true once the start time has passed and the state is below complete (8). For
    /// example, halftime (7) and canceled (-1) return true, while complete (8) and closed (9)
    /// return false.
    /// </summary>
    public bool isLive()
    {
        DateTime now = System.DateTime.Now;
        if (now < startAt)
        {
            return false;
        }

        if (matchState < MATCHBET_STATE_COMPLETE)
        {
            return true;
        }
        return false;
    }

}
