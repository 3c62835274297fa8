// Stands in for the baccarat table (SSN 103, BaccaratMain). The players of a room share one table (each with his
// own bets; each one's bets, seat and the chance game's advice go to the others) that plays the round the client expects: start, shuffle, betting round one, deal, the
// hidden cards, [the chance game and betting round two], the cards opened one by one, the result, clearing. The
// bets are judged by the client's own BaccaratBetControl (its answers: error, amount, button states); the cards
// come from a shuffled eight-deck shoe; totals, the third-card rule and the payouts are the standard ones (Player
// 1:1, Banker 0.95:1, Tie 8:1, pairs 11:1; a tie returns Player and Banker bets; the chance game: ChancePayout).
// The room flow (Handlers.Room.cs) starts the table after the join answer and hands it the frames of group
// Baccarat (7) and the client's NextFlowStateReq; it stops when the last player has left the room. Players enter
// watching and sit down by the seat buttons; one left short of the minimum bet after a result stands up (code 12).
// A betting round closes when every seated player has dealt or passed, or at its time; the chance game's leader is
// the seated player with the biggest first-round stake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using App.Models;
using BACCARAT;
using Timer = System.Threading.Timer;

namespace Host.Server
{
    public class BaccaratTable
    {
        /// <summary>A player at the table: his bet control (judged by the client's own BaccaratBetControl) and stakes.</summary>
        public class Player : IFlowTable
        {
            public readonly BaccaratTable Table;
            public readonly Session S;
            public readonly BetAmount Prev1 = new BetAmount(), Prev2 = new BetAmount(), Curr1 = new BetAmount(), Curr2 = new BetAmount();
            public readonly BaccaratBetControl Control = new BaccaratBetControl();
            public bool Started;

            public Player(BaccaratTable t, Session s)
            {
                Table = t;
                S = s;
                Control.Init(MinBet, MaxBet, new BETAMOUNT(), Prev1, Prev2, Curr1, Curr2,
                    () => Handlers.TableMoney(s), v => { long change = v - Handlers.TableMoney(s); t.g.State.Change(s.Account, a => a.Money += change); },
                    e => { Toggle x = BETERROR.GetZALDERENMsg(e); x.Enabled = true; t.SendTo(s, 11, x); },
                    st => t.SendTo(s, 18, BACCARAT.STATES.GetZALDERENMsg(st)),
                    r => t.Send(10, r));
            }

            public void FlowDone(GameState done) => Table.FlowDone(this, done);
        }

        /// <summary>Every how many rounds the chance game runs (0: never).</summary>
        public static int ChanceGameEvery = 3;
        /// <summary>Seconds of a betting round without a deal, pass or stop from the client.</summary>
        public static double BettingSeconds = 30;
        /// <summary>Seconds between the server-timed states (shuffle, deal, hidden cards, card open).</summary>
        public static double StepSeconds = 0.6;
        public const long MinBet = 1000, MaxBet = 1000000;

        readonly object sync = new object();
        readonly GameServer g;
        readonly Room room;
        readonly Dictionary<Session, Player> players = new Dictionary<Session, Player>();
        readonly Random random = new Random();
        readonly List<int> shoe = new List<int>();
        readonly List<Flags> board = new List<Flags>();
        readonly Stats stats = new Stats();
        readonly List<int> playerCards = new List<int>(), bankerCards = new List<int>();
        Timer timer;
        GameState state = GameState.GS_INVALID;
        MatchPhase phase = MatchPhase.BR_DONE;
        int round, chanceSide, leader;
        bool chance, stopped = true;
        DateTime stateEnd;

        readonly Func<Session, int> seat;
        readonly Action<Session> standUp;
        bool Seated(Player p) => seat(p.S) >= 0;
        List<Player> SeatedPlayers => players.Values.Where(Seated).ToList();
        public GameState State { get { lock (sync) return state; } }

        public BaccaratTable(GameServer g, Room room, Func<Session, int> seat, Action<Session> standUp)
        {
            this.standUp = standUp;
            this.g = g;
            this.room = room;
            this.seat = seat;
        }

        // ---- sending ----
        /// <summary>To everyone at the table.</summary>
        public void Send(uint tag, IBinaryPacket p) { foreach (Session x in players.Keys.ToList()) SendTo(x, tag, p); }
        void SendTo(Session x, uint tag, IBinaryPacket p) => Handlers.SendGame(x, GroupId.Baccarat, tag, p.Deserialize);
        void ChangeState(GameState next, int ms = 0)
        {
            state = next;
            stateEnd = DateTime.UtcNow.AddMilliseconds(ms);
            foreach (Session x in players.Keys.ToList()) Handlers.SendGame(x, GroupId.Game, 1, new MarginRecord { Top = (int)next, Bottom = ms }.Deserialize);
        }
        /// <summary>The next step; players who have left the room (or whose link is gone) leave the table first, and the
        /// table stops when none is left.</summary>
        void After(double seconds, Action step)
        {
            timer?.Dispose();
            timer = new Timer(_ =>
            {
                lock (sync)
                {
                    Prune();
                    if (players.Count == 0) stopped = true;
                    if (!stopped) step();
                }
            }, null, (int)(seconds * 1000), Timeout.Infinite);
        }

        void Prune() { foreach (Session gone in players.Keys.Where(x => !x.Connected || Handlers.RoomOf(x) != room).ToList()) players.Remove(gone); }

        /// <summary>A player joins (after his join answer): the table as it is, bets, scoreboard, chance game; the first
        /// one starts the rounds.</summary>
        public Player Join(Session s)
        {
            lock (sync)
            {
                var p = new Player(this, s);
                players[s] = p;
                Prune();
                SendTo(s, 1, new WorldState
                {
                    Markers = players.Values.Select(x => new Marker { X = x.S.Usn, Timing = BETAMOUNT.GetBetAmount(x.Curr1.amount + x.Curr2.amount) }).ToList(),
                    Batch = new FlagBatch { Items = new List<Flags>(board), Stats = (Stats)stats.Clone() },
                    Options = new Option { LeaderUsn = chance ? leader : 0, PlayerBanker = 0 },
                });
                if (stopped) { stopped = false; NewRound(); }
                // A running table: the state that it is in, with the time left.
                else Handlers.SendGame(s, GroupId.Game, 1, new MarginRecord { Top = (int)state, Bottom = (int)Math.Max(0, (stateEnd - DateTime.UtcNow).TotalMilliseconds) }.Deserialize);
                return p;
            }
        }

        void NewRound()
        {
            round++;
            foreach (Player x in players.Values) x.Control.GameClear();
            playerCards.Clear();
            bankerCards.Clear();
            chance = false;
            ChangeState(GameState.GS_START);
            After(StepSeconds, () =>
            {
                if (shoe.Count < 60) { Shuffle(); ChangeState(GameState.GS_SHUFFLE); Send(6, new Amount { Amount2 = shoe.Count }); }
                After(StepSeconds, () => Betting(MatchPhase.BR_FIRST));
            });
        }

        void Shuffle()
        {
            shoe.Clear();
            for (int d = 0; d < 8; d++) for (int c = 0; c < 52; c++) shoe.Add(c);
            for (int i = shoe.Count - 1; i > 0; i--) { int j = random.Next(i + 1); (shoe[i], shoe[j]) = (shoe[j], shoe[i]); }
        }

        int Draw() { int c = shoe[shoe.Count - 1]; shoe.RemoveAt(shoe.Count - 1); return c; }

        void Betting(MatchPhase p)
        {
            phase = p;
            bool first = p == MatchPhase.BR_FIRST;
            ChangeState(first ? GameState.GS_BETTING_0 : GameState.GS_BETTING_1, (int)(BettingSeconds * 1000));
            Send(7, new SlotList { Entries = players.Values.Select(x => new SlotEntry { Index = x.S.Usn, Timing = BETAMOUNT.GetBetAmount(first ? x.Prev1.amount : x.Curr1.amount) }).ToList() });
            foreach (Player x in players.Values)
            {
                x.Started = Seated(x);
                if (x.Started) x.Control.Start(x.S.Usn, p);
            }
            int r = round;
            After(BettingSeconds, () => { if (r == round && phase == p) { foreach (Player x in players.Values.Where(x => x.Started && !x.Control.IsDone(p))) x.Control.Stop(); CloseBetting(); } });
        }

        /// <summary>Every player who bets this round has dealt or passed.</summary>
        bool AllDone() => players.Values.Where(x => x.Started).All(x => x.Control.IsDone(phase));

        /// <summary>The player sat down: while a betting round runs, his bets are taken from now on (the zones open).</summary>
        public void SatDown(Player x)
        {
            lock (sync)
                if ((state == GameState.GS_BETTING_0 || state == GameState.GS_BETTING_1) && Seated(x) && !x.Started)
                {
                    x.Started = true;
                    x.Control.Start(x.S.Usn, phase);
                }
        }

        /// <summary>A frame of group 7 from a player's client.</summary>
        public void Frame(Player x, uint tag, MemoryStream body)
        {
            lock (sync)
            {
                bool betting = state == GameState.GS_BETTING_0 || state == GameState.GS_BETTING_1;
                switch (tag)
                {
                    case 8:     // a chip on a zone
                        ProgressHolder bet = MessageStub.Convert<ProgressHolder>(body);
                        if (betting && Seated(x) && x.Started) x.Control.BetChip((BonusKind)bet.Progress.Current, bet.Progress.Total);
                        break;
                    case 9:     // pass, reset, deal, rebet, rebet x2, cancel a zone
                        Tally button = MessageStub.Convert<Tally>(body);
                        if (!betting || !Seated(x) || !x.Started) break;
                        x.Control.BetButton((HandStage)button.Total);
                        if (AllDone()) CloseBetting();
                        break;
                    case 4:     // the chance game's pick by its leader: 1 Player, 2 Banker
                        Slot pick = MessageStub.Convert<Slot>(body);
                        if (state == GameState.GS_CHANCE_GAME_SELECT_PB && x.S.Usn == leader && (pick.Index == 1 || pick.Index == 2)) Pick(pick.Index);
                        break;
                    case 19:    // a seated player's advice to the chance game's leader (Margins: Right the adviser, Top the leader)
                        Margins advice = MessageStub.Convert<Margins>(body);
                        if (state == GameState.GS_CHANCE_GAME_SELECT_PB && Seated(x) && players.Keys.FirstOrDefault(k => k.Usn == leader) is Session to)
                        {
                            advice.Right = x.S.Usn;
                            SendTo(to, 20, advice);
                        }
                        break;
                }
            }
        }

        /// <summary>NextFlowStateReq: a client is done with a state (betting by pass/deal, the result shown).</summary>
        public void FlowDone(Player x, GameState done)
        {
            lock (sync)
            {
                if (done == state && (state == GameState.GS_BETTING_0 || state == GameState.GS_BETTING_1))
                {
                    if (x.Started && !x.Control.IsDone(phase)) x.Control.Stop();
                    if (AllDone()) CloseBetting();
                }
                else if (done == GameState.GS_RESULT && state == GameState.GS_RESULT) Clear();
            }
        }

        void CloseBetting()
        {
            if (state != GameState.GS_BETTING_0 && state != GameState.GS_BETTING_1) return;
            bool first = state == GameState.GS_BETTING_0;
            phase = MatchPhase.BR_DONE;
            ChangeState(first ? GameState.GS_BETTING_0_RTT : GameState.GS_BETTING_1_RTT);
            After(StepSeconds, first ? (Action)Deal : OpenCards);
        }

        void Deal()
        {
            ChangeState(GameState.GS_DEALCARD_START);
            playerCards.Add(Draw()); bankerCards.Add(Draw()); playerCards.Add(Draw()); bankerCards.Add(Draw());
            After(StepSeconds, () =>
            {
                ChangeState(GameState.GS_DEALCARD_HIDDENS);
                Send(13, new Ticket { Number = 4 });
                // The chance game: the leader (the biggest first-round stake) picks a side, then the second betting round.
                Player lead = SeatedPlayers.OrderByDescending(x => x.Curr1.amount.Total()).FirstOrDefault();
                chance = ChanceGameEvery > 0 && round % ChanceGameEvery == 0 && lead != null && lead.Curr1.amount.Total() > 0;
                leader = chance ? lead.S.Usn : 0;
                After(StepSeconds, () =>
                {
                    if (!chance) { OpenCards(); return; }
                    ChangeState(GameState.GS_CHANCE_GAME_SELECT_PB, (int)(BettingSeconds * 1000));
                    Send(3, new Handle { Id = leader });
                    int r = round;
                    After(BettingSeconds, () => { if (r == round && state == GameState.GS_CHANCE_GAME_SELECT_PB) Pick(1 + random.Next(2)); });
                });
            });
        }

        void Pick(int side)
        {
            chanceSide = side;
            Send(5, new Badge { Level = side });
            Betting(MatchPhase.Betting1);
        }

        static int Points(List<int> cards) { int t = 0; foreach (int c in cards) t += BaccaratTools.CardValue(c); return t % 10; }
        static bool Pair(List<int> cards) => cards[0] % 13 == cards[1] % 13;

        /// <summary>The third cards by the standard tableau.</summary>
        void ThirdCards()
        {
            int p = Points(playerCards), b = Points(bankerCards);
            if (p >= 8 || b >= 8) return;
            int third = -1;
            if (p <= 5) { third = Draw(); playerCards.Add(third); }
            int v = third < 0 ? -1 : BaccaratTools.CardValue(third);
            bool bankerDraws = third < 0 ? b <= 5
                : b <= 2 || (b == 3 && v != 8) || (b == 4 && v >= 2 && v <= 7) || (b == 5 && v >= 4 && v <= 7) || (b == 6 && (v == 6 || v == 7));
            if (bankerDraws) bankerCards.Add(Draw());
        }

        void OpenCards()
        {
            ThirdCards();
            ChangeState(GameState.GS_RESULT_CARDOPEN);
            // Player, banker alternately as dealt; each card with the hand's score so far (Width 0 player, 1 banker).
            var order = new List<(int hand, int slot, int card)>();
            for (int i = 0; i < 3; i++)
            {
                if (i < playerCards.Count) order.Add((0, i, playerCards[i]));
                if (i < bankerCards.Count) order.Add((1, i, bankerCards[i]));
            }
            foreach (var o in order)
            {
                List<int> cards = o.hand == 0 ? playerCards : bankerCards;
                Send(12, new GeometryHolder { Shape = new Geometry { Width = o.hand, Height = o.slot, Depth = o.card,
                    Offset = Points(cards.GetRange(0, o.slot + 1)), Enabled = o.slot >= 1 && Pair(cards) } });
            }
            After(StepSeconds, Result);
        }

        void Result()
        {
            int p = Points(playerCards), b = Points(bankerCards);
            int winner = p > b ? 0 : p < b ? 3 : 2;
            bool pp = Pair(playerCards), bp = Pair(bankerCards);
            var flags = new Flags { Winner = winner, Score = Math.Max(p, b), PlayerPair = pp, BankerPair = bp };
            board.Add(flags);
            var so = new SCOREBOARDSTATS(stats);
            so.Add(new OUTCOMEBACCARAT(flags));
            stats.Strength = so.NumberOfPlayers; stats.Agility = so.NumberOfBankers; stats.Intellect = so.NumberOfTies;
            stats.Stamina = so.NumberOfPlayerPairs; stats.Spirit = so.NumberOfBankerPairs;

            var section = new Section { Flags = flags, Parts = new List<Bundle>(), Closed = chance };
            foreach (Player x in SeatedPlayers)
            {
                Session s = x.S;
                BETAMOUNT staked = x.Curr1.amount + x.Curr2.amount;
                var samples = new List<Sample>();
                long paid = 0;
                foreach (BonusKind zone in new[] { BonusKind.PLAYER, BonusKind.PLAYERPAIR, BonusKind.TIE, BonusKind.BANKER, BonusKind.BANKERPAIR })
                {
                    long bet = staked.GetZone(zone);
                    if (bet <= 0) continue;
                    Handlers.Staked(s, bet);
                    long won = chance && (zone == BonusKind.PLAYER || zone == BonusKind.BANKER)
                        ? ChancePayout(zone, x.Curr1.amount.GetZone(zone), x.Curr2.amount.GetZone(zone), winner, chanceSide)
                        : Payout(zone, bet, winner, pp, bp);
                    paid += won;
                    // The stake lost, the money won (BaccaratPlayerUIRoot shows -Start or End; a returned stake is neither).
                    samples.Add(new Sample { Index = (int)zone, Start = won == 0 ? bet : 0, End = Math.Max(0, won - bet) });
                }
                if (paid > 0) g.State.Change(s.Account, a => a.Money += paid);
                section.Parts.Add(new Bundle { Version = s.Usn, Batch = new SampleBatch { Samples = samples }, Payload = Handlers.PlayerProfile(s, seat(s), true) });
            }
            ChangeState(GameState.GS_RESULT);
            Send(14, section);
            // A player who can't stake the table's minimum any more stands up.
            foreach (Player x in SeatedPlayers.Where(x => x.S.Account.Money < MinBet)) standUp(x.S);
            if (chance) Send(5, new Badge { Level = 0 });
            int r = round;
            After(15, () => { if (r == round && state == GameState.GS_RESULT) Clear(); });
        }

        /// <summary>What a zone's stake brings back (stake included).</summary>
        public static long Payout(BonusKind zone, long bet, int winner, bool playerPair, bool bankerPair)
        {
            switch (zone)
            {
                case BonusKind.PLAYER: return winner == 0 ? bet * 2 : winner == 2 ? bet : 0;
                case BonusKind.BANKER: return winner == 3 ? bet + bet * 95 / 100 : winner == 2 ? bet : 0;
                case BonusKind.TIE: return winner == 2 ? bet * 9 : 0;
                case BonusKind.PLAYERPAIR: return playerPair ? bet * 12 : 0;
                case BonusKind.BANKERPAIR: return bankerPair ? bet * 12 : 0;
            }
            return 0;
        }

        /// <summary>The chance game's main zones: the side the leader picked (1 Player, 2 Banker) brings back 1.95 times
        /// the first round's stake and 1.90 times the second's when it wins, the other side nothing
        /// (BaccaratBettingZoneBackgroundRoot's 195, 190 and 0 labels); a tie returns both.</summary>
        public static long ChancePayout(BonusKind zone, long bet1, long bet2, int winner, int side)
        {
            if (winner == 2) return bet1 + bet2;
            bool picked = zone == (side == 1 ? BonusKind.PLAYER : BonusKind.BANKER);
            return picked && winner == (side == 1 ? 0 : 3) ? bet1 * 195 / 100 + bet2 * 190 / 100 : 0;
        }

        void Clear()
        {
            ChangeState(GameState.GS_WAIT_GAMECLEAR);
            After(StepSeconds, NewRound);
        }
    }

    /// <summary>A room game's table (or a player's place at it) that the client's NextFlowStateReq (Game group, tag 2) reaches.</summary>
    public interface IFlowTable { void FlowDone(GameState done); }

    public static partial class Handlers
    {
        const uint BaccaratSsn = 103;
        /// <summary>The baccarat table of each room.</summary>
        static readonly Dictionary<Room, BaccaratTable> baccaratTables = new Dictionary<Room, BaccaratTable>();

        static void RegisterBaccarat(GameServer g)
        {
            lock (baccaratTables) baccaratTables.Clear();
            Seats[BaccaratSsn] = 7;   // BaccaratMain's PLAYERCOUNT
            // Players enter watching and sit down by the seat buttons (BaccaratMain.OnClickSeatDown, OnClickRandomSit).
            WatchOnEntry.Add(BaccaratSsn);
            // The player joins the room's table once his join answer is out.
            OnJoined[BaccaratSsn] = (s, r) =>
            {
                BaccaratTable t;
                lock (baccaratTables)
                    if (!baccaratTables.TryGetValue(r, out t)) baccaratTables[r] = t = new BaccaratTable(g, r, x => SeatOf(r, x), x => StandUp(x, r, 12));
                BaccaratTable.Player p = t.Join(s);
                lock (r.GameState) r.GameState[s] = p;
            };
            // A sit-down (the room's handler) opens the running betting round to the player.
            var sit = GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN)];
            GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN)] = (s, r, body) =>
            {
                sit(s, r, body);
                if (r.GameState.TryGetValue(s, out object t) && t is BaccaratTable.Player p) p.Table.SatDown(p);
            };
            foreach (uint tag in new uint[] { 4, 8, 9, 10, 11, 19, 22 })
                GameMessages[(GroupId.Baccarat, tag)] = (s, r, body) =>
                {
                    if (r.GameState.TryGetValue(s, out object t) && t is BaccaratTable.Player p) p.Table.Frame(p, tag, body);
                };
        }
    }
}
