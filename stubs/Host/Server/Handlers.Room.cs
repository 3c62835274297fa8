// Stands in for the room part of the game server, for any game (SSN): matching a room (login service 1:
// MatchedRoom, MatchedTNMTRoom, InitRoom), joining, creating and leaving it (room service 4: JoinRoom, CreateRoom,
// LeaveRoom), and the room's game messages (service 4, GameData), which the client frames as
//   i32 group  u32 length  u32 tag  body        (GameNetwork.Send; the length counts tag and body)
// and the server answers as a Packet {Sequence = group, Payload = tag + body} (GameModule.OnRcvGameMsg).
// The common group (GroupId.LNT_GALVELIO) is served here: MT_JOIN_ROOM (the Document answer: the room's rules,
// the player's profile and seat, the chips of each category), buy-in info, sit down, stand up, leave (MT_LEAVE,
// then the client's LeaveRoom), the join/exit notices to the others; and of the room's game group (GroupId.Game):
// chat (tag 6) and emoticons (tag 8) to everyone in the room.
// A game adds its own messages with GameMessages[(group, tag)] and its room values with RoomRules / Seats.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Models;
using Attribute = App.Models.Attribute;
using Canvas = App.Models.Canvas;

namespace Host.Server
{
    /// <summary>One room: its id (SSN, category, number) and the sessions in it with their seats (-1: watching).</summary>
    public class Room
    {
        public uint Ssn, Category, Number;
        public readonly Dictionary<Session, int> Members = new Dictionary<Session, int>();
        public Size3D Id => new Size3D { Width = Ssn, Height = Category, Depth = Number };
        /// <summary>The game's own state of a player in this room (e.g. the video poker round).</summary>
        public readonly Dictionary<Session, object> GameState = new Dictionary<Session, object>();
    }

    public static partial class Handlers
    {
        /// <summary>Room rules by SSN (DocumentInfo.Metadata; GameDataMan reads UNITMONEY, MINBETMONEY, MAXBETMONEY ...).</summary>
        public static readonly Dictionary<uint, Dictionary<string, string>> RoomRules = new Dictionary<uint, Dictionary<string, string>>();
        static readonly Dictionary<string, string> DefaultRules = new Dictionary<string, string>
        {
            ["UNITMONEY"] = "100", ["MINBETMONEY"] = "100", ["MAXBETMONEY"] = "100000", ["ENTRYLIMITMONEY"] = "0",
            ["MINTABLEMONEY"] = "100", ["MAXTABLEMONEY"] = "10000000",
        };
        /// <summary>Seats of a room by SSN (default 5); a one-seat game gets a room of its own.</summary>
        public static readonly Dictionary<uint, int> Seats = new Dictionary<uint, int> { [301] = 1 };
        /// <summary>Games (SSN) whose players enter watching and sit down by themselves.</summary>
        public static readonly HashSet<uint> WatchOnEntry = new HashSet<uint>();
        /// <summary>The chips of a room (Document.Bundles: Histogram Seed = first chip, Samples = chips, Weights = centre chips);
        /// each a PokerChipsCommon.CHIPMONEY value.</summary>
        public static readonly List<long> Chips = new List<long> { 100, 1000, 5000, 10000, 100000 };
        /// <summary>The room's game state that the join answer gives (GameState), by SSN.</summary>
        public static readonly Dictionary<uint, int> JoinState = new Dictionary<uint, int>();
        /// <summary>Runs after a player's join answer (e.g. a game's first state), by SSN.</summary>
        public static readonly Dictionary<uint, Action<Session, Room>> OnJoined = new Dictionary<uint, Action<Session, Room>>();
        /// <summary>Runs as a player leaves the room, before the game's state of the player goes (e.g. a round settled), by SSN.</summary>
        public static readonly Dictionary<uint, Action<Session, Room>> OnLeaving = new Dictionary<uint, Action<Session, Room>>();
        /// <summary>The room's game messages: (group, tag) -> handler(session, room, body).</summary>
        public static readonly Dictionary<(GroupId, uint), Action<Session, Room, MemoryStream>> GameMessages =
            new Dictionary<(GroupId, uint), Action<Session, Room, MemoryStream>>();

        static readonly List<Room> rooms = new List<Room>();
        static readonly Dictionary<Session, Room> roomOf = new Dictionary<Session, Room>();
        /// <summary>The room a session asked for last (matched or named), until it joins it.</summary>
        static readonly Dictionary<Session, Size3D> pending = new Dictionary<Session, Size3D>();
        /// <summary>The buy-in a player chose (GameBuyInPopup), and the money he keeps off the table while seated.</summary>
        static readonly Dictionary<Session, long> buyIns = new Dictionary<Session, long>(), keeps = new Dictionary<Session, long>();
        /// <summary>A player's money as he entered the room (the room's record: GameProfilePopup shows the change).</summary>
        static readonly Dictionary<Session, long> entryMoney = new Dictionary<Session, long>();

        public static Room RoomOf(Session s) { lock (rooms) return roomOf.TryGetValue(s, out Room r) ? r : null; }

        static void RegisterRoom(GameServer g)
        {
            // SequenceGame.MatchedRoom: Index SSN, Flags category (0: any), Checksum the room not to match again.
            g.Tcp.On(1, ModeEntry.ModeKind.CONNECTION_FORCE_MATCHED_ROOM_REQ, req =>
            {
                SizedRecord p = req.Read<SizedRecord>();
                Room r = Match((uint)p.Index, p.Flags == 0 ? 1 : p.Flags, p.Checksum);
                lock (rooms) pending[req.Session] = r.Id;
                req.Reply(new PhaseEntry(PhaseEntry.PhaseCode.LOGIN_MATCHED_ROOM_ANS, new Placement { Rotation = (int)ResultCode.OK, Position = r.Id }));
            });
            // A room entered again on a new session (Sequence's room reconnect).
            g.Tcp.On(1, ModeEntry.ModeKind.CONNECTION_FORCE_ROOM_ADDRESS_REQ, req =>
            {
                TripleGroup p = req.Read<TripleGroup>();
                Room r = Named(p.Items);
                req.Reply(new PhaseEntry(PhaseEntry.PhaseCode.LOGIN_INIT_ROOM_ANS, new Placement { Rotation = (int)ResultCode.OK, Position = r.Id }));
            });
            // A tournament channel: Code "ssn category", Sequence the channel's room number.
            g.Tcp.On(1, ModeEntry.ModeKind.MatchedTNMTRoom, req =>
            {
                IndexedRecord p = req.Read<IndexedRecord>();
                string[] prefix = (p.Code ?? "").Split(new[] { ' ', '-', '_' }, StringSplitOptions.RemoveEmptyEntries);
                uint ssn = prefix.Length > 0 && uint.TryParse(prefix[0], out uint a) ? a : 0, cat = prefix.Length > 1 && uint.TryParse(prefix[1], out uint b) ? b : 1;
                Room r = Named(new Size3D { Width = ssn, Height = cat, Depth = (uint)p.Sequence });
                req.Reply(new KindEntry(KindEntry.KindCode.MatchedTNMTRoom, new Placement { Rotation = (int)ResultCode.OK, Position = r.Id }));
            });
            g.Tcp.On(4, FileChangeMessage.FileAction.JoinRoom, req =>
            {
                Bundle5 p = req.Read<Bundle5>();
                Room r = Named(p.Volume);
                Enter(req.Session, r);
                req.Reply(new ResultMessage(ResultMessage.ResultCode.JoinRoom, new Transform2 { Scale = (int)ResultCode.OK, Extent = r.Id }));
            });
            g.Tcp.On(4, FileChangeMessage.FileAction.CreateRoom, req =>
            {
                Snapshot2 p = req.Read<Snapshot2>();
                Room r = NewRoom(p.Dimensions.Width, p.Dimensions.Height == 0 ? 1 : p.Dimensions.Height);
                Enter(req.Session, r);
                req.Reply(new ResultMessage(ResultMessage.ResultCode.CreateRoom, new Transform2 { Scale = (int)ResultCode.OK, Extent = r.Id }));
            });
            g.Tcp.On(4, FileChangeMessage.FileAction.LeaveRoom, req =>
            {
                Exit(req.Session);
                req.Reply(new ResultMessage(ResultMessage.ResultCode.LeaveRoom, new Transform2 { Scale = (int)ResultCode.OK, Extent = new Size3D() }));
            });
            g.Tcp.On(4, FileChangeMessage.FileAction.GameData, req =>
            {
                BinaryChunk chunk = req.Read<BinaryChunk>();
                var body = new MemoryStream(chunk.Data ?? new byte[0]);
                uint tag = MessageStub.ReadUInt32(body);
                Room r = RoomOf(req.Session);
                if (r == null) { GameServer.Log("game message " + (GroupId)chunk.Length + "/" + tag + " outside a room (ignored)"); return; }
                if (GameMessages.TryGetValue(((GroupId)chunk.Length, tag), out var handler)) handler(req.Session, r, body);
                else GameServer.Log("no game handler for group " + chunk.Length + " tag " + tag + " (ignored)");
            });
            // GameInviteUser: each invitee online is told (GameInviteUserNtf: the request, its list naming the inviter).
            g.Tcp.On(8, SlotPacket.SlotKind.COM_REQ_INVITE_USER, req =>
            {
                JobRecord p = req.Read<JobRecord>();
                var invitees = new HashSet<int>(p.Indexes ?? new LinkedList<int>());
                p.Indexes = new LinkedList<int>(new[] { req.Session.Usn });
                foreach (Session s in g.Tcp.Sessions.Where(x => x.Account != null && x.Connected && invitees.Contains(x.Usn)))
                    s.Send(8, new Command(Command.CommandKind.COM_ANS_INVITE_USER_NTF, p));
                ReplyBlank(req, new Command(Command.CommandKind.COM_ANS_INVITE_USER));
            });
            RegisterRoomMessages(g);
        }

        // ---- rooms ----
        static Room NewRoom(uint ssn, uint category)
        {
            lock (rooms)
            {
                var r = new Room { Ssn = ssn, Category = category, Number = (uint)(rooms.Count + 1) };
                rooms.Add(r);
                return r;
            }
        }

        static int SeatCount(uint ssn) => Seats.TryGetValue(ssn, out int n) ? n : 5;

        /// <summary>A room of the game and category with a free seat (not the one excluded), else a new one. Players whose
        /// link is gone leave their rooms first.</summary>
        static Room Match(uint ssn, uint category, uint except)
        {
            lock (rooms)
            {
                foreach (Session gone in roomOf.Keys.Where(x => !x.Connected).ToList()) { roomOf[gone].Members.Remove(gone); roomOf[gone].GameState.Remove(gone); roomOf.Remove(gone); }
                Room r = rooms.FirstOrDefault(x => x.Ssn == ssn && x.Category == category && x.Number != except && x.Members.Count < SeatCount(ssn));
                return r ?? NewRoom(ssn, category);
            }
        }

        /// <summary>The room with that id; a room number unknown here (or 0) is matched.</summary>
        static Room Named(Size3D id)
        {
            lock (rooms)
                return rooms.FirstOrDefault(x => x.Ssn == id.Width && x.Category == id.Height && x.Number == id.Depth) ?? Match(id.Width, id.Height == 0 ? 1 : id.Height, 0);
        }

        static void Enter(Session s, Room r)
        {
            Exit(s);
            lock (rooms)
            {
                int seat = WatchOnEntry.Contains(r.Ssn) ? -1 : Enumerable.Range(0, SeatCount(r.Ssn)).Where(i => !r.Members.ContainsValue(i)).DefaultIfEmpty(-1).First();
                r.Members[s] = seat;
                roomOf[s] = r;
                entryMoney[s] = s.Account?.Money ?? 0;
                pending.Remove(s);
            }
            s.InLobby = false;
        }

        static void Exit(Session s)
        {
            Room r;
            lock (rooms)
            {
                if (!roomOf.TryGetValue(s, out r)) return;
                if (OnLeaving.TryGetValue(r.Ssn, out Action<Session, Room> leaving)) leaving(s, r);
                roomOf.Remove(s);
                keeps.Remove(s);
                r.Members.Remove(s);
                r.GameState.Remove(s);
            }
            var note = new Annotation { Label2 = new Attribute { Ordinal = s.Usn, Name = Nickname(s) } };
            foreach (Session other in Others(r, s)) SendGame(other, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_NTF_ROOMEXIT, note.Deserialize);
        }

        /// <summary>How long a dropped link's room waits for its player: as long as the client's own wait after a pause
        /// (Sequence.pauseWaitTime), past which it starts again from the intro.</summary>
        const int RoomKeptMinutes = 30;

        /// <summary>The account's dropped link, whatever its age, leaves the room that it was in (its round settled, an
        /// undealt stake given back); that room is returned when the link dropped less than RoomKeptMinutes ago, so that
        /// the account's new session enters it again (Sequence's room reconnect).</summary>
        static Room Dropped(Account a)
        {
            Session gone;
            lock (rooms) gone = roomOf.Keys.FirstOrDefault(x => x.Account == a && !x.Connected);
            Room r = gone == null ? null : RoomOf(gone);
            if (r != null) Exit(gone);
            return r != null && DateTime.UtcNow - gone.DroppedAt < TimeSpan.FromMinutes(RoomKeptMinutes) ? r : null;
        }

        static Session[] Others(Room r, Session s) { lock (rooms) return r.Members.Keys.Where(x => x != s).ToArray(); }
        static Session[] Everyone(Room r) { lock (rooms) return r.Members.Keys.ToArray(); }
        static int SeatOf(Room r, Session s) { lock (rooms) return r.Members.TryGetValue(s, out int seat) ? seat : -1; }

        static string Nickname(Session s) => s.Account?.Nickname ?? ("User" + s.Usn);

        /// <summary>The player's profile as the room gives it: USN, nickname, image, money on the table (a seated player's
        /// buy-in at most, the rest kept), seat, level (with a round's result: its level-up, LevelOf).</summary>
        public static ExtendedProfile PlayerProfile(Session s, int seat, bool result = false)
        {
            long money = s.Account?.Money ?? 0, keep = seat >= 0 ? money - TableMoney(s) : 0;
            long start;
            lock (rooms) start = entryMoney.TryGetValue(s, out long e) ? e : money;
            return new ExtendedProfile
            {
                Code = s.Usn, Title = Nickname(s), Subtitle = Nickname(s), Publisher = community?.Image(s.Usn) ?? "", Amount = money - keep, Total = keep, Balance = BuyIn(s), Alpha = seat,
                Dimensions = LevelOf(s, result), Length = money, Depth = money, Weight = start,
            };
        }

        static long BuyIn(Session s) { lock (rooms) return buyIns.TryGetValue(s, out long b) ? b : 0; }

        /// <summary>A seated player's money on the table (his buy-in at most, the rest kept), which his stakes come from.</summary>
        public static long TableMoney(Session s)
        {
            long money = s.Account?.Money ?? 0;
            lock (rooms) return money - (keeps.TryGetValue(s, out long k) ? Math.Min(k, money) : 0);
        }

        /// <summary>The player's own profile (Document.Profile: a ProfileRecord on the wire, not its subclass).</summary>
        static ProfileRecord MyProfile(Session s) => new ProfileRecord
        {
            Code = s.Usn, Title = Nickname(s), Subtitle = Nickname(s), Publisher = community?.Image(s.Usn) ?? "", Amount = s.Account?.Money ?? 0, Dimensions = LevelOf(s, false), Balance = BuyIn(s),
            Length = s.Account?.Money ?? 0, Depth = s.Account?.Money ?? 0,
        };

        /// <summary>Sends one game message (group, tag, body written by write) to the session, as the room service.</summary>
        public static void SendGame(Session s, GroupId group, uint tag, Action<MemoryStream> write = null)
        {
            using (var body = new MemoryStream())
            {
                body.Write(BitConverter.GetBytes(tag), 0, 4);
                write?.Invoke(body);
                s.Send(4, new ResultMessage(ResultMessage.ResultCode.GameData, new Packet { Sequence = (int)group, Payload = body.ToArray() }));
            }
        }

        /// <summary>Body writer of plain ints (GameNetwork.GetData reads them).</summary>
        public static Action<MemoryStream> Ints(params long[] values) => s =>
        {
            foreach (long v in values) s.Write(BitConverter.GetBytes((int)v), 0, 4);
        };

        static int ReadInt(MemoryStream s) => s.Length - s.Position >= 4 ? MessageStub.ReadInt32(s) : -1;

        // ---- the common group (LNT_GALVELIO) and the room's game group (Game) ----
        static void RegisterRoomMessages(GameServer g)
        {
            // GameModule.OnGameMainObjectStarted: the scene is ready; the room's state answers (OnRcvRoomInfoOnJoin).
            GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_JOIN_ROOM)] = (s, r, body) =>
            {
                int seat = SeatOf(r, s);
                var rules = new Dictionary<string, string>(DefaultRules);
                if (RoomRules.TryGetValue(r.Ssn, out var own)) foreach (var kv in own) rules[kv.Key] = kv.Value;
                var doc = new Document
                {
                    Info = new DocumentInfo { Transform = r.Id, Metadata = rules, Label = "" },
                    Profile = MyProfile(s),
                    Position = seat,
                    Timestamp = JackpotPot,
                    Generation = s.Usn,
                    Flags2 = JoinState.TryGetValue(r.Ssn, out int state) ? state : (int)GameState.GS_WAIT_CANPLAY,
                    Layer = 0,
                    Bundles = Enumerable.Range(1, 3).Select(c => new Bundle2
                    {
                        Slot = c,
                        Stats = new Histogram { Seed = Chips[0], Samples = new List<long>(Chips), Weights = new List<long>(Chips) },
                    }).ToList(),
                };
                doc.ExtendedProfiles = Everyone(r).Where(x => SeatOf(r, x) >= 0).Select(x => PlayerProfile(x, SeatOf(r, x))).ToList();
                doc.Extras = Everyone(r).Where(x => SeatOf(r, x) < 0).Select(x => PlayerProfile(x, -1)).ToList();
                doc.Attributes = Others(r, s).Select(x => new Attribute { Ordinal = x.Usn, Name = Nickname(x) }).ToList();
                SendGame(s, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_JOIN_ROOM, doc.Deserialize);
                var note = new Annotation { Label2 = new Attribute { Ordinal = s.Usn, Name = Nickname(s) } };
                foreach (Session other in Others(r, s)) SendGame(other, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_NTF_ROOMJOIN, note.Deserialize);
                if (OnJoined.TryGetValue(r.Ssn, out var joined)) joined(s, r);
                Joined(g, s, r.Ssn);
            };
            // GameModule.SendBuyInInfo: kept for the next sit-down and echoed (GameDefine.BuyInMoney / BuyInAuto).
            GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_REQ_BUY_INFO)] = (s, r, body) =>
            {
                TimedFlag p = MessageStub.Convert<TimedFlag>(body);
                lock (rooms) buyIns[s] = p.Duration;
                SendGame(s, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_REQ_BUY_INFO, p.Deserialize);
            };
            // Sit down on the seat asked for (none, -2 = any, or taken: the first free one).
            GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN)] = (s, r, body) =>
            {
                int want = ReadInt(body);
                int seat;
                lock (rooms)
                {
                    var taken = r.Members.Where(kv => kv.Key != s).Select(kv => kv.Value).ToList();
                    seat = want >= 0 && want < SeatCount(r.Ssn) && !taken.Contains(want) ? want
                        : Enumerable.Range(0, SeatCount(r.Ssn)).Where(i => !taken.Contains(i)).DefaultIfEmpty(-1).First();
                    if (seat >= 0) r.Members[s] = seat;
                    long buyIn = buyIns.TryGetValue(s, out long b) ? b : 0, money = s.Account?.Money ?? 0;
                    keeps[s] = buyIn > 0 && money > buyIn ? money - buyIn : 0;
                }
                if (seat < 0) { SendGame(s, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN_REJECT, Ints((int)ResultCode.GRC_ERR_SITDOWN_ALREADY_SITDOWN)); return; }
                var sit = new Layout { Primary = PlayerProfile(s, seat), Left = 0, Right = 0, Top = 0 };
                foreach (Session x in Everyone(r)) SendGame(x, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_SIT_DOWN, sit.Deserialize);
            };
            // GameMain.OnExitConfirmOk: MT_LEAVE answered with the same reason; the client then leaves the room service.
            GameMessages[(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_LEAVE)] = (s, r, body) =>
            {
                Canvas p = MessageStub.Convert<Canvas>(body);
                if (p.Anchor == (int)MSG_DEF.RESERVE_EXIT || p.Anchor == (int)MSG_DEF.RESERVE_NONE) p.Anchor = (int)MSG_DEF.EXIT_NORMAL;
                SendGame(s, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_LEAVE, p.Deserialize);
            };
            // Chat: TextRecord {Number USN, Title nickname, Description message} to everyone in the room.
            GameMessages[(GroupId.Game, 6)] = (s, r, body) =>
            {
                TextRecord p = MessageStub.Convert<TextRecord>(body);
                var line = new TextRecord { Number = s.Usn, Title = Nickname(s), Description = p.Description };
                foreach (Session x in Everyone(r)) SendGame(x, GroupId.Game, 6, line.Deserialize);
            };
            // Emoticon: int USN, int emoticon to everyone in the room.
            GameMessages[(GroupId.Game, 8)] = (s, r, body) =>
            {
                ReadInt(body);
                int emoticon = ReadInt(body);
                foreach (Session x in Everyone(r)) SendGame(x, GroupId.Game, 8, Ints(s.Usn, emoticon));
            };
            // The client's flow and UI notices (next flow state, UI event): nothing to answer.
            GameMessages[(GroupId.Game, 2)] = (s, r, body) =>
            {
                if (r.GameState.TryGetValue(s, out object t) && t is IFlowTable table) table.FlowDone((GameState)ReadInt(body));
            };
            GameMessages[(GroupId.Game, 5)] = (s, r, body) => { };
        }

        /// <summary>Stands the player up (watching); code 12: out of money (GameModule offers chips).</summary>
        static void StandUp(Session s, Room r, int code = 0)
        {
            lock (rooms) r.Members[s] = -1;
            var up = new Throttle { Rate = s.Usn, IsEnabled = false, Burst = code };
            foreach (Session x in Everyone(r)) SendGame(x, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_NTF_STAND_UP_RESERVE, up.Deserialize);
        }
    }
}
