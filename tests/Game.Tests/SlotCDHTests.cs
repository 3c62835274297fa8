using System;
using System.Collections.Generic;
using System.Linq;
using App.Models;
using Host.Server;
using SlotMachine.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using C00Logic = SlotMachine.TYPE.C00.SlotMachineLogic;
using D00Logic = SlotMachine.TYPE.D00.SlotMachineLogic;
using H00Logic = SlotMachine.TYPE.H00.SlotMachineLogic;

namespace Game.Tests
{
    /// <summary>The C00, D00 and H00 machines from the program's start: slot lobby, the machine's tile (console
    /// "SlotMachineLobbyItem(Clone)#n"), then each job, paid by the stand-in with the tables the client uses.</summary>
    public class SlotCDHTests : HostTest
    {
        const uint C00 = 502, D00 = 503, H00 = 507;
        const int Betting = 3;

        public SlotCDHTests()
        {
            lock (Handlers.SlotsCDH) Handlers.SlotsCDH.Clear();
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Clear();
        }

        static dynamic Machine => UnityEngine.Object.FindObjectOfType<SlotMachineBase>();
        static int State => Convert.ToInt32(Machine.State);
        Account Me => Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
        static string Errors => string.Join(" | ", EngineLoop.Errors);
        static dynamic Play() { lock (Handlers.SlotsCDH) return Handlers.SlotsCDH.Values.First(); }
        /// <summary>The client's D00 or H00 logic, which pays the grid it shows.</summary>
        static dynamic Logic(uint ssn) => ssn == D00 ? (object)D00Logic.Instance : H00Logic.Instance;
        static bool Idle() => State == Betting && !Machine.ReelPlayer.IsPlayReels();

        /// <summary>From the lobby to the slot lobby, then a touch on the type's first tile, ready to bet.</summary>
        void Enter(uint ssn)
        {
            StartToLobby();
            Command("send SlotMachine LoadScene");
            Assert.True(Run(() => GameObject.Find("SlotMachineLobbyItem(Clone)") != null), "slot lobby not shown; errors: " + Errors);
            var tiles = EngineLoop.AllObjects.Where(o => o.activeInHierarchy && o.name == "SlotMachineLobbyItem(Clone)").ToList();
            int n = tiles.FindIndex(t => t.GetComponent<SlotMachine.Lobby.SlotMachineLobbyItem>().SSN == ssn) + 1;
            Command("send SlotMachineLobbyItem(Clone)#" + n + " OnClick");
            Assert.True(Run(() => Machine != null && State == Betting && Idle()), "machine not ready; errors: " + Errors);
            Assert.StartsWith("MACHINE-" + (ssn == C00 ? "C" : ssn == D00 ? "D" : "H") + "0000", SceneManager.GetActiveScene().name);
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>D00/H00 stops without a scatter or bonus symbol in view.</summary>
        static List<int> Plain() => SlotTablesAB.Reels[0].Select(strip => Enumerable.Range(0, 32)
            .First(st => Enumerable.Range(0, 3).All(r => strip[(st + r) % 32] < SlotTablesAB.Scatter))).ToList();

        void Spin(List<int> stops, string command = "send SlotMachine OnClickSpin")
        {
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(stops);
            Command(command);
        }

        /// <summary>A spin (C00: the lever) shows the stand-in's stops and the money that the client's logic pays over the same tables.</summary>
        [Theory, InlineData(C00), InlineData(D00), InlineData(H00)]
        public void SpinShowsTheStopsAndPaysWhatTheClientCounts(uint ssn)
        {
            Enter(ssn);
            long before = Me.Money;
            // C00: the lever pulled down past its spin angle and let go.
            Spin(ssn == C00 ? new List<int> { 2, 4, 6 } : Plain(), ssn == C00 ? "send Lever OnDrag 0,300" : "send SlotMachine OnClickSpin");
            if (ssn == C00) Command("send Lever OnPress false");
            Assert.True(Run(() => Me.Money != before && Idle() && SlotMachineCommon.GameMoney == Me.Money, 60), "spin not shown; state " + State + "; errors: " + Errors);
            long reward;
            if (ssn == C00)
            {
                var logic = C00Logic.Instance;
                Assert.Equal(new List<int> { 2, 4, 6 }, logic.SpinResultReelIndices);
                Assert.Equal(logic.SpinResultReelSymbols, ((SlotMachine.TYPE.C00.SlotMachineCard[])Machine.ReelPlayer.FindVisibleCards()).Select(c => c.Kind));
                reward = logic.LineReward;
            }
            else
            {
                dynamic logic = Logic(ssn);
                int[,] grid = logic.ResultTable;
                Assert.Equal((int[,])Play().Logic.ResultTable, grid);
                Assert.Equal(SlotTablesAB.Reels[0][2][(Plain()[2] + 1) % 32], grid[1, 2]);
                reward = logic.RewardLine(100);
            }
            Assert.Equal(before - (ssn == C00 ? 100 : 3000) + reward, Me.Money);
        }

        /// <summary>A C00 spin that the server refuses (its account lacks the bet) is answered: back to betting, the money kept.</summary>
        [Fact]
        public void C00RefusedSpinEndsWithTheMoneyKept()
        {
            Enter(C00);
            Server.State.Change(Me, a => a.Money = 50);
            Command("send Lever OnDrag 0,300");
            Command("send Lever OnPress false");
            Assert.True(Run(() => SlotMachineCommon.GameMoney == 50 && Idle(), 60), "refused spin not ended; state " + State + "; errors: " + Errors);
            Assert.Equal(50, Me.Money);
        }

        /// <summary>D00/H00 stops showing the kind on the middle row of the first `count` reels (others: Plain's).</summary>
        static List<int> StopsWith(int kind, int count) => SlotTablesAB.Reels[0].Select((strip, reel) => reel >= count ? Plain()[reel]
            : Enumerable.Range(0, 32).First(st => strip[(st + 1) % 32] == kind && (kind >= SlotTablesAB.Scatter || Enumerable.Range(0, 3).All(r => strip[(st + r) % 32] < SlotTablesAB.Scatter)))).ToList();

        /// <summary>C00 stops (3 reels) showing the kinds, from the stand-in's base or free-spin strips.</summary>
        static List<int> C00Stops(bool free, params int[] kinds) => Enumerable.Range(0, 3).Select(reel => SlotTablesC00.Reels(free)[0][reel].IndexOf(kinds[reel])).ToList();

        /// <summary>Bet (and lines) go to the server, which answers with the stake it takes on the next spin.</summary>
        [Theory, InlineData(C00), InlineData(D00), InlineData(H00)]
        public void BetAndLinesSetTheStakeTheServerTakes(uint ssn)
        {
            Enter(ssn);
            Command("send SlotMachine OnClickBetMoneyPlus");
            if (ssn != C00) Command("send SlotMachine OnClickBetLineMinus");
            int total = ssn == C00 ? 200 : 200 * 29;
            Assert.True(Run(() => Play().BetPerLine == 200 && (ssn == C00 || Play().Lines == 29) && State == Betting && (int)Machine.TotalBetMoney == total),
                "bet not taken: " + Machine.TotalBetMoney + "; errors: " + Errors);
            long before = Me.Money;
            Spin(ssn == C00 ? C00Stops(false, 7, 7, 7) : Plain());
            Assert.True(Run(() => Me.Money != before && Idle() && SlotMachineCommon.GameMoney == Me.Money, 60), "spin not shown; errors: " + Errors);
            Assert.Equal(before - total + (ssn == C00 ? 0 : (long)Logic(ssn).RewardLine(200)), Me.Money);
        }

        /// <summary>A big line win plays its win level's result and the ticker, and the money comes with it.</summary>
        [Theory, InlineData(C00), InlineData(D00), InlineData(H00)]
        public void AWinPlaysItsResultAndPays(uint ssn)
        {
            Enter(ssn);
            long before = Me.Money;
            Spin(ssn == C00 ? C00Stops(false, 2, 2, 2) : StopsWith(8, 5));
            Assert.True(Run(() => Me.Money != before && Idle() && SlotMachineCommon.GameMoney == Me.Money, 60), "win not shown; state " + State + "; errors: " + Errors);
            long reward = ssn == C00 ? C00Logic.Instance.LineReward : (long)Logic(ssn).RewardLine(100);
            Assert.True(reward >= 100 * 100, "reward " + reward);
            Assert.Equal(before - (ssn == C00 ? 100 : 3000) + reward, Me.Money);
            Transform machine = ((Component)Machine).transform;
            if (ssn == C00) Assert.Contains(machine.Find("resultWin/showingFx").GetComponent<Animation>().Cast<AnimationState>(), st => st.name == "RESULT.Win.Mega");
            else Assert.Equal(reward, machine.Find("resultWinTicker/rewardText").GetComponent<UIMoneyText>().Money);
        }

        /// <summary>Three scatters start the free spins, which run by themselves, counted down, then back to betting with the
        /// money the server paid (C00: the collection symbols of the bonus reels pay on each free spin).</summary>
        [Theory, InlineData(C00), InlineData(D00), InlineData(H00)]
        public void ThreeScattersRunTheFreeSpins(uint ssn)
        {
            Enter(ssn);
            var seen = new List<int>();
            Spin(ssn == C00 ? C00Stops(false, 0, 0, 0) : StopsWith(SlotTablesAB.Scatter, 3));
            // D00/H00: the free spins stop where no scatter is in view, so that none adds more.
            if (ssn != C00) lock (Handlers.NextSlotStops) for (int i = 0; i < 15; i++) Handlers.NextSlotStops.Enqueue(Plain());
            Assert.True(Run(() =>
            {
                int n = ssn == C00 ? (C00Logic.Instance.SpinResult?.Spins.Count ?? 0) : (int)Machine.FreeSpinCount;
                if (seen.Count == 0 || seen[seen.Count - 1] != n) seen.Add(n);
                return seen.Count > 2 && Idle() && SlotMachineCommon.GameMoney == Me.Money;
            }, 120), "free spins not run: " + string.Join(",", seen) + "; state " + State + "; errors: " + Errors);
            if (ssn == C00)
            {
                Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, seen);
                PaylineState spin = C00Logic.Instance.SpinResult;
                Assert.Equal(spin.Spins.Sum(x => x.Stops.Sum(k => SlotTablesC00.Collection.TryGetValue(k, out int m) ? m * 100L : 0)), C00Logic.Instance.FreeSpinsCollectionReward);
            }
            else for (int i = seen.IndexOf(5) + 1; i < seen.Count; i++) Assert.True(seen[i] == seen[i - 1] - 1 || seen[i] > seen[i - 1], string.Join(",", seen));
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>D00/H00: three bonus symbols start the bonus shot; its picks (bonus row: 3) pay what the client shows (D00: its
        /// total reward; H00: the total bet plus the money its labels show, × (1 + the multiples they show)).</summary>
        [Theory, InlineData(D00), InlineData(H00)]
        public void BonusShotPicksPayAndReturnToTheReels(uint ssn)
        {
            Enter(ssn);
            Spin(StopsWith(SlotTablesAB.Bonus, 3));
            Assert.True(Run(() => State == 9 && GameObject.Find("bonusShot") != null, 60), "bonus shot not started: state " + State + "; errors: " + Errors);
            long before = Me.Money, money = 3000, multiple = 1;
            string button = ssn == D00 ? "button" : "shot", total = null, shown = null;
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Run(() => { Command("send " + button + i + " OnClick"); return Play().Picked.Count > i; }, 30), "pick " + i + " not taken; errors: " + Errors);
                if (ssn == D00) continue;
                UILabel label = GameObject.Find("shot" + i + "/label").GetComponent<UILabel>();
                Assert.True(Run(() => label.text != "", 30), "pick " + i + " not shown; errors: " + Errors);
                if (label.text.StartsWith("X")) multiple += long.Parse(label.text.Substring(1));
                else money += SlotABTests.Chips(label.text);
            }
            UILabel totalLabel = ssn == D00 ? GameObject.Find("bonusShot/totalRewardLabel").GetComponent<UILabel>() : null;
            Assert.True(Run(() => Me.Money != before && (ssn == H00 || (shown = totalLabel.text) == (total = CommonTools.MoneyFormat(Me.Money - before))), 60),
                "total " + shown + " shown, not " + total + "; errors: " + Errors);
            Assert.True(Run(() => Idle() && SlotMachineCommon.GameMoney == Me.Money, 60), "not back to the reels: state " + State + "; errors: " + Errors);
            if (ssn == H00) Assert.Equal(before + money * multiple, Me.Money);
        }

        /// <summary>The pay table button opens the pay table, filled from the server's tables.</summary>
        [Theory, InlineData(C00), InlineData(D00), InlineData(H00)]
        public void PayTableShowsTheServersTable(uint ssn)
        {
            Enter(ssn);
            Command("send SlotMachine OnClickPayTable");
            string card = null;
            Assert.True(Run(() => (card = GameObject.Find("payTablePopup/card8")?.GetComponent<UILabel>().text) != ""), "pay table not shown; errors: " + Errors);
            int[] pay = ssn == C00 ? null : (int[])Play().Logic.PayTable[8].rewards;
            Assert.Equal(ssn == C00 ? "x" + SlotTablesC00.Pays.Values.ElementAt(8)[1] : $"5 : {pay[4]}\n4 : {pay[3]}\n3 : {pay[2]}", card);
        }

        /// <summary>Escape leaves the machine for the slot lobby (once the dealer popup shown on joining has closed: an
        /// Escape closes an open popup first).</summary>
        [Theory, InlineData(C00), InlineData(D00), InlineData(H00)]
        public void EscapeReturnsToTheSlotLobby(uint ssn)
        {
            Enter(ssn);
            Assert.True(Run(() => GameObject.Find("GameDealerPopup") == null), "dealer popup still shown");
            Command("send SlotMachine OnKeyUpEscape");
            Assert.True(Run(() => SceneManager.GetActiveScene().name == "SlotMachineLobby" && GameObject.Find("SlotMachineLobbyItem(Clone)") != null, 60),
                "slot lobby not reached: " + SceneManager.GetActiveScene().name + "; errors: " + Errors);
        }
    }
}

namespace Game.Tests
{
    /// <summary>The rules the C00, D00 and H00 jobs rest on: C00's combination and collection payouts and win tiers, D00's
    /// spin outcome on the wire, the D00/H00 logics' line evaluation.</summary>
    public class SlotCDHLogicTests : EngineTest
    {
        static List<int> L(params int[] v) => v.ToList();

        /// <summary>A C00 machine at 200 a line, not in free spins, with its logic.</summary>
        static C00Logic C00()
        {
            var machine = new GameObject("SlotMachine").AddComponent<SlotMachine.TYPE.C00.SlotMachine>();
            machine.BetMoneyPerLine = 200;
            var l = C00Logic.Instance;
            l.winningCombinationPayout.Add(L(2, 2, 2), L(6, 100, 0));
            l.winningCombinationPayout.Add(L(0, 0, 0), L(5, 5, 5));
            l.CollectionSymbols = L(3, 4, 5);
            l.CollectionSymbolPayout = new Dictionary<int, int> { [3] = 2, [4] = 3, [5] = 5 };
            l.WinLevelTable = new List<ScoreState> { new ScoreState { Points = 10 }, new ScoreState { Points = 25 }, new ScoreState { Points = 50, Bonus = 20000 } };
            return l;
        }

        [Fact]
        public void C00CombinationsPayInAnyOrderAndScattersStartFreeSpinsWithThreeCollectionSymbols()
        {
            C00Logic l = C00();
            l.SpinResult = new PaylineState();
            var spin = new ReelSpin { Stops = L(2, 2, 2) };
            Assert.Equal(100 * 200, l.PayoutLine(spin));
            Assert.Equal((6, 0), (spin.Count, l.SpinResult.Mode));
            var scatter = new ReelSpin { Stops = L(0, 0, 0) };
            l.CollectionSymbols = L(3, 4, 5, 6);
            Assert.Equal(5 * 200, l.PayoutLine(scatter));
            Assert.Equal(5, l.SpinResult.Mode);
            Assert.Equal(3, l.SpinResult.Indices.Intersect(L(3, 4, 5, 6)).Count());
            Assert.Equal(0, l.PayoutLine(new ReelSpin { Stops = L(2, 6, 2) }));
        }

        [Fact]
        public void C00CollectionPaysEachCollectedSymbolOfTheLastFreeSpin()
        {
            C00Logic l = C00();
            l.SpinResult = new PaylineState { Indices = L(3, 4) };
            l.SpinResult.Spins.Add(new ReelSpinExtended { Stops = L(3, 5, 4) });
            Assert.Equal((2 + 3) * 200, l.PayoutCollection());
            Assert.Equal(new[] { true, false, true }, l.SpinResult.Spins[0].Flags);
            Assert.Equal(1000, l.CollectionReward);
        }

        [Fact]
        public void C00WinTiersNeedTheMultipleOfTheBetAndTheLeastReward()
        {
            C00Logic l = C00();
            Assert.True(l.IsBigWin(100, 1000) && !l.IsSuperWin(100, 2499) && l.IsSuperWin(100, 2500));
            Assert.False(l.IsMegaWin(100, 5000));   // 50× reached, least reward 20000 not
            Assert.True(l.IsMegaWin(400, 20000));
        }

        static T Logic<T>() where T : SlotMachineLogicBase<T>
        {
            var l = new GameObject("logic").AddComponent<T>();
            l.UpdateReelTables(SlotTablesAB.Reels);
            l.UpdatePayTable(Enumerable.Range(0, 12).Select(k => { var p = new LevelList(); p.AddRange(k < 9 ? new[] { 0, 0, k + 1, 2 * (k + 1), 5 * (k + 1) } : k == 9 ? new[] { 0, 0, 10, 20, 50 } : new[] { 0, 0, 3, 4, 5 }); return p; }).ToList());
            return l;
        }

        [Fact]
        public void D00ReadsTheRowsAndPaysLinesWithWildsScattersEndTheRun()
        {
            D00Logic l = Logic<D00Logic>();
            // Row 0: 4 9 4 4 2 → line 1 (top) pays 4 of kind 4 with a wild; row 1: 1 1 10 1 1 → the scatter ends the run at 2.
            l.UpdateResultTable(new List<List<int>> { L(4, 9, 4, 4, 2), L(1, 1, 10, 1, 1), L(10, 6, 7, 10, 8) }, 2);
            Assert.Equal(4, l.ResultTable[0, 3]);
            var line = Assert.Single(l.ResultRank, r => r.rank == D00Logic.Rank.Line);
            Assert.Equal((1, 4, 4, true, 2L * 5), (line.line, line.card, line.count, line.wild, line.reward));
            Assert.True(l.IsMadeScatter());
            Assert.Equal(3, l.PayTable[10].rewards[l.ScatterCount(5) - 1]);
            Assert.Equal(10 * 100, l.RewardLine(100));
        }

        [Fact]
        public void H00PaysTheStopsRowsAndCountsBonusSymbolsForItsShots()
        {
            H00Logic l = Logic<H00Logic>();
            int[][] strips = SlotTablesAB.Reels[0].Select(s => s.ToArray()).ToArray();
            // Stops with the bonus symbol on the middle row of the first three reels.
            var stops = Enumerable.Range(0, 5).Select(r => r < 3 ? (Array.IndexOf(strips[r], SlotTablesAB.Bonus) + 31) % 32 : 0).ToList();
            l.UpdateResultTable(0, stops, 30);
            Assert.Equal(SlotTablesAB.Bonus, l.ResultTable[1, 2]);
            Assert.True(l.IsMadeBonus());
            Assert.Equal(3, l.BonusCount(3) - l.BonusCount(0));
        }
    }
}
