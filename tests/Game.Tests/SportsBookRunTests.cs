using System.Collections.Generic;
using System.Linq;
using DataPool;
using DrareVo.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The sportsbook through the running program: entered from the lobby, its requests over the web call to
    /// the stand-in's book; then the rules its screens rest on (the answers' JSON rows).</summary>
    public class SportsBookRunTests : HostTest
    {
        /// <summary>
        /// The slip, the leagues and the my-team entries are all read from this one module instance
        /// through string keys passed to GetData.
        /// </summary>
        static SportsBookModule Module => ZalbeZa<SportsBookModule>.Instance;

        /// <summary>
        /// Shared entry step: it reaches the lobby, asks for the sportsbook scene, then waits for
        /// both the UI object and the league data before any test clicks.
        /// </summary>
        void EnterSportsBook()
        {
            StartToLobby();
            Command("send SportsBook LoadScene");
            // Both checks are needed because the scene's UI can exist before the leagues answer
            // has arrived, and clicks made before that would find no rows.
            Assert.True(Run(() => Object.FindObjectOfType<SportsBookUI>() != null && Module.GetData("Leagues") != null),
                "sportsbook not entered; errors: " + string.Join(" | ", EngineLoop.Errors));
        }

        [Fact]
        public void TickedSelectionStakedUpAndPlacedAppearsInMyBetsAndLowersTheMoney()
        {
            EnterSportsBook();
            Command("send SportsBookMainMenu OnClickGame Soccer");
            var list = Object.FindObjectOfType<MatchBetList>();
            // Waiting for a known team label ensures the soccer rows are built before the
            // checkboxes below are addressed by their object paths.
            Assert.True(Run(() => list.GetComponentsInChildren<UILabel>().Any(l => l.text == "Leeds Whites")));
            // The last two rows are matches to come; their home picks go into the slip at the code's first stake.
            Command("send MatchBetItem_004/Low/State.00/Checkbox_Home/Checkbox OnClick");
            Command("send MatchBetItem_005/Low/State.00/Checkbox_Home/Checkbox OnClick");
            // The null-conditional makes a slip that does not exist yet count as "not there yet"
            // rather than throwing, so Run keeps waiting.
            Assert.True(Run(() => (Module.GetData("BetSlipItems") as Dictionary<string, BetslipItemData>)?.Count == 2));

            Command("send SportsBookUI ShowBetslip");
            var slip = Object.FindObjectOfType<SportsBookBetSlip>();
            // Local helper: it reads the text of the first label with the given object name inside
            // the slip, so each label name must be unique there.
            string Label(string name) => slip.GetComponentsInChildren<UILabel>().First(l => l.name == name).text;
            Assert.True(Run(() => Label("CountLabel") == "2"));
            // One pick's stake goes up a step, the other is deleted.
            BetslipItem[] rows = slip.GetComponentsInChildren<BetslipItem>();
            // One plus step adds the minimum to the initial stake, so with one row deleted the
            // total must equal BetSlipStakeInit + BetSlipStakeMinimum, as computed below.
            rows[0].OnClickPlus(null);
            rows[1].OnClickDelete();
            // The cast to long matches the whole-number money shown, and N0 formats it with group
            // separators the way the slip's label does.
            long stake = (long)(SportsBookUtil.BetSlipStakeInit + SportsBookUtil.BetSlipStakeMinimum);
            Assert.True(Run(() => Label("CountLabel") == "1" && Label("TotalStakeLabel") == stake.ToString("N0")),
                Label("CountLabel") + " " + Label("TotalStakeLabel") + "; errors: " + string.Join(" | ", EngineLoop.Errors));
            // Single throws unless exactly one pick remains; the survivor's team names are kept to
            // find its row in My bets later.
            BetslipItemData picked = ((Dictionary<string, BetslipItemData>)Module.GetData("BetSlipItems")).Values.Single();

            long before = MyInfo.Instance.PokerMoney;
            // Client and server money must agree before the bet, so the drop checked afterwards is
            // measured from the same base on both sides.
            Assert.Equal(Server.State.ByUsn(MyInfo.Instance.USN).Money, before);
            // Placing takes two steps: the first message opens the confirmation popup, and only
            // the confirm message below sends the bet.
            Command("send SportsBookBetSlip OnClickPlaceBetNow");
            Assert.True(Run(() => GameObject.Find("SportsBookPopupBetComplete") != null));
            Command("send SportsBookBetSlip OnClickPlaceBetNowConfirm");
            // The client's money must fall by exactly the stake and a message popup must show,
            // which means the answer came back and was applied.
            Assert.True(Run(() => MyInfo.Instance.PokerMoney == before - stake && GameObject.Find("SportsBookPopupMsgOk") != null),
                "money " + MyInfo.Instance.PokerMoney + "; errors: " + string.Join(" | ", EngineLoop.Errors));
            // The server's account must match the client, so the drop is not only a local display
            // change.
            Assert.Equal(before - stake, Server.State.ByUsn(MyInfo.Instance.USN).Money);

            // My bets lists the placed pick: its team, and the match's away team in its title.
            Command("send SportsBookUI ShowMybet");
            // The null-conditional plus "== true" turns "My bets not open yet" into false, so Run
            // waits instead of failing on a null.
            Assert.True(Run(() => Object.FindObjectOfType<SportsBookMyBet>()?.GetComponentsInChildren<MybetItem>()
                .Any(r => r.GetComponentsInChildren<UILabel>().Any(l => l.name == "Team" && l.text == picked.TeamHomeName)
                    && r.GetComponentsInChildren<UILabel>().Any(l => l.text == picked.TeamAwayName)) == true));
            // Any error logged by the engine during the whole flow fails the test, even if every
            // visible check passed.
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ABetOnAMatchThatEndsIsSettledAndPaidByItsOdds()
        {
            EnterSportsBook();
            Command("send SportsBookMainMenu OnClickGame Soccer");
            Assert.True(Run(() => Object.FindObjectOfType<MatchBetList>().GetComponentsInChildren<UILabel>().Any(l => l.text == "Leeds Whites")));
            // The last row's match (bet7) ends 1-1 in the book: the draw at 10 : 25 returns the stake × 3.5.
            Command("send MatchBetItem_005/Low/State.00/Checkbox_Drow/Checkbox OnClick");
            // Only the draw pick is ticked, so the slip holds one item at the initial stake.
            Assert.True(Run(() => (Module.GetData("BetSlipItems") as Dictionary<string, BetslipItemData>)?.Count == 1));
            // The account object is kept and its Money read live, so later checks see the server's
            // payout as soon as it happens.
            Host.Server.Account account = Server.State.ByUsn(MyInfo.Instance.USN);
            // No plus step is taken here, so the stake is just the initial slip stake.
            long before = account.Money, stake = (long)SportsBookUtil.BetSlipStakeInit;
            Command("send SportsBookUI ShowBetslip");
            Command("send SportsBookBetSlip OnClickPlaceBetNow");
            Assert.True(Run(() => GameObject.Find("SportsBookPopupBetComplete") != null));
            Command("send SportsBookBetSlip OnClickPlaceBetNowConfirm");
            Assert.True(Run(() => account.Money == before - stake), "bet not placed; errors: " + string.Join(" | ", EngineLoop.Errors));
            try
            {
                Host.Server.SportsBookStandIn.ClockRate = 1e7;   // the book's weeks pass
                Command("send SportsBookUI ShowMybet");
                // Odds of 10 : 25 give a profit of 25/10 = 2.5 times the stake, so the return is 1
                // + 2.5 = 3.5 times; the cast drops any fraction.
                long paid = (long)(stake * 3.5);
                // The settled row's money label must read as "+return (profit profit)", for
                // example a stake of 1,000 shows "+3,500 (2,500 profit)".
                Assert.True(Run(() => Object.FindObjectsOfType<UILabel>().Any(l => l.name == "Label_Money" && l.text == "+" + paid.ToString("N0") + " (" + (paid - stake).ToString("N0") + " profit)")),
                    "errors: " + string.Join(" | ", EngineLoop.Errors));
                // The account ends at the starting money, minus the stake, plus the full return,
                // so the stake is paid back inside the return.
                Assert.Equal(before - stake + paid, account.Money);
            }
            finally { Host.Server.SportsBookStandIn.ClockRate = 1; }
        }

        [Fact]
        public void ChoosingSoccerAndALeagueListsTheirMatches()
        {
            EnterSportsBook();
            Command("send SportsBookMainMenu OnClickGame Soccer");
            var list = Object.FindObjectOfType<MatchBetList>();
            // Soccer: two leagues, each with a match played now and two to come (last week's is dropped); Leeds play only later.
            Assert.True(Run(() => list.GetGameName() == "Soccer" && list.GetComponentsInChildren<MatchBetItem>().Length == 6
                && list.GetComponentsInChildren<UILabel>().Any(l => l.text == "Leeds Whites")),
                "soccer list: " + list.GetComponentsInChildren<MatchBetItem>().Length + "; errors: " + string.Join(" | ", EngineLoop.Errors));

            // The league popup narrows the list to La Liga: its three matches, Leeds gone, also when another league was
            // picked just before.
            Command("send SportsBookUI OnClickShowLeague");
            LeagueItem[] leagues = Object.FindObjectsOfType<LeagueItem>();
            // Picking some other league first checks that choosing La Liga replaces an earlier
            // filter rather than narrowing it further.
            leagues.First(i => i.name != "La Liga").OnClickItem();
            leagues.Single(i => i.name == "La Liga").OnClickItem();
            Assert.True(Run(() => list.GetComponentsInChildren<MatchBetItem>().Length == 3
                && !list.GetComponentsInChildren<UILabel>().Any(l => l.text == "Leeds Whites")));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TeamTickedInTheLeagueListIsListedInMyTeamsWithItsDetails()
        {
            EnterSportsBook();
            // Opening the league list popup with true shows the team rows whose checkmarks
            // register my teams.
            Command("send SportsBookUI ShowPopupLeagueList true");
            Assert.True(Run(() => Object.FindObjectsOfType<LeagueListSubItem>().Length > 0));
            // The Premier League's first team.
            Command("send League_001/Teams/Team_000/Checkmark OnClick");
            // This key is set once the module has taken in the added team, so the popup is closed
            // only after the tick took effect.
            Assert.True(Run(() => Module.GetData("MyTeam_Item_Add") != null));
            Command("send SportsBookUI ShowPopupLeagueList false");
            Command("send SportsBookUI ShowMybet");
            // Tab2 is the my-teams tab of the My bets screen, where the ticked team must be listed
            // by name.
            Command("send Tab2 OnClick");
            Assert.True(Run(() => Object.FindObjectsOfType<MyTeamItem>().Any(t => t.GetComponentsInChildren<UILabel>().Any(l => l.text == "London Lions"))),
                "errors: " + string.Join(" | ", EngineLoop.Errors));

            // The team's details: its league and its fixtures.
            Object.FindObjectOfType<MyTeamItem>().OnClickMyTeamInfo(null);
            // The details popup opens on another tab, so the team-info tab is chosen before its
            // league label and fixture rows are checked.
            Command("send SportsBookPopupTeamDetails OnClickTabTeamInfo");
            var info = Object.FindObjectOfType<TapTeamInfo>();
            Assert.True(Run(() => info.GetComponentsInChildren<UILabel>().Any(l => l.text == "Premier League")
                && info.GetComponentsInChildren<TeamInfoFixtureItem>().Length > 0),
                "errors: " + string.Join(" | ", EngineLoop.Errors));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TimeEventPopsUpAtTheFirstEntryAndCloses()
        {
            EnterSportsBook();
            Assert.True(Run(() => GameObject.Find("SportsBookPopupTimeEvent") != null));
            // The popup's first label is its title, which must carry the book's current event
            // name.
            Assert.Equal("Soccer Week", GameObject.Find("SportsBookPopupTimeEvent").GetComponentsInChildren<UILabel>().First().text);
            Command("send SportsBookPopupTimeEvent OnClickClose");
            Assert.True(Run(() => GameObject.Find("SportsBookPopupTimeEvent") == null));

        }

        [Fact]
        public void TheScoreNoticeNamesTheServedUpdatePeriod()
        {
            EnterSportsBook();
            Command("send SportsBookMainMenu OnClickGame Soccer");
            // The notice text is compared exactly, including its spelling, because it comes from
            // the served update period.
            Assert.True(Run(() => Object.FindObjectOfType<MatchBetList>().GetComponentsInChildren<UILabel>().Any(l => l.text == "Score information udpated every 5mins!")));
        }

        [Fact]
        public void AnUntickedBoxLeavesTheSlip()
        {
            EnterSportsBook();
            Command("send SportsBookMainMenu OnClickGame Soccer");
            Assert.True(Run(() => Object.FindObjectOfType<MatchBetList>().GetComponentsInChildren<UILabel>().Any(l => l.text == "Leeds Whites")));
            Command("send MatchBetItem_005/Low/State.00/Checkbox_Home/Checkbox OnClick");
            Assert.True(Run(() => (Module.GetData("BetSlipItems") as Dictionary<string, BetslipItemData>)?.Count == 1));
            // A second click on the same checkbox unticks it, so the slip drops back from one item
            // to none.
            Command("send MatchBetItem_005/Low/State.00/Checkbox_Home/Checkbox OnClick");
            Assert.True(Run(() => ((Dictionary<string, BetslipItemData>)Module.GetData("BetSlipItems")).Count == 0));
        }

        [Fact]
        public void ClosingTheSlipKeepsTheMatchList()
        {
            EnterSportsBook();
            Command("send SportsBookMainMenu OnClickGame Soccer");
            var list = Object.FindObjectOfType<MatchBetList>();
            Assert.True(Run(() => list.GetComponentsInChildren<UILabel>().Any(l => l.text == "Leeds Whites")));
            Command("send SportsBookUI ShowBetslip");
            Command("send SportsBookBetSlip OnClickClose");
            // The first Run waits for six rows; the negated second Run then requires that the
            // count never leaves six during the following span, so the list is neither rebuilt
            // empty nor duplicated.
            Assert.True(Run(() => list.GetComponentsInChildren<MatchBetItem>().Length == 6, 5) && !Run(() => list.GetComponentsInChildren<MatchBetItem>().Length != 6, 3),
                list.GetComponentsInChildren<MatchBetItem>().Length + "; errors: " + string.Join(" | ", EngineLoop.Errors));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void MyTeamsCountFollowsRemovalsAndMyBetsCloses()
        {
            EnterSportsBook();
            Command("send SportsBookUI ShowPopupLeagueList true");
            // More than one row is needed because two teams of the same league are ticked next.
            Assert.True(Run(() => Object.FindObjectsOfType<LeagueListSubItem>().Length > 1));
            Command("send League_001/Teams/Team_000/Checkmark OnClick");
            Command("send League_001/Teams/Team_001/Checkmark OnClick");
            Command("send SportsBookUI ShowMybet");
            Command("send Tab2 OnClick");
            UILabel count = null;
            // The label is captured inside the condition, so the later asserts read the same label
            // object without looking it up again.
            Assert.True(Run(() => (count = GameObject.Find("MyTeamLabelCountNum")?.GetComponent<UILabel>())?.text == "2" && Object.FindObjectsOfType<MyTeamItem>().Length == 2));
            // Unticking a team in the league list while My bets is open must update both the count
            // and the listed rows.
            Command("send League_001/Teams/Team_000/Checkmark OnClick");
            Assert.True(Run(() => count.text == "1" && Object.FindObjectsOfType<MyTeamItem>().Length == 1), count.text);
            // Delete-all must clear every row and bring the count label to zero.
            Command("send SportsBookMyBet OnClickMyTeamDeleteAll");
            Assert.True(Run(() => count.text == "0" && Object.FindObjectsOfType<MyTeamItem>().Length == 0), count.text);
            Command("send SportsBookMyBet OnClickClose");
            // Closing My bets must destroy its screen and leave the match list in place.
            Assert.True(Run(() => GameObject.Find("SportsBookMyBet") == null && Object.FindObjectOfType<MatchBetList>() != null));
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// Parses a JSON object whose values are all objects into a table keyed by id; the cast
        /// throws if any value is not an object.
        /// </summary>
        static Dictionary<string, Dictionary<string, object>> Table(string json) =>
            ((Dictionary<string, object>)MiniJSON.Json.Deserialize(json)).ToDictionary(kv => kv.Key, kv => (Dictionary<string, object>)kv.Value);

        /// <summary>
        /// One match between t1 and t2 with a 2-1 score and winner index 0; the tables below give
        /// the teams, the league and one bet on this match.
        /// </summary>
        const string Matches = "{\"m1\":{\"leagueId\":\"l1\",\"teamIds\":[\"t1\",\"t2\"],\"startAt\":\"2020-05-01T18:00:00\",\"matchState\":8," +
                               "\"matchScore\":{\"scores\":[2,1],\"winner\":0}}}";
        const string Teams = "{\"t1\":{\"_id\":\"t1\",\"name\":\"Home\"},\"t2\":{\"_id\":\"t2\",\"name\":\"Away\"}}";
        const string Leagues = "{\"l1\":{\"_id\":\"l1\",\"name\":\"EPL\",\"teamIds\":[\"t1\",\"t2\"]}}";
        /// <summary>
        /// The bet carries the current odds under oddsList and earlier odds under last, each pick
        /// stated as happen : nothappen.
        /// </summary>
        const string Bets = "{\"b1\":{\"_id\":\"b1\",\"matchId\":\"m1\",\"betState\":9,\"betCloseAt\":\"2020-05-01T18:00:00\"," +
                            "\"oddsList\":{\"win_0\":{\"happen\":10,\"nothappen\":8},\"draw\":{\"happen\":10,\"nothappen\":25},\"win_1\":{\"happen\":4,\"nothappen\":6}}," +
                            "\"last\":{\"oddsList\":{\"win_0\":{\"happen\":10,\"nothappen\":9},\"draw\":{\"happen\":10,\"nothappen\":25},\"win_1\":{\"happen\":4,\"nothappen\":5}}}}}";

        [Fact]
        public void MatchBetRowFromJsonReadsScoresClosingAndLastOdds()
        {
            // The leading 0 is passed as given; the row looks up its match, teams and league in
            // the tables by id.
            var data = new MatchBetItemData(0, Table(Bets)["b1"], Table(Matches), Table(Teams), Table(Leagues));
            Assert.Equal((2, 1), (data.TeamHomeScore, data.TeamAwayScore));     // past scheduled: scores shown
            Assert.True(data.BetClosed);                                         // state 9
            // Each rate is nothappen / happen: win_0 gives 8 / 10 = 0.8 for home and win_1 gives 6
            // / 4 = 1.5 for away.
            Assert.Equal((0.8, 1.5), (data.BetHomeRate, data.BetAwayRate));
            // The same ratio over the last odds gives 9 / 10 = 0.9 and 5 / 4 = 1.25, which are
            // shown as the old rates.
            Assert.Equal((0.9, 1.25), (data.BetHomeRateOld, data.BetAwayRateOld));
            Assert.False(data.isLive());                                         // complete
            Assert.Equal("00", data.BetTypeStr);
        }

        [Fact]
        public void MybetRowFromJsonIsLostWhenTheWinnerIsNotThePick()
        {
            // The pick is win_1, the away side, while the match's winner index is 0, so this stake
            // of 1,000 has lost.
            string lost = "{\"_id\":\"x\",\"betId\":\"b1\",\"betPayName\":\"win_1\",\"oddsList\":{\"win_1\":{\"happen\":10,\"nothappen\":8}}," +
                          "\"assetValue\":1000,\"mybetState\":10,\"created\":\"2020-05-01T12:00:00\"}";
            var lostRow = new MybetItemData((Dictionary<string, object>)MiniJSON.Json.Deserialize(lost), Table(Bets), Table(Matches), Table(Teams), Table(Leagues));
            // A lost bet reports the Fail progress, the Away pick code, and a return equal to
            // minus the staked assetValue.
            Assert.Equal(((int)MybetType.Fail, (int)MybetPickType.Away, -1000.0), (lostRow.MybetProgress, lostRow.BetCode, lostRow.Return));
        }

        [Fact]
        public void TeamFixtureFromJsonReadsWinnerAndScores()
        {
            // Team names come from the teams table through the match's teamIds in order, and the
            // score and winner come from matchScore.
            var fixture = new TeamInfoFixtureItemData(Table(Matches)["m1"], Table(Teams));
            Assert.Equal(("Home", "Away", 0, 2, 1), (fixture.TeamHomeName, fixture.TeamAwayName, fixture.ScoreWinner.Value, fixture.ScoreHome, fixture.ScoreAway));
            // A match with an empty matchScore has no winner, so ScoreWinner stays null rather
            // than defaulting to 0.
            var unplayed = new TeamInfoFixtureItemData((Dictionary<string, object>)MiniJSON.Json.Deserialize(
                "{\"teamIds\":[\"t1\",\"t2\"],\"startAt\":\"2030-01-01T00:00:00\",\"matchScore\":{}}"), Table(Teams));
            Assert.Null(unplayed.ScoreWinner);
        }
    }
}
