// Stands in for the sportsbook API server. The client (SportsBookAPI, SequenceContents.SportsBookApiCall) sends each
// call as a web call (service 9, Code 15) to <membership.sportsbook_baseurl> + "api/call" with the body
// {"_callno": n, "body": {"method": M, "usn": "...", ...}}; the answer's body is {"_callno": n, "success": true,
// "result": {"body": <payload>}} (without "result" the client's callback waits forever).
// The book (a few leagues per sport, their teams, matches with scores and bets with odds) is made when the server
// starts; each player has a bet slip, placed bets and teams. Placing takes the chips from the account and answers
// the chips left ("asset"). The matches run on the book's clock (ClockRate × the machine's, from the book's opening):
// live from the kick-off (betting closed) for MatchLength, then over with the score the book holds; each call first
// settles the bets on the matches that ended: a won bet pays the stake × (1 + its odds' rate) into the account.
// Record shapes (the client's data classes read them): bet {_id, matchId, betType 0 (home/draw/away) | 1 (no draw),
// betState, betCloseAt, oddsList {win_0|draw|win_1: {happen, nothappen}}}; match {leagueId, teamIds [home, away],
// startAt, matchState, matchProgressStr?, matchScore {scores?, winner?}}; team {_id, name, gameName}; league {_id,
// name, categoryName, gameName, teamIds}; slip item {betId, betPayName, stake, oddsList}; mybet {_id, betId,
// betPayName, oddsList, assetValue, mybetState 0 | -1 | 10, created}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Host.Server
{
    public static partial class Handlers
    {
        static void RegisterSportsBook(GameServer g)
        {
            var book = new SportsBookStandIn(g.State);
            WebCalls["/sportsbook/api/call"] = book.Call;
        }
    }

    public class SportsBookStandIn
    {
        /// <summary>Placed bets a player may make a day (the client's over-bet popup says 10).</summary>
        public const int DailyLimit = 10;
        public static readonly TimeSpan MatchLength = TimeSpan.FromHours(2);
        /// <summary>How fast the book's clock runs (server-config.json {"standin":{"sportsbook_clock":n}}; tests raise it).</summary>
        public static double ClockRate = 1;
        readonly DateTime opened = DateTime.Now;
        DateTime Now => opened.AddTicks((long)((DateTime.Now - opened).Ticks * ClockRate));
        /// <summary>The score each match ends with.</summary>
        readonly Dictionary<string, long[]> finals = new Dictionary<string, long[]>();

        class Player
        {
            public readonly Dictionary<string, Dictionary<string, object>> Slip = new Dictionary<string, Dictionary<string, object>>();
            public readonly Dictionary<string, Dictionary<string, object>> Bets = new Dictionary<string, Dictionary<string, object>>();
            public readonly Dictionary<string, Dictionary<string, object>> Teams = new Dictionary<string, Dictionary<string, object>>();
        }

        readonly State state;
        readonly object sync = new object();
        readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        int nextId = 1;

        public readonly Dictionary<string, Dictionary<string, object>> Leagues = new Dictionary<string, Dictionary<string, object>>();
        public readonly Dictionary<string, Dictionary<string, object>> Teams = new Dictionary<string, Dictionary<string, object>>();
        public readonly Dictionary<string, Dictionary<string, object>> Matches = new Dictionary<string, Dictionary<string, object>>();
        public readonly Dictionary<string, Dictionary<string, object>> BetsOffered = new Dictionary<string, Dictionary<string, object>>();

        static readonly (string game, string category, string league, string[] teams)[] Seed =
        {
            ("Soccer", "England", "Premier League", new[] { "London Lions", "Manchester Blues", "Liverpool Reds", "Leeds Whites" }),
            ("Soccer", "Spain", "La Liga", new[] { "Madrid Royals", "Barcelona Stripes", "Sevilla Suns", "Valencia Bats" }),
            ("Football", "USA", "NFL", new[] { "Boston Patriots", "Dallas Stars", "Denver Horses", "Miami Fins" }),
            ("Basketball", "USA", "NBA", new[] { "Chicago Bulls", "Boston Greens", "LA Lakers", "Utah Notes" }),
            ("Baseball", "USA", "MLB", new[] { "New York Yanks", "Boston Socks", "Chicago Cubs", "Seattle Mariners" }),
            ("Ice Hockey", "USA", "NHL", new[] { "Toronto Leafs", "Montreal Habs", "Detroit Wings", "Boston Bears" }),
        };

        public SportsBookStandIn(State state)
        {
            this.state = state;
            DateTime now = DateTime.Now;
            int l = 0, t = 0, m = 0;
            foreach (var s in Seed)
            {
                string leagueId = "league" + (++l);
                var teamIds = new List<object>();
                foreach (string name in s.teams)
                {
                    string teamId = "team" + (++t);
                    Teams[teamId] = new Dictionary<string, object> { ["_id"] = teamId, ["name"] = name, ["gameName"] = s.game };
                    teamIds.Add(teamId);
                }
                Leagues[leagueId] = new Dictionary<string, object>
                {
                    ["_id"] = leagueId, ["name"] = s.league, ["categoryName"] = s.category, ["gameName"] = s.game, ["teamIds"] = teamIds,
                };
                bool draw = s.game == "Soccer" || s.game == "Ice Hockey";
                // Per league: one match played now (with its score), two to come, one finished last week.
                AddMatch(++m, leagueId, teamIds[0], teamIds[1], now.AddMinutes(-40), 3, "40'", new long[] { 1, 0 }, null, draw);
                AddMatch(++m, leagueId, teamIds[2], teamIds[3], now.AddDays(1).Date.AddHours(18), 1, null, null, null, draw);
                AddMatch(++m, leagueId, teamIds[1], teamIds[2], now.AddDays(2).Date.AddHours(20), 1, null, null, null, draw);
                AddMatch(++m, leagueId, teamIds[3], teamIds[0], now.AddDays(-7).Date.AddHours(19), 8, null, new long[] { 2, 1 }, 0L, draw);
            }
        }

        static string Time(DateTime t) => t.ToString("yyyy-MM-ddTHH:mm:ss");

        static Dictionary<string, object> Odds(long happen, long nothappen) =>
            new Dictionary<string, object> { ["happen"] = happen, ["nothappen"] = nothappen };

        void AddMatch(int n, string leagueId, object home, object away, DateTime startAt, int matchState, string progress, long[] scores, long? winner, bool draw)
        {
            string matchId = "match" + n, betId = "bet" + n;
            var score = new Dictionary<string, object>();
            if (scores != null) score["scores"] = scores.Cast<object>().ToList();
            if (winner != null) score["winner"] = winner.Value;
            var match = new Dictionary<string, object>
            {
                ["_id"] = matchId, ["leagueId"] = leagueId, ["teamIds"] = new List<object> { home, away },
                ["startAt"] = Time(startAt), ["matchState"] = matchState, ["matchScore"] = score,
            };
            if (progress != null) match["matchProgressStr"] = progress;
            Matches[matchId] = match;
            finals[matchId] = scores ?? new long[] { n % 3 + (!draw && n % 3 == n % 2 ? 1 : 0), n % 2 };
            // Odds vary with the match number: home 10 : (8..14), draw 10 : 25 (none without a draw), away 10 : (18..12).
            var odds = new Dictionary<string, object>
            {
                ["win_0"] = Odds(10, 8 + n % 7),
                ["draw"] = draw ? Odds(10, 25) : Odds(0, 0),
                ["win_1"] = Odds(10, 18 - n % 7),
            };
            BetsOffered[betId] = new Dictionary<string, object>
            {
                ["_id"] = betId, ["matchId"] = matchId, ["betType"] = draw ? 0 : 1,
                // Betting closes at the kick-off: the match played now and the finished one are closed. betCloseAt is the
                // match's end (2 h on): MatchBetList lists a sport's bets only while betCloseAt is after the start.
                ["betState"] = startAt > DateTime.Now ? 1 : 9, ["betCloseAt"] = Time(startAt.AddHours(2)), ["oddsList"] = odds,
            };
        }

        /// <summary>One web call: {"_callno", "body": {"method", "usn", ...}} -> {"_callno", "success", "result": {"body"}}.</summary>
        public object Call(Session session, string body)
        {
            Dictionary<string, object> request = ToObject(JsonDocument.Parse(body).RootElement) as Dictionary<string, object>;
            object callno = request.TryGetValue("_callno", out object c) ? c : 0L;
            var args = request.TryGetValue("body", out object b) ? b as Dictionary<string, object> : null;
            args ??= new Dictionary<string, object>();
            string method = Str(args, "method");
            object payload;
            lock (sync)
            {
                Advance();
                payload = Answer(session, method, args);
            }
            if (payload == null) GameServer.Log("sportsbook: no method " + method + " (answered {})");
            return new Dictionary<string, object>
            {
                ["_callno"] = callno, ["success"] = true,
                ["result"] = new Dictionary<string, object> { ["body"] = payload ?? new Dictionary<string, object>() },
            };
        }

        /// <summary>The matches at the book's time: live since the kick-off (the minute played), over after MatchLength with
        /// the score held, and the placed bets on those over settled.</summary>
        void Advance()
        {
            DateTime now = Now;
            foreach (var kv in Matches.Where(m => Convert.ToInt32(m.Value["matchState"]) < 8))
            {
                var m = kv.Value;
                DateTime start = DateTime.Parse((string)m["startAt"]);
                if (now < start) continue;
                BetsOffered["bet" + kv.Key.Substring(5)]["betState"] = 9;
                long[] final = finals[kv.Key];
                var score = new Dictionary<string, object> { ["scores"] = final.Cast<object>().ToList() };
                m["matchScore"] = score;
                if (now < start + MatchLength) { m["matchState"] = 3; m["matchProgressStr"] = Math.Min(90, (int)(now - start).TotalMinutes) + "'"; continue; }
                m["matchState"] = 8;
                m.Remove("matchProgressStr");
                score["winner"] = final[0] == final[1] ? -1L : final[0] > final[1] ? 0L : 1L;
            }
            foreach (var p in players)
                foreach (var mybet in p.Value.Bets.Values.Where(b => Convert.ToInt64(b["mybetState"]) == 0))
                {
                    var match = Matches[(string)BetsOffered[(string)mybet["betId"]]["matchId"]];
                    if (Convert.ToInt32(match["matchState"]) < 8) continue;
                    mybet["mybetState"] = 10L;
                    string pick = (string)mybet["betPayName"];
                    long winner = Convert.ToInt64(((Dictionary<string, object>)match["matchScore"])["winner"]);
                    if (pick != (winner == -1 ? "draw" : "win_" + winner)) continue;
                    var odds = (Dictionary<string, object>)((Dictionary<string, object>)mybet["oddsList"])[pick];
                    long paid = (long)(Convert.ToInt64(mybet["assetValue"]) * (1 + SportsBookAPI.GetRate2(Convert.ToDouble(odds["happen"]), Convert.ToDouble(odds["nothappen"]))));
                    mybet["returnAssetValue"] = paid;
                    Account account = state.ByUsn(p.Key);
                    if (account != null) state.Change(account, a => a.Money += paid);
                }
        }

        Player PlayerOf(Session s)
        {
            int usn = s.Account?.Usn ?? s.Usn;
            if (!players.TryGetValue(usn, out Player p)) players[usn] = p = new Player();
            return p;
        }

        object Answer(Session s, string method, Dictionary<string, object> a)
        {
            Player p = PlayerOf(s);
            switch (method)
            {
                case "GetSportsBookLeagues":
                    return new Dictionary<string, object> { ["leagues"] = Leagues, ["teams"] = Teams };
                case "GetSportsBookMatchBets":
                {
                    // An empty sport is the first one; an empty league is every league of the sport.
                    string game = Str(a, "gameName");
                    if (string.IsNullOrEmpty(game)) game = Seed[0].game;
                    string league = Str(a, "leagueName");
                    var bets = BetsOffered.Where(kv =>
                    {
                        var lg = Leagues[(string)Matches[(string)kv.Value["matchId"]]["leagueId"]];
                        return (string)lg["gameName"] == game && (string.IsNullOrEmpty(league) || (string)lg["name"] == league);
                    }).ToDictionary(kv => kv.Key, kv => kv.Value);
                    var answer = Tables(bets.Values);
                    answer["gameName"] = game;
                    answer["bets"] = bets;
                    return answer;
                }
                case "GetSportsBookLiveNowMatchBets":
                {
                    var bets = BetsOffered.Where(kv => Convert.ToInt32(Matches[(string)kv.Value["matchId"]]["matchState"]) == 3).ToDictionary(kv => kv.Key, kv => kv.Value);
                    var answer = Tables(bets.Values);
                    answer["bets"] = bets;
                    return answer;
                }
                case "GetSportsBookMatchesTeams":
                {
                    string t1 = Str(a, "teamId1"), t2 = Str(a, "teamId2");
                    var matches = Matches.Where(kv => HasTeam(kv.Value, t1) && HasTeam(kv.Value, t2)).ToDictionary(kv => kv.Key, kv => kv.Value);
                    return new Dictionary<string, object> { ["matches"] = matches, ["teams"] = Teams };
                }
                case "GetSportsBookTeamInfo":
                    return TeamInfo(Str(a, "teamId"));
                case "GetSportsBookBetslip":
                case "UpdateSportsBookBetslipOdds":
                    if (method == "UpdateSportsBookBetslipOdds")
                        foreach (var item in p.Slip.Values)
                            if (BetsOffered.TryGetValue((string)item["betId"], out var bet)) item["oddsList"] = bet["oddsList"];
                    return Slip(p);
                case "ClearSportsBookBetslip":
                    p.Slip.Clear();
                    return Slip(p);
                case "SaveSportsBookBetslipItem":
                {
                    string id = Str(a, "betslipItemId");
                    if (string.IsNullOrEmpty(id)) id = "slip" + nextId++;
                    p.Slip[id] = new Dictionary<string, object>
                    {
                        ["_id"] = id, ["betId"] = Str(a, "betId"), ["betPayName"] = Str(a, "betPayName"),
                        ["stake"] = Long(a, "stake"), ["oddsList"] = a.TryGetValue("oddsList", out object o) ? o : null,
                    };
                    return Slip(p);
                }
                case "DeleteSportsBookBetslipItem":
                    p.Slip.Remove(Str(a, "betslipItemId") ?? "");
                    return Slip(p);
                case "SetSportsBookBetslipItemStake":
                    if (p.Slip.TryGetValue(Str(a, "betslipItemId") ?? "", out var slipItem)) slipItem["stake"] = Long(a, "stake");
                    return Slip(p);
                case "PlaceSportsBookBet":
                    return Place(s, p, a);
                case "GetSportsBookMyBets":
                {
                    var answer = Tables(p.Bets.Values.Select(mb => BetsOffered[(string)mb["betId"]]));
                    answer["mybets"] = p.Bets;
                    answer["bets"] = p.Bets.Values.Select(mb => (string)mb["betId"]).Distinct().ToDictionary(id => id, id => BetsOffered[id]);
                    return answer;
                }
                case "GetSportsBookMyTeams":
                    return new Dictionary<string, object> { ["myteams"] = p.Teams };
                case "AddSportsBookMyTeam":
                {
                    string teamId = Str(a, "teamId");
                    if (teamId == null || !Teams.TryGetValue(teamId, out var team)) return new Dictionary<string, object>();
                    var mine = p.Teams.Values.FirstOrDefault(r => ((Dictionary<string, object>)r["team"])["_id"] as string == teamId);
                    if (mine == null)
                    {
                        string id = "myteam" + nextId++;
                        p.Teams[id] = mine = new Dictionary<string, object> { ["_id"] = id, ["team"] = team };
                    }
                    return mine;
                }
                case "DeleteSportsBookMyTeam":
                {
                    string teamId = Str(a, "teamId");
                    var mine = p.Teams.Values.FirstOrDefault(r => ((Dictionary<string, object>)r["team"])["_id"] as string == teamId);
                    if (mine == null) return new Dictionary<string, object>();
                    p.Teams.Remove((string)mine["_id"]);
                    return new Dictionary<string, object> { ["_id"] = mine["_id"] };
                }
                case "DeleteAllSportsBookMyTeams":
                    p.Teams.Clear();
                    return new Dictionary<string, object>();
                case "GetSportsBookTimeEvent":
                    return new Dictionary<string, object>
                    {
                        ["event"] = new Dictionary<string, object>
                        {
                            ["_id"] = "event1", ["gameName"] = "Soccer", ["title"] = "Soccer Week",
                            ["description"] = "Bet on soccer this week.",
                            ["startAt"] = Time(DateTime.Now.Date.AddDays(-1)), ["endAt"] = Time(DateTime.Now.Date.AddDays(6)),
                        },
                    };
                case "UpdateSportsBookDeviceToken":
                case "UpdateSportsBookPushSetting":
                case "SportsBookHi":
                    return new Dictionary<string, object>();
            }
            return null;
        }

        /// <summary>Places the picks named: checks their odds, the day's count and the chips, then takes the chips,
        /// adds the bets and drops the placed picks from the slip.</summary>
        object Place(Session s, Player p, Dictionary<string, object> a)
        {
            var ids = (a.TryGetValue("betslipItemIds", out object o) ? o as List<object> : null)?.OfType<string>().Where(p.Slip.ContainsKey).ToList()
                      ?? new List<string>();
            Dictionary<string, object> answer;
            string result = "OK", message = "Your bet is placed.";
            long total = ids.Sum(id => Convert.ToInt64(p.Slip[id]["stake"]));
            int today = p.Bets.Values.Count(b => DateTime.Parse((string)b["created"]).Date == DateTime.Now.Date);
            foreach (string id in ids)
            {
                var item = p.Slip[id];
                var bet = BetsOffered.TryGetValue((string)item["betId"], out var b) ? b : null;
                if (bet == null || Convert.ToInt64(bet["betState"]) >= 9) { result = "BetClosed"; message = "Betting on this match has closed."; break; }
                if (!SameOdds(item["oddsList"], bet["oddsList"], (string)item["betPayName"])) { result = "OddsChanged"; message = "The odds have changed."; break; }
            }
            if (result == "OK" && today + ids.Count > DailyLimit) { result = "OverCount"; message = "Too many bets today."; }
            Account account = s.Account;
            if (result == "OK" && (account == null || account.Money < total)) { result = "NotEnoughMoney"; message = "Not enough chips."; }
            if (result == "OK" && ids.Count > 0)
            {
                state.Change(account, x => x.Money -= total);
                foreach (string id in ids)
                {
                    var item = p.Slip[id];
                    string mybetId = "mybet" + nextId++;
                    p.Bets[mybetId] = new Dictionary<string, object>
                    {
                        ["_id"] = mybetId, ["betId"] = item["betId"], ["betPayName"] = item["betPayName"], ["oddsList"] = item["oddsList"],
                        ["assetValue"] = Convert.ToInt64(item["stake"]), ["mybetState"] = 0L, ["created"] = Time(DateTime.Now),
                    };
                    p.Slip.Remove(id);
                }
            }
            answer = Slip(p);
            answer["result"] = result;
            answer["message"] = message;
            if (result == "OverCount") answer["overCount"] = today;
            if (account != null) answer["asset"] = account.Money;
            return answer;
        }

        Dictionary<string, object> Slip(Player p)
        {
            var answer = Tables(p.Slip.Values.Select(i => BetsOffered.TryGetValue((string)i["betId"] ?? "", out var b) ? b : null).Where(b => b != null));
            answer["betslip"] = p.Slip;
            answer["bets"] = p.Slip.Values.Select(i => (string)i["betId"]).Where(id => id != null && BetsOffered.ContainsKey(id)).Distinct()
                .ToDictionary(id => id, id => BetsOffered[id]);
            return answer;
        }

        /// <summary>{matches, teams, leagues} behind these bets.</summary>
        Dictionary<string, object> Tables(IEnumerable<Dictionary<string, object>> bets)
        {
            var matches = bets.Select(b => (string)b["matchId"]).Distinct().ToDictionary(id => id, id => Matches[id]);
            return new Dictionary<string, object> { ["matches"] = matches, ["teams"] = Teams, ["leagues"] = Leagues };
        }

        object TeamInfo(string teamId)
        {
            if (teamId == null || !Teams.TryGetValue(teamId, out var team)) return new Dictionary<string, object>();
            var league = Leagues.Values.First(l => ((List<object>)l["teamIds"]).Contains(teamId));
            var matches = Matches.Where(kv => HasTeam(kv.Value, teamId)).ToDictionary(kv => kv.Key, kv => kv.Value);
            long win = 0, draw = 0, loss = 0;
            foreach (var m in matches.Values)
            {
                var score = (Dictionary<string, object>)m["matchScore"];
                if (!score.TryGetValue("winner", out object w)) continue;
                int side = ((List<object>)m["teamIds"]).IndexOf(teamId);
                if ((long)w == -1) draw++; else if ((long)w == side) win++; else loss++;
            }
            return new Dictionary<string, object>
            {
                ["team"] = new Dictionary<string, object>
                {
                    ["_id"] = teamId, ["name"] = team["name"], ["leagueName"] = league["name"],
                    ["rank"] = ((List<object>)league["teamIds"]).IndexOf(teamId) + 1, ["win"] = win, ["draw"] = draw, ["loss"] = loss,
                },
                ["matches"] = matches,
                ["teams"] = Teams,
            };
        }

        /// <summary>The pick's odds saved in the slip are the ones on offer.</summary>
        static bool SameOdds(object saved, object now, string payName)
        {
            var a = (saved as Dictionary<string, object>)?.GetValueOrDefault(payName ?? "") as Dictionary<string, object>;
            var b = (now as Dictionary<string, object>)?.GetValueOrDefault(payName ?? "") as Dictionary<string, object>;
            return a != null && b != null && Convert.ToDouble(a["happen"]) == Convert.ToDouble(b["happen"])
                && Convert.ToDouble(a["nothappen"]) == Convert.ToDouble(b["nothappen"]);
        }

        static bool HasTeam(Dictionary<string, object> match, string teamId) => teamId != null && ((List<object>)match["teamIds"]).Contains(teamId);

        static string Str(Dictionary<string, object> a, string key) => a.TryGetValue(key, out object v) ? v as string : null;

        static long Long(Dictionary<string, object> a, string key) => a.TryGetValue(key, out object v) && v != null ? Convert.ToInt64(v) : 0;

        /// <summary>A JSON value as dictionaries, lists, strings, longs, doubles and bools.</summary>
        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(x => x.Name, x => ToObject(x.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
