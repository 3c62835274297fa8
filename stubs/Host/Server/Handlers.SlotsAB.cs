// Stands in for the A00 and B00 machines' server side: their in-room frames (group 17, requests in
// Envelope.EnvelopeKind / Reply.ReplyKind): 1 reset and 3 bet (per line, lines) are answered with tag 13 SessionData
// (state, money, bet, lines and the tables: G00's bets, lines and win levels, the type's reel table and pay table),
// 4 spin with tag 14 BattleState (random stops, paid by the type's own client SlotMachineLogic over the same tables),
// A00's 6 stage pick with tag 16 Layout2, B00's 5 bonus shot pick with tag 15 BonusState. Symbol kinds: 0-8 plain,
// 9 wild, 10 scatter (its pay row = free spins), 11 bonus (A00: the bonus game's starting multiple in hundredths;
// B00: the bonus shot's picks). States: A00 GameCue, B00 BackgroundMusic (the same numbers: 3 betting, 4 spin,
// 5/6/7 free spins; A00 9/10 bonus game; B00 12 bonus shot, 13 slicing bonus game, 11 special game, 14 back from them).
// B00's bonus symbols (3 bonus shot, 4 slicing bonus game, 5+ special game; BattleState TurnLimit = their count, the
// icons) and its swipe games: bonus game 9 wave end (combo) -> 16 InventoryData, 16 combo broken (no answer); special
// game 11 cuts per gauge section -> 17, 13 finish gauge grade -> 18 (InventoryData Slots state, Encumbrance wave or
// finish multiple, Refreshed reward, Revision money).
using System;
using System.Collections.Generic;
using System.IO;
using App.Models;
using SlotMachine.Common;
using A00Logic = SlotMachine.TYPE.A00.SlotMachineLogic;
using B00Logic = SlotMachine.TYPE.B00.SlotMachineLogic;

namespace Host.Server
{
    /// <summary>One player's A00 or B00 machine: bet, state, free spins, bonus round.</summary>
    public class SlotPlayAB<TLogic> where TLogic : SlotMachineLogicBase<TLogic>, new()
    {
        public uint Category;
        public int BetPerLine = SlotTables.Bets[0], Lines = SlotTables.MaxLines, State = SlotTablesAB.Betting;
        public int FreeSpins;
        public long FreeLoot;
        /// <summary>A00 bonus game: stage, money and multiple (hundredths) so far, final money. B00 bonus shot: picks left,
        /// the items, money and multiple so far.</summary>
        public int Stage, Multiple, ShotsLeft;
        /// <summary>B00 swipe games: bonus symbols of the spin, the bonus game's running combo.</summary>
        public int Bonuses, Combo;
        public long Money, FinalMoney;
        public List<Matrix> Shots;
        public readonly TLogic Logic = NewLogic();

        public int TotalBet => BetPerLine * Lines;

        static TLogic NewLogic()
        {
            var l = new TLogic();
            l.UpdateReelTables(SlotTablesAB.Reels);
            l.UpdatePayTable(SlotTablesAB.Pays(l is A00Logic));
            l.UpdateWinLevelTable(SlotTables.WinLevels);
            l.BetMoneyTable = new List<int>(SlotTables.Bets);
            l.MaxBetLineCount = SlotTables.MaxLines;
            return l;
        }
    }

    /// <summary>The A00/B00 tables that the stand-in hands out and pays by.</summary>
    public static class SlotTablesAB
    {
        public const int Betting = 3, Spin = 4, FreeSpinStart = 5, FreeSpin = 6, FreeSpinResult = 7;
        public const int A00BonusGame = 9, A00BonusGameResult = 10, B00BonusShot = 12, B00BonusOver = 14;
        public const int B00Special = 11, B00BonusGame = 13, B00BonusWaves = 3;
        public const int Scatter = 10, Bonus = 11, StageItems = 3, ShotItems = 9;

        /// <summary>[kind][n-1]: kinds 0-8 and wild 9 multiples of the per-line bet; scatter 10 free spins; bonus 11 A00's
        /// starting multiple in hundredths, B00's bonus shot picks.</summary>
        public static List<LevelList> Pays(bool a00)
        {
            var t = new List<LevelList>();
            for (int k = 0; k < 9; k++) t.Add(List(0, 0, 2 + k, 5 + 3 * k, 20 + 10 * k));
            t.Add(List(0, 0, 50, 200, 1000));
            t.Add(List(0, 0, 5, 10, 15));
            t.Add(a00 ? List(0, 0, 150, 200, 300) : List(0, 0, 3, 4, 5));
            return t;
        }

        static LevelList List(params int[] v) { var l = new LevelList(); l.AddRange(v); return l; }

        /// <summary>One reel table: 5 strips of 32 symbols, fixed; a scatter and a bonus symbol on every reel.</summary>
        public static List<TagListGroup> Reels
        {
            get
            {
                var rnd = new Random(500);
                var table = new TagListGroup();
                for (int reel = 0; reel < 5; reel++)
                {
                    var strip = new TagList();
                    for (int i = 0; i < 32; i++)
                    {
                        int r = rnd.Next(100);
                        strip.Add(r < 81 ? r % 9 : r < 89 ? 9 : r < 95 ? Scatter : Bonus);
                    }
                    strip[reel * 6] = Scatter;
                    strip[(reel * 6 + 16) % 32] = Bonus;
                    table.Add(strip);
                }
                return new List<TagListGroup> { table };
            }
        }
    }

    public static partial class Handlers
    {
        /// <summary>Each session's A00 / B00 machine (while it is in such a room).</summary>
        public static readonly Dictionary<Session, object> SlotsAB = new Dictionary<Session, object>();

        static void RegisterSlotsAB(GameServer g)
        {
            foreach (var ssn in new[] { zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00, zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_B00 })
            {
                if (!LobbyMachines.Contains(ssn)) LobbyMachines.Add(ssn);
                Seats[(uint)ssn] = 1;
                OnJoined[(uint)ssn] = SlotJoined;
            }
            SlotTypeFrames[(uint)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00] = SlotFrameAB<A00Logic>;
            SlotTypeFrames[(uint)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_B00] = SlotFrameAB<B00Logic>;
            foreach (uint tag in new uint[] { 5, 9, 11, 13, 16 }) SlotTag(g, tag);
        }

        /// <summary>Free spins won by the scatters in view: the scatter row of the pay table.</summary>
        static int ScatterSpins<TLogic>(TLogic l) where TLogic : SlotMachineLogicBase<TLogic>
        {
            int[] row = l.PayTable[SlotTablesAB.Scatter].rewards;
            int n = l.ScatterCount(l.ReelCount);
            return n > 0 && n <= row.Length ? row[n - 1] : 0;
        }

        static void SlotFrameAB<TLogic>(GameServer g, Session s, Room r, uint tag, MemoryStream body) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            SlotPlayAB<TLogic> p;
            lock (SlotsAB)
            {
                if (!SlotsAB.TryGetValue(s, out object o) || !(o is SlotPlayAB<TLogic> q) || q.Category != r.Category)
                    SlotsAB[s] = q = new SlotPlayAB<TLogic> { Category = r.Category };
                p = q;
            }
            lock (p)
            {
                switch (tag)
                {
                    case 1: SlotInfoAB(g, s, p); break;
                    case 3:
                        int perLine = MessageStub.ReadInt32(body), lines = MessageStub.ReadInt32(body);
                        if (p.State == SlotTablesAB.Betting && Array.IndexOf(SlotTables.Bets, perLine) >= 0 && lines >= 1 && lines <= SlotTables.MaxLines)
                        { p.BetPerLine = perLine; p.Lines = lines; }
                        SlotInfoAB(g, s, p);
                        break;
                    case 4: SlotSpinAB(g, s, p); break;
                    case 5: if (p.Logic is B00Logic) BonusShotAB(g, s, p, MessageStub.ReadInt32(body)); break;
                    case 6: if (p.Logic is A00Logic) StagePickAB(g, s, p, MessageStub.ReadInt32(body)); break;
                    case 9: if (p.Logic is B00Logic) BonusWaveB00(g, s, p, MessageStub.ReadInt32(body)); break;
                    case 16: if (p.Logic is B00Logic && p.State == SlotTablesAB.B00BonusGame) ComboB00(p, MessageStub.ReadInt32(body), true); break;
                    case 11:
                        if (p.Logic is B00Logic)
                            CuttingB00(g, s, p, new[] { MessageStub.ReadInt32(body), MessageStub.ReadInt32(body), MessageStub.ReadInt32(body) });
                        break;
                    case 13: if (p.Logic is B00Logic) FinishB00(g, s, p, MessageStub.ReadInt32(body)); break;
                }
            }
        }

        /// <summary>Tag 13: the state, money, bet, lines and the tables.</summary>
        static void SlotInfoAB<TLogic>(GameServer g, Session s, SlotPlayAB<TLogic> p) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            SendSlot(s, 13, new SessionData
            {
                UserId = 0, ServerId = SlotTablesAB.Betting, LoginTime = s.Account?.Money ?? 0, Platform = p.BetPerLine, Locale = p.Lines,
                SessionLength = SlotTables.MaxLines, Features = new List<int>(SlotTables.Bets),
                Timings = SlotTables.WinLevels, Tracks = SlotTablesAB.Reels, Badges = SlotTablesAB.Pays(p.Logic is A00Logic),
            });
        }

        static void PayAB(GameServer g, Session s, long change)
        {
            if (s.Account != null) g.State.Change(s.Account, a => a.Money += change);
            if (change < 0) Staked(s, -change);
        }

        /// <summary>Tag 14: random stops paid by the client's logic. A paid spin takes the total bet; each line win is paid
        /// at once (free spins too). Scatters give the free spins of their pay row; bonus symbols (on a paid spin) start A00's
        /// bonus game or B00's bonus shot.</summary>
        static void SlotSpinAB<TLogic>(GameServer g, Session s, SlotPlayAB<TLogic> p) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            bool free = p.State == SlotTablesAB.FreeSpinStart || p.State == SlotTablesAB.FreeSpin;
            if (!free && (p.State != SlotTablesAB.Betting || (s.Account?.Money ?? 0) < p.TotalBet))
            {
                SendSlot(s, 14, new BattleState { Round = 1 });
                return;
            }
            if (!free) PayAB(g, s, -p.TotalBet);
            long started = s.Account?.Money ?? 0;
            List<int> stops;
            lock (NextSlotStops) stops = NextSlotStops.Count > 0 ? NextSlotStops.Dequeue() : null;
            if (stops == null)
            {
                stops = new List<int>();
                for (int i = 0; i < 5; i++) stops.Add(slotRandom.Next(32));
            }
            p.Logic.UpdateResultTable(0, stops, p.Lines);
            long reward = p.Logic.RewardLine(p.BetPerLine);
            PayAB(g, s, reward);
            if (free) { p.FreeSpins--; p.FreeLoot += reward; }

            if (p.Logic.IsMadeScatter())
            {
                if (!free) p.FreeLoot = 0;
                p.FreeSpins += ScatterSpins(p.Logic);
                p.State = SlotTablesAB.FreeSpinStart;
            }
            else if (free) p.State = p.FreeSpins > 0 ? SlotTablesAB.FreeSpin : SlotTablesAB.FreeSpinResult;
            else if (p.Logic.IsMadeBonus() && p.Logic is A00Logic a)
            {
                p.State = SlotTablesAB.A00BonusGame;
                p.Stage = 0; p.Money = p.TotalBet; p.Multiple = (int)a.RewardBonusGame(); p.FinalMoney = 10L * p.TotalBet;
            }
            else if (p.Logic.IsMadeBonus() && p.Logic is B00Logic b4 && b4.BonusCount(5) >= 4)
            {
                p.State = b4.BonusCount(5) == 4 ? SlotTablesAB.B00BonusGame : SlotTablesAB.B00Special;
                p.Stage = 0; p.Combo = 0; p.Money = p.TotalBet;
                p.Multiple = b4.BonusGameSettingsData.initialMultiple[Math.Min(b4.BonusCount(5), 6) - 1];
            }
            else if (p.Logic.IsMadeBonus() && p.Logic is B00Logic b)
            {
                p.State = SlotTablesAB.B00BonusShot;
                p.ShotsLeft = (int)b.RewardBonusShot(); p.Money = 0; p.Multiple = 100;
                p.Shots = new List<Matrix>();
                for (int i = 0; i < SlotTablesAB.ShotItems; i++)
                    p.Shots.Add(slotRandom.Next(3) == 0 ? new Matrix { First = 1, Second = i, Third = 50 * slotRandom.Next(1, 5) }
                        : new Matrix { First = 0, Second = i, Third = 50 * slotRandom.Next(0, 7) });
            }
            else p.State = SlotTablesAB.Spin;

            SendSlot(s, 14, new BattleState
            {
                Round = 0, Attackers = p.State, Damage = p.FreeSpins, Healing = 1, ElapsedTime = p.FreeLoot,
                Defenders = 0, Moves = stops, Effects = SlotLevel(s), Started = started, Ended = s.Account?.Money ?? 0,
                TurnLimit = p.Logic is B00Logic && !free && p.Logic.IsMadeBonus() ? Math.Min(p.Logic.BonusCount(5), 6) : 0,
            });
            if (p.State == SlotTablesAB.Spin || p.State == SlotTablesAB.FreeSpinResult) p.State = SlotTablesAB.Betting;
        }

        /// <summary>Tag 16 (A00): a stage's items (Metrics2 Width 0 money / 1 multiple / 2 hurdle, Depth in hundredths); the
        /// picked one adds its money (of the total bet) or multiple, or ends the game (hurdle 0); the last stage's pick scales
        /// the final money. At the end the game pays money × multiple (+ the final money when all stages are cleared).</summary>
        static void StagePickAB<TLogic>(GameServer g, Session s, SlotPlayAB<TLogic> p, int index) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            if (p.State != SlotTablesAB.A00BonusGame || index < 0 || index >= SlotTablesAB.StageItems)
            {
                SendSlot(s, 16, new Layout2 { Width = 1 });
                return;
            }
            var a = (A00Logic)(object)p.Logic;
            bool last = p.Stage == a.BonusGameStageCount - 1;
            var items = new List<Metrics2>();
            for (int i = 0; i < SlotTablesAB.StageItems; i++)
            {
                int kind = last ? 1 : slotRandom.Next(3);
                items.Add(new Metrics2 { Width = kind, Depth = kind == 2 ? 0 : 50 * slotRandom.Next(1, 6) });
            }
            Metrics2 pick = items[index];
            bool over = last || pick.Width == 2;
            if (pick.Width == 0) p.Money += p.TotalBet * pick.Depth / 100;
            else if (pick.Width == 1 && !last) p.Multiple += pick.Depth;
            if (pick.Width != 2) p.Stage++;
            if (over)
            {
                long reward = (long)(p.Money * (p.Multiple / 100.0)) + (last ? (long)(p.FinalMoney * (pick.Depth / 100.0)) : 0);
                PayAB(g, s, reward);
                p.State = SlotTablesAB.A00BonusGameResult;
            }
            SendSlot(s, 16, new Layout2
            {
                Width = 0, Height = p.State, Layers = index, Items = items, Rows = p.Stage, Offset = p.Money, Columns = p.Multiple,
                Tick = p.FinalMoney, Phase = s.Account?.Money ?? 0, Extras = SlotLevel(s),
            });
            if (over) p.State = SlotTablesAB.Betting;
        }

        /// <summary>Tag 15 (B00): a bonus shot pick (Matrix First 0 money in hundredths of the total bet / 1 multiple in
        /// hundredths, Second the item, Third the value). After the last pick the money × multiple is paid and the machine
        /// goes back to the reels (Picks: every item, for the reveal).</summary>
        static void BonusShotAB<TLogic>(GameServer g, Session s, SlotPlayAB<TLogic> p, int index) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            if (p.State != SlotTablesAB.B00BonusShot || index < 0 || index >= p.Shots.Count)
            {
                SendSlot(s, 15, new BonusState { Stage = 1 });
                return;
            }
            Matrix pick = p.Shots[index];
            if (pick.First == 0) p.Money += p.TotalBet * pick.Third / 100;
            else p.Multiple += pick.Third;
            p.ShotsLeft--;
            long change = 0;
            if (p.ShotsLeft <= 0)
            {
                change = p.Money * p.Multiple / 100;
                PayAB(g, s, change);
                p.State = SlotTablesAB.B00BonusOver;
            }
            SendSlot(s, 15, new BonusState
            {
                Stage = 0, Round = p.State, CurrentPick = pick, Picks = p.Shots, Index = p.ShotsLeft,
                Prize = s.Account?.Money ?? 0, Pot = change, Reels = SlotLevel(s),
            });
            if (p.ShotsLeft <= 0) p.State = SlotTablesAB.Betting;
        }

        /// <summary>B00 bonus game: the slices of a combo from `from` to `to` pay each the combo band's money (hundredths of
        /// the total bet, as the client adds them); a broken combo adds its band's multiple.</summary>
        static void ComboB00<TLogic>(SlotPlayAB<TLogic> p, int to, bool broken) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            var b = (B00Logic)(object)p.Logic;
            for (int i = p.Combo + 1; i <= to; i++) p.Money += p.TotalBet * b.GetBonusGameMoney(i) / 100;
            p.Combo = to;
            if (broken) { p.Multiple += b.GetBonusGameMultiple(to); p.Combo = 0; }
        }

        /// <summary>Tag 16 (B00): a wave is over (the running combo); after the last wave the game pays money × multiple.</summary>
        static void BonusWaveB00<TLogic>(GameServer g, Session s, SlotPlayAB<TLogic> p, int combo) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            if (p.State != SlotTablesAB.B00BonusGame) { SendSlot(s, 16, new InventoryData { Capacity = 1 }); return; }
            ComboB00(p, combo, false);
            bool over = ++p.Stage >= SlotTablesAB.B00BonusWaves;
            long reward = 0;
            if (over)
            {
                ComboB00(p, combo, true);
                reward = p.Money * p.Multiple;
                PayAB(g, s, reward);
            }
            SendSlot(s, 16, new InventoryData
            {
                Capacity = 0, Slots = over ? SlotTablesAB.B00BonusOver : SlotTablesAB.B00BonusGame, Encumbrance = p.Stage,
                Refreshed = reward, Revision = s.Account?.Money ?? 0, Bonuses = SlotLevel(s),
            });
            if (over) p.State = SlotTablesAB.Betting;
        }

        /// <summary>Tag 17 (B00 special game): the cuts of each gauge section pay its money per cut (hundredths of the total
        /// bet); paid at the finish with the total bet, times the finish multiple.</summary>
        static void CuttingB00<TLogic>(GameServer g, Session s, SlotPlayAB<TLogic> p, int[] cuts) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            if (p.State != SlotTablesAB.B00Special || p.Stage != 0) { SendSlot(s, 17, new InventoryData { Capacity = 1 }); return; }
            long[] perCut = ((B00Logic)(object)p.Logic).SpecialGameSettingsData.moneyPerCut;
            long cut = 0;
            for (int i = 0; i < cuts.Length; i++) cut += cuts[i] * (p.TotalBet * perCut[i] / 100);
            p.Money += cut;
            p.Stage = 1;
            SendSlot(s, 17, new InventoryData { Capacity = 0, Slots = p.State, Refreshed = cut, Revision = s.Account?.Money ?? 0, Bonuses = SlotLevel(s) });
        }

        /// <summary>Tag 18 (B00): the finish gauge's grade (0 bad, 1 good, 2 perfect) gives the multiple 1, 2, 3.</summary>
        static void FinishB00<TLogic>(GameServer g, Session s, SlotPlayAB<TLogic> p, int grade) where TLogic : SlotMachineLogicBase<TLogic>, new()
        {
            if (p.State != SlotTablesAB.B00Special || p.Stage != 1) { SendSlot(s, 18, new InventoryData { Capacity = 1 }); return; }
            int multiple = Math.Clamp(grade, 0, 2) + 1;
            long reward = p.Money * multiple;
            PayAB(g, s, reward);
            p.State = SlotTablesAB.Betting;
            SendSlot(s, 18, new InventoryData
            {
                Capacity = 0, Slots = SlotTablesAB.B00BonusOver, Encumbrance = multiple, Refreshed = reward, Revision = s.Account?.Money ?? 0,
                Bonuses = SlotLevel(s),
            });
        }
    }
}
