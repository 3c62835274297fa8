using System.Collections.Generic;
using System.Linq;
using DataPool;
using DrareVo.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 19 through the running program: the sportsbook entered from the lobby, its requests over the web
    /// call to the stand-in's book; then the rules its screens rest on (slip return, the answers' JSON rows).</summary>
    public class SportsBookRunTests : HostTest
    {
        static SportsBookModule Module => ZalbeZa<SportsBookModule>.Instance;

        void EnterSportsBook()
        {
            StartToLobby();
            Command("send SportsBook LoadScene");
            Assert.True(Run(() => Object.FindObjectOfType<SportsBookUI>() != null && Module.GetData("Leagues") != null),
                "sportsbook not entered; errors: " + string.Join(" | ", EngineLoop.Errors));
        }

        [Fact]
        public void PlacedSelectionAppearsInMyBetsAndLowersTheMoney()
        {
            EnterSportsBook();
            var ui = Object.FindObjectOfType<SportsBookUI>();
            SportsBookAPI.PullMatchBetItems(ui, "Soccer", "");
            Assert.True(Run(() => Module.GetData("MatchBetItemsSoccer") != null));
            MatchBetItemData open = ((Dictionary<string, MatchBetItemData>)Module.GetData("MatchBetItemsSoccer")).Values.First(m => !m.BetClosed);

            SportsBookAPI.BetslipItemAPISave(ui, "betslipitem1", new BetslipItemData { BetId = open.BetId, BetCode = 0, oddsInfo = open.oddsInfo, Stake = 1000 });
            Assert.True(Run(() => (Module.GetData("BetSlipItems") as Dictionary<string, BetslipItemData>)?.Count == 1));

            long before = Server.State.ByUsn(MyInfo.Instance.USN).Money;
            Dictionary<string, object> answer = null;
            SportsBookAPI.BetslipPlaceBet(ui, new List<string> { "betslipitem1" }, r => answer = r);
            Assert.True(Run(() => answer != null));
            Assert.Equal("OK", answer["result"]);
            Assert.Equal(before - 1000, Server.State.ByUsn(MyInfo.Instance.USN).Money);
            Assert.Equal(before - 1000, MyInfo.Instance.PokerMoney);
            Assert.Empty((Dictionary<string, BetslipItemData>)Module.GetData("BetSlipItems"));

            SportsBookAPI.PullMybetItems2(ui);
            Assert.True(Run(() => Module.GetData("MybetItems") is Dictionary<string, MybetItemData> d && d.Count == 1));
            MybetItemData mine = ((Dictionary<string, MybetItemData>)Module.GetData("MybetItems")).Values.Single();
            Assert.Equal((open.BetId, 1000.0, (int)MybetType.Inprogress), (mine.BetId, mine.Stake, mine.MybetProgress));
        }

        [Fact]
        public void ChoosingSoccerListsItsMatches()
        {
            EnterSportsBook();
            Command("send SportsBookMainMenu OnClickGame Soccer");
            var list = Object.FindObjectOfType<MatchBetList>();
            // Soccer: two leagues, each with a match played now and two to come (last week's is dropped); Leeds play only later.
            Assert.True(Run(() => list.GetGameName() == "Soccer" && list.GetComponentsInChildren<MatchBetItem>().Length == 6
                && list.GetComponentsInChildren<UILabel>().Any(l => l.text == "Leeds Whites")),
                "soccer list: " + list.GetComponentsInChildren<MatchBetItem>().Length + "; errors: " + string.Join(" | ", EngineLoop.Errors));
        }

        [Fact]
        public void TeamAddedToMyTeamsIsListed()
        {
            EnterSportsBook();
            var ui = Object.FindObjectOfType<SportsBookUI>();
            SportsBookAPI.RequestMyTeamItemAdd(ui, "team1");
            Assert.True(Run(() => Module.GetData("MyTeam_Item_Add") != null));
            SportsBookAPI.RequestMyTeam();
            Assert.True(Run(() => Module.GetData("MyTeam") is Dictionary<string, TeamInfoData> d && d.Count == 1));
            TeamInfoData team = ((Dictionary<string, TeamInfoData>)Module.GetData("MyTeam")).Values.Single();
            Assert.Equal(("team1", "London Lions"), (team.TeamId, team.TeamName));
        }

        [Fact]
        public void SlipReturnIsStakeTimesOnePlusRateRoundedDown()
        {
            Assert.Equal(1850, new BetslipItemData { BetRate = 0.85, Stake = 1000 }.ToReturn);
            Assert.Equal(3, new BetslipItemData { BetRate = 0.99, Stake = 2 }.ToReturn);   // 3.98 -> 3
            Assert.Equal(0, new BetslipItemData { BetRate = 1.5, Stake = 0 }.ToReturn);
        }

        static Dictionary<string, Dictionary<string, object>> Table(string json) =>
            ((Dictionary<string, object>)MiniJSON.Json.Deserialize(json)).ToDictionary(kv => kv.Key, kv => (Dictionary<string, object>)kv.Value);

        const string Matches = "{\"m1\":{\"leagueId\":\"l1\",\"teamIds\":[\"t1\",\"t2\"],\"startAt\":\"2020-05-01T18:00:00\",\"matchState\":8," +
                               "\"matchScore\":{\"scores\":[2,1],\"winner\":0}}}";
        const string Teams = "{\"t1\":{\"_id\":\"t1\",\"name\":\"Home\"},\"t2\":{\"_id\":\"t2\",\"name\":\"Away\"}}";
        const string Leagues = "{\"l1\":{\"_id\":\"l1\",\"name\":\"EPL\",\"teamIds\":[\"t1\",\"t2\"]}}";
        const string Bets = "{\"b1\":{\"_id\":\"b1\",\"matchId\":\"m1\",\"betState\":9,\"betCloseAt\":\"2020-05-01T18:00:00\"," +
                            "\"oddsList\":{\"win_0\":{\"happen\":10,\"nothappen\":8},\"draw\":{\"happen\":10,\"nothappen\":25},\"win_1\":{\"happen\":4,\"nothappen\":6}}," +
                            "\"last\":{\"oddsList\":{\"win_0\":{\"happen\":10,\"nothappen\":9},\"draw\":{\"happen\":10,\"nothappen\":25},\"win_1\":{\"happen\":4,\"nothappen\":5}}}}}";

        [Fact]
        public void MatchBetRowFromJsonReadsScoresClosingAndLastOdds()
        {
            var data = new MatchBetItemData(0, Table(Bets)["b1"], Table(Matches), Table(Teams), Table(Leagues));
            Assert.Equal((2, 1), (data.TeamHomeScore, data.TeamAwayScore));     // past scheduled: scores shown
            Assert.True(data.BetClosed);                                         // state 9
            Assert.Equal((0.8, 1.5), (data.BetHomeRate, data.BetAwayRate));
            Assert.Equal((0.9, 1.25), (data.BetHomeRateOld, data.BetAwayRateOld));
            Assert.False(data.isLive());                                         // complete
            Assert.Equal("00", data.BetTypeStr);
        }

        [Fact]
        public void MybetRowFromJsonIsWonWhenTheWinnerIsThePick()
        {
            string mybet = "{\"_id\":\"x\",\"betId\":\"b1\",\"betPayName\":\"win_0\",\"oddsList\":{\"win_0\":{\"happen\":10,\"nothappen\":8}}," +
                           "\"assetValue\":1000,\"mybetState\":10,\"created\":\"2020-05-01T12:00:00\",\"returnAssetValue\":1800}";
            var row = new MybetItemData((Dictionary<string, object>)MiniJSON.Json.Deserialize(mybet), Table(Bets), Table(Matches), Table(Teams), Table(Leagues));
            Assert.Equal((int)MybetType.Success, row.MybetProgress);
            Assert.Equal(("EPL", "Home", "Away"), (row.LeagueName, row.TeamHomeName, row.TeamAwayName));
            Assert.Equal((1000.0, 0.8, 1800.0), (row.Stake, row.BetRate, row.Return));

            string lost = mybet.Replace("\"win_0\"", "\"win_1\"").Replace(",\"returnAssetValue\":1800", "");
            var lostRow = new MybetItemData((Dictionary<string, object>)MiniJSON.Json.Deserialize(lost), Table(Bets), Table(Matches), Table(Teams), Table(Leagues));
            Assert.Equal(((int)MybetType.Fail, (int)MybetPickType.Away, -1000.0), (lostRow.MybetProgress, lostRow.BetCode, lostRow.Return));
        }

        [Fact]
        public void TeamFixtureFromJsonReadsWinnerAndScores()
        {
            var fixture = new TeamInfoFixtureItemData(Table(Matches)["m1"], Table(Teams));
            Assert.Equal(("Home", "Away", 0, 2, 1), (fixture.TeamHomeName, fixture.TeamAwayName, fixture.ScoreWinner.Value, fixture.ScoreHome, fixture.ScoreAway));
            var unplayed = new TeamInfoFixtureItemData((Dictionary<string, object>)MiniJSON.Json.Deserialize(
                "{\"teamIds\":[\"t1\",\"t2\"],\"startAt\":\"2030-01-01T00:00:00\",\"matchScore\":{}}"), Table(Teams));
            Assert.Null(unplayed.ScoreWinner);
        }
    }
}
