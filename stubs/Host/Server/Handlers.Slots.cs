// Stands in for the slot machines' server side: the slot lobby's channel list (community service 8,
// COM_REQ_CHANNEL_INFO_LST: the machines, their levels and bets) and the G00 machines' in-room frames (group 17 =
// GameCaroIIMessage): game info (tag 1) and each bet change (tag 3) are answered with tag 13 SessionData holding the
// tables (bet table, win levels, reel tables, pay table); a spin (tag 4) with tag 14 BattleState: a reel table, a
// random stop per reel and the money that the same tables pay. The pay is worked out by the client's own
// SlotMachine.TYPE.G00.SlotMachineLogic, so the client and the stand-in agree. A bonus pick (tag 6) is confirmed
// with tag 16 InventoryData.
using System;
using System.Collections.Generic;
using System.IO;
using App.Models;
using G00Logic = SlotMachine.TYPE.G00.SlotMachineLogic;

namespace Host.Server
{
    /// <summary>One player's G00 machine: bet, state, free spins, bonus game.</summary>
    public class SlotPlay
    {
        public int Ssn, Category;
        public int BetPerLine = SlotTables.Bets[0];
        public int Lines = SlotTables.MaxLines;
        public int State = SlotTables.Bet;
        public int FreeSpins, Multiplier;
        public long FreeLoot;
        public long BonusLoot;
        public int BonusMultiplier, BonusStrikes, BonusStage, BonusPicks;
        /// <summary>Tournament room: bets come from the tournament credit, wins go to the score.</summary>
        public Func<long> GetCredit;
        public Action<long> SetCredit;
        public Action<long> OnWin;
        public readonly G00Logic Logic = NewLogic();

        static G00Logic NewLogic()
        {
            var l = new G00Logic();
            l.UpdateReelTables(SlotTables.Reels);
            l.UpdatePayTable(SlotTables.Pays);
            l.UpdateWinLevelTable(SlotTables.WinLevels);
            l.BetMoneyTable = new List<int>(SlotTables.Bets);
            l.MaxBetLineCount = SlotTables.MaxLines;
            return l;
        }
    }

    /// <summary>The G00 tables that the stand-in hands out and pays by.</summary>
    public static class SlotTables
    {
        // BgmTrack states (SlotMachine.TYPE.G00 main): Bet 2, Spin 4, FreeSpinStart 5, FreeSpin 6, FreeSpinResult 7,
        // BonusGameStart 8, BonusGameResult 9.
        public const int Bet = 2, Spin = 4, FreeSpinStart = 5, FreeSpin = 6, FreeSpinResult = 7, BonusGameStart = 8, BonusGameResult = 9;
        public const int MaxLines = 30, FreeSpinCount = 10, FreeSpinMultiplier = 2, BonusStrikeouts = 3;
        public static readonly int[] Bets = { 100, 200, 500, 1000, 2000, 5000 };

        /// <summary>[Big, Super, Mega]: Amount = multiple of the total bet, Ticks = least reward.</summary>
        public static List<TimedValue> WinLevels => new List<TimedValue>
        {
            new TimedValue { Amount = 10, Ticks = 0 }, new TimedValue { Amount = 25, Ticks = 0 }, new TimedValue { Amount = 50, Ticks = 0 },
        };

        /// <summary>Pay table: [kind][n-1] multiple of the per-line bet; 10 wild, 11 scatter (×lines), 12 bonus (pays 0, 3 start the game).</summary>
        public static List<LevelList> Pays
        {
            get
            {
                var t = new List<LevelList>();
                for (int k = 0; k < 10; k++) t.Add(List(0, 0, 2 + k, 5 + 3 * k, 20 + 10 * k));
                t.Add(List(0, 0, 50, 200, 1000));
                t.Add(List(0, 0, 2, 10, 50));
                t.Add(List(0, 0, 1, 1, 1));
                return t;
            }
        }

        static LevelList List(params int[] v) { var l = new LevelList(); l.AddRange(v); return l; }

        /// <summary>One reel table: 5 strips of 32 symbols (kinds 0-9 often, wild, scatter and bonus seldom; a scatter on each reel), fixed.</summary>
        public static List<TagListGroup> Reels
        {
            get
            {
                var rnd = new Random(506);
                var table = new TagListGroup();
                for (int reel = 0; reel < 5; reel++)
                {
                    var strip = new TagList();
                    for (int i = 0; i < 32; i++)
                    {
                        int r = rnd.Next(100);
                        strip.Add(r < 84 ? r % 10 : r < 90 ? 10 : r < 95 ? 11 : 12);
                    }
                    strip[reel * 6] = 11;   // a scatter on every reel, so that 3 or more in view can start free spins
                    table.Add(strip);
                }
                return new List<TagListGroup> { table };
            }
        }
    }

    public static partial class Handlers
    {
        static readonly Random slotRandom = new Random();
        /// <summary>Each session's G00 machine (while it is in a G00 room).</summary>
        public static readonly Dictionary<Session, SlotPlay> Slots = new Dictionary<Session, SlotPlay>();
        /// <summary>Stops that the next spins use instead of random ones (a set deck, as SlotMachineDebug asks for).</summary>
        public static readonly Queue<List<int>> NextSlotStops = new Queue<List<int>>();
        /// <summary>The machine types that the slot lobby lists (categories 1-3 each, A00 1-4), in order; other types add theirs.</summary>
        public static readonly List<zalderen.GALVELIOGameSSN> LobbyMachines = new List<zalderen.GALVELIOGameSSN> { zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_G00 };
        /// <summary>Group 17 frames of the other machine types' rooms, by SSN: (server, session, room, tag, body).</summary>
        public static readonly Dictionary<uint, Action<GameServer, Session, Room, uint, MemoryStream>> SlotTypeFrames = new Dictionary<uint, Action<GameServer, Session, Room, uint, MemoryStream>>();

        static void RegisterSlots(GameServer g)
        {
            sitWrapped = false;   // a new server's room handlers: wrap its sit once more
            // The slot lobby's machines: SequenceCommunity.OnGetChannelInfoList (Nodes = channels: Id SSN, Flags
            // category, Level least level, Offset/Size least/most bet; Inbound = the lobby's items: Sent SSN, Received
            // category, Attempts order, Source open "Y", Destination hot, Checksum new, Protocol recommended; Outbound = the
            // banners, the same fields: one a machine type, its newest category).
            g.Tcp.On(8, SlotPacket.SlotKind.COM_REQ_CHANNEL_INFO_LST, req =>
            {
                var w = new Workspace();
                int order = 0;
                foreach (var ssn in LobbyMachines)
                {
                    // A0003 (category 4) has its own scene effects; the other types have three categories.
                    uint cats = ssn == zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00 ? 4u : 3u;
                    for (uint cat = 1; cat <= cats; cat++)
                    {
                        w.Nodes.AddLast(new Entry2 { Id = (uint)ssn, Flags = cat, Level = 1,
                            Offset = SlotTables.Bets[0], Size = (long)SlotTables.Bets[SlotTables.Bets.Length - 1] * SlotTables.MaxLines, Name = ssn.ToString().Substring(ssn.ToString().Length - 3) + (cat - 1).ToString("00") });
                        w.Inbound.AddLast(new Transfer { Sent = (uint)ssn, Received = cat, Attempts = order++,
                            Source = "Y", Destination = cat == 1 ? "Y" : "N", Checksum = cat == cats ? "Y" : "N", Protocol = "N" });
                    }
                    w.Outbound.AddLast(new Transfer { Sent = (uint)ssn, Received = cats, Attempts = w.Outbound.Count + 1,
                        Source = "Y", Destination = "N", Checksum = "Y", Protocol = "N" });
                }
                req.Reply(new Command(Command.CommandKind.COM_ANS_CHANNEL_INFO_LST, w));
            });
            foreach (var ssn in new[] { zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_G00, zalderen.GALVELIOGameSSN.NGSSN_TOURNAMENT_G00 })
            {
                Seats[(uint)ssn] = 1;
                OnJoined[(uint)ssn] = SlotJoined;
            }
            foreach (uint tag in new uint[] { 1, 3, 4, 6 }) SlotTag(g, tag);
        }

        /// <summary>Group 17 tag t goes to the room's machine type (SlotTypeFrames), else to G00.</summary>
        public static void SlotTag(GameServer g, uint t) => GameMessages[(GroupId.GameCaroIIMessage, t)] = (s, r, body) =>
        {
            if (SlotTypeFrames.TryGetValue(r.Ssn, out var frame)) frame(g, s, r, t, body);
            else SlotFrame(g, s, (int)GroupId.GameCaroIIMessage, t, body, (int)r.Ssn, (int)r.Category);
        };

        /// <summary>A G00 frame (group 17) to the client.</summary>
        static void SendSlot(Session s, uint tag, IBinaryPacket body) => SendGame(s, GroupId.GameCaroIIMessage, tag, body.Deserialize);

        static bool IsG00(uint ssn) => ssn == (uint)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_G00 || ssn == (uint)zalderen.GALVELIOGameSSN.NGSSN_TOURNAMENT_G00;
        static bool sitWrapped;

        /// <summary>A slot player is seated by the server after the join answer (MT_SIT_DOWN: the G00 main then asks
        /// for the game info, and sends a sit on seat 0 once more, which the seated player gets no answer to).</summary>
        static void SlotJoined(Session s, Room r)
        {
            lock (Slots)
                if (!sitWrapped && GameMessages.TryGetValue((GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN), out var sit))
                {
                    sitWrapped = true;
                    GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN)] = (x, room, body) =>
                    {
                        if ((IsG00(room.Ssn) || SlotTypeFrames.ContainsKey(room.Ssn)) && SeatOf(room, x) >= 0) return;
                        sit(x, room, body);
                    };
                }
            var layout = new Layout { Primary = PlayerProfile(s, SeatOf(r, s)), Left = 0, Right = 0, Top = 0 };
            SendGame(s, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN, layout.Deserialize);
        }

        /// <summary>A G00 slot frame from the client (group 17, or group 2 tag 3 = sit); false when it is not one.</summary>
        public static bool SlotFrame(GameServer g, Session s, int group, uint tag, MemoryStream body, int ssn, int category)
        {
            if (group != (int)GroupId.GameCaroIIMessage) return false;
            if (ssn != (int)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_G00 && ssn != (int)zalderen.GALVELIOGameSSN.NGSSN_TOURNAMENT_G00) return false;
            SlotPlay p;
            lock (Slots)
            {
                if (!Slots.TryGetValue(s, out p) || p.Ssn != ssn || p.Category != category)
                    Slots[s] = p = new SlotPlay { Ssn = ssn, Category = category };
            }
            lock (p)
            {
                switch (tag)
                {
                    case 1: SlotInfo(g, s, p); break;
                    case 3:
                        int perLine = MessageStub.ReadInt32(body), lines = MessageStub.ReadInt32(body);
                        if (p.State == SlotTables.Bet && Array.IndexOf(SlotTables.Bets, perLine) >= 0 && lines >= 1 && lines <= SlotTables.MaxLines)
                        { p.BetPerLine = perLine; p.Lines = lines; }
                        SlotInfo(g, s, p);
                        break;
                    case 4: SlotSpin(g, s, p); break;
                    case 6: SlotBonusPick(g, s, p, MessageStub.Convert<ChatLine>(body)); break;
                }
            }
            return true;
        }

        static long SlotMoney(GameServer g, Session s, SlotPlay p) => p.GetCredit != null ? p.GetCredit() : s.Account?.Money ?? 0;

        static void SlotAddMoney(GameServer g, Session s, SlotPlay p, long change)
        {
            if (p.SetCredit != null) p.SetCredit(p.GetCredit() + change);
            else if (s.Account != null) g.State.Change(s.Account, a => a.Money += change);
            if (p.SetCredit == null && change < 0) Staked(s, -change);
        }

        /// <summary>The level that a slot's answer carries: with the level-up flag and chips of the spin that raised it, once.</summary>
        static Grid SlotLevel(Session s) => LevelOf(s);

        /// <summary>Tag 13: the state, money, bet, lines and the tables.</summary>
        static void SlotInfo(GameServer g, Session s, SlotPlay p)
        {
            SendSlot(s, 13, new SessionData
            {
                // LoginTime: the poker money, in a tournament room too (the client keeps it as such; the credit comes with the join info)
                UserId = 0, ServerId = SlotTables.Bet, LoginTime = s.Account?.Money ?? 0, Platform = p.BetPerLine, Locale = p.Lines,
                Revision = SlotTables.BonusStrikeouts, SessionLength = SlotTables.MaxLines, Features = new List<int>(SlotTables.Bets),
                Timings = SlotTables.WinLevels, Tracks = SlotTables.Reels, Badges = SlotTables.Pays,
            });
        }

        /// <summary>Tag 14: random stops, paid by the client's logic over the same tables. A paid spin takes the total
        /// bet; free spins cost nothing and gather their wins, paid × the multiplier after the last one; 3 scatters
        /// start (or add) free spins, 3 bonus symbols the bonus game.</summary>
        static void SlotSpin(GameServer g, Session s, SlotPlay p)
        {
            bool free = p.State == SlotTables.FreeSpinStart || p.State == SlotTables.FreeSpin;
            long total = (long)p.BetPerLine * p.Lines;
            if (!free && SlotMoney(g, s, p) < total)
            {
                SendSlot(s, 14, new BattleState { Round = 1 });
                return;
            }
            if (!free) SlotAddMoney(g, s, p, -total);
            long started = SlotMoney(g, s, p);

            List<int> stops;
            lock (NextSlotStops) stops = NextSlotStops.Count > 0 ? NextSlotStops.Dequeue() : null;
            if (stops == null)
            {
                stops = new List<int>();
                for (int i = 0; i < 5; i++) stops.Add(slotRandom.Next(32));
            }
            p.Logic.UpdateResultTable(0, stops, p.Lines);
            long reward = p.Logic.RewardLine(p.BetPerLine);
            int scatters = p.Logic.ScatterCount(5), bonus = p.Logic.BonusCount(5);

            if (free)
            {
                p.FreeLoot += reward;
                p.FreeSpins--;
                if (scatters >= p.Logic.PayCount((int)G00Logic.Symbol.Scatter)) { p.FreeSpins += SlotTables.FreeSpinCount; p.State = SlotTables.FreeSpinStart; }
                else if (p.FreeSpins > 0) p.State = SlotTables.FreeSpin;
                else
                {
                    p.State = SlotTables.FreeSpinResult;
                    SlotAddMoney(g, s, p, p.FreeLoot * p.Multiplier);
                    p.OnWin?.Invoke(p.FreeLoot * p.Multiplier);
                }
            }
            else
            {
                SlotAddMoney(g, s, p, reward);
                p.OnWin?.Invoke(reward);
                if (scatters >= p.Logic.PayCount((int)G00Logic.Symbol.Scatter))
                {
                    p.State = SlotTables.FreeSpinStart;
                    p.FreeSpins = SlotTables.FreeSpinCount; p.Multiplier = SlotTables.FreeSpinMultiplier; p.FreeLoot = 0;
                }
                else if (bonus >= p.Logic.PayCount((int)G00Logic.Symbol.Bonus))
                {
                    p.State = SlotTables.BonusGameStart;
                    p.BonusLoot = 0; p.BonusMultiplier = 0; p.BonusStrikes = 0; p.BonusStage = 0; p.BonusPicks = 0;
                }
                else p.State = SlotTables.Spin;
            }

            SendSlot(s, 14, new BattleState
            {
                Round = 0, Attackers = p.State, Damage = p.FreeSpins, Healing = p.Multiplier, ElapsedTime = p.FreeLoot,
                TurnLimit = p.BonusLoot, Initiative = p.BonusMultiplier, Defenders = 0, Moves = stops,
                Effects = SlotLevel(s), Started = started, Ended = SlotMoney(g, s, p),
            });
            // Back to betting once the result is shown (the client sets its own state from the answer).
            if (p.State == SlotTables.Spin || p.State == SlotTables.FreeSpinResult) p.State = SlotTables.Bet;
        }

        /// <summary>Tag 16: the bonus pick confirmed. The client draws the picked tile (ChatLine: Channel index,
        /// IsMuted A tile, Text its content, from the scene's tile table); the stand-in keeps the loot and multiplier it
        /// names ("money:n", "jackpot:n" n × the total bet, "multiplier:n", "strike") and ends the game at the strike-out
        /// count or after 12 picks.</summary>
        static void SlotBonusPick(GameServer g, Session s, SlotPlay p, ChatLine pick)
        {
            if (p.State != SlotTables.BonusGameStart)
            {
                SendSlot(s, 16, new InventoryData { Capacity = 1 });
                return;
            }
            NamedEntry tile = BonusPickValue(p, pick);
            p.BonusPicks++;
            bool over = p.BonusStrikes >= SlotTables.BonusStrikeouts || p.BonusPicks >= 12;
            long reward = p.BonusLoot * Math.Max(1, p.BonusMultiplier) * p.BetPerLine;
            if (over)
            {
                SlotAddMoney(g, s, p, reward);
                p.OnWin?.Invoke(reward);
            }
            var res = new InventoryData
            {
                Capacity = 0, Slots = over ? SlotTables.BonusGameResult : SlotTables.BonusGameStart,
                Bonuses = SlotLevel(s), Revision = SlotMoney(g, s, p),
            };
            BonusAnswer(res, p, pick, tile);
            SendSlot(s, 16, res);
            if (over) p.State = SlotTables.Bet;
        }

        // NamedEntry categories of a revealed tile (SlotMachineBonusGame.OnResult): 2 money, 3 multiplier, 4 strike, 5 jackpot.
        static readonly Dictionary<string, int> BonusKinds = new Dictionary<string, int> { ["money"] = 2, ["multiplier"] = 3, ["strike"] = 4, ["jackpot"] = 5 };

        /// <summary>The picked tile's category and value: an A tile (IsMuted) as its text names it, a B tile a strike.</summary>
        static NamedEntry BonusPickValue(SlotPlay p, ChatLine pick)
        {
            string[] t = (pick.IsMuted ? pick.Text ?? "" : "strike").Split(':');
            var tile = new NamedEntry { Category = BonusKinds.TryGetValue(t[0], out int kind) ? kind : BonusKinds["strike"] };
            if (t.Length > 1 && int.TryParse(t[1], out int n)) tile.Weight = n;
            if (tile.Category == BonusKinds["strike"]) p.BonusStrikes++;
            else if (tile.Category == BonusKinds["multiplier"]) p.BonusMultiplier += tile.Weight;
            else { p.BonusLoot += (long)tile.Weight * p.Lines; p.BonusMultiplier = Math.Max(1, p.BonusMultiplier); }
            return tile;
        }

        /// <summary>Encumbrance the picked index, Entries the tiles up to it (the picked one's category and weight), Keys
        /// the stage, Refreshed/Sorting/Filter the loot, multiplier and strikes so far (Slots: BG = BonusGameStart, BG_FINAL = BonusGameResult).</summary>
        static void BonusAnswer(InventoryData res, SlotPlay p, ChatLine pick, NamedEntry tile)
        {
            res.Encumbrance = Math.Max(0, pick.Channel);
            res.Entries = new List<NamedEntry>();
            for (int i = 0; i <= res.Encumbrance; i++)
                res.Entries.Add(new NamedEntry { Category = tile.Category, Weight = tile.Weight });
            res.Keys = p.BonusStage;
            res.Refreshed = p.BonusLoot * p.BetPerLine;
            res.Sorting = p.BonusMultiplier;
            res.Filter = p.BonusStrikes;
        }
    }
}
