using System.Collections.Generic;
using System.Linq;
using App.Models;
using BACCARAT;
using BaccaratLogic;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 13: baccarat's rules (BaccaratBetControl, BETAMOUNT, ScoreboardStats, card values).</summary>
    public class BaccaratRuleTests
    {
        /// <summary>A bet control over 1000..100000 (side zones 100..10000) and a wallet; errors are kept.</summary>
        class Table
        {
            public long Money;
            public readonly List<BETERROR> Errors = new List<BETERROR>();
            public BACCARAT.STATES States;
            public readonly BetAmount Prev1 = new BetAmount(), Prev2 = new BetAmount(), Curr1 = new BetAmount(), Curr2 = new BetAmount();
            public readonly BaccaratBetControl Control = new BaccaratBetControl();

            public Table(long money)
            {
                Money = money;
                Control.Init(1000, 100000, new BETAMOUNT(), Prev1, Prev2, Curr1, Curr2,
                    () => Money, v => Money = v, e => Errors.Add(e), s => States = s, a => { });
            }

            public BETERROR Last => Errors[Errors.Count - 1];
        }

        static void AssertError(BETERROR e, BonusKind zone, BoardZone error, long param = 0)
        {
            Assert.Equal((int)zone, e.m_Zone);
            Assert.Equal((int)error, e.m_Error);
            Assert.Equal(param, e.m_Param1);
        }

        [Fact]
        public void BelowTheMinimumIsTakenThenRefundedOnDeal()
        {
            var t = new Table(50000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            t.Control.BetChip(BonusKind.PLAYER, 500);
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.MIN, 1000);
            Assert.Equal(49500, t.Money);
            Assert.False(t.States.m_Deal);          // below the minimum: not dealable

            t.Control.BetChip(BonusKind.PLAYER, 500);
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.NONE);
            Assert.True(t.States.m_Deal);
            Assert.False(t.States.m_Banker);        // a player stake closes banker

            t.Control.BetChip(BonusKind.TIE, 50);   // side zone minimum is a tenth: 100
            AssertError(t.Last, BonusKind.TIE, BoardZone.MIN, 100);
            t.Control.BetButton(HandStage.BB_DEAL);
            Assert.Equal(1000, t.Curr1.amount.Player);
            Assert.Equal(0, t.Curr1.amount.Tie);    // refunded at deal
            Assert.Equal(49000, t.Money);
            Assert.True(t.Control.IsDone(MatchPhase.BR_FIRST));
        }

        [Fact]
        public void AboveTheMaximumOrTheMoneyIsRefused()
        {
            var t = new Table(150000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            t.Control.BetChip(BonusKind.BANKER, 100001);
            AssertError(t.Last, BonusKind.BANKER, BoardZone.MAX, 100000);
            Assert.Equal(150000, t.Money);
            t.Control.BetChip(BonusKind.BANKER, 200000);
            AssertError(t.Last, BonusKind.BANKER, BoardZone.NOMONEY);
            Assert.Equal(0, t.Curr1.amount.Banker);
        }

        [Fact]
        public void PairZoneOpensWithItsMainZoneAndTakesATenth()
        {
            var t = new Table(100000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            t.Control.BetChip(BonusKind.BANKERPAIR, 1000);
            AssertError(t.Last, BonusKind.BANKERPAIR, BoardZone.NOTBETTABLE);

            t.Control.BetChip(BonusKind.BANKER, 5000);
            t.Control.BetChip(BonusKind.BANKERPAIR, 10001);
            AssertError(t.Last, BonusKind.BANKERPAIR, BoardZone.MAX, 10000);
            t.Control.BetChip(BonusKind.BANKERPAIR, 10000);
            AssertError(t.Last, BonusKind.BANKERPAIR, BoardZone.NONE);
            Assert.Equal(85000, t.Money);

            // Cancelling banker cancels its pair too.
            t.Control.BetButton(HandStage.BB_UNBET_BANKER);
            Assert.Equal(100000, t.Money);
            Assert.True(t.Curr1.amount.IsClear());
        }

        [Fact]
        public void RoundTwoOnlyRepeatsOrDoublesRoundOne()
        {
            var t = new Table(100000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            t.Control.BetChip(BonusKind.PLAYER, 2000);
            t.Control.BetButton(HandStage.BB_DEAL);
            Assert.Equal(98000, t.Money);

            t.Control.Start(7, MatchPhase.Betting1);
            Assert.True(t.States.m_Double && t.States.m_Pass);
            Assert.False(t.States.m_Banker);
            t.Control.BetChip(BonusKind.BANKER, 2000);
            AssertError(t.Last, BonusKind.BANKER, BoardZone.NOTBETTABLE);
            t.Control.BetChip(BonusKind.PLAYER, 3000);
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.MAX, 2000);
            t.Control.BetChip(BonusKind.PLAYER, 1000);
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.MIN, 2000);
            t.Control.BetButton(HandStage.BB_RESET);
            Assert.Equal(98000, t.Money);

            t.Control.BetButton(HandStage.BB_DOUBLE);
            Assert.Equal(2000, t.Curr2.amount.Player);
            Assert.Equal(96000, t.Money);
            t.Control.BetButton(HandStage.BB_DEAL);

            // The next game: rebet offers the finished first round again.
            t.Control.GameClear();
            Assert.Equal(2000, t.Prev1.amount.Player);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            Assert.True(t.States.m_Rebet);
            t.Control.BetButton(HandStage.BB_REBET);
            Assert.Equal(2000, t.Curr1.amount.Player);
            Assert.Equal(94000, t.Money);
        }

        [Fact]
        public void RoundTwoWithoutARoundOneStakeIsDone()
        {
            var t = new Table(100000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            t.Control.BetButton(HandStage.BB_DEAL);
            t.Control.Start(7, MatchPhase.Betting1);
            Assert.True(t.Control.IsDone(MatchPhase.Betting1));
            t.Control.BetChip(BonusKind.PLAYER, 1000);
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.DONE);
        }

        [Fact]
        public void BetAmountMapsTheZonesToTimingAndSums()
        {
            var a = new BETAMOUNT(1, 2, 3, 4, 5);
            Timing t = BETAMOUNT.GetBetAmount(a);
            Assert.Equal(new long[] { 1, 2, 3, 4, 5 }, new[] { t.Start, t.Duration, t.End, t.Delay, t.Interval });
            Assert.True(new BETAMOUNT(t) == a);
            Assert.Equal(15, a.Total());
            Assert.Equal(4, a.GetZone(BonusKind.BANKER));
            a.SetZone(BonusKind.TIE, 30);
            Assert.Equal(42, a.Total());
            Assert.True(a + new BETAMOUNT(1, 1, 1, 1, 1) == new BETAMOUNT(2, 3, 31, 5, 6));
            a.Clear();
            Assert.True(a.IsClear());
        }

        [Fact]
        public void ScoreboardCountsWinnersAndPairs()
        {
            var s = new SCOREBOARDSTATS(new Stats { Strength = 1, Agility = 2, Intellect = 3, Stamina = 4, Spirit = 5 });
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new[] { s.NumberOfPlayers, s.NumberOfBankers, s.NumberOfTies, s.NumberOfPlayerPairs, s.NumberOfBankerPairs });
            s.Reset();
            s.Add(new OUTCOMEBACCARAT(0, 8, true, false));
            s.Add(new OUTCOMEBACCARAT(3, 9, true, true));
            s.Add(new OUTCOMEBACCARAT(2, 5, false, false));
            s.Add(new OUTCOMEBACCARAT(1, 0, false, false));   // not a winner code
            Assert.Equal(new[] { 1, 1, 1, 2, 1 }, new[] { s.NumberOfPlayers, s.NumberOfBankers, s.NumberOfTies, s.NumberOfPlayerPairs, s.NumberOfBankerPairs });
        }

        [Fact]
        public void CardValuesAndNames()
        {
            // index % 13: 0..7 are twos to nines, 8..11 ten to king (0), 12 the ace (1).
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0, 1 }, System.Linq.Enumerable.Range(13, 13).Select(BaccaratTools.CardValue));
            Assert.Equal(0, BaccaratTools.CardValue(52));
            Assert.Equal(0, BaccaratTools.CardValue(-1));
            BaccaratCard ace = 25, two = 0, twoOfSuit1 = 13;
            Assert.Equal("A", ace.Name());
            Assert.Equal("2", twoOfSuit1.Name());
            Assert.True(ace > two && twoOfSuit1 > two);
            Assert.Equal(1, twoOfSuit1.Suit());
        }
    }
}
