/*
 * Holds a team's standings, with fixtures keyed by string, and fixture records built from a raw
 * match dictionary plus a map of teams by id. Each fixture records the team ids and names, the
 * winner, the scores and the start time. A UnityException during parsing is caught, and the
 * fixture keeps whatever was already set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class TeamInfoData
{
	public string TeamId{ get; set; }
	public string TeamName{ get; set; }
	public string LeagueName{ get; set; }

	/// <summary>
	/// Rank and the win, draw and loss counts are kept as strings.
	/// </summary>
	public string Rank{ get; set; }
	public string Win { get; set; }
	public string Draw { get; set; }
	public string Loss { get; set; }
	public Dictionary<string, TeamInfoFixtureItemData> FixtureItems;
}

public class TeamInfoFixtureItemData
{

	public TeamInfoFixtureItemData()
	{

	}

	/// <summary>
	/// Names stay null when an id is missing or not found in teams. The match needs at least two
	/// team ids and a "matchScore" dictionary.
	/// </summary>
	public TeamInfoFixtureItemData( Dictionary<string, object> match, Dictionary<string, Dictionary<string, object>> teams )
	{
		try
		{
			if( match != null) 
			{
				List<object> teamIds = match["teamIds"] as List<object>;

				TeamHomeId = teamIds[0] as string;
				if( TeamHomeId != null )
				{
					Dictionary<string, object> teamHome;
					if( teams.TryGetValue(TeamHomeId, out teamHome ) )
						TeamHomeName = teamHome["name"] as string;
				}
				TeamAwayId = teamIds[1] as string;
				if( TeamAwayId != null )
				{
					Dictionary<string, object> teamAway;
					if( teams.TryGetValue(TeamAwayId, out teamAway ) )
						TeamAwayName = teamAway["name"] as string;
				}

				Dictionary<string, object> matchScore = match["matchScore"] as Dictionary<string, object>;
				// Null means matchScore had no "winner" key. Otherwise it holds the parsed value.
				int? winner = null;
				if( matchScore.ContainsKey("winner") )
				{
					int iwinner = -1;
					SportsBookAPI.TryParseNumber(matchScore["winner"], out iwinner);
					winner = iwinner;
				}

				ScoreWinner = winner;

				// Both scores stay 0 unless the list has two or more entries. The first entry is
				// the home score and the second is the away score.
				int scoreHome = 0, scoreAway = 0;
				if( matchScore.ContainsKey("scores") ) {
					List<object> scores = matchScore["scores"] as List<object>;
					if( scores.Count >= 2 )
					{
						SportsBookAPI.TryParseNumber(scores[0], out scoreHome);
						SportsBookAPI.TryParseNumber(scores[1], out scoreAway);
					}
				}
				ScoreHome = scoreHome;
				ScoreAway = scoreAway;

				// "startAt" must be a parsable date string.
				startAt = DateTime.Parse(match["startAt"] as string);
			}
		}
		catch( UnityException )
		{
		}
	}

	public DateTime startAt{ get; set; }
	public string TeamHomeName{ get; set; }
	public string TeamAwayName{ get; set; }

	public string TeamHomeId{ get; set; }
	public string TeamAwayId{ get; set; }

	public int? ScoreWinner{ get; set; }
	public int ScoreHome{ get; set; }
	public int ScoreAway{ get; set; }
}
