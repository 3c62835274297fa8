/*
 * Builds a display record for one placed bet from raw dictionaries. The bet is found through
 * mybet's "betId", the match through the bet's "matchId", the team names through the match's
 * "teamIds", and the league by scanning leagues for the one that lists the home team. From these
 * it derives the bet code, the odds rate, the stake, a progress state and a summed reward. A
 * UnityException raised while reading is caught, and the object keeps whatever fields were already
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MybetItemData
{
	public MybetItemData ()
	{

	}
	/// <summary>
	/// bets, matches, teams and leagues are keyed by id. Each lookup needs the one before it: with
	/// no mybet no bet is found, and with no bet no match is found.
	/// </summary>
	public MybetItemData(
	                     Dictionary<string, object> mybet
	                    ,Dictionary<string, Dictionary<string, object>> bets
	                    ,Dictionary<string, Dictionary<string, object>> matches
	                    ,Dictionary<string, Dictionary<string, object>> teams
	                    ,Dictionary<string, Dictionary<string, object>> leagues
	                     )
	{
		try
		{
			// Stays 0 when no match is found, so the finished-match check below cannot fire.
			long matchState = 0;
			Dictionary<string, object> bet = null;
			if( mybet != null)
				bets.TryGetValue(mybet["betId"] as string, out bet);

			Dictionary<string, object> match = null;
			if( bet != null )
				matches.TryGetValue(bet["matchId"] as string, out match);

			if( match != null)
			{
				List<object> teamIds = match["teamIds"] as List<object>;
				// The value must be a boxed long, because unboxing any other numeric type throws.
				matchState = (long)match["matchState"];

				// Set only when a match exists, so the name is empty rather than null when no
				// league lists the home team.
				LeagueName = string.Empty;
				// The home team name is resolved only inside this block, so a null leagues map
				// also leaves TeamHomeName null.
				if( leagues != null )
				{
					Dictionary<string, object> team;
					string teamHomeId = teamIds[0] as string;
					if( teams.TryGetValue(teamHomeId, out team) )
					{
						TeamHomeName = team["name"] as string;
						bool found = false;
						// The first league whose teamIds contain the home id wins, and the found
						// flag stops the outer loop after the inner break.
						foreach( KeyValuePair<string, Dictionary<string, object>> kv in leagues )
						{
							Dictionary<string,object> league = kv.Value;
							List<object> lteamIds = league["teamIds"] as List<object>;
							if( lteamIds != null )
							for(int i=0; i<lteamIds.Count; i++ )
							{
								object ti =lteamIds[i];
								string ts = ti as string;
								if(ts != null)
									if(ts.Equals(teamHomeId))
									{
										found = true;
										LeagueName = league["name"] as string;
										break;
									}
							}
							if(found)
								break;
						}
					}
				}
				Dictionary<string, object> teamInfo;
				// The match's second team id is the away team, so teamIds needs at least two
				// entries.
				if( teams.TryGetValue( teamIds[1] as string, out teamInfo ) )
					TeamAwayName = teamInfo["name"] as string;
			}

			// BetRate stays 0 when the bet record is not found.
			BetRate = 0.0;
			if( bet != null )
			{
				BetId = bet["_id"] as string;
				Dictionary<string, object> oddsList = mybet["oddsList"] as Dictionary<string, object>;
				string betPayName = mybet["betPayName"] as string;

				// "draw" maps to 1, "win_1" maps to 2 and any other pay name maps to 0. These
				// codes are matched against the match winner further down.
				int _betCode = 0;
				if( betPayName.Equals("draw")) _betCode = 1;
				if( betPayName.Equals("win_1")) _betCode = 2;
				BetCode = _betCode;

				// The chosen pay name must be a key of oddsList. Its "happen" and "nothappen"
				// values feed the rate.
				object obj = oddsList[betPayName];
				Dictionary<string, object> odds = obj as Dictionary<string, object>;

				double happen = SportsBookAPI.ObjectToDouble(odds["happen"]);
				double nothappen = SportsBookAPI.ObjectToDouble(odds["nothappen"]);
				BetRate = SportsBookAPI.GetRate2(happen, nothappen);
			}


			if(mybet != null)
			{
				// When mybet is present, this replaces the bet's "_id" set above with mybet's own
				// "betId".
				BetId = mybet["betId"] as string;
				long assetValue = (long)mybet["assetValue"];
				Stake = (double)assetValue;

                MybetProgress = 0;
				Return = 0;

				// State 0 gives progress 0, or 3 once matchState is 8 or more. State -1 gives -1,
				// and state 10 gives 2, raised to 1 on a matching winner. Any other state leaves
				// progress at 0.
				long mybetState = (long)mybet["mybetState"];
				if (mybetState == 0)
				{
					if (matchState >= 8)
						MybetProgress = 3;
				}
				else if( mybetState == -1)
				{
					MybetProgress = -1;
				}
                else if (mybetState == 10)
                {
                    MybetProgress = 2;
                    // A stake of 100 gives a Return of -100, unless "returnAssetValue" is present.
                    // In that case the value is truncated, so 185.7 becomes 185.
                    Return = -Stake;
                    if (match != null)
                    {
                        Dictionary<string, object> matchScore = match["matchScore"] as Dictionary<string, object>;
                        long winner = (long)matchScore["winner"];

                        // A winner of -1 pairs with the draw code 1, a winner of 0 with code 0,
                        // and a winner of 1 with code 2 ("win_1").
                        if (winner == -1)
                        {
                            if (BetCode == 1)
                            {
                                MybetProgress = 1;
                            }
                        }
                        if (winner == 0)
                        {
                            if (BetCode == 0)
                            {
                                MybetProgress = 1;
                            }
                        }
                        if (winner == 1)
                        {
                            if (BetCode == 2)
                            {
                                MybetProgress = 1;
                            }
                        }
                    }
                    object returnAssetValue = null;
                    mybet.TryGetValue("returnAssetValue", out returnAssetValue);
                    if (returnAssetValue != null)
                    {
                        double rav = SportsBookAPI.ObjectToDouble(returnAssetValue);
                        Return = (long)rav;
                    }
                }
                // Created is parsed for every mybet. StartAt is set only when a match was found
                // and otherwise keeps its default.
                Created = DateTime.Parse( mybet["created"] as string );
				if( match != null )
					StartAt = DateTime.Parse( match["startAt"] as string );

				// Reward starts at 0 and is summed only for progress 1 or 2, and only when both
				// event lists exist. Each processed key that also appears in the assigned list
				// adds its "money", which must be a boxed long.
				if( MybetProgress == 1 || MybetProgress == 2)
				{
					if(mybet.ContainsKey("beteventProcessedList"))
					{
						if(mybet.ContainsKey("beteventAssignedList"))
						{
							Dictionary<string, object> beteventProcessedList = mybet ["beteventProcessedList"] as Dictionary<string, object>;
							Dictionary<string, object> beteventAssignedList = mybet ["beteventAssignedList"] as Dictionary<string, object>;

							Dictionary<string, object> eventInfo = null;
							List<string> keys = new List<string>(beteventProcessedList.Keys);
							for( int i=0; i<keys.Count; i++ ) {
                                if (beteventAssignedList.ContainsKey(keys[i]))
                                {
                                    eventInfo = beteventAssignedList[keys[i]] as Dictionary<string, object>;
                                    if (eventInfo.ContainsKey("money"))
                                    {
                                        Reward += (long)eventInfo["money"];
                                    }
                                }
							}
						}
					}
				}
			}
		}
		catch( UnityException )
		{
		}
	}

	public int MybetProgress{ get; set; }
	public string BetId{ get; set; }
	public string TeamHomeName{ get; set; }
	public string TeamAwayName{ get; set; }
	public string LeagueName{ get; set; }

	public int BetCode{ get; set; }
	public double BetRate{ get; set; }
	public double Stake{ get; set; }
	public double Return{ get; set; }

	public DateTime Created{ get; set; }
	public DateTime StartAt{ get; set; }
	public double Reward{ get; set; }

}
