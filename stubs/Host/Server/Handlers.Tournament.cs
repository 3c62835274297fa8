// Stands in for the slot tournaments' server side (TCP service 10, TOURNAMENT/* handlers: the client sends
// NotificationMessage.<kind>, the server answers ActionPacket.<kind>) and the tournament group (eTnmt) of a tournament
// room. Each channel runs one tournament at a time: entering its room pays the
// entry fee (once a tournament) and gives the start credit; the G00 spins are bet from the credit and their wins are
// the score (pushed to the entrants as UpdatePlayersNtf); credit below the room's bet ends the player's play (eTnmt tag
// 3 NOCREDIT), the time limit ends the tournament (tag 3 TIMEOVER to those still playing). The ranking is by score
// (the earlier entrant first on a tie); the first place wins the channel's prize, collected once from the board. The
// entry fees feed the jackpot; the collection counts each player's ended tournaments, its bonus paid once per rate reached.
using System;
using System.Collections.Generic;
using System.Linq;
using App.Models;
using TOURNAMENT;

namespace Host.Server
{
    /// <summary>A tournament channel: its code, room prefix ("ssn category"), entry fee, start credit and prize.</summary>
    public class TournamentChannel
    {
        public int Code;
        public uint Category;
        public long Fee, Credit, Prize;
        public Tournament Current;
        public string Prefix => (uint)zalderen.GALVELIOGameSSN.NGSSN_TOURNAMENT_G00 + " " + Category;
    }

    /// <summary>One tournament of a channel and its entrants in join order.</summary>
    public class Tournament
    {
        public long Id;
        public TournamentChannel Channel;
        public DateTime End;
        public bool Over;
        public readonly List<Entrant> Entrants = new List<Entrant>();
        public System.Threading.Timer Timer;
        /// <summary>The entrants by score, the earlier entrant first on a tie.</summary>
        public List<Entrant> Ranking => Entrants.OrderByDescending(e => e.Score).ThenBy(e => e.Join).ToList();
    }

    public class Entrant
    {
        public int Usn, Join;
        public string Nickname, Image = "";
        public long Score, Credit;
        public EnTnResult Result;
        public bool Collected;
        public Session Session;
    }

    public static partial class Handlers
    {
        /// <summary>A tournament's time limit (tests shorten it).</summary>
        public static int TournamentSeconds = 120;
        /// <summary>The jackpot that the lobby shows, fed by the entry fees.</summary>
        public static long TournamentJackpot = 12345678;
        public static readonly List<TournamentChannel> TournamentChannels = new List<TournamentChannel>
        {
            new TournamentChannel { Code = 1, Category = 1, Fee = 10000, Credit = 100000, Prize = 300000 },
            new TournamentChannel { Code = 2, Category = 2, Fee = 50000000, Credit = 1000000, Prize = 5000000 },
        };
        public static readonly List<Tournament> Tournaments = new List<Tournament>();
        /// <summary>The collection: its rate by the count of ended tournaments, and the rates' bonuses paid by player.</summary>
        public static readonly Dictionary<int, double> CollectionRates = new Dictionary<int, double> { [1] = 1.1, [5] = 1.2, [10] = 1.3 };
        public const long CollectionBonus = 100000;
        public static readonly Dictionary<int, HashSet<int>> CollectionPaid = new Dictionary<int, HashSet<int>>();
        static long lastTournamentId;

        static void RegisterTournament(GameServer g)
        {
            OnJoined[(uint)zalderen.GALVELIOGameSSN.NGSSN_TOURNAMENT_G00] = (s, r) => TournamentJoined(g, s, r);

            // The lobby: channels (Code, Comment prefix, Offset fee), the collection table, jackpot, collection count (the
            // player's ended tournaments), unread board count.
            g.Tcp.On(10, NotificationMessage.NotificationKind.TNMTLobbyInfo, req =>
            {
                var table = new ScoreTable
                {
                    Rows = new LinkedList<DetailRecord>(TournamentChannels.Select(c => new DetailRecord { Code = c.Code, Comment = c.Prefix, Offset = c.Fee })),
                    Weights = CollectionRates,
                    Total = TournamentJackpot, Height = Board(req.Session.Usn).Count, Width = Board(req.Session.Usn).Count(b => !b.E.Collected && Prize(b.T, b.E) > 0),
                };
                req.Reply(new ActionPacket(ActionPacket.ActionKind.TNMTLobbyInfo, table));
            });
            // The collection bonus: rate × CollectionBonus for each rate reached and not yet paid.
            g.Tcp.On(10, NotificationMessage.NotificationKind.GetCollectionBonus, req =>
            {
                int count = Board(req.Session.Usn).Count;
                var ans = new CounterRecord2 { Ticks = count };
                lock (CollectionPaid)
                {
                    if (!CollectionPaid.TryGetValue(req.Session.Usn, out HashSet<int> paid)) CollectionPaid[req.Session.Usn] = paid = new HashSet<int>();
                    foreach (var rate in CollectionRates)
                        if (rate.Key <= count && paid.Add(rate.Key)) ans.Span += (long)(rate.Value * CollectionBonus);
                }
                if (ans.Span == 0) ans.Hits = (int)(CollectionRates.Keys.Min() <= count ? ResultCode.TNM_ERR_GETMONEY_ALREADY : ResultCode.TNM_ERR_GETMONEY_INVALIDSTATE);
                else if (req.Session.Account != null) g.State.Change(req.Session.Account, a => a.Money += ans.Span);
                req.Reply(new ActionPacket(ActionPacket.ActionKind.GetCollectionBonus, ans));
            });
            g.Tcp.On(10, NotificationMessage.NotificationKind.GetJackpotMoney, req =>
                req.Reply(new ActionPacket(ActionPacket.ActionKind.GetJackpotMoney, new Usage { Bytes = TournamentJackpot })));
            // The players list of the session's tournament.
            g.Tcp.On(10, NotificationMessage.NotificationKind.PlayersList, req =>
            {
                Tournament t = TournamentOf(req.Session.Usn);
                var list = new Workflow { Deadline = t?.Id ?? 0, Steps = new LinkedList<TagRecord2>() };
                if (t != null) lock (t) foreach (Entrant e in t.Entrants) list.Steps.AddLast(Record(e));
                req.Reply(new ActionPacket(ActionPacket.ActionKind.PlayersList, list));
            });
            // The board: the ended tournaments the player took part in.
            g.Tcp.On(10, NotificationMessage.NotificationKind.GetBoard, req =>
            {
                var list = new RecordList { Entries = new LinkedList<StatusRecord2>() };
                foreach (var b in Board(req.Session.Usn))
                    list.Entries.AddLast(new StatusRecord2
                    {
                        Serial = b.T.Id, Label = b.T.Channel.Prefix, Amount = b.E.Score, Rank = b.T.Ranking.IndexOf(b.E) + 1,
                        Slot = b.T.Entrants.Count, Level = 2, Ceiling = Expiry(b.T), Tag = b.E.Collected ? "Y" : "N", Reward = Prize(b.T, b.E),
                    });
                req.Reply(new ActionPacket(ActionPacket.ActionKind.GetBoard, list));
            });
            g.Tcp.On(10, NotificationMessage.NotificationKind.GetBoardDetail, req =>
            {
                long id = req.Read<Timer>().Duration;
                Tournament t;
                lock (Tournaments) t = Tournaments.FirstOrDefault(x => x.Id == id);
                var detail = new GroupRecord2 { GroupId = id, Size = 2, Expiry = t == null ? 0 : Expiry(t), Members = new LinkedList<InfoRecord>() };
                if (t != null)
                    foreach (Entrant e in t.Ranking)
                        detail.Members.AddLast(new InfoRecord
                        {
                            Index = t.Ranking.IndexOf(e) + 1, Version = e.Usn, Timestamp = e.Score, Title = e.Nickname, Caption = e.Image,
                            Note = e.Collected ? "Y" : "N", Duration = Prize(t, e),
                        });
                req.Reply(new ActionPacket(ActionPacket.ActionKind.GetBoardDetail, detail));
            });
            // Collecting a prize: paid once; again: TNM_ERR_GETMONEY_ALREADY.
            g.Tcp.On(10, NotificationMessage.NotificationKind.GetMoney, req =>
            {
                long id = req.Read<Endpoint2>().Size;
                var b = Board(req.Session.Usn).FirstOrDefault(x => x.T.Id == id);
                var ans = new CounterRecord2 { Ticks = id };
                if (b.T == null || Prize(b.T, b.E) == 0) ans.Hits = (int)ResultCode.TNM_ERR_GETMONEY_INVALIDSTATE;
                else if (b.E.Collected) ans.Hits = (int)ResultCode.TNM_ERR_GETMONEY_ALREADY;
                else
                {
                    b.E.Collected = true;
                    ans.Span = Prize(b.T, b.E);
                    if (req.Session.Account != null) g.State.Change(req.Session.Account, a => a.Money += ans.Span);
                }
                req.Reply(new ActionPacket(ActionPacket.ActionKind.GetMoney, ans));
            });
        }

        static long Prize(Tournament t, Entrant e) => t.Over && t.Ranking[0] == e ? t.Channel.Prize : 0;
        static long Expiry(Tournament t) => Convert.ToInt64(t.End.AddDays(7).ToString("yyyyMMddHHmmss"));

        /// <summary>The ended tournaments of the player, newest first.</summary>
        static List<(Tournament T, Entrant E)> Board(int usn)
        {
            lock (Tournaments)
                return Tournaments.Where(t => t.Over).Select(t => (T: t, E: t.Entrants.FirstOrDefault(e => e.Usn == usn)))
                    .Where(x => x.E != null).OrderByDescending(x => x.T.Id).ToList();
        }

        /// <summary>The running tournament that the player entered.</summary>
        static Tournament TournamentOf(int usn)
        {
            lock (Tournaments) return Tournaments.FirstOrDefault(t => !t.Over && t.Entrants.Any(e => e.Usn == usn));
        }

        static TagRecord2 Record(Entrant e) => new TagRecord2
        {
            Priority = e.Usn, Stamp = e.Score, Caption = e.Image, Rank = e.Join, Indices = new LinkedList<int>(),
            Lives = (int)(e.Result == EnTnResult.NONE ? EnPStatus.PLAYING : EnPStatus.END),
        };

        /// <summary>A tournament room joined: the channel's running tournament (a new one if none), the entry fee paid on
        /// the first entry (into the jackpot), the join info (eTnmt tag 1) before the seat, then the G00 machine on the entrant's credit.</summary>
        static void TournamentJoined(GameServer g, Session s, Room r)
        {
            TournamentChannel c = TournamentChannels.FirstOrDefault(x => x.Category == r.Category) ?? TournamentChannels[0];
            Tournament t;
            Entrant e;
            bool added = false;
            lock (Tournaments)
            {
                t = c.Current;
                if (t == null || t.Over)
                {
                    t = c.Current = new Tournament { Id = ++lastTournamentId, Channel = c, End = DateTime.UtcNow.AddSeconds(TournamentSeconds) };
                    Tournaments.Add(t);
                    Tournament ending = t;
                    t.Timer = new System.Threading.Timer(_ => TimeOver(ending), null, TournamentSeconds * 1000, System.Threading.Timeout.Infinite);
                }
                e = t.Entrants.FirstOrDefault(x => x.Usn == s.Usn);
                if (e == null)
                {
                    e = new Entrant { Usn = s.Usn, Join = t.Entrants.Count + 1, Nickname = Nickname(s), Credit = c.Credit };
                    t.Entrants.Add(e);
                    added = true;
                    if (s.Account != null) g.State.Change(s.Account, a => a.Money -= c.Fee);
                    TournamentJackpot += c.Fee;
                }
                e.Session = s;
            }
            var info = new TimingInfo
            {
                Modified = Math.Max(0, (long)(t.End - DateTime.UtcNow).TotalSeconds), Window = new Interval { Count = (int)e.Result, Start = e.Score },
                Created = c.Prize, Accessed = e.Credit, Version = c.Code, Offset = t.Id,
            };
            SendGame(s, GroupId.eTnmt, 1, info.Deserialize);
            if (added)
                foreach (Entrant other in Others(t, e))
                    other.Session.Send(10, new ActionPacket(ActionPacket.ActionKind.AddPlayerNtf, new DelayedAction { Delay = t.Id, Action = Record(e) }));
            SlotPlay play = null;
            lock (Slots)
                Slots[s] = play = new SlotPlay
                {
                    Ssn = (int)r.Ssn, Category = (int)r.Category,
                    GetCredit = () => e.Credit,
                    SetCredit = v => e.Credit = v,
                    OnWin = win => Scored(t, e, win, (long)play.BetPerLine * play.Lines),
                };
            SlotJoined(s, r);
        }

        static Entrant[] Others(Tournament t, Entrant e) { lock (Tournaments) return t.Entrants.Where(x => x != e && x.Session != null).ToArray(); }

        /// <summary>After each spin's pay: the score goes up by the win and the others hear of it; credit under the
        /// room's bet ends the player's play.</summary>
        static void Scored(Tournament t, Entrant e, long win, long bet)
        {
            if (t.Over) return;
            e.Score += win;
            var update = new Schedule3 { Period = t.Id, Actions = new LinkedList<TagRecord2>(new[] { Record(e) }) };
            foreach (Entrant other in Others(t, e)) other.Session.Send(10, new ActionPacket(ActionPacket.ActionKind.UpdatePlayersNtf, update));
            if (e.Credit < bet && e.Result == EnTnResult.NONE) Finish(e, EnTnResult.NOCREDIT);
        }

        static void Finish(Entrant e, EnTnResult result)
        {
            e.Result = result;
            if (e.Session != null && RoomOf(e.Session) != null)
                SendGame(e.Session, GroupId.eTnmt, 3, new Interval { Count = (int)result, Start = e.Score }.Deserialize);
        }

        /// <summary>The time limit: the tournament ends, its ranking stands; those still playing get TIMEOVER.</summary>
        static void TimeOver(Tournament t)
        {
            Entrant[] playing;
            lock (Tournaments)
            {
                t.Over = true;
                playing = t.Entrants.Where(e => e.Result == EnTnResult.NONE).ToArray();
            }
            t.Timer?.Dispose();
            foreach (Entrant e in playing) Finish(e, EnTnResult.TIMEOVER);
        }
    }
}
