using System.Collections.Generic;
using App.Models;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 14: blackjack's bet rules (BJM_BetControl's button state machine, BJM_PlaceBets).</summary>
    public class BlackjackRuleTests
    {
        /// <summary>A bet control over boxes 1 (main) and 2 (side) open, min 100, max 1000; the notices are kept.</summary>
        class Table
        {
            public long Money;
            public long[] Boxes = { -1, 0, 0, -1, -1 };
            public readonly List<ActiveState> Chips = new List<ActiveState>();
            public readonly List<FullState> Buttons = new List<FullState>();
            public readonly List<int> Vacated = new List<int>();
            public readonly BJM_BetControl Control = new BJM_BetControl();

            public Table(long money)
            {
                Money = money;
                Control.Init(() => 100, () => 1000, () => Money, v => Money = v,
                    bets => { for (int i = 0; i < 5; i++) bets.Set(i, Boxes[i]); },
                    bets => { for (int i = 0; i < 5; i++) Boxes[i] = bets[i]; },
                    place => Vacated.Add(place),
                    n => Chips.Add(Copy(n)), n => Buttons.Add(Copy(n)), n => Buttons.Add(Copy(n)));
            }

            static FullState Copy(FullState n) { var c = (FullState)n.Clone(); c.Slots = new List<SlotRecord>(n.Slots); return c;
            }

            static ActiveState Copy(ActiveState n) { var c = (ActiveState)n.Clone(); c.Slots = new List<SlotRecord>(n.Slots); return c; }

            /// <summary>As the server's notice would: the box takes the amount that the notice reports.</summary>
            public ee Chip(long chip, int place)
            {
                Control.BetChip(chip, place);
                ActiveState n = Chips[Chips.Count - 1];
                if (n.Threshold == 0) Boxes[place] += chip;
                return (ee)n.Threshold;
            }

            /// <summary>A bet button; the boxes take the amounts that the notice reports.</summary>
            public FullState Button(ec button, int place)
            {
                Control.BetButton(button, place);
                FullState n = Buttons[Buttons.Count - 1];
                foreach (SlotRecord r in n.Slots) Boxes[r.Slot] = r.Ended;
                return n;
            }

            public ed MultiFunc => (ed)Chips[Chips.Count - 1].Status.Level2;
        }

        [Fact]
        public void PlaceBetsSetsEachBoxOnceAndKeepsSumAndMask()
        {
            var bets = new BJM_BetControl.BJM_PlaceBets();
            Assert.Equal(-1, bets[3]);
            bets.Set(0, 100);
            bets.Set(2, 50);
            bets.Set(2, 70);    // already set: ignored
            bets.Set(4, -1);    // closed: ignored
            bets.Set(5, 10);    // out of range: ignored
            Assert.Equal(150, bets.Sum());
            Assert.Equal(5, bets.Mask());
            var copy = new BJM_BetControl.BJM_PlaceBets(bets);
            Assert.Equal(50, copy[2]);
            Assert.Equal(150, copy.Sum());
        }

        [Fact]
        public void ChipsFollowTheBoxRules()
        {
            var t = new Table(5000);
            Assert.True(t.Control.Start(7, 1));
            Assert.Equal(ee.BETERROR_PLACE, t.Chip(100, 0));     // a closed box
            Assert.Equal(ee.BETERROR_PLACE, t.Chip(100, 2));     // side box before the main box has the minimum
            Assert.Equal(ee.BETERROR_NONE, t.Chip(50, 1));
            Assert.Equal(ed.BMF_NONE, t.MultiFunc);               // below the minimum: no deal yet
            Assert.Equal(ee.BETERROR_NONE, t.Chip(50, 1));
            Assert.Equal(ed.BMF_DEAL, t.MultiFunc);
            Assert.Equal(ee.BETERROR_BETMAX, t.Chip(950, 1));
            Assert.Equal(1000, t.Chips[t.Chips.Count - 1].Deadline);
            Assert.Equal(ee.BETERROR_MONEY, t.Chip(9000, 2));
            Assert.Equal(ee.BETERROR_NONE, t.Chip(300, 2));
            Assert.Equal(4600, t.Money);
            Assert.Equal(new long[] { -1, 100, 300, -1, -1 }, t.Boxes);
        }

        [Fact]
        public void DoneTopsUpTheMainBoxAndVacatesShortSideBoxes()
        {
            var t = new Table(5000);
            t.Control.Start(7, 1);
            t.Boxes[1] = 30;
            t.Boxes[2] = 50;
            t.Control.SetDone();
            Assert.Equal(new[] { 2 }, t.Vacated);
            Assert.Equal(70, t.Chips[t.Chips.Count - 1].Slots.Count == 0 ? 0 : t.Chips[t.Chips.Count - 1].Slots[0].Began);
            Assert.True(t.Control.m_Done);
            Assert.Equal(ee.BETERROR_DONEING, t.Chip(100, 1));
        }

        [Fact]
        public void ResetRebetAndX2()
        {
            var t = new Table(5000);
            t.Control.Start(7, 1);
            t.Chip(200, 1);
            t.Chip(100, 2);
            t.Button(ec.BBT_RESET, 1);
            Assert.Equal(0, t.Buttons[t.Buttons.Count - 1].Threshold);
            Assert.Equal(5000, t.Money);
            Assert.Equal(ed.BMF_NONE, (ed)t.Buttons[t.Buttons.Count - 1].Status.Level2);

            // A round: bet 200 on the main box and close; the next round offers redeal with x2.
            t.Chip(200, 1);
            t.Control.SetDone();
            Assert.Equal(4800, t.Money);
            t.Boxes = new long[] { -1, 0, 0, -1, -1 };
            Assert.True(t.Control.Start(7, 1));
            t.Button(ec.BBT_RESET, 1);                          // back to rebet
            Assert.Equal(ed.BMF_REBET, (ed)t.Buttons[t.Buttons.Count - 1].Status.Level2);
            t.Button(ec.BBT_DEAL, 1);                           // rebet: 200 again
            FullState n = t.Buttons[t.Buttons.Count - 1];
            Assert.Equal(ed.BMF_REDEAL, (ed)n.Status.Level2);
            Assert.True(n.Status.Paused);                        // x2 offered
            Assert.Equal(200, n.Slots.Find(s => s.Slot == 1).Ended);
            Assert.Equal(4600, t.Money);
            t.Button(ec.BBT_X2, 1);
            n = t.Buttons[t.Buttons.Count - 1];
            Assert.Equal(400, n.Slots.Find(s => s.Slot == 1).Ended);
            Assert.Equal(ed.BMF_DEAL, (ed)n.Status.Level2);
            Assert.Equal(4400, t.Money);
        }
    }
}
