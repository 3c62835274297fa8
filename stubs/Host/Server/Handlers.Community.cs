// Stands in for the community service (service 8): what SequenceCommunity.OnCreateSession asks once the session
// exists (server time, unread count, invite code, level table, message list, channel list), the profile image, and
// the community jobs: friends (list, online state, add, remove, requests and their answers), private messages
// (list, history, send, read, delete), the gift inbox (list, take one or all, delete), who is online, invitation
// codes (with their bonus, paid as gifts), profiles and the photo upload (a web call; the photo served over HTTP). The
// gifts come from invitations and from server-config.json's "gifts". Each answer is the packet class that the
// client's AnswerTable reads. Friends, requests, messages and gifts are kept in memory (CommunityState) between the
// accounts that the State knows, so that what one request changes the next list shows; a message, request or gift to
// a player whose session is open is also told to that session (AddP2pMessageNtf, AddMsgCount), as the client's notify
// handlers expect.
// To add a request: Community[request kind] = (answer kind, fill), or g.Tcp.On(8, kind, handler) in RegisterCommunity.
using System;
using System.Collections.Generic;
using System.Linq;
using App.Models;

namespace Host.Server
{
    /// <summary>A gift waiting in a player's inbox (PopupGift's LayoutItem: Width serial, Depth type, Index sender,
    /// Name sender's nickname, Start time sent, End chips).</summary>
    public class Gift
    {
        public int Serial;
        public int To;
        public int From;
        public int Type;
        public long Chips;
        public long Sent;
        /// <summary>The sender's name shown (a reward's title); null: the sender's nickname.</summary>
        public string Name;
    }

    /// <summary>One private message (a Note: Priority writer, Text, Created).</summary>
    public class P2pNote
    {
        public int From;
        public int To;
        public string Text;
        public long Created;
        public bool Read;
        /// <summary>The players who deleted the talk from their list (the note goes when both did).</summary>
        public readonly List<int> DeletedBy = new List<int>();
    }

    /// <summary>The community side of the accounts, in memory: friends live in Account.Friends (saved with the
    /// accounts); requests, messages, gifts and profile images here.</summary>
    public class CommunityState
    {
        public readonly object Sync = new object();
        /// <summary>Friend requests: (from, to).</summary>
        public readonly List<(int From, int To)> Requests = new List<(int, int)>();
        public readonly List<P2pNote> Notes = new List<P2pNote>();
        public readonly List<Gift> Gifts = new List<Gift>();
        public readonly Dictionary<int, string> Images = new Dictionary<int, string>();
        /// <summary>Uploaded photos (JPEG) by player.</summary>
        public readonly Dictionary<int, byte[]> Photos = new Dictionary<int, byte[]>();
        int nextSerial = 1;

        public void AddRequest(int from, int to)
        {
            lock (Sync) if (!Requests.Contains((from, to))) Requests.Add((from, to));
        }

        public Gift AddGift(int from, int to, long chips, int type = 11)
        {
            lock (Sync)
            {
                var gift = new Gift { Serial = nextSerial++, From = from, To = to, Type = type, Chips = chips, Sent = Handlers.TimeNumber(DateTime.Now) };
                Gifts.Add(gift);
                return gift;
            }
        }

        public string Image(int usn) { lock (Sync) return Images.TryGetValue(usn, out string i) ? i : ""; }

        /// <summary>Unread notes, gifts and friend requests of the player (the lobby's unread count).</summary>
        public int Unread(int usn)
        {
            lock (Sync) return Notes.Count(n => n.To == usn && !n.Read && !n.DeletedBy.Contains(usn)) + Gifts.Count(g => g.To == usn) + Requests.Count(r => r.To == usn);
        }
    }

    public static partial class Handlers
    {
        /// <summary>Community requests: the answer's kind and what goes into its blank packet.</summary>
        public static readonly Dictionary<SlotPacket.SlotKind, (Command.CommandKind answer, Action<Session, IBinaryPacket> fill)> Community =
            new Dictionary<SlotPacket.SlotKind, (Command.CommandKind, Action<Session, IBinaryPacket>)>
        {
            // SequenceCommunity.OnGetServerTime: yyyyMMddHHmmss as a number (ClientInfo.SetServerTime).
            [SlotPacket.SlotKind.COM_REQ_SERVER_TIME] = (Command.CommandKind.COM_ANS_SERVER_TIME,
                (s, p) => ((Timestamp)p).Ticks = TimeNumber(DateTime.Now)),
            [SlotPacket.SlotKind.COM_REQ_LEVEL_INFO_LST] = (Command.CommandKind.COM_ANS_LEVEL_INFO_LST, (s, p) => ((ItemBag)p).Items = LevelTable()),
            [SlotPacket.SlotKind.COM_REQ_CHANNEL_INFO_LST] = (Command.CommandKind.COM_ANS_CHANNEL_INFO_LST, (s, p) => { }),
        };

        /// <summary>A time as the client's numbers carry it: yyyyMMddHHmmss (CommonTools.ConverTimeToString).</summary>
        public static long TimeNumber(DateTime t) => long.Parse(t.ToString("yyyyMMddHHmmss"));

        static void RegisterCommunity(GameServer g)
        {
            // PopupFBInvitableFriend's list (SequenceContents.OnGetInvitableFriends): nobody is signed in to Facebook here
            // (its stand-in), so no friend to invite; none invited today of the day's goal, no reward yet.
            WebCalls["/facebook/graph/invitable_friends"] = (s, body) => new Dictionary<string, object>
            {
                ["response"] = new Dictionary<string, object> { ["data"] = new List<object>() },
                ["invite"] = new Dictionary<string, object> { ["count"] = 0, ["goal_count"] = 5, ["is_goal"] = "N", ["give_reward"] = "N", ["datetime"] = Now() },
            };
            foreach (var entry in Community)
            {
                var (answer, fill) = entry.Value;
                g.Tcp.On(8, entry.Key, req =>
                {
                    var message = new Command(answer);
                    message.Peer = Blank(message);
                    if (message.Peer != null) fill(req.Session, message.Peer);
                    req.Reply(message);
                });
            }
            CommunityState c = g.State.Community;
            int Ok = (int)ResultCode.CMS_OK;

            // RequestSomething (ReportHeader2: RowCount the kind): kind 4 is the welcome after a guest's upgrade
            // (MembershipManager.OnJoinLobby), whose bonus chips go to the gift inbox once. The answer gives the kind
            // back (Green) with CMS_OK (Red), which the client reads as done.
            On<ReportHeader2>(g, SlotPacket.SlotKind.REQUEST_SOMETHING_REQ, (req, p) =>
            {
                Account a = req.Session.Account;
                if (p.RowCount == 4 && a != null && !a.UpgradeBonusGiven)
                {
                    g.State.Change(a, x => x.UpgradeBonusGiven = true);
                    c.AddGift(0, a.Usn, UpgradeBonus).Name = "Upgrade";
                }
                Answer(req, Command.CommandKind.REQUEST_SOMETHING_ANS, new Palette { Red = Ok, Green = p.RowCount });
            });

            // ---- session start: unread count, invite code, message list ----
            On(g, SlotPacket.SlotKind.COM_REQ_UNREAD_COUNT, (req, p) =>
            {
                ConfigGifts(g, req.Session.Account);
                Answer(req, Command.CommandKind.COM_ANS_UNREAD_COUNT, new Bookmark { Index = c.Unread(req.Session.Usn) });
            });
            // The invite code: the player's usn as 12 hex digits (the form PopupEnterInvitationCode takes); the event is
            // open (CMS_OK) with the bonus of server-config.json's "friendinvite" section (parent_bonus for the inviter,
            // shown in the lobby as each friend's worth, child_bonus for the friend), at most 50 friends.
            On(g, SlotPacket.SlotKind.COM_REQ_INVITE_CODE, (req, p) =>
                Answer(req, Command.CommandKind.COM_ANS_INVITE_CODE, new Profile3
                {
                    Id = Ok, Name = req.Session.Usn.ToString("X12"), Flags = 50,
                    Expires = InviteBonus(g, "parent_bonus", 50000), Modified = InviteBonus(g, "child_bonus", 20000), Revision = InviteBonus(g, "parent_bonus", 50000),
                }));
            // PopupEnterInvitationCode: another player's code, once, makes the two friends; each gets the bonus as a gift.
            On<Contact>(g, SlotPacket.SlotKind.REGIST_FRIEND_INVITE_CODE_REQ, (req, p) =>
            {
                var a = new Slot2();
                Account me = req.Session.Account;
                Account other = p.FirstName?.Length >= 12 && int.TryParse(p.FirstName, System.Globalization.NumberStyles.HexNumber, null, out int code) ? g.State.ByUsn(code) : null;
                if (other == null) a.Index = (int)ResultCode.CMS_ERR_AUTHFRIENDINVITE_INVALIDKEY;
                else if (other.Usn == req.Session.Usn) a.Index = (int)ResultCode.CMS_ERR_AUTHFRIENDINVITE_MY_CODE;
                else if (me.InvitedBy != 0) a.Index = (int)ResultCode.CMS_ERR_AUTHFRIENDINVITE_ALREADY;
                else
                {
                    MakeFriends(g, me.Usn, other.Usn);
                    g.State.Change(me, x => x.InvitedBy = other.Usn);
                    c.AddGift(other.Usn, me.Usn, InviteBonus(g, "child_bonus", 20000));
                    c.AddGift(me.Usn, other.Usn, InviteBonus(g, "parent_bonus", 50000));
                    Tell(g, me.Usn, PresentType.AmountEleven);
                    Tell(g, other.Usn, PresentType.AmountEleven);
                    a.Index = Ok;
                    a.Content = AddressOf(g, other);
                }
                Answer(req, Command.CommandKind.REGIST_FRIEND_INVITE_CODE_ANS, a);
            });

            // ---- friends ----
            On(g, SlotPacket.SlotKind.COM_REQ_ALL_FRIENDS, (req, p) =>
            {
                var a = new Group2();
                foreach (int f in Friends(g, req.Session.Usn)) { Account fa = g.State.ByUsn(f); if (fa != null) a.Members.AddLast(AddressOf(g, fa)); }
                a.Count = a.Members.Count;
                Answer(req, Command.CommandKind.COM_ANS_ALL_FRIENDS, a);
            });
            // Location: Top 0 = in the lobby, -1 = offline (Frame.Left = usn).
            On<NumberList>(g, SlotPacket.SlotKind.COM_REQ_ONLINE_USER, (req, p) =>
            {
                var a = new Folder();
                foreach (int u in p.Numbers) a.Items.AddLast(new Frame { Left = u, Top = Online(g).Any(s => s.Usn == u) ? 0 : -1 });
                Answer(req, Command.CommandKind.COM_ANS_ONLINE_USER, a);
            });
            // AddFriend: accepting the other's request makes the two friends; else the player adds the other to his
            // list and the other gets a request (told to his open session), which he accepts or rejects.
            On<Transaction>(g, SlotPacket.SlotKind.COMMUNITY_REQ_ADDFRIEND, (req, p) =>
            {
                var a = new Wrapper();
                Account other = g.State.ByUsn(p.TxId);
                int me = req.Session.Usn;
                bool asked;
                lock (c.Sync) asked = c.Requests.Contains((p.TxId, me));
                if (other == null || other.Usn == me) a.Index = (int)ResultCode.SVR_ERR_NOT_FOUND;
                else if (Friends(g, me).Contains(other.Usn)) a.Index = (int)ResultCode.CMS_ERR_ADDFRIEND_DUPLICATE;
                else
                {
                    if (asked) MakeFriends(g, me, other.Usn);
                    else
                    {
                        g.State.Change(req.Session.Account, x => x.Friends.Add(other.Usn));
                        c.AddRequest(me, other.Usn);
                        Tell(g, other.Usn, PresentType.FriendRequest);
                    }
                    a.Index = Ok;
                    a.Segment = AddressOf(g, other);
                }
                Answer(req, Command.CommandKind.COMMUNITY_ANS_ADDFRIEND, a);
            });
            // Accept all: each requester becomes a friend; the answer lists them.
            On<Batch>(g, SlotPacket.SlotKind.COM_REQ_NEW_FRIENDS, (req, p) =>
            {
                var a = new Batchlist { Count = Ok };
                foreach (int u in p.Numbers)
                {
                    Account other = g.State.ByUsn(u);
                    if (other == null || Friends(g, req.Session.Usn).Contains(u)) continue;
                    MakeFriends(g, req.Session.Usn, u);
                    a.Segments.AddLast(AddressOf(g, other));
                }
                Answer(req, Command.CommandKind.COM_ANS_NEW_FRIENDS, a);
            });
            On<Offset>(g, SlotPacket.SlotKind.REMOVE_FRIEND_REQ, (req, p) =>
            {
                Account me = req.Session.Account, other = g.State.ByUsn(p.Delta);
                if (me != null) g.State.Change(me, x => x.Friends.Remove(p.Delta));
                if (other != null) g.State.Change(other, x => x.Friends.Remove(req.Session.Usn));
                Answer(req, Command.CommandKind.REMOVE_FRIEND_ANS, new Scale2 { Numerator = Ok, Denominator = p.Delta });
            });
            // The requests to me: Tag {Code usn, Name nickname, Color image, Weight chips, Kind "N"}.
            On(g, SlotPacket.SlotKind.COM_REQ_FRIEND_REQ_LST, (req, p) =>
            {
                var a = new Tagset { Version = Ok };
                List<int> from;
                lock (c.Sync) from = c.Requests.Where(r => r.To == req.Session.Usn).Select(r => r.From).ToList();
                foreach (int u in from)
                {
                    Account fa = g.State.ByUsn(u);
                    if (fa != null) a.Tags.AddLast(new Tag { Code = u, Name = fa.Nickname, Color = c.Image(u), Weight = fa.Money, Kind = "N" });
                }
                Answer(req, Command.CommandKind.COM_ANS_FRIEND_REQ_LST, a);
            });
            // A rejected request takes the player off the requester's list too.
            On<Weight>(g, SlotPacket.SlotKind.COM_REQ_FRIEND_DENY, (req, p) =>
            {
                Reject(g, p.Grams, req.Session.Usn);
                Answer(req, Command.CommandKind.COM_ANS_FRIEND_DENY, new Spacing { Left = Ok, Right = p.Grams });
            });
            // Reject all: no one reads the answer.
            On<IdQueue>(g, SlotPacket.SlotKind.COMMUNITY_DENY_FRIEND_REQ, (req, p) =>
            {
                foreach (int u in p.Pending) Reject(g, u, req.Session.Usn);
                ReplyBlank(req, new Command(Command.CommandKind.COMMUNITY_DENY_FRIEND_ANS));
            });

            // ---- who is online (PopupNowOn): Profile2 {Level usn, Title nickname, Owner image, Ticks chips} ----
            On<ScoreRecord>(g, SlotPacket.SlotKind.COMMUNITY_REQ_CHANNEL_USER_LIST, (req, p) =>
            {
                var a = new Archive2();
                foreach (Session s in Online(g))
                    a.Records.AddLast(new Profile2 { Level = s.Usn, Title = s.Account.Nickname, Owner = c.Image(s.Usn), Ticks = s.Account.Money });
                Answer(req, Command.CommandKind.COMMUNITY_ANS_CHANNEL_USER_LIST, a);
            });

            // ---- profile and avatar ----
            // PopupProfile: the player asked (Quota2.Limit).
            On<Quota2>(g, SlotPacket.SlotKind.COM_REQ_GET_PROFILE, (req, p) =>
            {
                Account a = g.State.ByUsn(p.Limit);
                Answer(req, Command.CommandKind.COM_ANS_GET_PROFILE, a == null ? new ProfileRecord() :
                    new ProfileRecord { Code = a.Usn, Title = a.Nickname, Publisher = c.Image(a.Usn), Amount = a.Money, Rank = a.Level });
            });
            // An uploaded photo (PopupAvatar, base64 JPEG) becomes the player's image, served at the returned url.
            WebCalls["/user/uploadimage"] = (s, body) =>
            {
                string url = g.MembershipUrl.TrimEnd('/') + "/image?usn=" + s.Usn;
                using (var doc = System.Text.Json.JsonDocument.Parse(body))
                    lock (c.Sync) { c.Photos[s.Usn] = Convert.FromBase64String(doc.RootElement.GetProperty("image_contents").GetString()); c.Images[s.Usn] = url; }
                return new Dictionary<string, object> { ["url"] = url };
            };
            g.Http.Routes["image"] = form => { lock (c.Sync) return c.Photos.TryGetValue(int.Parse(form["usn"]), out byte[] b) ? b : new byte[0]; };
            // A new image; the players at the player's table see it (MT_CHG_PROFILE_IMAGE_NTF_FROM_CMS).
            community = c;
            On<Summary>(g, SlotPacket.SlotKind.COMMUNITY_REQ_CHANGEPROFILEIMAGE, (req, p) =>
            {
                lock (c.Sync) c.Images[req.Session.Usn] = p.Text ?? "";
                Room room = RoomOf(req.Session);
                if (room != null)
                    foreach (Session x in Everyone(room))
                        SendGame(x, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_CHG_PROFILE_IMAGE_NTF_FROM_CMS, new LabeledCode { Number = req.Session.Usn, Title = p.Text ?? "" }.Deserialize);
                Answer(req, Command.CommandKind.COMMUNITY_ANS_CHANGEPROFILEIMAGE, new Marker4 { Code = Ok });
            });

            // ---- private messages ----
            // The conversations: Asset {Size other usn, Path nickname, Hash image, Mime last text, Offset last time,
            // Length first time, Flags unread count}.
            On(g, SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_LIST_REQ, (req, p) =>
            {
                var a = new Bundle3 { Revision = Ok };
                int me = req.Session.Usn;
                lock (c.Sync)
                    foreach (var talk in c.Notes.Where(n => (n.From == me || n.To == me) && !n.DeletedBy.Contains(me)).GroupBy(n => n.From == me ? n.To : n.From))
                    {
                        Account other = g.State.ByUsn(talk.Key);
                        P2pNote last = talk.Last();
                        a.Assets.AddLast(new Asset
                        {
                            Size = talk.Key, Path = other?.Nickname ?? "", Hash = c.Images.TryGetValue(talk.Key, out string i) ? i : "",
                            Mime = last.Text, Offset = last.Created, Length = talk.First().Created, Flags = talk.Count(n => n.To == me && !n.Read),
                        });
                    }
                Answer(req, Command.CommandKind.COMMUNITY_P2P_MESSAGE_LIST_ANS, a);
            });
            On<SessionInfo>(g, SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_HISTORY_REQ, (req, p) => History(g, req, p.SessionId));
            On<ChannelInfo>(g, SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_HISTORY_SIMPLE_REQ, (req, p) => History(g, req, p.ChannelId));
            // A note to one or several players; each one online is told (AddP2pMessageNtf, AddMsgCount SnsSend).
            On<QueueConfig>(g, SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_SEND_REQ, (req, p) =>
            {
                var a = new App.Models.Index { Position = Ok, Keyword = p.QueueOwner };
                long now = TimeNumber(DateTime.Now);
                foreach (int to in p.ItemIds)
                {
                    if (g.State.ByUsn(to) == null) continue;
                    lock (c.Sync) c.Notes.Add(new P2pNote { From = req.Session.Usn, To = to, Text = p.QueueOwner ?? "", Created = now });
                    a.Hits.AddLast(to);
                    foreach (Session s in g.Tcp.Sessions.Where(s => s.Usn == to && s.Account != null))
                        s.Send(8, new Command(Command.CommandKind.COMMUNITY_ANS_ADDP2PMESSAGE,
                            new Badge2 { Rank = req.Session.Usn, Label = req.Session.Account?.Nickname ?? "", Icon = c.Image(req.Session.Usn), Tooltip = p.QueueOwner }));
                    Tell(g, to, PresentType.SnsSend);
                }
                Answer(req, Command.CommandKind.COMMUNITY_P2P_MESSAGE_SEND_ANS, a);
            });
            // Read: no one reads the answer.
            On<BufferSize>(g, SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_SET_READ_REQ, (req, p) =>
            {
                lock (c.Sync) foreach (P2pNote n in c.Notes.Where(n => n.From == p.Capacity && n.To == req.Session.Usn)) n.Read = true;
                ReplyBlank(req, new Command(Command.CommandKind.COMMUNITY_P2P_MESSAGE_SET_READ_ANS));
            });
            On<LimitSetting>(g, SlotPacket.SlotKind.COMMUNITY_P2P_MESSAGE_DELETE_REQ, (req, p) =>
            {
                int me = req.Session.Usn;
                lock (c.Sync)
                {
                    foreach (P2pNote n in c.Notes.Where(n => (n.From == me && n.To == p.MaxItems) || (n.From == p.MaxItems && n.To == me))) n.DeletedBy.Add(me);
                    c.Notes.RemoveAll(n => n.DeletedBy.Contains(n.From) && n.DeletedBy.Contains(n.To));
                }
                Answer(req, Command.CommandKind.COMMUNITY_P2P_MESSAGE_DELETE_ANS, new Range5 { Start = Ok, End = p.MaxItems });
            });

            // ---- gifts ----
            // The inbox of the tab asked (1 = received; the other tabs are empty here).
            On<FrameRate>(g, SlotPacket.SlotKind.COM_REQ_PRESENT_INVENTORY, (req, p) =>
            {
                var a = new Route { Hops = Ok, Cost = p.Fps };
                if (p.Fps == 1)
                    lock (c.Sync)
                        foreach (Gift gift in c.Gifts.Where(x => x.To == req.Session.Usn))
                            a.Tiles.AddLast(new LayoutItem { Width = gift.Serial, Depth = gift.Type, Index = gift.From, Name = gift.Name ?? g.State.ByUsn(gift.From)?.Nickname ?? "", Start = gift.Sent, End = gift.Chips });
                Answer(req, Command.CommandKind.COM_ANS_PRESENT_INVENTORY, a);
            });
            // Take one: the chips go to the account; the gift leaves the inbox (its row goes with DeleteMessage).
            On<DeviceProfile>(g, SlotPacket.SlotKind.COM_REQ_PRESENT_PICK_UP, (req, p) =>
            {
                bool taken = Take(g, req.Session, p.Width);
                Answer(req, Command.CommandKind.COM_ANS_PRESENT_PICK_UP, new Vector { X = taken ? Ok : (int)ResultCode.SVR_ERR_NOT_FOUND, Y = p.Width });
            });
            // Take all: the answer lists the gifts taken (Dimensions.Width = serial).
            On<SceneGroup>(g, SlotPacket.SlotKind.COM_REQ_PRESENT_PICKED_UP, (req, p) =>
            {
                var a = new Chain { Depth = Ok };
                foreach (Dimensions d in p.Sizes) if (Take(g, req.Session, d.Width)) a.Forward.AddLast(new Dimensions { Width = d.Width, Height = d.Height, Depth = d.Depth });
                Answer(req, Command.CommandKind.COM_ANS_PRESENT_PICKED_UP, a);
            });
            On<Priority>(g, SlotPacket.SlotKind.COM_REQ_MSG_CONTENTS, (req, p) =>
            {
                lock (c.Sync) c.Gifts.RemoveAll(x => x.Serial == p.Rank && x.To == req.Session.Usn);
                Answer(req, Command.CommandKind.COM_ANS_MSG_CONTENTS, new Pivot2 { Row = Ok, Column = p.Rank });
            });
        }

        /// <summary>The chips of the upgrade's welcome bonus.</summary>
        public const long UpgradeBonus = 100000;

        /// <summary>Registers a service-8 request read as the client's packet class T.</summary>
        static void On<T>(GameServer g, SlotPacket.SlotKind kind, Action<Request, T> handle) where T : IBinaryPacket, new() =>
            g.Tcp.On(8, kind, req => handle(req, req.Read<T>()));

        /// <summary>A request whose body the stand-in does not need.</summary>
        struct Nothing { }

        static void On(GameServer g, SlotPacket.SlotKind kind, Action<Request, Nothing> handle) => g.Tcp.On(8, kind, req => handle(req, default));

        static void Answer(Request req, Command.CommandKind kind, IBinaryPacket answer) => req.Reply(new Command(kind, answer));

        static IEnumerable<Session> Online(GameServer g) => g.Tcp.Sessions.Where(s => s.Account != null && s.InLobby && s.Connected);

        static List<int> Friends(GameServer g, int usn)
        {
            Account a = g.State.ByUsn(usn);
            return a == null ? new List<int>() : new List<int>(a.Friends);
        }

        /// <summary>server-config.json's "gifts" ([{"chips": 5000, "name": "Welcome"}, ...]): each player gets each one once, in
        /// his inbox at his session's start.</summary>
        static void ConfigGifts(GameServer g, Account a)
        {
            if (a == null || !g.ExtraConfig.TryGetValue("gifts", out object o) || !(o is System.Text.Json.JsonElement e) || e.ValueKind != System.Text.Json.JsonValueKind.Array) return;
            int n = 0;
            foreach (System.Text.Json.JsonElement x in e.EnumerateArray())
                if (n++ >= a.GiftsGiven)
                    g.State.Community.AddGift(0, a.Usn, x.GetProperty("chips").GetInt64()).Name = x.TryGetProperty("name", out var name) ? name.GetString() : "";
            g.State.Change(a, x => x.GiftsGiven = Math.Max(x.GiftsGiven, n));
        }

        /// <summary>A chips figure of server-config.json's "friendinvite" section, or the default.</summary>
        static long InviteBonus(GameServer g, string key, long fallback) =>
            g.ExtraConfig.TryGetValue("friendinvite", out object o) && o is System.Text.Json.JsonElement e && e.ValueKind == System.Text.Json.JsonValueKind.Object
                && e.TryGetProperty(key, out System.Text.Json.JsonElement v) && v.TryGetInt64(out long n) ? n : fallback;

        /// <summary>The community state of the running stand-in (the room's profiles carry its images).</summary>
        static CommunityState community;

        /// <summary>A new message of that kind for the player's open sessions (the unread count).</summary>
        public static void Tell(GameServer g, int usn, PresentType type)
        {
            foreach (Session s in g.Tcp.Sessions.Where(s => s.Usn == usn && s.Account != null))
                s.Send(8, new Command(Command.CommandKind.COMMUNITY_ANS_ADDMSGCOUNT, new Counter3 { Total = (int)type }));
        }

        /// <summary>The request from one player to another is done, and the requester's list loses the other.</summary>
        static void Reject(GameServer g, int from, int to)
        {
            CommunityState c = g.State.Community;
            lock (c.Sync) c.Requests.Remove((from, to));
            Account a = g.State.ByUsn(from);
            if (a != null) g.State.Change(a, x => x.Friends.Remove(to));
        }

        /// <summary>Both become friends; the requests between them are done.</summary>
        static void MakeFriends(GameServer g, int a, int b)
        {
            Account x = g.State.ByUsn(a), y = g.State.ByUsn(b);
            if (x != null) g.State.Change(x, acc => { if (!acc.Friends.Contains(b)) acc.Friends.Add(b); });
            if (y != null) g.State.Change(y, acc => { if (!acc.Friends.Contains(a)) acc.Friends.Add(a); });
            CommunityState c = g.State.Community;
            lock (c.Sync) c.Requests.RemoveAll(r => (r.From == a && r.To == b) || (r.From == b && r.To == a));
        }

        /// <summary>A player as the friend lists carry one: Address {Code usn, Name nickname, Street image, Population chips}.</summary>
        static Address AddressOf(GameServer g, Account a) =>
            new Address { Code = a.Usn, Name = a.Nickname, Street = g.State.Community.Image(a.Usn), Population = a.Money };

        /// <summary>The talk with the other player, newest note first (PopupP2pMessage shows them from the last).</summary>
        static void History(GameServer g, Request req, int other)
        {
            CommunityState c = g.State.Community;
            Account oa = g.State.ByUsn(other);
            var a = new Document2 { Width = (int)ResultCode.CMS_OK, Height = other, Heading = oa?.Nickname ?? "", Footer = c.Image(other) };
            int me = req.Session.Usn;
            lock (c.Sync)
                foreach (P2pNote n in c.Notes.Where(n => ((n.From == me && n.To == other) || (n.From == other && n.To == me)) && !n.DeletedBy.Contains(me)).Reverse())
                    a.Blocks.AddLast(new Note { Priority = n.From, Text = n.Text, Created = n.Created });
            Answer(req, Command.CommandKind.COMMUNITY_P2P_MESSAGE_HISTORY_ANS, a);
        }

        /// <summary>Takes a gift of the session's player: its chips join the account's money once.</summary>
        static bool Take(GameServer g, Session s, int serial)
        {
            CommunityState c = g.State.Community;
            Gift gift;
            lock (c.Sync)
            {
                gift = c.Gifts.Find(x => x.Serial == serial && x.To == s.Usn);
                if (gift == null) return false;
                c.Gifts.Remove(gift);
            }
            if (s.Account != null) g.State.Change(s.Account, a => a.Money += gift.Chips);
            return true;
        }
    }
}
