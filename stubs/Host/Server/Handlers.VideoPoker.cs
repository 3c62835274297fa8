// Stands in for the video poker table's server (SSN 301; groups GID_VIDEOPOKER and GID_KENO, Definition_Videopoker.cs):
// one round per player: reset (settles the last round, answers the chips), bets (one request per chip), deal (five
// cards from a shuffled 53-card deck, joker 52), holds (one by one, auto hold), draw, the double-up (try: the left
// card; select High/Low/Swing: the right card; at most VideopokerLogic.MaxTryDouble tries), the double-up's start that
// the client asks for (as a snapshot) after each win, and the keno ticket (three cards, a stake, a repeat count). The
// money is settled with the client's own VideopokerLogic and KenoLogic, so both sides agree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Models;

namespace Host.Server
{
    /// <summary>A player's video poker round.</summary>
    public class VideoPokerRound
    {
        public VideopokerState State = VideopokerState.VPS_Reset;
        public long Bet;
        public List<int> Deck = new List<int>();
        public int[] Hand = new int[5];
        public bool[] Holds = new bool[5];
        public bool AutoHold;
        public bool Drawn;
        public List<int> Seen = new List<int>();
        public int Tries, DoubleScore, Left = VideopokerDefine.HIDDEN_CARDINDEX, Right = VideopokerDefine.HIDDEN_CARDINDEX, Choice;
        public bool Lost;
        // keno ticket
        public List<int> KenoCards = new List<int>();
        public long KenoStake;
        public int KenoLeft;
        public bool KenoPaid;

        public VideopokerLogic.Rank Rank => Drawn ? VideopokerLogic.Result(Hand, new ArrayList()) : VideopokerLogic.Rank.Nothing;
        /// <summary>What the round pays back now (VideopokerLogic.Reward: the hand, the double-up score, the bet).</summary>
        public long Reward => Lost ? 0 : VideopokerLogic.Reward(Rank, DoubleScore, Bet);
        public int KenoMatches => KenoCards.Count(c => Seen.Contains(c));

        public int Draw(Random random)
        {
            lock (Handlers.NextCards)
                if (Handlers.NextCards.Count > 0) { int next = Handlers.NextCards[0]; Handlers.NextCards.RemoveAt(0); return next; }
            if (Deck.Count == 0) Deck = Enumerable.Range(0, VideopokerLogic.CardCount).OrderBy(_ => random.Next()).ToList();
            int card = Deck[0];
            Deck.RemoveAt(0);
            return card;
        }
    }

    public static partial class Handlers
    {
        static readonly Random cards = new Random();
        const uint VideoPokerSsn = 301;
        /// <summary>Cards that the video poker table gives before its shuffled deck (a test fixes a hand with them).</summary>
        public static readonly List<int> NextCards = new List<int>();

        static VideoPokerRound RoundOf(Session s, Room r)
        {
            lock (r.GameState)
            {
                if (!r.GameState.TryGetValue(s, out object o)) r.GameState[s] = o = new VideoPokerRound();
                return (VideoPokerRound)o;
            }
        }

        static void Money(Session s, long delta)
        {
            if (s.Account != null && delta != 0) store.Change(s.Account, a => a.Money += delta);
        }

        static long MoneyOf(Session s) => s.Account?.Money ?? 0;

        /// <summary>The server's state store (for Money); set by RegisterVideoPoker.</summary>
        static State store;

        static void RegisterVideoPoker(GameServer g)
        {
            store = g.State;
            RoomRules[VideoPokerSsn] = new Dictionary<string, string> { ["MINBETMONEY"] = "100", ["MAXBETMONEY"] = "50000" };
            const GroupId VP = GroupId.GID_VIDEOPOKER;
            // Leaving settles the round as a reset would (a bet not dealt comes back, a drawn hand is paid).
            OnLeaving[VideoPokerSsn] = (s, r) => Settle(s, RoundOf(s, r));

            // Reset (Videopoker.OnStateRestart, MG.OnClickReset): a finished round is settled (its reward and the keno
            // reward), an undealt bet is given back; the answer gives the chips and the betting state.
            GameMessages[(VP, (uint)EVMessageKind.VMK_CS_RESET_REQ)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                Settle(s, v);
                SendGame(s, VP, (uint)EVMessageKind.VMK_SC_RESET_ANS,
                    new RoomStatusInfo { Index = 0, Level = (int)VideopokerState.VPS_Reset, Timestamp = MoneyOf(s) }.Deserialize);
            };
            // A chip (TableInfo.Version) onto the pot; no answer.
            GameMessages[(VP, (uint)VP_PkCase.BetReq)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                long chip = MessageStub.Convert<TableInfo>(body).Version;
                if (chip <= 0 || chip > MoneyOf(s)) return;
                v.Bet += chip;
                v.State = VideopokerState.VPS_Betting;
                Money(s, -chip);
            };
            // Deal: five cards from a new shuffled deck; the keno ticket's state goes along.
            GameMessages[(VP, (uint)VP_PkCase.DealReq)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                if (v.Bet <= 0) { SendGame(s, VP, (uint)EVMessageKind.VMK_SC_DEAL_ANS, new BetRecord { Id = 1 }.Deserialize); return; }
                v.Deck.Clear(); v.Seen.Clear(); v.Drawn = false; v.Lost = false;
                v.Tries = 0; v.DoubleScore = 0;
                for (int i = 0; i < 5; i++) { v.Hand[i] = v.Draw(cards); v.Holds[i] = false; }
                v.Seen.AddRange(v.Hand);
                if (v.AutoHold) AutoHold(v);
                v.State = VideopokerState.VPS_Deal;
                // A ticket with repeats left and not bought for this hand is bought again (its stake taken now).
                bool autoBought = v.KenoLeft > 0 && !v.KenoPaid && MoneyOf(s) >= v.KenoStake;
                if (autoBought) Money(s, -v.KenoStake);
                else if (!v.KenoPaid) v.KenoLeft = 0;
                v.KenoPaid = false;
                Staked(s, v.Bet + (v.KenoLeft > 0 ? v.KenoStake : 0));   // the hand and its ticket are played now
                var keno = v.KenoLeft > 0 ? new WindowState { Index = v.KenoLeft, IsLocked = autoBought } : new WindowState { IsVisible = true };
                SendGame(s, VP, (uint)EVMessageKind.VMK_SC_DEAL_ANS,
                    new BetRecord { Id = 0, Round = (int)VideopokerState.VPS_Deal, Codes = v.Hand.ToList(), Detail = keno }.Deserialize);
            };
            // A card held or let go (VideopokerCard.OnClick): int slot, int hold.
            GameMessages[(VP, 9)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                int slot = ReadInt(body), hold = ReadInt(body);
                if (slot >= 0 && slot < 5) v.Holds[slot] = hold != 0;
            };
            // Auto hold on/off, and applied to this hand (as MG.ApplyAutoHold does).
            GameMessages[(VP, (uint)VP_PkCase.AutoSelectReq)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                v.AutoHold = ReadInt(body) != 0;
                if (ReadInt(body) != 0 && !v.Drawn)
                {
                    if (v.AutoHold) AutoHold(v);
                    else for (int i = 0; i < 5; i++) v.Holds[i] = false;
                }
            };
            // Draw: new cards for the unheld slots, in slot order.
            GameMessages[(VP, (uint)VP_PkCase.DrawReq)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                if (v.State != VideopokerState.VPS_Deal) { SendGame(s, VP, (uint)EVMessageKind.VMK_SC_CHANGE_ANS, new SeatList { Seat = 1 }.Deserialize); return; }
                var drawn = new List<int>();
                for (int i = 0; i < 5; i++)
                    if (!v.Holds[i]) { v.Hand[i] = v.Draw(cards); drawn.Add(v.Hand[i]); }
                v.Seen.AddRange(drawn);
                v.Drawn = true;
                v.Lost = v.Rank == VideopokerLogic.Rank.Nothing;
                if (v.Rank >= VideopokerLogic.Rank.RoyalFlushJoker) BigWin(g, s, Enum.Parse<GameType>("BE_VIDEOPOKER_" + v.Rank.ToString().ToUpper()), v.Reward);
                v.State = VideopokerState.VPS_ResultMain;
                SendGame(s, VP, (uint)EVMessageKind.VMK_SC_CHANGE_ANS,
                    new SeatList { Seat = 0, Slot = (int)VideopokerState.VPS_ResultMain, Values = drawn }.Deserialize);
                SendGame(s, VP, (uint)EVMessageKind.VMK_SC_PLAYERINFO_ON_RESULT, new FollowBetWrapper { Status = new ExtendedProfile { Dimensions = LevelOf(s) } }.Deserialize);
            };
            // Double-up try: the left card.
            GameMessages[(VP, 12)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                if (!v.Drawn || v.Lost || v.Tries >= VideopokerLogic.MaxTryDouble) { SendGame(s, VP, (uint)EVMessageKind.VMK_SC_DTT_TRY_ANS, Ints(1, 0, 0)); return; }
                v.Tries++;
                v.Left = v.Draw(cards);
                v.Right = VideopokerDefine.HIDDEN_CARDINDEX;
                v.State = VideopokerState.VPS_DoubleDeal;
                SendGame(s, VP, (uint)EVMessageKind.VMK_SC_DTT_TRY_ANS, Ints(0, (int)VideopokerState.VPS_DoubleDeal, v.Left));
            };
            // Double-up choice (High, Low, Swing): the right card; the score as VideopokerGameDouble.Result counts it.
            GameMessages[(VP, 14)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                if (v.State != VideopokerState.VPS_DoubleDeal) { SendGame(s, VP, (uint)EVMessageKind.VMK_SC_DTT_SELECT_ANS, Ints(1, 0, 0)); return; }
                v.Choice = ReadInt(body);
                v.Right = v.Draw(cards);
                VideopokerLogic.RankDouble result = VideopokerLogic.ResultDouble(v.Left, v.Right);
                if ((int)result != v.Choice) result = VideopokerLogic.RankDouble.Lost;
                v.DoubleScore = VideopokerLogic.DoubleScore(result, v.DoubleScore);
                if (result == VideopokerLogic.RankDouble.Lost) v.Lost = true;
                v.State = VideopokerState.VPS_ResultDouble;
                SendGame(s, VP, (uint)EVMessageKind.VMK_SC_DTT_SELECT_ANS, Ints(0, (int)VideopokerState.VPS_ResultDouble, v.Right));
            };
            // Asked for when a double-up can start (Videopoker.OnStateDoubleStart): a won hand with tries left gets the
            // double-up try state (int error, int state); else the round as it stands, a fresh table (Rank 0).
            GameMessages[(VP, (uint)EVMessageKind.VMK_CS_SNAPSHOT_REQ)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                if (v.Drawn && !v.Lost && v.Tries < VideopokerLogic.MaxTryDouble)
                {
                    v.State = VideopokerState.VPS_DoubleTry;
                    SendGame(s, VP, (uint)EVMessageKind.VMK_SC_DTT_RESET_ANS, Ints(0, (int)VideopokerState.VPS_DoubleTry));
                    return;
                }
                SendGame(s, VP, (uint)EVMessageKind.VMK_SC_SNAPSHOT_ANS, new RoomState { IsLocked = v.AutoHold }.Deserialize);
            };
            // Keno ticket: three cards, the stake and the repeat count; the stake is taken at once.
            GameMessages[(GroupId.GID_KENO, (uint)EVMessageKind.VMK_CS_KENO_BUY_REQ)] = (s, r, body) =>
            {
                VideoPokerRound v = RoundOf(s, r);
                Selection p = MessageStub.Convert<Selection>(body);
                bool ok = p.Items != null && p.Items.Count == 3 && p.Offset > 0 && p.Offset <= MoneyOf(s);
                if (ok)
                {
                    v.KenoCards = new List<int>(p.Items);
                    v.KenoStake = p.Offset;
                    v.KenoLeft = Math.Max(p.Count, 1);
                    v.KenoPaid = true;
                    Money(s, -p.Offset);
                }
                SendGame(s, GroupId.GID_KENO, (uint)EVMessageKind.VMK_SC_KENO_BUY_ANS, Ints(ok ? 0 : 1));
            };
        }

        /// <summary>Holds the cards that make the hand, else the first joker-shape card (VideopokerGameMain.ApplyAutoHold).</summary>
        static void AutoHold(VideoPokerRound v)
        {
            var made = new ArrayList();
            for (int i = 0; i < 5; i++) v.Holds[i] = false;
            if (VideopokerLogic.Result(v.Hand, made) != VideopokerLogic.Rank.Nothing)
            {
                for (int i = 0; i < 5; i++) if (VideopokerLogic.IsMadeCard(v.Hand[i], made)) v.Holds[i] = true;
                return;
            }
            for (int i = 0; i < 5; i++)
                if (VideopokerLogic.Shape(v.Hand[i]) == 4) { v.Holds[i] = true; break; }
        }

        /// <summary>Ends the round: a drawn hand pays its reward (and the keno ticket its match reward); an undealt bet
        /// goes back. A keno ticket with repeats left stays for the next hand (bought again at its deal).</summary>
        static void Settle(Session s, VideoPokerRound v)
        {
            if (v.Drawn)
            {
                long won = v.Reward;
                if (v.KenoLeft > 0)
                {
                    int match = v.KenoMatches;
                    won += KenoLogic.Reward(v.KenoStake, match);
                    v.KenoLeft = match > 0 ? 0 : v.KenoLeft - 1;
                }
                Money(s, won);
            }
            else if (v.State == VideopokerState.VPS_Betting) Money(s, v.Bet);
            v.Bet = 0; v.Drawn = false; v.Lost = false; v.Tries = 0; v.DoubleScore = 0;
            v.State = VideopokerState.VPS_Reset;
        }
    }
}
