// Stands in for the C00, D00 and H00 machines' server side: their in-room frames (group 17).
// D00 (SymbolSet.OutcomeKind: 23 reset, 20 bet, 4 spin, 21 bonus shot) and H00 (1 reset, 3 bet, 4 spin, 5 bonus shot)
// play A00/B00's tables (SlotTablesAB: kinds 0-8, 9 wild, 10 scatter = free spins, 11 bonus = bonus shots) and get
// tag 13 SessionData as they do; a spin gets random stops paid by the type's own client SlotMachineLogic: H00 tag 14
// BattleState, D00 tag 14 SpinContext with the outcome in zalderen.SlotMachineD00_SpinOutcome (matrix = the visible
// rows). A bonus shot pick gets tag 15 RoundState (items: Symbol 0 money in hundredths of the total bet, 1 multiple
// in hundredths); after the last one the total bet × money/100 × (multiple/100) is paid.
// C00 (ReelSet.SymbolKind 1 reset, 3 bet, 4 spin; 3 reels, one line): tag 12 the pay table (IntListGroup: sorted
// combination + [rule, multiplier, free spins]), tag 13 GameState2 (tables), tag 14 PaylineState: the stops, the
// free spins so far; paid as C00 SlotMachineLogic prices them (PayoutLine, PayoutCollection). It has exactly three
// collection symbols, so the three that the client picks at random are always those.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Models;
using SlotMachine.Common;
using D00Logic = SlotMachine.TYPE.D00.SlotMachineLogic;
using H00Logic = SlotMachine.TYPE.H00.SlotMachineLogic;

namespace Host.Server
{
    /// <summary>One player's D00 / H00 machine: A00/B00's, and the bonus items picked so far.</summary>
    public class SlotPlayDH<TLogic> : SlotPlayAB<TLogic> where TLogic : SlotMachineLogicBase<TLogic>, new()
    {
        public readonly List<int> Picked = new List<int>();
    }

    /// <summary>One player's C00 machine.</summary>
    public class SlotPlayC00
    {
        public int BetPerLine = SlotTablesC00.Bets[0], State = SlotTablesAB.Betting, FreeTotal;
        public ReelSpin Base = new ReelSpin();
        public List<ReelSpinExtended> Spins = new List<ReelSpinExtended>();
    }

    /// <summary>The C00 tables. Kinds: 0 scatter, 1 wild, 2 seven, 3-5 bars, 6 cherry, 7 none, 8 bonus.</summary>
    public static class SlotTablesC00
    {
        public static readonly int[] Bets = { 100, 200, 500, 1000, 2000, 5000 };
        /// <summary>Sorted combination -> [rule (SlotMachineLogic.cb), multiplier of the bet, free spins].</summary>
        public static readonly Dictionary<int[], int[]> Pays = new Dictionary<int[], int[]>
        {
            [new[] { 1, 1, 1 }] = new[] { 6, 200, 0 }, [new[] { 2, 2, 2 }] = new[] { 6, 100, 0 }, [new[] { 3, 3, 3 }] = new[] { 6, 50, 0 },
            [new[] { 4, 4, 4 }] = new[] { 6, 30, 0 }, [new[] { 5, 5, 5 }] = new[] { 6, 20, 0 }, [new[] { 1, 1, 6 }] = new[] { 2, 40, 0 },
            [new[] { 1, 6, 6 }] = new[] { 1, 20, 0 }, [new[] { 6, 6, 6 }] = new[] { 3, 10, 0 }, [new[] { 6, 6, 7 }] = new[] { 4, 5, 0 },
            [new[] { 0, 0, 0 }] = new[] { 5, 5, 5 },
        };
        /// <summary>Collection symbols (the bars) and what each pays a free spin (multiple of the bet).</summary>
        public static readonly Dictionary<int, int> Collection = new Dictionary<int, int> { [3] = 2, [4] = 3, [5] = 5 };

        /// <summary>3 strips of 24: a symbol, then none (7), in turn; every kind on each reel, weighted as a machine's: 5 of
        /// the 12 symbols scatters (0-0-0 one spin in about 110), 2 cherries. Free spins: no scatter, more bars.</summary>
        public static List<IntListGroup> Reels(bool free)
        {
            int[] kinds = free ? new[] { 1, 2, 3, 4, 5, 6, 3, 4, 5, 3, 4, 5 } : new[] { 0, 6, 3, 0, 4, 6, 0, 5, 1, 0, 2, 0 };
            var table = new IntListGroup();
            for (int reel = 0; reel < 3; reel++)
            {
                var strip = new IntList();
                for (int i = 0; i < 24; i++) strip.Add(i % 2 == 1 ? 7 : kinds[(i / 2 + 5 * reel) % kinds.Length]);
                table.Add(strip);
            }
            return new List<IntListGroup> { table };
        }

        public static GameState2 Info(SlotPlayC00 p, long money) => new GameState2
        {
            Round = 0, Phase = SlotTablesAB.Betting, Timestamp = money, Turn = p.BetPerLine, Stage = 1, Codes = new List<int>(Bets),
            Entries = SlotTables.WinLevels.Select(w => new ScoreState { Points = (int)w.Amount, Bonus = w.Ticks }).ToList(),
            Groups = Reels(false), Batches = Reels(true), Marks = Pays.Values.Select(v => v[1]).ToList(),
            Indices = Collection.Keys.ToList(), Lookup = new Dictionary<int, int>(Collection),
        };
    }

    public static partial class Handlers
    {
        const int BonusShotStart = 9, BonusShotOver = 10, BonusShotItems = 9;
        /// <summary>Each session's C00, D00 or H00 machine (while it is in such a room).</summary>
        public static readonly Dictionary<Session, object> SlotsCDH = new Dictionary<Session, object>();

        static void RegisterSlotsCDH(GameServer g)
        {
            foreach (var ssn in new[] { zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_C00, zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_D00, zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_H00 })
            {
                if (!LobbyMachines.Contains(ssn)) LobbyMachines.Add(ssn);
                Seats[(uint)ssn] = 1;
                OnJoined[(uint)ssn] = SlotJoined;
            }
            SlotTypeFrames[(uint)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_C00] = SlotFrameC00;
            SlotTypeFrames[(uint)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_D00] = SlotFrameDH<D00Logic>;
            SlotTypeFrames[(uint)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_H00] = SlotFrameDH<H00Logic>;
            foreach (uint tag in new uint[] { 5, 20, 21, 23 }) SlotTag(g, tag);
        }

        /// <summary>The session's machine of type T (a new one on each reset: entering a machine resets it).</summary>
        static T SlotPlayOf<T>(Session s, bool reset, Func<T> make) where T : class
        {
            lock (SlotsCDH)
            {
                if (reset || !SlotsCDH.TryGetValue(s, out object o) || !(o is T)) SlotsCDH[s] = make();
                return (T)SlotsCDH[s];
            }
        }

        static List<int> SlotStops(int reels, int length)
        {
            lock (NextSlotStops) if (NextSlotStops.Count > 0) return NextSlotStops.Dequeue();
            return Enumerable.Range(0, reels).Select(i => slotRandom.Next(length)).ToList();
        }

        static long Money(Session s) => s.Account?.Money ?? 0;

        // ---- D00 / H00 ----
        static void SlotFrameDH<TLogic>(GameServer g, Session s, Room r, uint tag, MemoryStream body) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            bool d00 = typeof(TLogic) == typeof(D00Logic);
            var kind = (SymbolSet.OutcomeKind)tag;
            var p = SlotPlayOf(s, kind == (d00 ? SymbolSet.OutcomeKind.INIT_BET_NTF : SymbolSet.OutcomeKind.RESET_REQ), () => new SlotPlayDH<TLogic>());
            lock (p)
            {
                if (kind == SymbolSet.OutcomeKind.INIT_BET_NTF || kind == SymbolSet.OutcomeKind.RESET_REQ && !d00) SlotInfoAB(g, s, p);
                else if (kind == SymbolSet.OutcomeKind.BETTING_NTF || kind == SymbolSet.OutcomeKind.ROOM_BETTING_REQ && !d00)
                {
                    int perLine = MessageStub.ReadInt32(body), lines = MessageStub.ReadInt32(body);
                    if (p.State == SlotTablesAB.Betting && SlotTables.Bets.Contains(perLine) && lines >= 1 && lines <= SlotTables.MaxLines)
                    { p.BetPerLine = perLine; p.Lines = lines; }
                    SlotInfoAB(g, s, p);
                }
                else if (kind == SymbolSet.OutcomeKind.SPIN_REQ) SlotSpinDH(g, s, p, d00);
                else if (kind == (d00 ? SymbolSet.OutcomeKind.BONUS_KEEP_SHOT_REQ : SymbolSet.OutcomeKind.BONUS_SHOT_REQ)) BonusShotDH(g, s, p, MessageStub.ReadInt32(body), d00);
            }
        }

        /// <summary>A paid spin takes the total bet; line wins are paid at once (free spins too). Scatters add the free
        /// spins of their pay row; bonus symbols on a paid spin start the bonus shot with the picks of the bonus row.</summary>
        static void SlotSpinDH<TLogic>(GameServer g, Session s, SlotPlayDH<TLogic> p, bool d00) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            bool free = p.State == SlotTablesAB.FreeSpinStart || p.State == SlotTablesAB.FreeSpin;
            if (!free && (p.State != SlotTablesAB.Betting || Money(s) < p.TotalBet))
            {
                if (d00) SendSlot(s, 14, new SpinContext());
                else SendSlot(s, 14, new BattleState { Round = 1 });
                return;
            }
            if (!free) PayAB(g, s, -p.TotalBet);
            long started = Money(s);
            List<int> stops = SlotStops(5, 32);
            p.Logic.UpdateResultTable(0, stops, p.Lines);
            PayAB(g, s, p.Logic.RewardLine(p.BetPerLine));
            int won = p.Logic.IsMadeScatter() ? ScatterSpins(p.Logic) : 0;
            if (free) p.FreeSpins--;
            if (won > 0) { p.FreeSpins += won; p.State = SlotTablesAB.FreeSpinStart; }
            else if (free) p.State = p.FreeSpins > 0 ? SlotTablesAB.FreeSpin : SlotTablesAB.FreeSpinResult;
            else if (p.Logic.IsMadeBonus())
            {
                p.State = BonusShotStart;
                p.ShotsLeft = p.Logic.PayTable[SlotTablesAB.Bonus].rewards[Math.Min(p.Logic.BonusCount(5), 5) - 1];
                p.Money = 100; p.Multiple = 100; p.Picked.Clear();
                p.Shots = Enumerable.Range(0, BonusShotItems).Select(i => slotRandom.Next(3) == 0 ? new Matrix { First = 1, Second = i, Third = 100 * slotRandom.Next(1, 3) }
                    : new Matrix { First = 0, Second = i, Third = 50 * slotRandom.Next(1, 7) }).ToList();
            }
            else p.State = SlotTablesAB.Spin;

            if (d00)
            {
                var outcome = new zalderen.SlotMachineD00_SpinOutcome
                {
                    spinMultiple = 1, freeAcquired = won, freeRemaining = p.FreeSpins, freeAccMultiple = 1,
                    bonusPicks = p.State == BonusShotStart ? p.ShotsLeft : 0, betMoneyPerLine = p.BetPerLine,
                };
                for (int row = 0; row < p.Logic.RowCount; row++)
                {
                    var cells = new zalderen.SlotMachineD00_Matrix_Row();
                    for (int reel = 0; reel < p.Logic.ReelCount; reel++) cells.Add(p.Logic.ResultTable[row, reel]);
                    outcome.matrix.Add(cells);
                }
                SendSlot(s, 14, new SpinContext { Row = p.State, Seed = Money(s), Grid = SlotLevel(s), LastOutcome = outcome });
            }
            else SendSlot(s, 14, new BattleState
            {
                Round = 0, Attackers = p.State, Damage = p.FreeSpins, Healing = 1, Defenders = 0, Moves = stops,
                Effects = SlotLevel(s), Started = started, Ended = Money(s),
            });
            if (p.State == SlotTablesAB.Spin || p.State == SlotTablesAB.FreeSpinResult) p.State = SlotTablesAB.Betting;
        }

        static PaytableRow ShotItem(Matrix m, int count) => new PaytableRow { Count = count, Symbol = m.First, Min = m.Third };

        /// <summary>Tag 15: the picked item (D00: -1 = the timer ran out, a random one); after the last pick the reward is
        /// paid and every item shown (those not picked with Count -1).</summary>
        static void BonusShotDH<TLogic>(GameServer g, Session s, SlotPlayDH<TLogic> p, int index, bool d00) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            if (index < 0 && d00 && p.State == BonusShotStart) index = Enumerable.Range(0, BonusShotItems).First(i => !p.Picked.Contains(i));
            if (p.State != BonusShotStart || index < 0 || index >= BonusShotItems || p.Picked.Contains(index))
            {
                SendSlot(s, 15, new RoundState { Lane = 1 });
                return;
            }
            Matrix pick = p.Shots[index];
            p.Picked.Add(index);
            if (pick.First == 0) p.Money += pick.Third; else p.Multiple += pick.Third;
            long change = 0;
            if (--p.ShotsLeft <= 0)
            {
                change = p.TotalBet * p.Money / 100 * (p.Multiple / 100);
                PayAB(g, s, change);
                p.State = BonusShotOver;
            }
            SendSlot(s, 15, new RoundState
            {
                Lane = 0, Slot = p.State, Item = ShotItem(pick, index), Cost = p.ShotsLeft, Jackpot = Money(s), Progress = change, Board = SlotLevel(s),
                Items = p.ShotsLeft > 0 ? new List<PaytableRow>() : p.Shots.Select((m, i) => ShotItem(m, p.Picked.Contains(i) ? i : -1)).ToList(),
            });
            if (p.ShotsLeft <= 0) p.State = SlotTablesAB.Betting;
        }

        // ---- C00 ----
        static void SlotFrameC00(GameServer g, Session s, Room r, uint tag, MemoryStream body)
        {
            var p = SlotPlayOf(s, tag == 1, () => new SlotPlayC00());
            lock (p)
            {
                if (tag == 1) SendSlot(s, 12, PayTableC00());
                if (tag == 3)
                {
                    int perLine = MessageStub.ReadInt32(body);
                    if (p.State == SlotTablesAB.Betting && SlotTablesC00.Bets.Contains(perLine)) p.BetPerLine = perLine;
                }
                if (tag == 1 || tag == 3) SendSlot(s, 13, SlotTablesC00.Info(p, Money(s)));
                if (tag == 4) SlotSpinC00(g, s, p);
            }
        }

        static IntListGroup PayTableC00()
        {
            var t = new IntListGroup();
            foreach (var e in SlotTablesC00.Pays) { var l = new IntList(); l.AddRange(e.Key); l.AddRange(e.Value); t.Add(l); }
            return t;
        }

        /// <summary>A reel spin's stops and symbols, its line pay (PayoutLine) and, on a free spin, its collection pay
        /// (PayoutCollection); returns the free spins of its combination.</summary>
        static int PriceC00(ReelSpin spin, List<int> stops, bool free, int betPerLine)
        {
            List<IntListGroup> tables = SlotTablesC00.Reels(free);
            spin.Index = 0; spin.Symbols = stops; spin.Stops = stops.Select((stop, reel) => tables[0][reel][stop]).ToList();
            int[] pay = SlotTablesC00.Pays.FirstOrDefault(e => e.Key.SequenceEqual(spin.Stops.OrderBy(x => x))).Value ?? new[] { 0, 0, 0 };
            spin.Count = pay[0]; spin.Time = (long)pay[1] * betPerLine;
            if (spin is ReelSpinExtended x)
                x.Seed = x.Stops.Sum(k => SlotTablesC00.Collection.TryGetValue(k, out int m) ? (long)m * betPerLine : 0);
            return pay[2];
        }

        /// <summary>A paid spin takes the bet (a spin without the money or out of the betting state is refused); a combination
        /// with free spins starts them. Each free spin is added to the list (the last one is sent unpriced: the client
        /// prices it) and paid at once; the last one ends them.</summary>
        static void SlotSpinC00(GameServer g, Session s, SlotPlayC00 p)
        {
            bool free = p.State == SlotTablesAB.FreeSpinStart || p.State == SlotTablesAB.FreeSpin;
            if (!free && (p.State != SlotTablesAB.Betting || Money(s) < p.BetPerLine))
            {
                // Refused: nothing taken, the state kept; the reels stop on a line of none (7), which pays nothing.
                var none = new ReelSpin();
                PriceC00(none, Enumerable.Range(0, 3).Select(reel => SlotTablesC00.Reels(false)[0][reel].IndexOf(7)).ToList(), false, p.BetPerLine);
                SendSlot(s, 14, new PaylineState { Start = Money(s), End = Money(s), Step = p.State, Spin = none, Spins = new List<ReelSpinExtended>() });
                return;
            }
            if (!free) PayAB(g, s, -p.BetPerLine);
            long started = Money(s);
            List<int> stops = SlotStops(3, 24);
            if (free)
            {
                var spin = new ReelSpinExtended();
                PriceC00(spin, stops, true, p.BetPerLine);
                PayAB(g, s, spin.Time + spin.Seed);
                p.Spins.Add(spin);
                p.State = p.Spins.Count >= p.FreeTotal ? SlotTablesAB.FreeSpinResult : SlotTablesAB.FreeSpin;
            }
            else
            {
                p.Base = new ReelSpin();
                p.FreeTotal = PriceC00(p.Base, stops, false, p.BetPerLine);
                PayAB(g, s, p.Base.Time);
                p.Spins.Clear();
                p.State = p.FreeTotal > 0 ? SlotTablesAB.FreeSpinStart : SlotTablesAB.Spin;
            }
            var spins = p.Spins.Select(x => (ReelSpinExtended)x.Clone()).ToList();
            if (spins.Count > 0) { spins[spins.Count - 1].Seed = 0; spins[spins.Count - 1].Flags = new List<bool>(); }
            SendSlot(s, 14, new PaylineState { Start = started, End = Money(s), Step = p.State, Spin = p.Base, Spins = spins, Mode = p.FreeTotal });
            if (p.State == SlotTablesAB.Spin || p.State == SlotTablesAB.FreeSpinResult) p.State = SlotTablesAB.Betting;
        }
    }
}
