// Stands in for the baccarat table (SSN 103, BaccaratMain). Each player
// gets a table of his own that plays the round the client expects: start, shuffle, betting round one, deal, the
// hidden cards, [the chance game and betting round two], the cards opened one by one, the result, clearing. The
// bets are judged by the client's own BaccaratBetControl (its answers: error, amount, button states); the cards
// come from a shuffled eight-deck shoe; totals, the third-card rule and the payouts are the standard ones (Player
// 1:1, Banker 0.95:1, Tie 8:1, pairs 11:1; a tie returns Player and Banker bets; the chance game: ChancePayout).
// The room flow (Handlers.Room.cs) starts the table after the join answer and hands it the frames of group
// Baccarat (7) and the client's NextFlowStateReq; it stops when the player leaves the room. Players enter watching
// and sit down by the seat buttons; one left short of the minimum bet after a result stands up (code 12).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using App.Models;
using BACCARAT;
using Timer = System.Threading.Timer;

namespace Host.Server
{
    public class BaccaratTable : IFlowTable
    {
        /// <summary>Every how many rounds the chance game runs (0: never).</summary>
        public static int ChanceGameEvery = 3;
        /// <summary>Seconds of a betting round without a deal, pass or stop from the client.</summary>
        public static double BettingSeconds = 30;
        /// <summary>Seconds between the server-timed states (shuffle, deal, hidden cards, card open).</summary>
        public static double StepSeconds = 0.6;
        public const long MinBet = 1000, MaxBet = 1000000;

        readonly object sync = new object();
        readonly GameServer g;
        readonly Session s;
        readonly Random random = new Random();
        readonly List<int> shoe = new List<int>();
        readonly List<Flags> board = new List<Flags>();
        readonly Stats stats = new Stats();
        readonly BetAmount prev1 = new BetAmount(), prev2 = new BetAmount(), curr1 = new BetAmount(), curr2 = new BetAmount();
        readonly BaccaratBetControl control = new BaccaratBetControl();
        readonly List<int> playerCards = new List<int>(), bankerCards = new List<int>();
        Timer timer;
        GameState state = GameState.GS_INVALID;
        MatchPhase phase = MatchPhase.BR_DONE;
        int round, chanceSide;
        bool chance, stopped, controlStarted;

        readonly Func<int> seat;
        readonly Func<bool> inRoom;
        readonly Action standUp;
        bool Seated => seat() >= 0;
        public GameState State { get { lock (sync) return state; } }

        public BaccaratTable(GameServer g, Session s, Func<int> seat, Func<bool> inRoom, Action standUp)
        {
            this.standUp = standUp;
            this.g = g;
            this.s = s;
            this.seat = seat;
            this.inRoom = inRoom;
            control.Init(MinBet, MaxBet, new BETAMOUNT(), prev1, prev2, curr1, curr2,
                () => s.Account.Money, v => g.State.Change(s.Account, a => a.Money = v),
                e => { Toggle t = BETERROR.GetZALDERENMsg(e); t.Enabled = true; Send(11, t); },
                st => Send(18, BACCARAT.STATES.GetZALDERENMsg(st)),
                r => Send(10, r));
        }

        // ---- sending ----
        public void Send(uint tag, IBinaryPacket p) => Handlers.SendGame(s, GroupId.Baccarat, tag, p.Deserialize);
        void ChangeState(GameState next, int ms = 0)
        {
            state = next;
            Handlers.SendGame(s, GroupId.Game, 1, new MarginRecord { Top = (int)next, Bottom = ms }.Deserialize);
        }
        void After(double seconds, Action step)
        {
            timer?.Dispose();
            timer = new Timer(_ => { lock (sync) { if (!inRoom()) stopped = true; if (!stopped) step(); } }, null, (int)(seconds * 1000), Timeout.Infinite);
        }

        /// <summary>The table as it is (after the join answer): bets, scoreboard, chance game; then the rounds run.</summary>
        public void Start()
        {
            lock (sync)
            {
                Send(1, new WorldState
                {
                    Markers = new List<Marker> { new Marker { X = s.Usn, Timing = BETAMOUNT.GetBetAmount(curr1.amount + curr2.amount) } },
                    Batch = new FlagBatch { Items = new List<Flags>(board), Stats = (Stats)stats.Clone() },
                    Options = new Option { LeaderUsn = 0, PlayerBanker = 0 },
                });
                NewRound();
            }
        }

        public void Stop() { lock (sync) { stopped = true; timer?.Dispose(); } }

        void NewRound()
        {
            round++;
            control.GameClear();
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
            BETAMOUNT rebet = first ? prev1.amount : curr1.amount;
            Send(7, new SlotList { Entries = new List<SlotEntry> { new SlotEntry { Index = s.Usn, Timing = BETAMOUNT.GetBetAmount(rebet) } } });
            controlStarted = Seated;
            if (Seated) control.Start(s.Usn, p);
            int r = round;
            After(BettingSeconds, () => { if (r == round && phase == p) { if (Seated) control.Stop(); CloseBetting(); } });
        }

        /// <summary>The player sat down: while a betting round runs, his bets are taken from now on (the zones open).</summary>
        public void SatDown()
        {
            lock (sync)
                if ((state == GameState.GS_BETTING_0 || state == GameState.GS_BETTING_1) && Seated && !controlStarted)
                {
                    controlStarted = true;
                    control.Start(s.Usn, phase);
                }
        }

        /// <summary>A frame of group 7 from the client.</summary>
        public void Frame(uint tag, MemoryStream body)
        {
            lock (sync)
            {
                bool betting = state == GameState.GS_BETTING_0 || state == GameState.GS_BETTING_1;
                switch (tag)
                {
                    case 8:     // a chip on a zone
                        ProgressHolder bet = MessageStub.Convert<ProgressHolder>(body);
                        if (betting && Seated) control.BetChip((BonusKind)bet.Progress.Current, bet.Progress.Total);
                        break;
                    case 9:     // pass, reset, deal, rebet, rebet x2, cancel a zone
                        Tally button = MessageStub.Convert<Tally>(body);
                        if (!betting || !Seated) break;
                        control.BetButton((HandStage)button.Total);
                        if (control.IsDone(phase)) CloseBetting();
                        break;
                    case 4:     // the chance game's pick: 1 Player, 2 Banker
                        Slot pick = MessageStub.Convert<Slot>(body);
                        if (state == GameState.GS_CHANCE_GAME_SELECT_PB && (pick.Index == 1 || pick.Index == 2)) Pick(pick.Index);
                        break;
                }
            }
        }

        /// <summary>NextFlowStateReq: the client is done with a state (betting by pass/deal, the result shown).</summary>
        public void FlowDone(GameState done)
        {
            lock (sync)
            {
                if (done == state && (state == GameState.GS_BETTING_0 || state == GameState.GS_BETTING_1))
                {
                    if (Seated && !control.IsDone(phase)) control.Stop();
                    CloseBetting();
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
                // The chance game: the leader (the one player here) picks a side, then the second betting round.
                chance = ChanceGameEvery > 0 && round % ChanceGameEvery == 0 && curr1.amount.Total() > 0;
                After(StepSeconds, () =>
                {
                    if (!chance) { OpenCards(); return; }
                    ChangeState(GameState.GS_CHANCE_GAME_SELECT_PB, (int)(BettingSeconds * 1000));
                    Send(3, new Handle { Id = s.Usn });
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
            if (Seated)
            {
                BETAMOUNT staked = curr1.amount + curr2.amount;
                var samples = new List<Sample>();
                long paid = 0;
                foreach (BonusKind zone in new[] { BonusKind.PLAYER, BonusKind.PLAYERPAIR, BonusKind.TIE, BonusKind.BANKER, BonusKind.BANKERPAIR })
                {
                    long bet = staked.GetZone(zone);
                    if (bet <= 0) continue;
                    long won = chance && (zone == BonusKind.PLAYER || zone == BonusKind.BANKER)
                        ? ChancePayout(zone, curr1.amount.GetZone(zone), curr2.amount.GetZone(zone), winner, chanceSide)
                        : Payout(zone, bet, winner, pp, bp);
                    paid += won;
                    // The stake lost, the money won (BaccaratPlayerUIRoot shows -Start or End; a returned stake is neither).
                    samples.Add(new Sample { Index = (int)zone, Start = won == 0 ? bet : 0, End = Math.Max(0, won - bet) });
                }
                if (paid > 0) g.State.Change(s.Account, a => a.Money += paid);
                section.Parts.Add(new Bundle { Version = s.Usn, Batch = new SampleBatch { Samples = samples }, Payload = Handlers.PlayerProfile(s, seat()) });
            }
            ChangeState(GameState.GS_RESULT);
            Send(14, section);
            // A player who can't stake the table's minimum any more stands up.
            if (Seated && s.Account.Money < MinBet) standUp();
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

    /// <summary>A room game's table that the client's NextFlowStateReq (Game group, tag 2) reaches.</summary>
    public interface IFlowTable { void FlowDone(GameState done); }

    public static partial class Handlers
    {
        const uint BaccaratSsn = 103;

        static void RegisterBaccarat(GameServer g)
        {
            Seats[BaccaratSsn] = 7;   // BaccaratMain's PLAYERCOUNT
            // Players enter watching and sit down by the seat buttons (BaccaratMain.OnClickSeatDown, OnClickRandomSit).
            WatchOnEntry.Add(BaccaratSsn);
            // The table starts once the join answer is out.
            OnJoined[BaccaratSsn] = (s, r) =>
            {
                var t = new BaccaratTable(g, s, () => SeatOf(r, s), () => RoomOf(s) == r && r.GameState.ContainsKey(s), () => StandUp(s, r, 12));
                lock (r.GameState) r.GameState[s] = t;
                t.Start();
            };
            // A sit-down (the room's handler) opens the running betting round to the player.
            var sit = GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN)];
            GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN)] = (s, r, body) =>
            {
                sit(s, r, body);
                if (r.GameState.TryGetValue(s, out object t) && t is BaccaratTable table) table.SatDown();
            };
            foreach (uint tag in new uint[] { 4, 8, 9, 10, 11, 19, 22 })
                GameMessages[(GroupId.Baccarat, tag)] = (s, r, body) =>
                {
                    if (r.GameState.TryGetValue(s, out object t) && t is BaccaratTable table) table.Frame(tag, body);
                };
        }
    }
}
