// Stands in for the multi-seat blackjack table (SSN 102, BJM_Main). The players of a room share one table, which
// starts a round once one has sat down: start, [shuffle], betting (closed when every seated player is done, or at its
// time), deal, [insurance when the dealer shows an ace / the dealer's peek at a ten], each hand of the boxes in turn (next hand,
// [second card after a split], choice: hit, stand, double down, split; hand done), the dealer's hand (hole card,
// draws to 17), settlement, result, clearing. The bets are judged by the client's own BJM_BetControl over the
// player's boxes (his seat and the neighbour boxes he took), the last round's stakes going down again when they can;
// the cards come from a shuffled six-deck shoe (card = suit * 13 + rank, rank 0 = two ... 8-11 = ten, 12 = ace).
// A win pays 1:1, a blackjack 3:2, insurance 2:1.
// Every MissionEvery-th round is a mission round (the dealer's mission: the mission game's intro, the reward shown, then
// the round; when every hand of it wins, the wins are paid MissionTimes over). After the result, the table stuff
// (GS_TABLESTUFF): each seated player is offered the stuffs, and one bought is thrown at the others.
// Another seated player's advice during a hand's choice goes to that hand's player (BJM_TAG_GC_ADVICE_NTF).
// The state time that goes with a state is in seconds (BJM_StateTimer). The table waits for the client's
// NextFlowStateReq after the states whose animation ends with one, and times the others.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using App.Models;
using Timer = System.Threading.Timer;
using Kind = App.Models.ExtendedRequest.ExtendedKind;

namespace Host.Server
{
    public class BlackjackTable : IFlowTable
    {
        public static double BettingSeconds = 20, ChoiceSeconds = 15, InsuranceSeconds = 10;
        /// <summary>Seconds of the timed states, and the longest wait for a NextFlowStateReq.</summary>
        public static double StepSeconds = 0.6, FlowSeconds = 15;
        public static int MissionEvery = 5, MissionTimes = 2;
        const int DealerBox = 5;
        /// <summary>Cards dealt before the shoe's, in order (a test sets them; each deal takes the first).</summary>
        public static readonly List<int> Stacked = new List<int>();

        /// <summary>A player at the table: his bet control (the client's own BJM_BetControl over his boxes), the
        /// neighbour boxes he took and the last round's stakes.</summary>
        public class Player : IFlowTable
        {
            public readonly BlackjackTable Table;
            public readonly Session S;
            public readonly BJM_BetControl Control = new BJM_BetControl();
            public readonly HashSet<int> Sides = new HashSet<int>();
            /// <summary>The last round's stakes by box (-1: not his box then); null before his first round.</summary>
            public long[] Prev;
            public long Money => Handlers.TableMoney(S);
            public Player(BlackjackTable t, Session s) { Table = t; S = s; }
            public void FlowDone(GameState done) => Table.FlowDone(done);
        }

        /// <summary>The table stuffs offered (TableStuff) and their price.</summary>
        public static readonly Dictionary<TableStuff, long> Stuffs = new Dictionary<TableStuff, long> { [TableStuff.SymbolZero] = 1000, [TableStuff.SymbolOne] = 5000 };
        public static double TableStuffSeconds = 3;

        class Hand
        {
            public Player Owner;
            public int Box, Index;
            public readonly List<int> Cards = new List<int>();
            public long Bet, Insurance;
            public bool Doubled, Done, Settled, Split;
        }

        readonly object sync = new object();
        readonly GameServer g;
        readonly Room room;
        readonly Dictionary<Session, Player> players = new Dictionary<Session, Player>();
        /// <summary>The player of each box this round (null: none).</summary>
        readonly Player[] owner = new Player[5];
        readonly long minBet, maxBet;
        readonly Random random = new Random();
        readonly List<int> shoe = new List<int>();
        /// <summary>The stake on each box while betting (-1: no player's box).</summary>
        readonly long[] bets = { -1, -1, -1, -1, -1 };
        readonly List<Hand> hands = new List<Hand>();
        readonly List<SampleRecord> results = new List<SampleRecord>();
        readonly HashSet<int> insuranceAsked = new HashSet<int>();
        Hand dealer, current;
        Timer timer;
        GameState state = GameState.GS_WAIT_CANPLAY, awaited = GameState.GS_INVALID;
        Action afterFlow;
        int round;
        bool stopped = true, missionRound, missionAlive;

        readonly Func<Session, int> seat;
        bool Seated(Player p) => seat(p.S) >= 0;
        List<Player> SeatedPlayers => players.Values.Where(Seated).ToList();
        void Pay(Player p, long amount) => g.State.Change(p.S.Account, a => a.Money += amount);

        public BlackjackTable(GameServer g, Room room, Func<Session, int> seat, long minBet, long maxBet)
        {
            this.g = g;
            this.room = room;
            this.seat = seat;
            this.minBet = minBet;
            this.maxBet = maxBet;
        }

        /// <summary>A player joins the table (after his join answer); the first one starts it.</summary>
        public Player Join(Session s)
        {
            lock (sync)
            {
                var p = new Player(this, s);
                // A player's own notices are his client's (its bet control answers him at once); here his boxes take the
                // amounts that they report, as the client's do, and the others' screens get them.
                p.Control.Init(() => minBet, () => maxBet, () => p.Money, v => Pay(p, v - p.Money),
                    pb => { for (int i = 0; i < 5; i++) pb.Set(i, owner[i] == p ? bets[i] : -1); },
                    pb => { for (int i = 0; i < 5; i++) if (owner[i] == p && bets[i] >= 0) bets[i] = pb[i]; },
                    box => Place(p, box, false), n => Notice(p, Kind.BJM_TAG_GC_BETCHIP_NTF, n), n => Notice(p, Kind.BJM_TAG_GC_BETBUTTON_NTF, n),
                    n => Notice(p, Kind.BJM_TAG_GC_BETADJUST_NTF, n));
                players[s] = p;
                Prune();
                if (stopped) { stopped = false; WaitForSeat(); }
                else Handlers.SendGame(s, GroupId.Game, 1, new MarginRecord { Top = (int)state }.Deserialize);
                return p;
            }
        }

        void Take(Player p, List<SlotRecord> slots) { foreach (SlotRecord r in slots) if (owner[r.Slot] == p && bets[r.Slot] >= 0) bets[r.Slot] = r.Ended; }

        void Notice(Player p, Kind tag, StatusRecord n)
        {
            Take(p, n.Slots);
            foreach (Session x in players.Keys.ToList()) if (x != p.S) SendTo(x, tag, n);
        }

        // ---- sending ----
        void Send(Kind tag, IBinaryPacket p) { foreach (Session x in players.Keys.ToList()) SendTo(x, tag, p); }
        void SendTo(Session x, Kind tag, IBinaryPacket p) => Handlers.SendGame(x, GroupId.GROUP_GAME, (uint)tag, p.Deserialize);
        void ChangeState(GameState next, double seconds = 0)
        {
            state = next;
            if (GameServer.Verbose) GameServer.Log("blackjack " + next);
            foreach (Session x in players.Keys.ToList()) Handlers.SendGame(x, GroupId.Game, 1, new MarginRecord { Top = (int)next, Bottom = (int)seconds }.Deserialize);
        }
        /// <summary>The next step; players who have left the room (or whose link is gone) leave the table first, and the
        /// table stops when none is left.</summary>
        void After(double seconds, Action step)
        {
            timer?.Dispose();
            timer = new Timer(_ => { lock (sync) { Prune(); if (players.Count == 0) stopped = true; if (!stopped) step(); } }, null, (int)(seconds * 1000), Timeout.Infinite);
        }
        void Prune() { foreach (Session gone in players.Keys.Where(x => !x.Connected || Handlers.RoomOf(x) != room).ToList()) players.Remove(gone); }
        /// <summary>A player leaves the room: his stakes not dealt yet go back to him. (The room's lock is held there, so
        /// this goes on a thread of its own.)</summary>
        public void Left(Player p) => ThreadPool.QueueUserWorkItem(_ =>
        {
            lock (sync)
            {
                players.Remove(p.S);
                if (state != GameState.GS_BETTING_MAIN) return;
                for (int i = 0; i < 5; i++)
                    if (owner[i] == p) { if (bets[i] > 0) Pay(p, bets[i]); bets[i] = -1; owner[i] = null; }
            }
        });
        /// <summary>Goes on when the client is done with the state (its NextFlowStateReq), or after FlowSeconds.</summary>
        void AwaitFlow(GameState st, Action next)
        {
            awaited = st;
            afterFlow = next;
            After(FlowSeconds, () => Flow(st));
        }
        void Flow(GameState st)
        {
            if (st != awaited) return;
            awaited = GameState.GS_INVALID;
            Action next = afterFlow;
            afterFlow = null;
            next?.Invoke();
        }

        public void FlowDone(GameState done)
        {
            if (GameServer.Verbose) GameServer.Log("blackjack client done with " + done);
            lock (sync) Flow(done);
        }

        void WaitForSeat()
        {
            if (SeatedPlayers.Count > 0) NewRound();
            else After(1, WaitForSeat);
        }

        // ---- cards ----
        static int Value(int card) { int r = card % 13; return r == 12 ? 1 : r >= 8 ? 10 : r + 2; }
        static int Hard(List<int> cards) => cards.Sum(Value);
        static bool Soft(List<int> cards) => cards.Any(c => c % 13 == 12) && Hard(cards) + 10 <= 21;
        static int Best(List<int> cards) => Hard(cards) + (Soft(cards) ? 10 : 0);
        static bool Blackjack(Hand h) => h.Cards.Count == 2 && !h.Split && Best(h.Cards) == 21;

        /// <summary>The hand's status: points (hard, soft), blackjack, 21, bust, done, doubled, can split, can double.</summary>
        FeatureFlags Status(Hand h, int shown = int.MaxValue)
        {
            List<int> cards = h.Cards.Take(shown).ToList();
            bool two = cards.Count == 2 && h.Box != DealerBox && !h.Done;
            return new FeatureFlags
            {
                Codes = Soft(cards) ? new List<int> { Hard(cards), Best(cards) } : new List<int> { Hard(cards) },
                Alpha = shown >= h.Cards.Count && Blackjack(h), Beta = Best(cards) == 21 && !(shown >= h.Cards.Count && Blackjack(h)),
                Gamma = Hard(cards) > 21, Delta = h.Done, Epsilon = h.Doubled,
                Zeta = two && Value(cards[0]) == Value(cards[1]) && h.Owner.Money >= h.Bet && hands.Count(x => x.Box == h.Box) < 4,
                Eta = two && !h.Doubled && h.Owner.Money >= h.Bet,
            };
        }

        Coordinate Id(Hand h) => new Coordinate { X = h.Box == DealerBox ? 0 : h.Owner.S.Usn, Y = h.Box, Z = h.Index };
        Entry Card(Hand h, int card, int shown = int.MaxValue) => new Entry { Header = Id(h), Index = card, Kind = shoe.Count, Features = Status(h, shown) };

        void Shuffle()
        {
            shoe.Clear();
            for (int d = 0; d < 6; d++) for (int c = 0; c < 52; c++) shoe.Add(c);
            for (int i = shoe.Count - 1; i > 0; i--) { int j = random.Next(i + 1); (shoe[i], shoe[j]) = (shoe[j], shoe[i]); }
        }

        int Draw(Hand h)
        {
            List<int> from = Stacked.Count > 0 ? Stacked : shoe;
            int c = from == Stacked ? Stacked[0] : shoe[shoe.Count - 1];
            from.RemoveAt(from == Stacked ? 0 : shoe.Count - 1);
            h.Cards.Add(c);
            return c;
        }

        // ---- the round ----
        void NewRound()
        {
            round++;
            hands.Clear();
            results.Clear();
            dealer = null;
            ChangeState(GameState.GS_START);
            missionRound = missionAlive = MissionEvery > 0 && round % MissionEvery == 0;
            After(StepSeconds, () =>
            {
                if (!missionRound) { ShuffleOrBetting(); return; }
                ChangeState(GameState.GS_MISSION_GAME);
                Send(Kind.BJM_TAG_GC_MISSIONGAME, new EmptyRecord());
                AwaitFlow(GameState.GS_MISSION_GAME, () =>
                {
                    Send(Kind.BJM_TAG_GC_MISSIONGAME_OPENREWARD_NTF, new BatchRecord { Batch = 2, Bytes = MissionTimes });
                    ShuffleOrBetting();
                });
            });
        }

        void ShuffleOrBetting()
        {
            if (shoe.Count >= 60) { Betting(); return; }
            Shuffle();
            ChangeState(GameState.GS_CARDSHOE_SHUFFLE);
            Send(Kind.BJM_TAG_GC_SHUFFLE, new Release { Build = shoe.Count });
            AwaitFlow(GameState.GS_CARDSHOE_SHUFFLE, Betting);
        }

        void Betting()
        {
            foreach (Player x in players.Values.Where(x => !Seated(x))) x.Sides.Clear();
            List<Player> seated = SeatedPlayers;
            if (seated.Count == 0) { ChangeState(GameState.GS_WAIT_CANPLAY); After(1, WaitForSeat); return; }
            for (int i = 0; i < 5; i++) { bets[i] = -1; owner[i] = null; }
            foreach (Player x in seated) { owner[seat(x.S)] = x; bets[seat(x.S)] = 0; }
            foreach (Player x in seated) foreach (int i in x.Sides.Where(i => owner[i] == null)) { owner[i] = x; bets[i] = 0; }
            ChangeState(GameState.GS_BETTING_MAIN, BettingSeconds);
            foreach (Player x in seated)
            {
                x.Control.Start(x.S.Usn, seat(x.S));
                // With the same boxes open and the money for them, the last stakes go down again (the bet control opens the
                // round in redeal with x2 then) and the client places them from the rebet notice.
                long[] prev = x.Prev;
                if (prev != null && prev.Sum(b => Math.Max(b, 0)) is long again && again > 0 && again <= x.Money
                    && Enumerable.Range(0, 5).All(i => prev[i] >= 0 == (owner[i] == x)))
                {
                    Pay(x, -again);
                    for (int i = 0; i < 5; i++) if (owner[i] == x) bets[i] = prev[i];
                    Send(Kind.BJM_TAG_GC_REBET_INFO, new BundleList { Bundles = new List<SegmentBundle> { new SegmentBundle
                    {
                        Version = x.S.Usn, Timeout = x.Money,
                        Segments = Enumerable.Range(0, 5).Where(i => owner[i] == x).Select(i => new SlotRecord { Slot = i, Began = bets[i], Ended = bets[i] }).ToList(),
                        Config = new PlaybackState { Level2 = (int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REDEAL, Paused = true },
                    } } });
                }
            }
            int r = round;
            After(BettingSeconds, () => { if (r == round) CloseBetting(); });
        }

        /// <summary>Every seated player is done betting.</summary>
        bool AllDone() => players.Values.Where(x => owner.Contains(x)).All(x => x.Control.m_Done);

        /// <summary>A frame of the blackjack group from a player's client.</summary>
        public void Frame(Player p, Kind tag, MemoryStream body)
        {
            lock (sync)
            {
                bool betting = state == GameState.GS_BETTING_MAIN && Seated(p) && owner.Contains(p);
                switch (tag)
                {
                    case Kind.BJM_TAG_CG_BET:
                        TierRecord chip = MessageStub.Convert<TierRecord>(body);
                        if (betting) p.Control.BetChip(chip.Cost, chip.Tier);
                        break;
                    case Kind.BJM_TAG_CG_BETBUTTON:
                        GridPosition button = MessageStub.Convert<GridPosition>(body);
                        if (!betting) break;
                        p.Control.BetButton((ec)button.Column, button.Row);
                        if (AllDone()) CloseBetting();
                        break;
                    case Kind.BJM_TAG_CG_BETDONE:
                        if (!betting) break;
                        if (!p.Control.m_Done) p.Control.SetDone();
                        if (AllDone()) CloseBetting();
                        break;
                    case Kind.BJM_TAG_CG_CHOICE:
                        BaseRecord choice = MessageStub.Convert<BaseRecord>(body);
                        if (state == GameState.GS_PLAYERHAND_CHOICE && current != null && current.Owner == p && choice.Info.Y == current.Box && choice.Info.Z == current.Index)
                            Act((BlackjackChoice)choice.Revision);
                        break;
                    case Kind.BJM_TAG_CG_PLACE:
                        ScalarSettings place = MessageStub.Convert<ScalarSettings>(body);
                        if (Seated(p) && Math.Abs(place.Level - seat(p.S)) == 1 && place.Level < DealerBox && (state != GameState.GS_BETTING_MAIN || !place.Enabled)
                            && !players.Values.Any(x => x != p && (seat(x.S) == place.Level || x.Sides.Contains(place.Level))))
                            Place(p, place.Level, place.Enabled);
                        break;
                    case Kind.BJM_TAG_CG_INSURANCE:
                        ScalarSettings insure = MessageStub.Convert<ScalarSettings>(body);
                        if (state == GameState.GS_DEALERHAND_ISACE && OwnerOf(insure.Level) == p) Insure(insure.Level, insure.Enabled);
                        break;
                    case (Kind)BlackjackPacket.NTF_BJM_ADVICE_CHOICE:   // advice (RangeBounds: Min the adviser, Max the choice) to the hand's player
                        RangeBounds advice = MessageStub.Convert<RangeBounds>(body);
                        if (state == GameState.GS_PLAYERHAND_CHOICE && current != null && current.Owner != p)
                            SendTo(current.Owner.S, Kind.BJM_TAG_GC_ADVICE_NTF, new RangeBounds { Min = p.S.Usn, Max = advice.Max });
                        break;
                    case TableStuffTag:     // a stuff bought (Delta: Amount the stuff) is thrown at the others
                        Delta stuff = MessageStub.Convert<Delta>(body);
                        if (state == GameState.GS_TABLESTUFF && Seated(p) && Stuffs.TryGetValue((TableStuff)stuff.Amount, out long price) && p.Money >= price)
                        {
                            Pay(p, -price);
                            var thrown = new SnapshotHolder { Version = p.S.Usn };
                            thrown.Snapshot.Stuff = stuff.Amount;
                            thrown.Snapshot.Receiver = -1;
                            Send(Kind.BJM_TAG_GC_TABLESTUFFNTF, thrown);
                        }
                        break;
                }
            }
        }

        /// <summary>The client's table stuff purchase (group 5, tag 32).</summary>
        public const Kind TableStuffTag = (Kind)32;

        Player OwnerOf(int box) => box >= 0 && box < 5 ? owner[box] : null;

        /// <summary>Takes or leaves a neighbour box of the player's seat (the client's PLACE_NTF).</summary>
        void Place(Player p, int box, bool take)
        {
            if (take) p.Sides.Add(box); else p.Sides.Remove(box);
            if (state == GameState.GS_BETTING_MAIN && !take && owner[box] == p && bets[box] > 0) Pay(p, bets[box]);
            if (state == GameState.GS_BETTING_MAIN) { bets[box] = take ? 0 : -1; owner[box] = take ? p : null; }
            Send(Kind.BJM_TAG_GC_PLACE_NTF, new ScalarSettings { Mode = p.S.Usn, Level = box, Enabled = take, Duration = p.Money });
        }

        void CloseBetting()
        {
            if (state != GameState.GS_BETTING_MAIN) return;
            foreach (Player x in players.Values.Where(x => owner.Contains(x)))
            {
                if (!x.Control.m_Done) x.Control.SetDone();
                x.Prev = Enumerable.Range(0, 5).Select(i => owner[i] == x ? bets[i] : -1).ToArray();
            }
            for (int i = 0; i < 5; i++)
                if (bets[i] > 0 && owner[i] != null) hands.Add(new Hand { Owner = owner[i], Box = i, Bet = bets[i] });
            ChangeState(GameState.GS_BETTING_MAIN_RTT);
            After(StepSeconds, hands.Count == 0 ? (Action)Clear : Deal);
        }

        void Deal()
        {
            dealer = new Hand { Box = DealerBox };
            var entries = new List<Entry>();
            for (int n = 0; n < 2; n++)
            {
                foreach (Hand h in hands) entries.Add(Card(h, Draw(h)));
                int c = Draw(dealer);
                entries.Add(n == 0 ? Card(dealer, c) : Card(dealer, 52, 1));
            }
            ChangeState(GameState.GS_DEALCARD_MAIN);
            Send(Kind.BJM_TAG_GC_DEAL_MAIN, new EntryList { Entries = entries });
            AwaitFlow(GameState.GS_DEALCARD_MAIN, Peek);
        }

        /// <summary>An ace showing: insurance first; a ten showing: the dealer looks for a blackjack.</summary>
        void Peek()
        {
            int up = dealer.Cards[0] % 13;
            if (up == 12)
            {
                insuranceAsked.Clear();
                foreach (Hand h in hands) insuranceAsked.Add(h.Box);
                ChangeState(GameState.GS_DEALERHAND_ISACE, InsuranceSeconds);
                Send(Kind.BJM_TAG_GC_INSURANCE, new DescriptorList { Descriptors = hands.Select(Id).ToList() });
                int r = round;
                After(InsuranceSeconds, () => { if (r == round && state == GameState.GS_DEALERHAND_ISACE) SettleInsurance(); });
            }
            else if (up >= 8)
            {
                bool bj = Blackjack(dealer);
                ChangeState(GameState.GS_DEALERHAND_ISTEN);
                Send(Kind.BJM_TAG_GC_DEALER_ISTEN, new Container { IsLocked = bj, Payload = Card(dealer, dealer.Cards[1]) });
                AwaitFlow(GameState.GS_DEALERHAND_ISTEN, bj ? (Action)Settlement : NextHand);
            }
            else NextHand();
        }

        void Insure(int box, bool take)
        {
            Hand h = hands.FirstOrDefault(x => x.Box == box);
            if (h == null || !insuranceAsked.Remove(box)) return;
            long cost = h.Bet / 2;
            if (take && cost > 0 && h.Owner.Money >= cost)
            {
                h.Insurance = cost;
                Pay(h.Owner, -cost);
                Send(Kind.BJM_TAG_GC_INSURANCE_NTF, new OriginRecord { Origin = Id(h), Mid = h.Owner.Money, Low = cost });
            }
            if (insuranceAsked.Count == 0) SettleInsurance();
        }

        void SettleInsurance()
        {
            bool bj = Blackjack(dealer);
            var samples = new List<SampleRecord>();
            foreach (Hand h in hands.Where(x => x.Insurance > 0))
            {
                long back = bj ? h.Insurance * 3 : 0;
                if (back > 0) Pay(h.Owner, back);
                samples.Add(new SampleRecord { Core = Id(h), Code = (int)(bj ? BonusKind2.INSURANCE_RESULT_WIN : BonusKind2.INSURANCE_RESULT_LOSE),
                    Stamp = bj ? h.Insurance * 2 : 0, Ticks = bj ? 0 : h.Insurance, Span = h.Owner.Money });
            }
            ChangeState(GameState.GS_SETTLEMENT_INSURANCE);
            Send(Kind.BJM_TAG_GC_SETTLEMENT_INSURANCE, new SampleGroup2 { Ready = bj, Detail = Card(dealer, dealer.Cards[1]), Samples = samples });
            AwaitFlow(GameState.GS_SETTLEMENT_INSURANCE, bj ? (Action)Settlement : NextHand);
        }

        /// <summary>The next hand to play, box by box; none left: the dealer's turn.</summary>
        void NextHand()
        {
            current = hands.Where(h => !h.Done).OrderBy(h => h.Box).ThenBy(h => h.Index).FirstOrDefault();
            if (current == null) { DealerHand(); return; }
            ChangeState(GameState.GS_PLAYERHAND);
            Send(Kind.BJM_TAG_GC_NEXTHAND, new PairRecord { Primary = Id(current), Secondary = Status(current) });
            AwaitFlow(GameState.GS_PLAYERHAND, SecondCard);
        }

        /// <summary>A hand made by a split gets its second card first.</summary>
        void SecondCard()
        {
            if (current.Cards.Count >= 2) { Decide(); return; }
            int c = Draw(current);
            ChangeState(GameState.GS_PLAYERHAND_2CARDS);
            Send(Kind.BJM_TAG_GC_DEAL, new EntryHolder { Entry = Card(current, c) });
            AwaitFlow(GameState.GS_PLAYERHAND_2CARDS, Decide);
        }

        void Decide()
        {
            if (Best(current.Cards) >= 21) { HandDone(); return; }
            ChangeState(GameState.GS_PLAYERHAND_CHOICE, ChoiceSeconds);
            Hand h = current;
            After(ChoiceSeconds, () => { if (current == h && state == GameState.GS_PLAYERHAND_CHOICE) Act(BlackjackChoice.BJM_CHOICE_STAND); });
        }

        void Act(BlackjackChoice choice)
        {
            Hand h = current;
            FeatureFlags can = Status(h);
            if (choice == BlackjackChoice.BJM_CHOICE_DOUBLEDOWN && !can.Eta || choice == BlackjackChoice.BJM_CHOICE_SPLIT && !can.Zeta) return;
            var info = new BaseRecord { Info = Id(h), Revision = (int)choice };
            switch (choice)
            {
                case BlackjackChoice.BJM_CHOICE_HIT:
                    int c = Draw(h);
                    ChangeState(GameState.GS_PLAYERHAND_HIT);
                    Send(Kind.BJM_TAG_GC_HIT, new ExtendedRecord { Info = info.Info, Revision = info.Revision, Extra = Card(h, c) });
                    AwaitFlow(GameState.GS_PLAYERHAND_HIT, () => { if (Best(h.Cards) >= 21) HandDone(); else Decide(); });
                    break;
                case BlackjackChoice.BJM_CHOICE_DOUBLEDOWN:
                    long add = h.Bet;
                    Pay(h.Owner, -add);
                    h.Bet += add;
                    h.Doubled = true;
                    int d = Draw(h);
                    ChangeState(GameState.GS_PLAYERHAND_DOUBLEDOWN);
                    Send(Kind.BJM_TAG_GC_DOUBLEDOWN, new TimedRecord { Info = info.Info, Revision = info.Revision, Start = add, End = h.Owner.Money, Meta = Card(h, d) });
                    AwaitFlow(GameState.GS_PLAYERHAND_DOUBLEDOWN, HandDone);
                    break;
                case BlackjackChoice.BJM_CHOICE_SPLIT:
                    var second = new Hand { Owner = h.Owner, Box = h.Box, Index = hands.Count(x => x.Box == h.Box), Bet = h.Bet, Split = true };
                    second.Cards.Add(h.Cards[1]);
                    h.Cards.RemoveAt(1);
                    h.Split = true;
                    hands.Add(second);
                    Pay(h.Owner, -second.Bet);
                    ChangeState(GameState.GS_PLAYERHAND_SPLIT);
                    Send(Kind.BJM_TAG_GC_SPLIT, new PairedRecord { Info = info.Info, Revision = info.Revision, First = Card(h, h.Cards[0]),
                        Second = Card(second, second.Cards[0]), Size = second.Bet, Limit = h.Owner.Money });
                    AwaitFlow(GameState.GS_PLAYERHAND_SPLIT, SecondCard);
                    break;
                default:
                    ChangeState(GameState.GS_PLAYERHAND_STAND);
                    Send(Kind.BJM_TAG_GC_STAND, info);
                    AwaitFlow(GameState.GS_PLAYERHAND_STAND, HandDone);
                    break;
            }
        }

        /// <summary>The hand is over; a bust loses and a blackjack wins at once (the dealer has none by now).</summary>
        void HandDone()
        {
            Hand h = current;
            h.Done = true;
            ChangeState(GameState.GS_PLAYERHAND_DONE);
            Send(Kind.BJM_TAG_GC_HANDDONE, new HeadTailRecord { Head = Id(h), Tail = Status(h) });
            if (Hard(h.Cards) > 21 || Blackjack(h))
            {
                SampleRecord r = Settle(h);
                Send(Kind.BJM_TAG_GC_SETTLEMENT_BET, new ReadingBatch { Open = missionRound, Closed = missionAlive, Readings = new List<SampleRecord> { r } });
                AwaitFlow(GameState.GS_PLAYERHAND_DONE, NextHand);
            }
            else After(StepSeconds, NextHand);
        }

        /// <summary>The dealer turns the hole card and draws to 17 while a hand is left to beat.</summary>
        void DealerHand()
        {
            ChangeState(GameState.GS_DEALERHAND);
            Send(Kind.BJM_TAG_GC_DEALER_HIDDEN, new EntryHolder { Entry = Card(dealer, dealer.Cards[1]) });
            After(StepSeconds * 2, DealerDraw);
        }

        void DealerDraw()
        {
            if (hands.All(h => h.Settled) || Best(dealer.Cards) >= 17) { Settlement(); return; }
            int c = Draw(dealer);
            Send(Kind.BJM_TAG_GC_DEAL, new EntryHolder { Entry = Card(dealer, c) });
            AwaitFlow(GameState.GS_DEALERHAND, DealerDraw);
        }

        /// <summary>Pays or takes one hand: win 1:1 (blackjack 3:2), tie returns the bet.</summary>
        SampleRecord Settle(Hand h)
        {
            int me = Best(h.Cards), bank = Best(dealer.Cards);
            bool bust = Hard(h.Cards) > 21, bankBust = Hard(dealer.Cards) > 21;
            bool bj = Blackjack(h), bankBj = dealer.Cards.Count == 2 && bank == 21;
            BonusKind2 code = bust ? BonusKind2.SETTLEMENT_RESULT_LOSE
                : bj ? (bankBj ? BonusKind2.SETTLEMENT_RESULT_TIE : BonusKind2.SETTLEMENT_RESULT_WIN)
                : bankBj ? BonusKind2.SETTLEMENT_RESULT_LOSE
                : bankBust || me > bank ? BonusKind2.SETTLEMENT_RESULT_WIN
                : me == bank ? BonusKind2.SETTLEMENT_RESULT_TIE : BonusKind2.SETTLEMENT_RESULT_LOSE;
            long won = code == BonusKind2.SETTLEMENT_RESULT_WIN ? (bj ? h.Bet * 3 / 2 : h.Bet) : 0;
            long back = code == BonusKind2.SETTLEMENT_RESULT_LOSE ? 0 : h.Bet + won;
            if (back > 0) Pay(h.Owner, back);
            Handlers.Staked(h.Owner.S, h.Bet);
            if (code != BonusKind2.SETTLEMENT_RESULT_WIN) missionAlive = false;
            h.Settled = true;
            var r = new SampleRecord { Core = Id(h), Code = (int)code, Stamp = won, Ticks = code == BonusKind2.SETTLEMENT_RESULT_LOSE ? h.Bet : 0, Span = h.Owner.Money };
            results.Add(r);
            return r;
        }

        void Settlement()
        {
            foreach (Hand h in hands) h.Done = true;
            List<Hand> open = hands.Where(h => !h.Settled).OrderBy(h => h.Box).ThenBy(h => h.Index).ToList();
            var readings = open.Select(Settle).ToList();
            if (missionRound && missionAlive)
            {
                for (int i = 0; i < open.Count; i++) Pay(open[i].Owner, readings[i].Stamp * (MissionTimes - 1));
                for (int i = 0; i < open.Count; i++) { readings[i].Stamp *= MissionTimes; readings[i].Span = open[i].Owner.Money; }
            }
            ChangeState(GameState.GS_SETTLEMENT);
            Send(Kind.BJM_TAG_GC_SETTLEMENT_BET, new ReadingBatch { Open = missionRound, Closed = missionAlive, Readings = readings });
            if (missionRound) Send(Kind.BJM_TAG_GC_DEALERACTION, new WeightRecord { Weight = (int)(missionAlive
                ? DealerActionKind.DEALER_ACTION_SUCCESSFUL_MISSION : DealerActionKind.DEALER_ACTION_FAILED_MISSION) });
            AwaitFlow(GameState.GS_SETTLEMENT, Result);
        }

        void Result()
        {
            ChangeState(GameState.GS_RESULT);
            Send(Kind.BJM_TAG_GC_RESULT_NTF, new ItemCollection
            {
                Traces = results.OrderBy(r => r.Core.Y).ThenBy(r => r.Core.Z).ToList(),
                Items = SeatedPlayers.Select(x => new MarkedItem { Meta = Handlers.PlayerProfile(x.S, seat(x.S), true) }).ToList(),
            });
            After(StepSeconds, TableStuffTime);
        }

        /// <summary>The table stuff: each seated player is offered the stuffs and their prices for a while.</summary>
        void TableStuffTime()
        {
            ChangeState(GameState.GS_TABLESTUFF, TableStuffSeconds);
            var offer = new SnapshotList { Snapshots = Stuffs.Select(kv => new Snapshot { Index = (int)kv.Key, Stamp = kv.Value }).ToList() };
            foreach (Player x in SeatedPlayers) SendTo(x.S, Kind.BJM_TAG_GC_TABLESTUFF, offer);
            After(TableStuffSeconds, () => { ChangeState(GameState.GS_END); After(StepSeconds, Clear); });
        }

        void Clear()
        {
            ChangeState(GameState.GS_WAIT_GAMECLEAR);
            AwaitFlow(GameState.GS_WAIT_GAMECLEAR, NewRound);
        }
    }

    public static partial class Handlers
    {
        const uint BlackjackSsn = 102;
        /// <summary>The blackjack table of each room.</summary>
        static readonly Dictionary<Room, BlackjackTable> blackjackTables = new Dictionary<Room, BlackjackTable>();

        static void RegisterBlackjack(GameServer g)
        {
            WatchOnEntry.Add(BlackjackSsn);
            // The room rules' defaults: no entry limit (ENTRYLIMITMONEY "0"), so no channel change is offered.
            RoomRules[BlackjackSsn] = new Dictionary<string, string>();
            // The table starts once the join answer is out; it deals when the player has sat down, and stops when he has
            // left the room or his link is gone.
            lock (blackjackTables) blackjackTables.Clear();
            OnJoined[BlackjackSsn] = (s, r) =>
            {
                BlackjackTable t;
                lock (blackjackTables)
                    if (!blackjackTables.TryGetValue(r, out t))
                        blackjackTables[r] = t = new BlackjackTable(g, r, x => SeatOf(r, x), long.Parse(DefaultRules["MINTABLEMONEY"]), long.Parse(DefaultRules["MAXBETMONEY"]));
                BlackjackTable.Player p = t.Join(s);
                lock (r.GameState) r.GameState[s] = p;
            };
            OnLeaving[BlackjackSsn] = (s, r) => { if (r.GameState.TryGetValue(s, out object t) && t is BlackjackTable.Player p) p.Table.Left(p); };
            foreach (Kind tag in new[] { Kind.BJM_TAG_CG_BET, Kind.BJM_TAG_CG_BETBUTTON, Kind.BJM_TAG_CG_BETDONE, Kind.BJM_TAG_CG_CHOICE,
                Kind.BJM_TAG_CG_PLACE, Kind.BJM_TAG_CG_INSURANCE, (Kind)BlackjackPacket.NTF_BJM_ADVICE_CHOICE, BlackjackTable.TableStuffTag })
                GameMessages[(GroupId.GROUP_GAME, (uint)tag)] = (s, r, body) =>
                {
                    if (r.GameState.TryGetValue(s, out object t) && t is BlackjackTable.Player p) p.Table.Frame(p, tag, body);
                };
        }
    }
}
