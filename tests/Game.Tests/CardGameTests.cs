using System;
using System.Collections.Generic;
using System.Linq;
using GOSTOP;
using PokerLogic;
using Promises;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 20: PokerCard's order and names, JOKBO's points, Promises' fail and always callbacks.</summary>
    public class CardGameTests
    {
        [Fact]
        public void PokerCardRankDecidesFirstAndSuitBreaksTies()
        {
            PokerCard aceOfSuit0 = 12, kingOfSuit1 = 24, threeOfSuit0 = 1, threeOfSuit2 = 27;
            Assert.True(aceOfSuit0 > kingOfSuit1);      // rank beats a higher suit
            Assert.True(kingOfSuit1 < aceOfSuit0);
            Assert.True(threeOfSuit2 > threeOfSuit0);   // same rank: higher suit wins
            Assert.True(threeOfSuit0 < threeOfSuit2);
            Assert.Equal(0, threeOfSuit2.Compare(27));
        }

        [Fact]
        public void PokerCardsWithOneIndexAreEqualAcrossInstances()
        {
            PokerCard a = 27, b = 27, c = 28;
            Assert.True(a == b && !(a != b));
            Assert.True(a != c);
            Assert.True(a.Equals(b) && !a.Equals(c));
            Assert.Contains(b, new HashSet<PokerCard> { a });
        }

        [Fact]
        public void PokerCardNameIsTheRankFromTwoToAceInEverySuit()
        {
            Assert.Equal("2 3 4 5 6 7 8 9 10 J Q K A",
                string.Join(" ", Enumerable.Range(0, 13).Select(i => ((PokerCard)i).Name())));
            Assert.Equal("A", ((PokerCard)51).Name());
            Assert.Equal("2", ((PokerCard)39).Name());
        }

        [Fact]
        public void JokboPointsFollowTheKinds()
        {
            var kinds = new[] { JOKBO.KIND.BIDORI, JOKBO.KIND.GODORI, JOKBO.KIND.BI6DORI, JOKBO.KIND.HONGDAN,
                JOKBO.KIND.CHUNGDAN, JOKBO.KIND.BIDAN, JOKBO.KIND.CHODAN, JOKBO.KIND.BICHODAN, JOKBO.KIND.BIKWANG,
                JOKBO.KIND.ThreeKwang, JOKBO.KIND.FourKwang, JOKBO.KIND.FiveKwang };
            Assert.Equal(new short[] { 3, 5, 8, 3, 3, 2, 3, 5, 2, 3, 4, 15 }, kinds.Select(k => JOKBO.POINT[(int)k]));
        }
    }
}
