/*
 * Runs the slot lobby and a G00 machine through console commands against the running program. The
 * server keeps one SlotPlay per machine in Handlers.Slots, and stops queued in
 * Handlers.NextSlotStops decide what the next spin shows. A test enters a machine, queues stops,
 * clicks, waits until Idle, and then compares the shown grid, the win views and the money with the
 * server's account and the logic's RewardLine. SlotLogicTests builds a G00 SlotMachineLogic over
 * small hand-made strips and pay tables and checks line, wild, scatter, bonus, bet-step and
 * win-level rules directly.
 */
using System.Collections.Generic;
using System.Linq;
using App.Models;
using Host.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using G00Machine = SlotMachine.TYPE.G00.SlotMachine;
using G00Logic = SlotMachine.TYPE.G00.SlotMachineLogic;

namespace Game.Tests
{
    /// <summary>The slot lobby and a G00 machine from the program's start (the host's console commands).</summary>
    public class SlotTests : HostTest
    {
        /// <summary>
        /// Looked up again on every use, so it follows scene changes; it is null until a machine
        /// scene is loaded.
        /// </summary>
        static G00Machine Machine => Object.FindObjectOfType<G00Machine>();

        public SlotTests()
        {
            // A new start: no machine of an earlier start, no cached sound objects of the engine before the reset.
            lock (Handlers.Slots) Handlers.Slots.Clear();
            // Stops left queued by another test would otherwise decide this test's first spin.
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Clear();
            // The cache is private and static, so it is reached by reflection and read with a null
            // instance; if the field were renamed, cache would be null and the constructor would
            // throw.
            var cache = typeof(SoundObject).GetField("soundObjectCache", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            ((Stack<SoundObject>)cache.GetValue(null)).Clear();
        }

        /// <summary>From the lobby to the slot lobby, then into the first machine, ready to bet.</summary>
        void EnterMachine()
        {
            StartToLobby();
            // Loads the slot lobby scene; its items are created as clones.
            Command("send SlotMachine LoadScene");
            // The failure message carries the engine's errors, since a stalled scene load usually
            // shows only there.
            Assert.True(Run(() => GameObject.Find("SlotMachineLobbyItem(Clone)") != null), "slot lobby items not shown; errors: " + string.Join(" | ", EngineLoop.Errors));
            // The click goes to the first clone found, which is the first machine.
            Command("send SlotMachineLobbyItem(Clone) OnClick");
            // Being ready needs the machine in its Bet state and the server's play record for it,
            // so later bets are checked against an existing play.
            Assert.True(Run(() => Machine != null && Machine.State == BgmTrack.Bet && Play() != null), "machine not ready; errors: " + string.Join(" | ", EngineLoop.Errors));
            Assert.StartsWith("MACHINE-G00", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Assumes one open machine: the first record is the current play, or null before joining.
        /// </summary>
        SlotPlay Play() { lock (Handlers.Slots) return Handlers.Slots.Values.FirstOrDefault(); }

        /// <summary>Ready for the next spin: a shown result leaves the machine in BetAnswer (OnResultWin), like a bet change.</summary>
        static bool Idle() => (Machine.State == BgmTrack.Bet || Machine.State == BgmTrack.BetAnswer) && Machine.AutoSpinCount == 0 && !Machine.ReelPlayer.IsPlayReels() && Machine.DelayResultWin == null;

        /// <summary>The grid shown on the reels, [row, reel].</summary>
        static int[,] Shown()
        {
            // Copies each visible card's Kind into a [row, reel] grid of the same shape as the
            // logic's ResultTable, so Assert.Equal compares them cell by cell.
            var cards = Machine.ReelPlayer.FindVisibleCards();
            var kinds = new int[cards.GetLength(0), cards.GetLength(1)];
            for (int r = 0; r < cards.GetLength(0); r++)
                for (int i = 0; i < cards.GetLength(1); i++) kinds[r, i] = cards[r, i].Kind;
            return kinds;
        }

        [Fact]
        public void BetUpAndSpinShowsTheGridAndMoneyTheTablesPay()
        {
            EnterMachine();
            Account a = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            long before = a.Money;
            // One step up from the starting bet of 100 per line gives 200.
            Command("send SlotMachine OnClickBetMoneyPlus");
            // Waits for the server's play to record the new bet, not just the client.
            Assert.True(Run(() => Machine.State == BgmTrack.Bet && Play().BetPerLine == 200));
            Assert.Equal(200, Machine.BetMoneyPerLine);
            // 200 per line × 30 lines = 6,000.
            Assert.Equal(6000, Machine.TotalBetMoney);

            // The server's next spin stops the reels at these positions, so the result is fixed
            // but not hand-computed.
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(new List<int> { 3, 7, 11, 19, 25 });
            Command("send SlotMachine OnClickSpin");
            Assert.True(Run(() => a.Money != before && Idle(), 60), "spin not finished: state " + Machine.State + ", reels turning " + Machine.ReelPlayer.IsPlayReels() +
                ", result held " + (Machine.DelayResultWin != null) + ", money " + a.Money + "; errors: " + string.Join(" | ", EngineLoop.Errors.Where(e => !e.Contains("UISpriteText"))));

            // The client's logic singleton and the server play's logic must hold the same result
            // table.
            G00Logic logic = G00Logic.Instance, server = Play().Logic;
            Assert.Equal(server.ResultTable, logic.ResultTable);
            // The reels must show exactly that table.
            Assert.Equal(logic.ResultTable, Shown());
            long reward = logic.RewardLine(200);
            // The account pays 6,000 and receives RewardLine at 200 per line.
            Assert.Equal(before - 6000 + reward, a.Money);
            // The client's money mirrors the server's account after the result.
            Assert.Equal(a.Money, SlotMachineCommon.GameMoney);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void MaxBetSpinsAtTheHighestBetOnAllLines()
        {
            EnterMachine();
            Account a = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            long before = a.Money;
            // With 0 reels required, the stops show no kind of 11 or above anywhere, so no scatter
            // or bonus game follows the max-bet spin.
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(StopsShowing(12, 0));   // no scatter, no bonus symbol
            Command("send SlotMachine OnClickMaxBet");
            bool spun = false;
            // spun latches once the machine leaves idle, so the wait cannot pass before the spin
            // has started.
            Assert.True(Run(() => (spun |= !Idle()) && Idle(), 60), "max bet spin not finished: state " + Machine.State);
            // Max bet takes the top per-line bet on all 30 lines on both client and server: 5,000
            // × 30 = 150,000.
            Assert.Equal((5000, 30, 5000, 30), (Machine.BetMoneyPerLine, Machine.BetLineCount, Play().BetPerLine, Play().Lines));
            // 150K staked from level 1: levels 2 to 6 (10K, 20K, ... 50K), paid 1K × each new level
            Assert.Equal(6, DataPool.MyInfo.Instance.Level);
            // Level rewards 2 + 3 + 4 + 5 + 6 = 20 thousand, hence the 20,000 added to the line
            // win.
            Assert.Equal(before - 150000 + G00Logic.Instance.RewardLine(5000) + 20000, a.Money);
            Assert.Equal(a.Money, SlotMachineCommon.GameMoney);
        }

        [Fact]
        public void TooFewChipsForTheBetShowBuyChipsWhichOpensTheShop()
        {
            EnterMachine();
            Account a = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            // Changes only the server's account; the client still shows its old money.
            Server.State.Change(a, x => x.Money = 2000);
            // A bet change brings the server's money (200 × 30 lines is more than 2,000).
            Command("send SlotMachine OnClickBetMoneyPlus");
            // Waits until the client holds the server's 2,000.
            Assert.True(Run(() => Machine.State == BgmTrack.Bet && DataPool.MyInfo.Instance.PokerMoney == 2000));
            // 200 × 30 = 6,000 is more than 2,000, so the spin is refused at once.
            Command("send SlotMachine OnClickSpin");
            // Read right after the click without Run, because the refusal happens within the
            // command and no spin starts.
            Assert.Equal(BgmTrack.Bet, Machine.State);
            Assert.NotNull(Object.FindObjectOfType<PopupIngameMorechipsFB>());
            Assert.True(Machine.BuyChips.gameObject.activeSelf);
            Command("send buyChips OnClickBuyChips");
            // The buy-chips button opens the shop.
            Assert.True(Run(() => Object.FindObjectOfType<PopupShop>() != null), "shop not opened; errors: " + string.Join(" | ", EngineLoop.Errors));
            // Neither the refused spin nor opening the shop changed the account.
            Assert.Equal(2000, a.Money);
        }

        [Fact]
        public void AutoSpinCountsDownAndTheSameButtonStopsIt()
        {
            EnterMachine();
            Account a = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            Command("send SlotMachine OnShowAutoSpinPopup");
            // The popup object exists only while it is shown.
            Assert.NotNull(GameObject.Find("autoSpinPopup"));
            // The popup's "10" button: the first spin starts at once and each next one when a result is shown.
            Command("send SlotMachine OnSelectAutoSpin 10");
            // Choosing a count closes the popup.
            Assert.Null(GameObject.Find("autoSpinPopup"));
            // A count of 7 or less means at least three spins have been counted down from 10.
            Assert.True(Run(() => Machine.AutoSpinCount <= 7, 120), "auto spins not counted down: " + Machine.AutoSpinCount);
            // The counter label shows the same number as the machine.
            Assert.Equal(Machine.AutoSpinCount.ToString(), GameObject.Find("autoSpinCounterLabel").GetComponent<UILabel>().text);
            // The same button that opens the popup stops auto spin while it runs.
            Command("send SlotMachine OnShowAutoSpinPopup");
            Assert.Equal(0, Machine.AutoSpinCount);
            // The running spin ends, paid as the server paid it, and no other starts.
            Assert.True(Run(() => Idle() && SlotMachineCommon.GameMoney == a.Money, 120), "last spin not finished: state " + Machine.State);
            // Run returns false when the condition never holds within its limit, so no new spin
            // starts after the stop.
            Assert.False(Run(() => !Idle(), 3));
        }

        [Fact]
        public void ThreeScattersStartFreeSpinsThatCountDown()
        {
            EnterMachine();
            // The strips of the first reel table, one per reel.
            int[][] strips = ((List<TagListGroup>)SlotTables.Reels)[0].Select(s => s.ToArray()).ToArray();
            // A stop per reel with a scatter in view on each reel whose strip has one (3 or more reels).
            var stops = new List<int>();
            for (int reel = 0; reel < 5; reel++)
            {
                int[] strip = strips[reel];
                // A stop equal to the scatter's index (11) puts it in the top row. IndexOf gives
                // -1 on a strip with no scatter, which Max turns into stop 0.
                stops.Add(System.Math.Max(0, System.Array.IndexOf(strip, 11)));
            }
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(stops);
            // Records each distinct FreeSpinCount seen while waiting, so the order of the
            // countdown can be checked afterward.
            var counts = new List<int>();
            Command("send SlotMachine OnClickSpin");
            Assert.True(Run(() =>
            {
                // Adds only on a change, so waiting frames add no repeats.
                if (counts.Count == 0 || counts[counts.Count - 1] != Machine.FreeSpinCount) counts.Add(Machine.FreeSpinCount);
                // Done only after the count has reached the table's free-spin count and come back
                // to 0 with the machine idle.
                return counts.Contains(SlotTables.FreeSpinCount) && Machine.FreeSpinCount == 0 && Idle();
            }, 180), "free spins not run; counts " + string.Join(",", counts) + "; state " + Machine.State + "; errors: " + string.Join(" | ", EngineLoop.Errors));
            // Counted down one by one from 10 (more scatters add 10 again).
            for (int i = 1; i < counts.Count; i++) Assert.True(counts[i] == counts[i - 1] - 1 || counts[i] > counts[i - 1], string.Join(",", counts));
            // Every free spin's pay is settled, so client and server money agree.
            Assert.Equal(Server.State.ByUsn(DataPool.MyInfo.Instance.USN).Money, SlotMachineCommon.GameMoney);
        }

        /// <summary>Stops that show `kind` (in `row`, if given) on the first `reels` reels and no other scatter or bonus symbol.</summary>
        static List<int> StopsShowing(int kind, int reels, int row = -1)
        {
            int[][] strips = ((List<TagListGroup>)SlotTables.Reels)[0].Select(s => s.ToArray()).ToArray();
            // Gives the three rows showing from a stop, wrapping past the strip's end with the
            // modulo.
            int[] View(int reel, int stop) => Enumerable.Range(0, 3).Select(r => strips[reel][(stop + r) % strips[reel].Length]).ToArray();
            // For each reel, takes the first stop whose view has no kind of 11 or above other than
            // `kind`. Reels from index `reels` on must not show `kind`. Earlier reels show it
            // exactly once, or in `row` if one is given. For example, (12, 3) puts one 12 on each
            // of reels 0-2 and none on reels 3-4. First throws if a strip has no such stop.
            return Enumerable.Range(0, 5).Select(reel => Enumerable.Range(0, strips[reel].Length).First(stop =>
                View(reel, stop).Count(k => k >= 11 && k != kind) == 0 &&
                (reel >= reels ? !View(reel, stop).Contains(kind) : row < 0 ? View(reel, stop).Count(k => k == kind) == 1 : View(reel, stop)[row] == kind))).ToList();
        }

        [Fact]
        public void FiveOfAKindOnOneLinePlayTheWinViewOfItsLevel()
        {
            EnterMachine();
            Account a = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            long before = a.Money;
            // Lines 30 -> 1 (wrap-around), then five 9s on the middle row (line 0): 110 × the bet.
            Command("send SlotMachine OnClickBetLinePlus");
            // Stepping the lines up from 30 wraps to 1, so only the middle line is bet.
            Assert.True(Run(() => Machine.State == BgmTrack.Bet && Play().Lines == 1));
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(StopsShowing(9, 5, 1));
            Command("send SlotMachine OnClickSpin");
            Assert.True(Run(() => a.Money != before && Idle(), 60), "spin not finished: state " + Machine.State);
            G00Logic logic = G00Logic.Instance;
            long reward = logic.RewardLine(100);
            // 110 × 100 = 11,000.
            Assert.Equal(11000, reward);
            Assert.True(logic.IsMegaWin(100, reward));
            // The names of the animation states on the win view's showingFx.
            var shown = Machine.ResultWin.transform.Find("showingFx").GetComponent<Animation>().Cast<AnimationState>().Select(x => x.name);
            // Exactly one RESULT.Win.* view plays, and it is the mega one.
            Assert.Equal(new[] { "RESULT.Win.Mega" }, shown.Where(n => n.StartsWith("RESULT.Win.")));
            // Only 100 was staked on the single line.
            Assert.Equal(before - 100 + reward, a.Money);
            Assert.Equal(a.Money, SlotMachineCommon.GameMoney);
        }

        [Fact]
        public void ThreeBonusSymbolsStartThePickGameThatPaysItsLoot()
        {
            EnterMachine();
            Account a = Server.State.ByUsn(DataPool.MyInfo.Instance.USN);
            long before = a.Money;
            // The board's A tiles: 5 × and the jackpot's 50 × the total bet; no C tiles, so both come before the strikes.
            var group = Machine.BonusGame.GetComponentInChildren<SlotMachine.TYPE.G00.G0000BonusGameGroup>(true);
            // The private tile lists are replaced by reflection, so the board holds only these two
            // A tiles and no C tiles.
            foreach (var (field, tiles) in new[] { ("tilesA", new List<string> { "money:5", "jackpot:50" }), ("tilesC", new List<string>()) })
                group.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(group, tiles);
            // Three bonus symbols on reels 0-2 start the pick game.
            lock (Handlers.NextSlotStops) Handlers.NextSlotStops.Enqueue(StopsShowing(12, 3));
            Command("send SlotMachine OnClickSpin");
            var bonus = Machine.BonusGame;
            Assert.True(Run(() => Machine.State == BgmTrack.BonusGameStart && bonus.Interactive, 60), "pick game not started: state " + Machine.State +
                "; errors: " + string.Join(" | ", EngineLoop.Errors));
            // Taken before the picks, from the spin's own result at 100 per line.
            long lineWin = G00Logic.Instance.RewardLine(100);
            // The player picks tiles one by one until the strike-outs (or the last tile) end the game.
            int picks = 0;
            Assert.True(Run(() =>
            {
                // Picks tiles pick0 to pick11 one at a time, only while the board accepts input,
                // so no pick is sent during an animation.
                if (bonus.Interactive && picks < 12) Command("send bonusGame OnPick pick" + picks++);
                // The game is over once the machine is back in BetAnswer and idle.
                return Machine.State == BgmTrack.BetAnswer && Idle();
            }, 120), "pick game not ended: state " + Machine.State + ", picks " + picks + "; errors: " + string.Join(" | ", EngineLoop.Errors));
            // (5 + 50) × the total bet of 100 × 30 = 55 × 3,000 = 165,000.
            Assert.Equal(55 * 3000, bonus.Reward);   // both A tiles' values, the jackpot's too
            // The account pays 3,000, then receives the line win and the loot.
            Assert.Equal(before - 3000 + lineWin + bonus.Reward, a.Money);
            Assert.Equal(a.Money, SlotMachineCommon.GameMoney);
        }

        [Fact]
        public void PayTablePopupShowsTheServersPays()
        {
            EnterMachine();
            Command("send SlotMachine OnClickPayTable");
            Assert.NotNull(GameObject.Find("payTablePopup"));
            // The label lists the server's pays for kind 9, from five of a kind down to three.
            Assert.Equal("5 : 110\n4 : 32\n3 : 11", GameObject.Find("pays9").GetComponent<UILabel>().text);
        }

        [Fact]
        public void MachineSelectorSwitchesToAnotherMachine()
        {
            EnterMachine();
            // The selector is hidden until it is made visible.
            Command("send machineSelector Visible true");
            Command("send G0002 OnClickMachine");
            // Switching is done when the new machine's scene is ready to bet and the server's play
            // is in category 3.
            Assert.True(Run(() => SceneManager.GetActiveScene().name == "MACHINE-G0002" && Machine != null && Machine.State == BgmTrack.Bet && Play()?.Category == 3),
                "machine not switched: " + SceneManager.GetActiveScene().name + "; errors: " + string.Join(" | ", EngineLoop.Errors));
        }

        [Fact]
        public void LeavingTheMachineReturnsToTheSlotLobby()
        {
            EnterMachine();
            // The room's info popup, shown on joining, closes first.
            Command("send SlotMachine OnKeyUpEscape");
            // The first Escape closes the dealer popup and keeps the machine open.
            Assert.True(Run(() => GameObject.Find("GameDealerPopup") == null));
            // The second Escape leaves the machine.
            Command("send SlotMachine OnKeyUpEscape");
            Assert.True(Run(() => SceneManager.GetActiveScene().name == "SlotMachineLobby" && GameObject.Find("SlotMachineLobbyItem(Clone)") != null),
                "slot lobby not reached: " + SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>G00 SlotMachineLogic's rules over small tables.</summary>
    public class SlotLogicTests : EngineTest
    {
        /// <summary>
        /// Index n in a LevelList is the pay for n + 1 of a kind, so the first two entries (one or
        /// two of a kind) are 0.
        /// </summary>
        static LevelList Pays(params int[] v) { var l = new LevelList(); l.AddRange(v); return l; }

        /// <summary>Kinds 0-9 pay 3/4/5 of a kind (kind+1)×, wild (10) 10×/20×/50×, scatter (11) 3 → 5×, bonus (12) 3 → 1.</summary>
        static G00Logic Logic(params int[][] reels)
        {
            // A new GameObject for each call, so no test shares a logic's tables.
            var l = new GameObject("logic").AddComponent<G00Logic>();
            var table = new TagListGroup();
            foreach (int[] strip in reels) { var t = new TagList(); t.AddRange(strip); table.Add(t); }
            // One table group holding all the given strips.
            l.UpdateReelTables(new List<TagListGroup> { table });
            var pays = new List<LevelList>();
            // For example, kind 4 pays 5, 10 and 25 for three, four and five of a kind.
            for (int k = 0; k < 10; k++) pays.Add(Pays(0, 0, k + 1, 2 * (k + 1), 5 * (k + 1)));
            pays.Add(Pays(0, 0, 10, 20, 50));
            pays.Add(Pays(0, 0, 5, 10, 20));
            pays.Add(Pays(0, 0, 1, 1, 1));
            l.UpdatePayTable(pays);
            // The per-line bet steps that the bet tests below walk through.
            l.BetMoneyTable = new List<int> { 100, 200, 500 };
            l.MaxBetLineCount = 30;
            return l;
        }

        // Each strip is 3 long (rows 0..2 at stop 0).
        static int[] S(int top, int mid, int bottom) => new[] { top, mid, bottom };

        [Fact]
        public void WildsSubstituteAndTheRunStopsAtAnotherKind()
        {
            // Middle row: 4 10 4 4 7 → line 0 pays 4 of kind 4 with a wild.
            var l = Logic(S(0, 4, 1), S(2, 10, 3), S(5, 4, 6), S(8, 4, 9), S(0, 7, 1));
            l.UpdateResultTable(0, new List<int> { 0, 0, 0, 0, 0 }, 1);
            var rank = Assert.Single(l.ResultRank);
            Assert.Equal(G00Logic.Rank.Line, rank.rank);
            Assert.Equal((0, 4, 4, true, 10L), (rank.line, rank.card, rank.count, rank.wild, rank.reward));
            // The line reward is multiplied by the bet per line: 10 × 100 = 1,000.
            Assert.Equal(1000, l.RewardLine(100));
        }

        [Fact]
        public void AllWildsPayAsWildAndScatterEndsTheRun()
        {
            // Middle row all wild; top row 3 3 11 3 3 (scatter breaks it after 2).
            var l = Logic(S(3, 10, 0), S(3, 10, 1), S(11, 10, 2), S(3, 10, 4), S(3, 10, 5));
            // Two lines: the middle row and the top row.
            l.UpdateResultTable(0, new List<int> { 0, 0, 0, 0, 0 }, 2);
            // The top row 3 3 11 3 3 runs only two long, so only the all-wild middle line pays.
            Assert.Equal(1, l.LineMadeCount());
            // Five wilds pay the wild's own five-of-a-kind value, 50.
            Assert.Equal((10, 5, 50L), (l.ResultRank[0].card, l.ResultRank[0].count, l.ResultRank[0].reward));
            // The single scatter on reel 2 is too few for a scatter win.
            Assert.False(l.IsMadeScatter());
        }

        [Fact]
        public void ScattersPayOnTheWholeBetAndBonusSymbolsPayNothing()
        {
            // Scatters sit on reel 0 top, reel 1 middle and reel 2 bottom; bonus symbols on reel 0
            // bottom, reel 1 bottom and reel 3 top.
            var l = Logic(S(11, 0, 12), S(1, 11, 12), S(2, 3, 11), S(12, 4, 5), S(6, 7, 8));
            l.UpdateResultTable(0, new List<int> { 0, 0, 0, 0, 0 }, 20);
            // The argument is the number of reels counted from the left: all five reels have 3
            // scatters, the first two have 2.
            Assert.Equal(3, l.ScatterCount(5));
            Assert.Equal(2, l.ScatterCount(2));
            Assert.Equal(3, l.BonusCount(5));
            Assert.True(l.IsMadeScatter());
            Assert.True(l.IsMadeBonus());
            Assert.False(l.IsMadeLine());
            // Scatter 5× the per-line bet × 20 lines; the bonus adds 0.
            Assert.Equal(5L * 100 * 20, l.RewardLine(100));
        }

        [Fact]
        public void MostRewardingLineIsTheBestPayingLine()
        {
            // Top row 2 2 2 ... (line 1: 3 × kind 2 = 3), bottom row 9 9 9 9 (line 2: 4 × kind 9 = 20).
            var l = Logic(S(2, 0, 9), S(2, 1, 9), S(2, 3, 9), S(5, 4, 9), S(6, 7, 8));
            l.UpdateResultTable(0, new List<int> { 0, 0, 0, 0, 0 }, 3);
            Assert.Equal(2, l.LineMadeCount());
            // MostRewardLine returns an index into ResultRank, not a line number.
            G00Logic.RankInfo best = l.ResultRank[l.MostRewardLine(100)];
            Assert.Equal((2, 9, 4), (best.line, best.card, best.count));
            // Lines beyond the bet line count are not paid.
            l.UpdateResultTable(0, new List<int> { 0, 0, 0, 0, 0 }, 1);
            Assert.False(l.IsMadeLine());
            // With no line made, the result is still 0.
            Assert.Equal(0, l.MostRewardLine(100));
        }

        [Fact]
        public void RowsWrapAroundTheStrip()
        {
            var l = Logic(S(0, 1, 2), S(0, 1, 2), S(0, 1, 2), S(0, 1, 2), S(0, 1, 2));
            // Stop 2 makes row 0 strip[2] = 2, row 1 strip[0] = 0 and row 2 strip[1] = 1.
            l.UpdateResultTable(0, new List<int> { 2, 2, 2, 2, 2 }, 1);
            Assert.Equal(new[] { 2, 0, 1 }, Enumerable.Range(0, 3).Select(r => l.ResultTable[r, 0]));
            // The middle row is 0 on every reel, so five of kind 0.
            Assert.Equal((0, 5), (l.ResultRank[0].card, l.ResultRank[0].count));
        }

        [Fact]
        public void BetsAndLinesStepWithWrapAround()
        {
            // One reel is enough, since bet stepping reads only the bet table and the line count.
            var l = Logic(S(0, 1, 2));
            Assert.Equal(200, l.NextBetMoneyPerLine(100));
            // Stepping wraps around: up from the top bet gives the lowest, and down from the
            // lowest gives the top.
            Assert.Equal(100, l.NextBetMoneyPerLine(500));
            Assert.Equal(500, l.PrevBetMoneyPerLine(100));
            // A value missing from the table steps to the first entry.
            Assert.Equal(100, l.NextBetMoneyPerLine(123));
            Assert.Equal(500, l.MaxBetMoneyPerLine);
            // 500 × 30 lines = 15,000.
            Assert.Equal(15000, l.MaxBetMoney);
            // Line counts wrap between 30 and 1 and otherwise move by one.
            Assert.Equal(1, l.NextBetLineCount(30));
            Assert.Equal(30, l.PrevBetLineCount(1));
            Assert.Equal(11, l.NextBetLineCount(10));
        }

        [Fact]
        public void WinLevelsNeedTheMultipleAndTheLeastReward()
        {
            var l = Logic(S(0, 1, 2));
            // Amount is the multiple of the bet and Ticks the least reward for big, super and mega
            // win; only mega has a least reward, 100,000.
            l.UpdateWinLevelTable(new List<TimedValue>
            {
                new TimedValue { Amount = 10, Ticks = 0 }, new TimedValue { Amount = 25, Ticks = 0 }, new TimedValue { Amount = 50, Ticks = 100000 },
            });
            // 10,000 is 10 × 1,000; 9,999 falls just short.
            Assert.True(l.IsBigWin(1000, 10000));
            Assert.False(l.IsBigWin(1000, 9999));
            Assert.True(l.IsSuperWin(1000, 25000));
            // 50,000 is 50 × 1,000 but below the least reward of 100,000.
            Assert.False(l.IsMegaWin(1000, 50000));
            // 100,000 is 50 × 2,000 and meets the least reward.
            Assert.True(l.IsMegaWin(2000, 100000));
        }
    }
}
