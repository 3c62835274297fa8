using System.Collections.Generic;
using System.IO;
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using Promises;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 19: the sportsbook's request layer (SportsBookAPI) and Promises.Deferred.</summary>
    public class SportsBookTests : EngineTest
    {
        [Fact]
        public void OddsHelpersReadJsonNumbersAndGiveTheWinPerChip()
        {
            int n;
            Assert.True(SportsBookAPI.TryParseNumber(7L, out n)); Assert.Equal(7, n);
            Assert.True(SportsBookAPI.TryParseNumber("12", out n)); Assert.Equal(12, n);
            Assert.False(SportsBookAPI.TryParseNumber(null, out n));
            Assert.Equal(2.5, SportsBookAPI.ObjectToDouble(2.5));
            Assert.Equal(1.5, SportsBookAPI.GetRate2(2, 3));           // happen 2 : nothappen 3
            var item = new BetslipItemData { BetRate = SportsBookAPI.GetRate2(2, 3), Stake = 10000 };
            Assert.Equal(25000, item.ToReturn);
        }

        static Dictionary<string, object> Odds(double happen, double nothappen)
        {
            return new Dictionary<string, object> { { "happen", happen }, { "nothappen", nothappen } };
        }

        [Fact]
        public void MatchBetRowIsBuiltFromTheAnswerTables()
        {
            var bet = new Dictionary<string, object> {
                { "_id", "b1" }, { "matchId", "m1" }, { "betState", 1L }, { "betCloseAt", "2099-01-01T00:00:00" },
                { "oddsList", new Dictionary<string, object> { { "win_0", Odds(1, 1) }, { "draw", Odds(1, 2) }, { "win_1", Odds(4, 1) } } } };
            var matches = new Dictionary<string, Dictionary<string, object>> { { "m1", new Dictionary<string, object> {
                { "leagueId", "l1" }, { "teamIds", new List<object> { "t1", "t2" } }, { "startAt", "2099-01-01T00:00:00" },
                { "matchState", 1L }, { "matchScore", new Dictionary<string, object>() } } } };
            var teams = new Dictionary<string, Dictionary<string, object>> {
                { "t1", new Dictionary<string, object> { { "name", "Home" } } }, { "t2", new Dictionary<string, object> { { "name", "Away" } } } };
            var leagues = new Dictionary<string, Dictionary<string, object>> { { "l1", new Dictionary<string, object> { { "_id", "l1" }, { "name", "EPL" } } } };

            var data = new MatchBetItemData(0, bet, matches, teams, leagues);
            Assert.Equal(("EPL", "Home", "Away"), (data.LeagueName, data.TeamHomeName, data.TeamAwayName));
            Assert.Equal((1.0, 2.0, 0.25), (data.BetHomeRate, data.BetDrawRate, data.BetAwayRate));
            Assert.False(data.BetClosed);
        }
    }
}
