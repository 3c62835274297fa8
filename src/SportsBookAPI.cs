using UnityEngine;
using System;
using System.Collections.Generic;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>
/// The sportsbook's request layer. Every call goes as {"method": name, "usn": "n", ...} to
/// "api/call" under the sportsbook base address (SportsBookUtil, SequenceContents.SportsBookApiCall)
/// and its answer body is turned into the data classes and published in SportsBookModule under
/// the keys the screens watch ("Leagues", "MatchBetItems" + game, "BetSlipItems", "MybetItems",
/// "MyTeam", ...), or handed to answer callbacks by method name.
/// </summary>
public static class SportsBookAPI
{
	private const string ApiPath = "api/call";

	#region numbers
	/// <summary>
	/// Reads a JSON number (long, double, int) or numeric text as an int; false leaves 0.
	/// </summary>
	public static bool TryParseNumber(object obj, out int value)
	{
		value = 0;
		if (obj == null)
			return false;

		if (obj is long) { value = (int)(long)obj; return true; }
		if (obj is int) { value = (int)obj; return true; }
		if (obj is double) { value = (int)(double)obj; return true; }
		if (obj is float) { value = (int)(float)obj; return true; }

		double d;
		if (double.TryParse(obj.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
		{
			value = (int)d;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A JSON number or numeric text as a double; anything else is 0.
	/// </summary>
	public static double ObjectToDouble(object obj)
	{
		if (obj == null) return 0.0;
		if (obj is double) return (double)obj;
		if (obj is long) return (long)obj;
		if (obj is int) return (int)obj;
		if (obj is float) return (float)obj;

		double d;
		if (double.TryParse(obj.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
			return d;
		return 0.0;
	}

	/// <summary>
	/// The odds "happen : nothappen" as the win per staked chip (nothappen / happen), to two decimals,
	/// so 2 : 3 gives 1.50 and a stake returns (1 + rate) * stake. No "happen" gives 0.
	/// </summary>
	public static double GetRate2(double happen, double nothappen)
	{
		if (happen <= 0.0)
			return 0.0;
		return Math.Round(nothappen / happen, 2);
	}
	#endregion

	#region transport
	/// <summary>
	/// Sends one method. onResult gets the answer body, or null when the call failed. The caller's
	/// object runs the request while it is active, the module's comm object otherwise.
	/// </summary>
	private static void Call(MonoBehaviour mono, string method, Dictionary<string, object> args, Action<Dictionary<string, object>> onResult)
	{
		Dictionary<string, object> form = (args != null) ? new Dictionary<string, object>(args) : new Dictionary<string, object>();
		form["method"] = method;
		form["usn"] = ZalbeZa<MyInfo>.Instance.USN.ToString();

		Action<bool, object> callback = (success, body) => {
			if (onResult != null)
				onResult(success ? body as Dictionary<string, object> : null);
		};

		MonoBehaviour runner = (mono != null && mono.isActiveAndEnabled) ? mono : ZalbeZa<SportsBookModule>.Instance.commObject;
		if (runner != null)
			runner.StartCoroutine(SportsBookUtil.WebRequestSportsBookApiSecureJson(ApiPath, form, callback));
		else
			NmZalderenMonoSingleton<SequenceContents>.Instance.SportsBookApiCall(ApiPath, form, callback);
	}

	private static Dictionary<string, object> Args(params object[] pairs)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			args[(string)pairs[i]] = pairs[i + 1];
		return args;
	}

	private static object Get(Dictionary<string, object> dic, string key)
	{
		object value;
		if (dic != null && dic.TryGetValue(key, out value))
			return value;
		return null;
	}

	/// <summary>
	/// An answer table {id: {...}} as rows by id.
	/// </summary>
	private static Dictionary<string, Dictionary<string, object>> Table(Dictionary<string, object> result, string key)
	{
		Dictionary<string, Dictionary<string, object>> table = new Dictionary<string, Dictionary<string, object>>();
		Dictionary<string, object> dic = Get(result, key) as Dictionary<string, object>;
		if (dic != null)
		{
			foreach (KeyValuePair<string, object> kv in dic)
			{
				Dictionary<string, object> row = kv.Value as Dictionary<string, object>;
				if (row != null)
					table[kv.Key] = row;
			}
		}
		return table;
	}

	private static SportsBookModule Module
	{
		get { return ZalbeZa<SportsBookModule>.Instance; }
	}
	#endregion

	#region parsing
	private static MatchBetItemData ToMatchBetItem(Dictionary<string, object> bet,
		Dictionary<string, Dictionary<string, object>> matches,
		Dictionary<string, Dictionary<string, object>> teams,
		Dictionary<string, Dictionary<string, object>> leagues)
	{
		int betType = 0;
		TryParseNumber(Get(bet, "betType"), out betType);
		return new MatchBetItemData(betType, bet, matches, teams, leagues);
	}

	/// <summary>
	/// {bets, matches, teams, leagues} as match rows by bet id.
	/// </summary>
	private static Dictionary<string, MatchBetItemData> ToMatchBetItems(Dictionary<string, object> result)
	{
		Dictionary<string, Dictionary<string, object>> matches = Table(result, "matches");
		Dictionary<string, Dictionary<string, object>> teams = Table(result, "teams");
		Dictionary<string, Dictionary<string, object>> leagues = Table(result, "leagues");

		Dictionary<string, MatchBetItemData> items = new Dictionary<string, MatchBetItemData>();
		foreach (KeyValuePair<string, Dictionary<string, object>> kv in Table(result, "bets"))
			items[kv.Key] = ToMatchBetItem(kv.Value, matches, teams, leagues);
		return items;
	}

	public static int PayNameToBetCode(string betPayName)
	{
		if (betPayName == "draw") return 1;
		if (betPayName == "win_1") return 2;
		return 0;
	}

	public static string BetCodeToPayName(int betCode)
	{
		if (betCode == 1) return "draw";
		if (betCode == 2) return "win_1";
		return "win_0";
	}

	/// <summary>
	/// {betslip: {id: {betId, betPayName, stake, oddsList}}, bets, matches, teams, leagues} as bet
	/// slip rows by id. The odds saved with a row are its old rate, the bet's odds now its rate.
	/// </summary>
	private static Dictionary<string, BetslipItemData> ToBetslipItems(Dictionary<string, object> result)
	{
		Dictionary<string, Dictionary<string, object>> bets = Table(result, "bets");
		Dictionary<string, Dictionary<string, object>> matches = Table(result, "matches");
		Dictionary<string, Dictionary<string, object>> teams = Table(result, "teams");
		Dictionary<string, Dictionary<string, object>> leagues = Table(result, "leagues");

		Dictionary<string, BetslipItemData> items = new Dictionary<string, BetslipItemData>();
		foreach (KeyValuePair<string, Dictionary<string, object>> kv in Table(result, "betslip"))
		{
			Dictionary<string, object> row = kv.Value;
			string betId = Get(row, "betId") as string;
			string payName = Get(row, "betPayName") as string;
			Dictionary<string, object> savedOdds = Get(row, "oddsList") as Dictionary<string, object>;

			BetslipItemData item = new BetslipItemData();
			item.BetslipItemId = kv.Key;
			item.BetId = betId;
			item.BetCode = PayNameToBetCode(payName);
			item.Stake = ObjectToDouble(Get(row, "stake"));
			item.oldOddsInfo = new Dictionary<string, object> { { "oddsList", savedOdds } };
			item.OldBetRate = (savedOdds != null && payName != null && savedOdds.ContainsKey(payName)) ? MatchBetItemData.CalcBetRate(savedOdds, payName) : 0.0;

			Dictionary<string, object> bet = null;
			if (betId != null)
				bets.TryGetValue(betId, out bet);
			if (bet != null)
			{
				MatchBetItemData match = ToMatchBetItem(bet, matches, teams, leagues);
				item.BetClosed = match.BetClosed;
				item.BetCloseAt = match.BetCloseAt ?? DateTime.MaxValue;
				item.TeamHomeName = match.TeamHomeName;
				item.TeamAwayName = match.TeamAwayName;
				item.LeagueName = match.LeagueName;
				item.oddsInfo = match.oddsInfo;
				item.BetRate = item.BetCode == 1 ? match.BetDrawRate : (item.BetCode == 2 ? match.BetAwayRate : match.BetHomeRate);
			}
			else
			{
				// The bet is gone from the book: the row stays, closed, at its saved rate.
				item.BetClosed = true;
				item.BetCloseAt = DateTime.MinValue;
				item.BetRate = item.OldBetRate;
			}
			items[kv.Key] = item;
		}
		return items;
	}

	private static TeamInfoData ToTeamInfo(Dictionary<string, object> team)
	{
		TeamInfoData info = new TeamInfoData();
		info.TeamId = Get(team, "_id") as string;
		info.TeamName = Get(team, "name") as string;
		info.LeagueName = Get(team, "gameName") as string;
		return info;
	}

	private static void PublishBetslip(Dictionary<string, object> result)
	{
		if (result != null && result.ContainsKey("betslip"))
			Module.SetData("BetSlipItems", ToBetslipItems(result));
	}
	#endregion

	#region leagues and matches
	/// <summary>
	/// Leagues of every sport: "Leagues" (LeagueItemData by id) and "LeagueTeams" (the teams of
	/// each league, by league id).
	/// </summary>
	public static void PullLeagueItems(MonoBehaviour mono)
	{
		Call(mono, "GetSportsBookLeagues", null, result => {
			if (result == null)
				return;

			Dictionary<string, Dictionary<string, object>> teams = Table(result, "teams");
			Dictionary<string, LeagueItemData> leagueItems = new Dictionary<string, LeagueItemData>();
			Dictionary<string, List<TeamInfoData>> leagueTeams = new Dictionary<string, List<TeamInfoData>>();

			foreach (KeyValuePair<string, Dictionary<string, object>> kv in Table(result, "leagues"))
			{
				LeagueItemData league = new LeagueItemData();
				league.LeagueId = kv.Key;
				league.LeagueName = Get(kv.Value, "name") as string;
				league.CategoryName = Get(kv.Value, "categoryName") as string;
				league.GameName = Get(kv.Value, "gameName") as string;
				leagueItems[kv.Key] = league;

				List<TeamInfoData> list = new List<TeamInfoData>();
				List<object> teamIds = Get(kv.Value, "teamIds") as List<object>;
				if (teamIds != null)
				{
					foreach (object id in teamIds)
					{
						Dictionary<string, object> team;
						if (id is string && teams.TryGetValue((string)id, out team))
						{
							TeamInfoData info = ToTeamInfo(team);
							if (info.LeagueName == null)
								info.LeagueName = league.GameName;
							list.Add(info);
						}
					}
				}
				leagueTeams[kv.Key] = list;
			}

			Module.SetData("LeagueTeams", leagueTeams);
			Module.SetData("Leagues", leagueItems);
		});
	}

	public static LeagueItemData GetLeagueItemData(string leagueId)
	{
		if (leagueId == null)
			return null;

		Dictionary<string, LeagueItemData> leagues = Module.GetData("Leagues") as Dictionary<string, LeagueItemData>;
		LeagueItemData league = null;
		if (leagues != null)
			leagues.TryGetValue(leagueId, out league);
		return league;
	}

	/// <summary>
	/// The bets of one sport (an empty name asks for the server's first one). The sport served
	/// goes to "MatchBetList_ActiveGame" before its rows go to "MatchBetItems" + sport.
	/// </summary>
	public static void PullMatchBetItems(MonoBehaviour mono, string gameName, string leagueName)
	{
		PopupTools.ShowLoading(true);
		Call(mono, "GetSportsBookMatchBets", Args("gameName", gameName ?? string.Empty, "leagueName", leagueName ?? string.Empty), result => {
			PopupTools.ShowLoading(false);
			if (result == null)
				return;

			string game = Get(result, "gameName") as string;
			if (string.IsNullOrEmpty(game))
				game = gameName ?? string.Empty;

			Module.SetData("MatchBetList_ActiveGame", game);
			// A sport's list replaces the live one: its cache would replay over this list when the list is shown again.
			Module.RemoveDataEx("MatchBetLiveNowItems");
			Module.SetData("MatchBetItems" + game, ToMatchBetItems(result));
		});
	}

	/// <summary>
	/// The bets of matches being played now, of every sport.
	/// </summary>
	public static void PullMatchBetLiveNowItems(MonoBehaviour mono)
	{
		PopupTools.ShowLoading(true);
		Call(mono, "GetSportsBookLiveNowMatchBets", null, result => {
			PopupTools.ShowLoading(false);
			if (result == null)
				return;

			Module.SetData("MatchBetLiveNowItems", ToMatchBetItems(result));
		});
	}

	/// <summary>
	/// The matches of two teams; the fixtures (by match id) go to the answer callbacks of method
	/// and to "Matches_Teams" + teamId1 + "_" + teamId2.
	/// </summary>
	public static void RequestMatchesTeams(string method, string teamId1, string teamId2)
	{
		Dictionary<string, object> args = Args("teamId1", teamId1, "teamId2", teamId2);
		Call(null, "GetSportsBookMatchesTeams", args, result => {
			if (result == null)
				return;

			Dictionary<string, Dictionary<string, object>> teams = Table(result, "teams");
			Dictionary<string, TeamInfoFixtureItemData> fixtures = new Dictionary<string, TeamInfoFixtureItemData>();
			foreach (KeyValuePair<string, Dictionary<string, object>> kv in Table(result, "matches"))
				fixtures[kv.Key] = new TeamInfoFixtureItemData(kv.Value, teams);

			Module.SetData("Matches_Teams" + teamId1 + "_" + teamId2, fixtures);
			Module.CallAnswerCallbacks(method, fixtures, args);
		});
	}

	/// <summary>
	/// A team's standing and fixtures.
	/// </summary>
	public static class SportsBookRequestTeamInfoFixtureItems
	{
		/// <summary>
		/// The TeamInfoData goes to the answer callbacks of method, with args {"teamId"}, and to
		/// "TeamInfo" + teamId.
		/// </summary>
		public static void Request(string method, string teamId)
		{
			Dictionary<string, object> args = Args("teamId", teamId);
			Call(null, "GetSportsBookTeamInfo", args, result => {
				if (result == null)
					return;

				Dictionary<string, object> team = Get(result, "team") as Dictionary<string, object>;
				Dictionary<string, Dictionary<string, object>> teams = Table(result, "teams");

				TeamInfoData info = ToTeamInfo(team);
				info.LeagueName = Get(team, "leagueName") as string;
				info.Rank = Convert.ToString(Get(team, "rank"));
				info.Win = Convert.ToString(Get(team, "win"));
				info.Draw = Convert.ToString(Get(team, "draw"));
				info.Loss = Convert.ToString(Get(team, "loss"));
				info.FixtureItems = new Dictionary<string, TeamInfoFixtureItemData>();
				foreach (KeyValuePair<string, Dictionary<string, object>> kv in Table(result, "matches"))
					info.FixtureItems[kv.Key] = new TeamInfoFixtureItemData(kv.Value, teams);

				Module.SetData("TeamInfo" + teamId, info);
				Module.CallAnswerCallbacks(method, info, args);
			});
		}
	}
	#endregion

	#region bet slip
	public static void PullBetslipItems(MonoBehaviour mono)
	{
		Call(mono, "GetSportsBookBetslip", null, PublishBetslip);
	}

	/// <summary>
	/// Adds a pick under the id code with the odds it was picked at; the answer is the whole slip.
	/// </summary>
	public static void BetslipItemAPISave(MonoBehaviour mono, string code, BetslipItemData data)
	{
		object oddsList = (data.oddsInfo != null) ? Get(data.oddsInfo, "oddsList") : null;
		Call(mono, "SaveSportsBookBetslipItem", Args(
			"betslipItemId", code,
			"betId", data.BetId,
			"betPayName", BetCodeToPayName(data.BetCode),
			"stake", (long)data.Stake,
			"oddsList", oddsList), PublishBetslip);
	}

	public static void BetslipItemDelete(MonoBehaviour mono, BetslipItemData data)
	{
		BetslipItemDeleteForId(mono, data.BetslipItemId);
	}

	public static void BetslipItemDeleteForId(MonoBehaviour mono, string betslipItemId)
	{
		Call(mono, "DeleteSportsBookBetslipItem", Args("betslipItemId", betslipItemId), PublishBetslip);
	}

	public static void BetslipItemDeleteAll(MonoBehaviour mono)
	{
		Call(mono, "ClearSportsBookBetslip", null, PublishBetslip);
	}

	private static BetslipItemData GetBetslipItem(string betslipItemId)
	{
		Dictionary<string, BetslipItemData> items = Module.GetData("BetSlipItems") as Dictionary<string, BetslipItemData>;
		BetslipItemData item = null;
		if (items != null && betslipItemId != null)
			items.TryGetValue(betslipItemId, out item);
		return item;
	}

	/// <summary>
	/// Raises the stake by one minimum stake, up to the maximum.
	/// </summary>
	public static void BetslipItemPlus(MonoBehaviour mono, string betslipItemId)
	{
		BetslipItemData item = GetBetslipItem(betslipItemId);
		if (item == null)
			return;

		ulong stake = (ulong)Math.Max(0.0, item.Stake) + SportsBookUtil.BetSlipStakeMinimum;
		BetslipItemSetStake(mono, betslipItemId, stake);
	}

	/// <summary>
	/// Lowers the stake by one minimum stake, down to the minimum.
	/// </summary>
	public static void BetslipItemMinus(MonoBehaviour mono, string betslipItemId)
	{
		BetslipItemData item = GetBetslipItem(betslipItemId);
		if (item == null)
			return;

		ulong current = (ulong)Math.Max(0.0, item.Stake);
		ulong stake = (current > SportsBookUtil.BetSlipStakeMinimum) ? current - SportsBookUtil.BetSlipStakeMinimum : 0UL;
		BetslipItemSetStake(mono, betslipItemId, stake);
	}

	/// <summary>
	/// Sets a stake, kept between the minimum and the maximum stake.
	/// </summary>
	public static void BetslipItemSetStake(MonoBehaviour mono, string betslipItemId, ulong stake)
	{
		if (stake > SportsBookUtil.BetSlipStakeMaximum) stake = SportsBookUtil.BetSlipStakeMaximum;
		if (stake < SportsBookUtil.BetSlipStakeMinimum) stake = SportsBookUtil.BetSlipStakeMinimum;

		Call(mono, "SetSportsBookBetslipItemStake", Args("betslipItemId", betslipItemId, "stake", (long)stake), PublishBetslip);
	}

	/// <summary>
	/// Takes the odds now on offer for every pick of the slip.
	/// </summary>
	public static void BetslipItemsUpdateOdds(MonoBehaviour mono)
	{
		Call(mono, "UpdateSportsBookBetslipOdds", null, PublishBetslip);
	}

	/// <summary>
	/// Places the picks with these ids at their saved stakes and odds. The answer has "result"
	/// ("OK", "OddsChanged", "BetClosed", "OverCount", "NotEnoughMoney"), the slip left, the
	/// chips after the bet ("asset") and, for OverCount, "overCount". onResult gets the answer,
	/// or null when the call failed.
	/// </summary>
	public static void BetslipPlaceBet(MonoBehaviour mono, List<string> betslipItemIds, Action<Dictionary<string, object>> onResult)
	{
		PopupTools.ShowLoading(true);
		Call(mono, "PlaceSportsBookBet", Args("betslipItemIds", new List<object>(betslipItemIds.ToArray())), result => {
			PopupTools.ShowLoading(false);
			if (result != null)
			{
				object asset = Get(result, "asset");
				if (asset != null)
					ZalbeZa<MyInfo>.Instance.PokerMoney = (long)ObjectToDouble(asset);

				PublishBetslip(result);
			}

			if (onResult != null)
				onResult(result);
		});
	}
	#endregion

	#region my bets and my teams
	/// <summary>
	/// The player's bets, open and settled: "MybetItems" (MybetItemData by id).
	/// </summary>
	public static void PullMybetItems2(MonoBehaviour mono)
	{
		PopupTools.ShowLoading(true);
		Call(mono, "GetSportsBookMyBets", null, result => {
			PopupTools.ShowLoading(false);
			if (result == null)
				return;

			Dictionary<string, Dictionary<string, object>> bets = Table(result, "bets");
			Dictionary<string, Dictionary<string, object>> matches = Table(result, "matches");
			Dictionary<string, Dictionary<string, object>> teams = Table(result, "teams");
			Dictionary<string, Dictionary<string, object>> leagues = Table(result, "leagues");

			Dictionary<string, MybetItemData> items = new Dictionary<string, MybetItemData>();
			foreach (KeyValuePair<string, Dictionary<string, object>> kv in Table(result, "mybets"))
				items[kv.Key] = new MybetItemData(kv.Value, bets, matches, teams, leagues);

			Module.SetData("MybetItems", items);
		});
	}

	/// <summary>
	/// The player's teams: "MyTeam" (TeamInfoData by "myteam" + record id).
	/// </summary>
	public static void RequestMyTeam()
	{
		Call(null, "GetSportsBookMyTeams", null, result => {
			if (result == null)
				return;

			Dictionary<string, TeamInfoData> items = new Dictionary<string, TeamInfoData>();
			foreach (KeyValuePair<string, Dictionary<string, object>> kv in Table(result, "myteams"))
				items["myteam" + kv.Key] = ToTeamInfo(Get(kv.Value, "team") as Dictionary<string, object>);

			Module.SetData("MyTeam", items);
		});
	}

	/// <summary>
	/// The answer {"_id", "team": {"_id", "name", "gameName"}} goes to "MyTeam_Item_Add".
	/// </summary>
	public static void RequestMyTeamItemAdd(MonoBehaviour mono, string teamId)
	{
		Call(mono, "AddSportsBookMyTeam", Args("teamId", teamId), result => {
			if (result != null)
				Module.SetData("MyTeam_Item_Add", result);
		});
	}

	/// <summary>
	/// The answer {"_id"} (the record removed) goes to "MyTeam_Item_Delete".
	/// </summary>
	public static void RequestMyTeamItemDelete(MonoBehaviour mono, string teamId)
	{
		Call(mono, "DeleteSportsBookMyTeam", Args("teamId", teamId), result => {
			if (result != null)
				Module.SetData("MyTeam_Item_Delete", result);
		});
	}

	public static void RequestMyTeamItemRemoveAll(MonoBehaviour mono)
	{
		Call(mono, "DeleteAllSportsBookMyTeams", null, result => {
			if (result != null)
				Module.SetData("MyTeam_Item_RemoveAll", result);
		});
	}
	#endregion

	#region other
	/// <summary>
	/// The running time event ({"event": {...}}) goes to "Time_Event"; null when there is none.
	/// </summary>
	public static void RequestTimeEvent()
	{
		Call(null, "GetSportsBookTimeEvent", null, result => {
			if (result == null)
				return;

			Module.SetData("Time_Event", Get(result, "event") as Dictionary<string, object>);
		});
	}

	public static void RequestDeviceTokenUpdate()
	{
		Call(null, "UpdateSportsBookDeviceToken", Args(
			"deviceToken", PushServiceInfo.DeviceToken.Trim(),
			"platform", ZalbeZa<ClientInfo>.Instance.Platform), null);
	}

	/// <summary>
	/// Sends the push on/off setting ("Y"/"N") for sportsbook pushes.
	/// </summary>
	public static void RequestPushNotificationSettingUpdate()
	{
		Call(null, "UpdateSportsBookPushSetting", Args("push", PushServiceInfo.IsPushEnabled ? "Y" : "N"), null);
	}

	/// <summary>
	/// Tells the server what the player does (enter, leave, league chosen); nothing comes back.
	/// </summary>
	public static void HiServer(MonoBehaviour mono, string gameName, string action, string param = "")
	{
		Call(mono, "SportsBookHi", Args("gameName", gameName ?? string.Empty, "action", action, "param", param ?? string.Empty), null);
	}
	#endregion
}
