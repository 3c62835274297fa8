using System;
using System.Collections.Generic;
using System.Linq;
using App.Models;
using Host.Server;
using SlotMachine.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using A00Logic = SlotMachine.TYPE.A00.SlotMachineLogic;
using B00Logic = SlotMachine.TYPE.B00.SlotMachineLogic;

namespace Game.Tests
{
    /// <summary>The A00 and B00 machines from the program's start: slot lobby, the machine's tile, bet, spin and the
    /// bonus rounds, paid by the stand-in with the same tables.</summary>
    public class SlotABTests : HostTest
    {
        const uint A00 = 500, B00 = 501;
        const int Betting = 3;

        public SlotABTests()
        {
            lock (Handlers.SlotsAB) Handlers.SlotsAB.Clear();
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Clear();
        }

        /// <summary>The machine (its type's SlotMachine) and its reel player, by their public members.</summary>
        static dynamic Machine => UnityEngine.Object.FindObjectOfType<SlotMachineBase>();
        static int State => Convert.ToInt32(Machine.State);
        static Account Me(GameServer s) => s.State.ByUsn(DataPool.MyInfo.Instance.USN);
        static string Errors => string.Join(" | ", EngineLoop.Errors);

        /// <summary>From the lobby to the slot lobby, then a touch on the machine type's first tile, ready to bet.</summary>
        void Enter(uint ssn)
        {
            StartToLobby();
            Command("send SlotMachine LoadScene");
            Assert.True(Run(() => GameObject.Find("SlotMachineLobbyItem(Clone)") != null), "slot lobby not shown; errors: " + Errors);
            var tile = UnityEngine.Object.FindObjectsOfType<SlotMachine.Lobby.SlotMachineLobbyItem>().First(i => i.SSN == ssn && i.Category == 1);
            tile.gameObject.SendMessage("OnClick");
            Assert.True(Run(() => Machine != null && State == Betting), "machine not ready; errors: " + Errors);
            Assert.StartsWith(ssn == A00 ? "MACHINE-A0000" : "MACHINE-B0000", SceneManager.GetActiveScene().name);
        }

        static dynamic Play() { lock (Handlers.SlotsAB) return Handlers.SlotsAB.Values.First(); }
        /// <summary>The client's logic of the machine type, which pays the grid it shows.</summary>
        static dynamic Logic(uint ssn) => ssn == A00 ? (object)A00Logic.Instance : B00Logic.Instance;

        static bool Idle() => State == Betting && !Machine.ReelPlayer.IsPlayReels();

        /// <summary>The kinds shown on the reels, [row, reel].</summary>
        static int[,] Shown()
        {
            dynamic cards = Machine.ReelPlayer.FindVisibleCards();
            var kinds = new int[cards.GetLength(0), cards.GetLength(1)];
            for (int r = 0; r < kinds.GetLength(0); r++)
                for (int i = 0; i < kinds.GetLength(1); i++) kinds[r, i] = cards[r, i].Kind;
            return kinds;
        }

        /// <summary>Stops that show the kind on the middle row of the first `count` reels, and neither scatter nor bonus elsewhere.</summary>
        static List<int> StopsWith(int kind, int count)
        {
            int[][] strips = SlotTablesAB.Reels[0].Select(s => s.ToArray()).ToArray();
            return Enumerable.Range(0, 5).Select(reel => reel < count ? (Array.IndexOf(strips[reel], kind) + 31) % 32
                : Enumerable.Range(0, 32).First(st => Enumerable.Range(0, 3).All(r => strips[reel][(st + r) % 32] < SlotTablesAB.Scatter))).ToList();
        }

        void Spin(List<int> stops)
        {
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(stops);
            Command("send SlotMachine OnClickSpin");
        }

        /// <summary>A spin shows the stand-in's stops and the money that the client's logic pays over the same tables.</summary>
        [Theory, InlineData(A00), InlineData(B00)]
        public void SpinShowsTheGridAndMoneyTheTablesPay(uint ssn)
        {
            Enter(ssn);
            Account me = Me(Server);
            long before = me.Money;
            List<int> stops = StopsWith(SlotTablesAB.Scatter, 0);
            Spin(stops);
            Assert.True(Run(() => me.Money != before && Idle() && SlotMachineCommon.GameMoney == me.Money, 60), "spin not shown; state " + State + "; errors: " + Errors);
            dynamic logic = Logic(ssn);
            int[,] grid = logic.ResultTable;
            Assert.Equal(grid, Shown());
            Assert.Equal(SlotTablesAB.Reels[0][2][(stops[2] + 1) % 32], grid[1, 2]);
            long reward = logic.RewardLine(100);
            Assert.Equal(before - 3000 + reward, me.Money);
        }

        /// <summary>The slot lobby's banners, one a machine type: a touch on A00's (A0003, with its planets) enters it, and it spins.</summary>
        [Fact]
        public void ABannerEntersItsMachineAndA0003Spins()
        {
            StartToLobby();
            Command("send SlotMachine LoadScene");
            Assert.True(Run(() => GameObject.Find("item.004") != null), "banners not shown; errors: " + Errors);
            Command("send item.004 OnClick");
            Assert.True(Run(() => Machine != null && State == Betting), "machine not ready; errors: " + Errors);
            Assert.Equal("MACHINE-A0003", SceneManager.GetActiveScene().name);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<SlotMachine.TYPE.A00.SlotMachineA0003PlanetFX>());
            Account me = Me(Server);
            long before = me.Money;
            Spin(StopsWith(SlotTablesAB.Scatter, 0));
            Assert.True(Run(() => me.Money != before && Idle(), 60), "spin not shown; errors: " + Errors);
            Assert.Equal(4u, Play().Category);
        }

        /// <summary>Bet per line up and one line less: the stand-in takes them, the next spin costs 200 × 29.</summary>
        [Theory, InlineData(A00), InlineData(B00)]
        public void BetAndLinesGoToTheServerAndSetTheStake(uint ssn)
        {
            Enter(ssn);
            Command("send SlotMachine OnClickBetMoneyPlus");
            Command("send SlotMachine OnClickBetLineMinus");
            // Each change is answered with the bet as the stand-in holds it: the last answer shows both.
            Assert.True(Run(() => Play().BetPerLine == 200 && Play().Lines == 29 && Machine.TotalBetMoney == 200 * 29), "bet not taken; errors: " + Errors);
            Account me = Me(Server);
            long before = me.Money;
            Spin(StopsWith(SlotTablesAB.Scatter, 0));
            Assert.True(Run(() => me.Money != before && Idle(), 60), "spin not shown; errors: " + Errors);
            Assert.Equal(before - 200 * 29 + (long)Logic(ssn).RewardLine(200), me.Money);
        }

        /// <summary>Three scatters: the scatter row's free spins run by themselves, counted down, then back to betting.</summary>
        [Theory, InlineData(A00), InlineData(B00)]
        public void ThreeScattersRunTheirFreeSpins(uint ssn)
        {
            Enter(ssn);
            var counts = new List<int>();
            Spin(StopsWith(SlotTablesAB.Scatter, 3));
            Assert.True(Run(() =>
            {
                int n = Machine.FreeSpinCount;
                if (counts.Count == 0 || counts[counts.Count - 1] != n) counts.Add(n);
                return counts.Contains(5) && n == 0 && Idle();
            }, 120), "free spins not run: " + string.Join(",", counts) + "; state " + State + "; errors: " + Errors);
            for (int i = counts.IndexOf(5) + 1; i < counts.Count; i++) Assert.True(counts[i] == counts[i - 1] - 1 || counts[i] > counts[i - 1], string.Join(",", counts));
            Assert.Equal(Me(Server).Money, SlotMachineCommon.GameMoney);
        }

        /// <summary>A00: three bonus symbols open the bonus game; a pick on each stage until it ends pays what the stages gave.</summary>
        [Fact]
        public void A00BonusGameStagePicksPayAndReturnToTheReels()
        {
            Enter(A00);
            Account me = Me(Server);
            Spin(StopsWith(SlotTablesAB.Bonus, 3));
            SlotMachine.TYPE.A00.SlotMachineBonusGame game = Machine.BonusGame;
            int picks = 0;
            long before = 0, won = 0;
            Assert.True(Run(() =>
            {
                if (State == Betting && picks > 0) return true;
                if (State == 9 && before == 0) before = me.Money;
                if (State == 10) won = game.Reward();
                if (State == 9 && game.gameObject.activeInHierarchy && game.CurrentGameStage.EnableStage) Command("send bonusGame OnClickStage");
                GameObject item = GameObject.Find("bonusGame/stage" + game.CurrentGameStageIndex + "/item1/itemClose");
                if (State == 9 && item != null && item.GetComponent<UIButton>().isEnabled) { Command("send bonusGame/stage" + game.CurrentGameStageIndex + "/item1/itemClose OnClick"); picks++; }
                return false;
            }, 120), "bonus game not over: state " + State + ", picks " + picks + "; errors: " + Errors);
            Assert.True(Run(() => Idle() && SlotMachineCommon.GameMoney == me.Money, 30), "money not shown; errors: " + Errors);
            // The bonus game paid what it showed: the stages' money × multiple, and the last stage's prize.
            Assert.True(won > 0);
            Assert.Equal(before + won, me.Money);
        }

        /// <summary>B00: three bonus symbols start the bonus shot; its picks (the bonus row: 3) pay the money they show × (1 +
        /// the multiples they show).</summary>
        [Fact]
        public void B00BonusShotPicksPayAndReturnToTheReels()
        {
            Enter(B00);
            Account me = Me(Server);
            Spin(StopsWith(SlotTablesAB.Bonus, 3));
            Assert.True(Run(() => State == 12 && GameObject.Find("bonusShot") != null, 60), "bonus shot not started: state " + State + "; errors: " + Errors);
            long before = me.Money;
            decimal money = 0, multiple = 1;
            for (int i = 0; i < 3; i++)
            {
                Command("send bonusShot OnClickItem bonusShot/item" + i + "/clickButton");
                Transform item = GameObject.Find("bonusShot/item" + i).transform;
                Assert.True(Run(() => item.Find("moneyContainer").gameObject.activeSelf || item.Find("multipleContainer").gameObject.activeSelf, 30), "pick " + i + " not shown; errors: " + Errors);
                if (item.Find("moneyContainer").gameObject.activeSelf) money += Chips(item.Find("moneyLabel").GetComponent<UILabel>().text);
                else multiple += decimal.Parse(item.Find("multipleSpriteText").GetComponent<UISpriteText>().Text.TrimStart('x'));
            }
            Assert.True(Run(() => Idle() && SlotMachineCommon.GameMoney == me.Money, 60), "not back to the reels: state " + State + "; errors: " + Errors);
            Assert.Equal(before + (long)(money * multiple), me.Money);
        }

        /// <summary>Chips as a label shows them below a million ("1.5K").</summary>
        internal static long Chips(string text) => (long)(decimal.Parse(text.TrimEnd('K')) * (text.EndsWith("K") ? 1000 : 1));

        /// <summary>Stops that show exactly one bonus symbol on each of the first n reels and no scatter.</summary>
        static List<int> StopsWithBonus(int n)
        {
            int[][] strips = SlotTablesAB.Reels[0].Select(s => s.ToArray()).ToArray();
            int Count(int reel, int st, int kind) => Enumerable.Range(0, 3).Count(r => strips[reel][(st + r) % 32] == kind);
            return Enumerable.Range(0, 5).Select(reel => Enumerable.Range(0, 32).First(st => Count(reel, st, SlotTablesAB.Scatter) == 0
                && Count(reel, st, SlotTablesAB.Bonus) == (reel < n ? 1 : 0))).ToList();
        }

        /// <summary>B00: four bonus symbols start the slicing bonus game; a swipe over the first wave's row slices its three
        /// items (each adds the combo's money), the other waves run out, and the game pays the stand-in's money × multiple.</summary>
        [Fact]
        public void B00BonusGameSwipeSlicesAndPays()
        {
            Enter(B00);
            Account me = Me(Server);
            Spin(StopsWithBonus(4));
            SlotMachine.TYPE.B00.SlotMachineBonusGame game = Machine.BonusGame;
            Assert.True(Run(() => State == 13 && game.gameObject.activeInHierarchy, 60), "bonus game not started: state " + State + "; errors: " + Errors);
            long before = me.Money;
            Command("send bonusGame OnClickStart");
            Assert.True(Run(() => GameObject.Find("bonusGame/stage0/sliceItem") != null), "no items; errors: " + Errors);
            Command("swipe 240,360 1040,360");
            Assert.True(Run(() => game.Money == 3000 + 3 * 300, 5), "not sliced: money " + game.Money + "; errors: " + Errors);
            Assert.True(Run(() => Idle() && SlotMachineCommon.GameMoney == me.Money, 120), "not back to the reels: state " + State + "; errors: " + Errors);
            SlotPlayAB<B00Logic> p = Play();
            Assert.Equal((p.Money, p.Multiple, p.Money * p.Multiple), (game.Money, game.Multiple, game.RewardBonusGame));
            Assert.Equal(before + game.RewardBonusGame, me.Money);
            Assert.True(EngineLoop.Errors.Count == 0, Errors);
        }

        /// <summary>B00: five bonus symbols start the special game; two swipes cut the target, the time runs out, the finish
        /// gauge is stopped and the game pays (total bet + the cuts) × the finish multiple.</summary>
        [Fact]
        public void B00SpecialGameCutsThenTheGaugeStopsAndPays()
        {
            Enter(B00);
            Account me = Me(Server);
            Spin(StopsWithBonus(5));
            SlotMachine.TYPE.B00.SlotMachineSpecialGame game = Machine.SpecialGame;
            Assert.True(Run(() => State == 11 && game.gameObject.activeInHierarchy, 60), "special game not started: state " + State + "; errors: " + Errors);
            long before = me.Money;
            Command("send specialGame OnClickGuidePopupClose");
            Assert.True(Run(() => GameObject.Find("cuttingTarget")?.GetComponent<PolygonCollider2D>().enabled == true), "cutting not started; errors: " + Errors);
            Command("swipe 140,360 1140,360");
            Run(() => !Input.mouseHeld && GameObject.Find("[swipe]") == null, 2);
            Command("swipe 1140,300 140,300");
            Assert.True(Run(() => GameObject.Find("finishGauge")?.activeInHierarchy == true, 60), "finish not reached; errors: " + Errors);
            Command("send finishTarget OnClickStop");
            Assert.True(Run(() => Idle() && SlotMachineCommon.GameMoney == me.Money, 60), "not back to the reels: state " + State + "; errors: " + Errors);
            // Two cuts in the gauge's first section (5 hundredths of 3000 each), the finish graded bad (× 1).
            Assert.Equal(3000 + 2 * 150, game.RewardSpecialGame);
            Assert.Equal(before + game.RewardSpecialGame, me.Money);
            Assert.True(EngineLoop.Errors.Count == 0, Errors);
        }

        /// <summary>The pay table opens with the stand-in's pays; Escape leaves for the slot lobby.</summary>
        [Theory, InlineData(A00), InlineData(B00)]
        public void PayTableShowsThePaysAndEscapeLeaves(uint ssn)
        {
            Enter(ssn);
            Command("send SlotMachine OnClickPayTable");
            Assert.True(Run(() => GameObject.Find("payTablePopup/card0")?.GetComponent<UILabel>().text.Length > 0), "pay table not shown; errors: " + Errors);
            Assert.Equal("5 : 20\n4 : 5\n3 : 2", GameObject.Find("payTablePopup/card0").GetComponent<UILabel>().text);
            Assert.Equal("5 : 1000\n4 : 200\n3 : 50", GameObject.Find("payTablePopup/card9").GetComponent<UILabel>().text);
            // Escape a few seconds after entering (sent at once, before the reels' intro, it does not leave: as G00's).
            Run(() => false, 5);
            Command("send SlotMachine OnKeyUpEscape");
            Assert.True(Run(() => SceneManager.GetActiveScene().name == "SlotMachineLobby" && GameObject.Find("SlotMachineLobbyItem(Clone)") != null),
                "slot lobby not reached: " + SceneManager.GetActiveScene().name + "; errors: " + Errors);
        }
    }

    /// <summary>A00's and B00's SlotMachineLogic over small tables: 9 wild, 10 scatter (free spins), 11 bonus.</summary>
    public class SlotABLogicTests : EngineTest
    {
        static T Logic<T>(params int[][] reels) where T : SlotMachineLogicBase<T>
        {
            var l = new GameObject("logic").AddComponent<T>();
            var table = new TagListGroup();
            foreach (int[] strip in reels) { var t = new TagList(); t.AddRange(strip); table.Add(t); }
            l.UpdateReelTables(new List<TagListGroup> { table });
            l.UpdatePayTable(SlotTablesAB.Pays(l is A00Logic));
            return l;
        }

        [Fact]
        public void A00WildsSubstituteAndBonusSymbolsGiveTheStartingMultiple()
        {
            // Middle row 4 9 4 4 7: line 0 pays 4 of kind 4 (5 + 3×4 = 17×); top row 11 11 11 ...: 3 bonus symbols → ×1.5 (bonus row, hundredths).
            var l = Logic<A00Logic>(new[] { 11, 4, 0 }, new[] { 11, 9, 1 }, new[] { 11, 4, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 });
            l.UpdateResultTable(0, new List<int> { 0, 0, 0, 0, 0 }, 30);
            var line = l.ResultRank.First(r => r.rank == A00Logic.Rank.Line);
            Assert.Equal((0, 4, 4, true, 17L), (line.line, line.card, line.count, line.wild, line.reward));
            Assert.True(l.IsMadeBonus());
            Assert.Equal(150, l.RewardBonusGame());
            Assert.Equal(1700, l.RewardLine(100));
        }

        [Fact]
        public void B00ScattersGiveFreeSpinsNotMoneyAndEndTheRun()
        {
            // Middle row 2 2 10 2 2: the scatter ends the run at 2 (no pay); 3 scatters → 5 free spins; bottom 5 5 5 → 3 of kind 5.
            var l = Logic<B00Logic>(new[] { 10, 2, 5 }, new[] { 10, 2, 5 }, new[] { 1, 10, 5 }, new[] { 0, 2, 1 }, new[] { 3, 2, 0 });
            l.UpdateResultTable(0, new List<int> { 0, 0, 0, 0, 0 }, 3);
            Assert.Equal(1, l.LineMadeCount());
            Assert.Equal((2, 5, 3), (l.ResultRank[0].line, l.ResultRank[0].card, l.ResultRank[0].count));
            Assert.True(l.IsMadeScatter());
            Assert.Equal(5, l.PayTable[10].rewards[l.ScatterCount(5) - 1]);
            Assert.Equal((2 + 5) * 100, l.RewardLine(100));
            Assert.Equal(0, l.RewardBonusShot());
        }
    }
}
