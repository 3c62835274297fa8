// Stands in for the lobby's contents web calls (service 9, read by SequenceContents): the daily bonus (/bonus/report,
// with the wheel's reward), the cool-time free spin (/bonus/cooltime, and its state at lobby entry), the mega spin
// (/item/spin_again/ready and /use: the item is a purchase, so nobody has it), the refill when broke (/refill/dorefill,
// with COMMUNITY.RefreshMoney), the free-chip missions (/money/report), the level mission (/money/applylevelmission) and
// the all-games mission (/money/apply_all_game_play); the jackpot pot and the levels that stakes feed (the level table,
// a level-up's chips); the notices, broadcasts and emergency notice that server-config.json lists, and the big wins'
// broadcasts. Each answer comes from the session's account (money, the day the bonus was last taken, level, today's
// spins and refills) and changes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        /// <summary>The bonus wheel's slots (DailyBonus stops the wheel on the slot of the reward).</summary>
        public static readonly long[] WheelTable = { 1000, 2000, 3000, 5000, 10000, 20000, 30000, 50000, 100000, 200000 };
        /// <summary>The attendance rewards of days 1-7.</summary>
        public static readonly long[] AttendTable = { 10000, 20000, 30000, 40000, 50000, 70000, 100000 };
        /// <summary>Chips that a refill gives; the refills a day.</summary>
        public const long RefillMoney = 50000;
        public const int RefillsADay = 5;
        /// <summary>A new account's welcome bonus (its first session's bonus, DailyBonusPopup's NRU layout).</summary>
        public const long WelcomeBonus = 100000;
        /// <summary>Minutes between two free spins and free spins a day (the config's "contents" section tells the client;
        /// server-config.json may name others).</summary>
        public const int CoolTimeMinutes = 1, CoolTimesADay = 10;
        /// <summary>Picks the wheel's slot (tests set it to know the slot).</summary>
        public static Func<int> WheelSlot = () => Random.Shared.Next(WheelTable.Length);

        static string Today() => DateTime.UtcNow.ToString("yyyy-MM-dd");

        static void RegisterLobby(GameServer g)
        {
            State state = g.State;

            // SequenceContents.OnGetBonusInfo: "Y" when today's bonus was taken; else the day's bonus (a new account's first:
            // the welcome bonus), already credited.
            WebCalls["/bonus/report"] = (s, body) =>
            {
                Account a = s.Account;
                if (a == null || a.BonusDate == Today()) return new Dictionary<string, object> { ["already_bonus"] = "Y" };
                long before = a.Money;
                if (a.BonusDate == "")
                {
                    state.Change(a, x => { x.BonusDate = Today(); x.Money += WelcomeBonus; });
                    return new Dictionary<string, object> { ["already_bonus"] = "N", ["user_type"] = "NRU", ["welcome_bonus"] = new Dictionary<string, object> { ["reward"] = WelcomeBonus },
                        ["total"] = WelcomeBonus, ["before_money"] = before, ["cmoney"] = a.Money };
                }
                int day = a.BonusDate == DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd") ? a.AttendDay % AttendTable.Length + 1 : 1;
                long attend = AttendTable[day - 1], level = 1000L * a.Level, friends = 1000L * a.Friends.Count;
                long wheel = WheelTable[WheelSlot()];
                long total = attend + level + friends + wheel;
                state.Change(a, x => { x.BonusDate = Today(); x.AttendDay = day; x.Money += total; });
                return new Dictionary<string, object>
                {
                    ["already_bonus"] = "N",
                    ["user_type"] = "RU",
                    ["attend_bonus"] = new Dictionary<string, object> { ["reward"] = attend, ["money_table"] = new List<long>(AttendTable), ["attend_day"] = day },
                    ["level_bonus"] = new Dictionary<string, object> { ["level"] = a.Level, ["reward"] = level },
                    ["friend_bonus"] = new Dictionary<string, object> { ["friend_cnt"] = a.Friends.Count, ["reward"] = friends },
                    ["minigame_reward"] = new Dictionary<string, object> { ["money_table"] = new List<long>(WheelTable), ["total_reward"] = wheel },
                    ["total"] = total,
                    ["before_money"] = before,
                    ["cmoney"] = a.Money,
                };
            };

            // SequenceContents.OnGetCoolTimeBonusInfo: one free spin, credited; the count and time of today's spins. A spin
            // before the interval or past the day's maximum is refused (no reward in the answer).
            WebCalls["/bonus/cooltime"] = (s, body) =>
            {
                Account a = s.Account;
                if (a == null) return new Dictionary<string, object>();
                if (CoolingDown(g, a) || SpinsToday(a) >= ContentsRule(g, "cooltime_dailymax", CoolTimesADay))
                    return new Dictionary<string, object> { ["msg"] = "the next free spin is not due" };
                long reward = WheelTable[WheelSlot()];
                string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
                state.Change(a, x =>
                {
                    x.CoolTimeCount = x.CoolTimeDate.StartsWith(Today()) ? x.CoolTimeCount + 1 : 1;
                    x.CoolTimeDate = now;
                    x.Money += reward;
                });
                return new Dictionary<string, object>
                {
                    ["minigame_reward"] = new Dictionary<string, object> { ["money_table"] = new List<long>(WheelTable) },
                    ["cooltime"] = new Dictionary<string, object> { ["cool_time_cnt"] = a.CoolTimeCount, ["last_cool_time_date"] = now },
                    ["total_reward"] = reward,
                    ["cmoney"] = a.Money,
                };
            };

            // SequenceCommunity.OnCoolTimeBonus at lobby entry: today's spins while a cool-down runs or the day's spins are
            // used up (the client counts down from now); a spin that is due has no cool-down to report (CMS_ERR).
            g.Tcp.On(8, SlotPacket.SlotKind.COM_REQ_COOLTIME_BONUS, req =>
            {
                Account a = req.Session.Account;
                bool waits = a != null && (CoolingDown(g, a) || SpinsToday(a) >= ContentsRule(g, "cooltime_dailymax", CoolTimesADay));
                req.Reply(new Command(Command.CommandKind.COM_ANS_COOLTIME_BONUS, new Point { X = (int)(waits ? ResultCode.CMS_OK : ResultCode.CMS_ERR), Y = SpinsToday(a) }));
            });

            // An event page (config eventpopup.url = <MembershipUrl>event/<name>) for the lobby's event popup; its link closes it.
            g.Http.Routes["event/*"] = form => "<html><body><p>Today's event</p><a href=\"uniwebview://close\">Close</a></body></html>";

            // SequenceContents.OnGetMegaSpinReadyInfo: the mega spin item is bought in the shop; no purchase is ever
            // verified here, so nobody has it. The ranking is empty.
            WebCalls["/item/spin_again/ready"] = (s, body) => new Dictionary<string, object> { ["is_have"] = "false", ["ranking"] = new List<object>() };
            // Using the item without having it: refused.
            WebCalls["/item/spin_again/use"] = (s, body) => new Dictionary<string, object> { ["msg"] = "no mega spin item" };

            // SequenceContents.OnDoRefill: chips when broke, a few times a day.
            WebCalls["/refill/dorefill"] = (s, body) =>
            {
                Account a = s.Account;
                if (a == null) return new Dictionary<string, object> { ["can_refill"] = "NO" };
                if (a.RefillDate != Today()) state.Change(a, x => { x.RefillDate = Today(); x.RefillCount = 0; });
                if (a.Money <= 0 && a.RefillCount < RefillsADay)
                    state.Change(a, x => { x.Money = RefillMoney; x.RefillCount++; });
                return new Dictionary<string, object> { ["cmoney"] = a.Money, ["can_refill"] = a.Money <= 0 && a.RefillCount < RefillsADay ? "YES" : "NO" };
            };

            // SequenceContents.OnGetFreeChipInfo: the level mission (reward every 5 levels) and the free-chip offers.
            WebCalls["/money/report"] = (s, body) => new Dictionary<string, object>
            {
                ["level_mission"] = LevelMission(s.Account),
                ["all_game_play"] = Tour(s.Account),
                ["fb_like_able"] = "YES",
                ["invite_able"] = "YES",
            };
            // SequenceContents.OnApplyLevelMission: the reward of the reached step, credited.
            WebCalls["/money/applylevelmission"] = (s, body) =>
            {
                Account a = s.Account;
                if (a != null && a.Level >= TargetLevel(a)) state.Change(a, x => { x.Money += 10000L * TargetLevel(x); x.MissionLevel = TargetLevel(x); });
                return new Dictionary<string, object> { ["level_mission"] = LevelMission(a), ["cmoney"] = a?.Money ?? 0 };
            };

            // RewardMissionItemPlayGame: the all-games mission's reward, credited once every game of the tour was played.
            WebCalls["/money/apply_all_game_play"] = (s, body) =>
            {
                Account a = s.Account;
                if (a != null && (string)Tour(a)["can_apply"] == "YES") state.Change(a, x => { x.Money += TourReward; x.TourPaid = true; });
                return new Dictionary<string, object> { ["all_game_play"] = Tour(a), ["cmoney"] = a?.Money ?? 0 };
            };

            // The notices (PopupNotice) and the lobby's broadcasts that server-config.json lists: "notices": [{"code": "N"|"E",
            // "title", "contents"}], "broadcasts": [{"type": <GameType>, "nickname", "money"}]; then the big wins (BigWin).
            g.Tcp.On(8, SlotPacket.SlotKind.NOTICE_REQ, req => req.Reply(new Command(Command.CommandKind.NOTICE_ANS, new Queue2
            {
                Tokens = new LinkedList<MeasurementRecord>(Listed(g, "notices").Select((n, i) => new MeasurementRecord
                    { Slot = i + 1, Code = Text(n, "code"), Owner = Text(n, "title"), Path = Text(n, "contents"), Size = TimeNumber(DateTime.Now), Span = i,
                      Count = req.Session.Account?.NoticesRead.Contains(i + 1) == true ? 1 : 0 })),
            })));
            g.Tcp.On(8, SlotPacket.SlotKind.COM_REQ_ALL_BROADCAST, req => req.Reply(new Command(Command.CommandKind.COM_ANS_ALL_BROADCAST, new Inbox
            {
                Notices = new LinkedList<Layout3>(Listed(g, "broadcasts").Select(b => new Layout3
                {
                    Layer = (int)Enum.Parse<GameType>(Text(b, "type")), Stamp = long.TryParse(Text(b, "money"), out long money) ? money : 0,
                    Pairs = new List<KeyValue> { new KeyValue { Key = Text(b, "nickname"), Value = "" } },
                }).Concat(BigWins())),
            })));

            // After a refill the client asks for its money again; nothing reads the answer.
            g.Tcp.On(8, SlotPacket.SlotKind.REFRESH_MONEY_REQ, req => ReplyBlank(req, new Command(Command.CommandKind.REFRESH_MONEY_ANS)));
        }

        /// <summary>The games of the all-games mission (a slot machine counts as the slot lobby) and its reward.</summary>
        public static readonly int[] TourGames = { (int)zalderen.GALVELIOGameSSN.NGSSN_VIDEOPOKER, (int)zalderen.GALVELIOGameSSN.NGSSN_BACCARAT,
            (int)zalderen.GALVELIOGameSSN.NGSSN_BLACKJACK_MULTI, (int)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_LOBBY };
        public const long TourReward = 100000;

        /// <summary>A player joined a room: the game is recorded as played and the emergency notice that server-config.json
        /// lists ("emergency": {"target": "A"|"G"|"S", "ssn", "language"}) is told (COMMUNITY.EmergencyNotice).</summary>
        static void Joined(GameServer g, Session s, uint ssn)
        {
            int game = ssn >= (uint)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00 && ssn < 600 ? (int)zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_LOBBY : (int)ssn;
            if (s.Account != null && !s.Account.Played.Contains(game)) g.State.Change(s.Account, x => x.Played.Add(game));
            if (g.ExtraConfig.TryGetValue("emergency", out object v) && v is JsonElement e)
                s.Send(8, new Command(Command.CommandKind.COM_ANS_NOTIFY_MESSAGE, new Ticket2
                {
                    Subject = "T", Body = Text(e, "target"), Status = int.TryParse(Text(e, "ssn"), out int target) ? target : 0,
                    Priority = int.TryParse(Text(e, "language"), out int language) ? language : 2,
                }));
        }

        /// <summary>The big wins, newest first.</summary>
        static readonly List<Layout3> bigWins = new List<Layout3>();

        static Layout3[] BigWins() { lock (bigWins) return bigWins.ToArray(); }

        /// <summary>A big win (e.g. a video poker royal flush): kept for the lobby's broadcasts and told to the players
        /// (COMMUNITY.UpdateBroadcastingNtf).</summary>
        static void BigWin(GameServer g, Session s, GameType type, long money)
        {
            var win = new Layout3 { Layer = (int)type, Stamp = money, Pairs = new List<KeyValue> { new KeyValue { Key = Nickname(s), Ordinal = s.Usn, Value = "" } } };
            lock (bigWins) bigWins.Insert(0, win);
            foreach (Session x in g.Tcp.Sessions.Where(x => x.Account != null && x.Connected))
                x.Send(8, new Command(Command.CommandKind.UPDATE_BROADCASTING_NTF, new Outbox { Notices = new LinkedList<Layout3>(new[] { win }) }));
        }

        /// <summary>The entries of a list that server-config.json gives (none when it gives none).</summary>
        static IEnumerable<JsonElement> Listed(GameServer g, string key) =>
            g.ExtraConfig.TryGetValue(key, out object v) && v is JsonElement e && e.ValueKind == JsonValueKind.Array ? e.EnumerateArray() : Enumerable.Empty<JsonElement>();

        static string Text(JsonElement e, string key) =>
            e.TryGetProperty(key, out JsonElement v) ? (v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString()) : "";

        static Dictionary<string, object> Tour(Account a)
        {
            var played = TourGames.Where(x => a != null && a.Played.Contains(x)).ToList();
            return new Dictionary<string, object>
            {
                ["can_apply"] = a != null && !a.TourPaid && played.Count == TourGames.Length ? "YES" : "NO",
                ["reward"] = TourReward,
                ["play_ssn"] = played,
                ["not_play_ssn"] = TourGames.Except(played).ToList(),
            };
        }

        /// <summary>The jackpot pot that the rooms show (the join answer's Timestamp); each stake adds a hundredth.</summary>
        public static long JackpotPot = 10000000;

        /// <summary>The points that level L takes to L+1 are L × PointsALevel (the level table, COM_ANS_LEVEL_INFO_LST);
        /// chips staked a point; a level-up gives LevelUpChips × the new level; the table's last level.</summary>
        public const int PointsALevel = 100, ChipsAPoint = 100, LastLevel = 99;
        public const long LevelUpChips = 1000;

        static LinkedList<Range7> LevelTable() => new LinkedList<Range7>(Enumerable.Range(1, LastLevel).Select(l => new Range7 { Start = l, End = PointsALevel * l }));

        /// <summary>The accounts (usn) whose stakes raised their level since their last round's result, with the chips
        /// that those level-ups credited.</summary>
        static readonly Dictionary<int, long> leveledUp = new Dictionary<int, long>();

        /// <summary>The account's level and points (a ProfileRecord's Dimensions); leveled (a round's result): with the
        /// level-up flag and the chips of its level-ups, once.</summary>
        static Grid LevelOf(Session s, bool leveled = true)
        {
            int level = s.Account?.Level ?? 1;
            long chips = 0;
            lock (leveledUp) leveled = leveled && leveledUp.Remove(s.Usn, out chips);
            return new Grid { Rows = level, Columns = s.Account?.LevelPoints ?? 0, IsActive = leveled, Duration = chips };
        }

        /// <summary>A stake (any game's, in chips, counted when its round is played): it feeds the jackpot pot and the
        /// account's level (a level-up credits its chips; the round's result tells it, LevelOf).</summary>
        public static void Staked(Session s, long stake)
        {
            long chips = 0;
            if (s.Account != null)
                store.Change(s.Account, x =>
                {
                    x.LevelPoints += (int)(stake / ChipsAPoint);
                    for (; x.Level < LastLevel && x.LevelPoints >= PointsALevel * x.Level; chips += LevelUpChips * x.Level) { x.LevelPoints -= PointsALevel * x.Level; x.Level++; }
                    x.Money += chips;
                });
            if (chips > 0) lock (leveledUp) leveledUp[s.Usn] = leveledUp.GetValueOrDefault(s.Usn) + chips;
            FeedJackpot(s, stake);
        }

        /// <summary>Feeds the pot from a stake and tells the stake's room the new total (MT_NTF_UPDATE_JACKPOT_TOTAL_MONEY).</summary>
        static void FeedJackpot(Session s, long stake)
        {
            long pot = System.Threading.Interlocked.Add(ref JackpotPot, stake / 100);
            Room r = RoomOf(s);
            if (r != null)
                foreach (Session x in Everyone(r))
                    SendGame(x, GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_NTF_UPDATE_JACKPOT_TOTAL_MONEY, new TimeoutSetting { TimeoutTicks = pot }.Deserialize);
        }

        static int SpinsToday(Account a) => a != null && a.CoolTimeDate.StartsWith(Today()) ? a.CoolTimeCount : 0;

        static bool CoolingDown(GameServer g, Account a) => a.CoolTimeDate.StartsWith(Today()) &&
            DateTime.UtcNow < DateTime.Parse(a.CoolTimeDate, CultureInfo.InvariantCulture).AddMinutes(ContentsRule(g, "cooltime_minutes", CoolTimeMinutes));

        /// <summary>A free-spin rule of the config's "contents" section (server-config.json's, where it gives one).</summary>
        static int ContentsRule(GameServer g, string key, int fallback) =>
            g.Config()["contents"] is JsonElement e && e.TryGetProperty(key, out JsonElement v) && v.TryGetInt32(out int n) ? n : fallback;

        static int TargetLevel(Account a) => (a.MissionLevel / 5 + 1) * 5;

        static Dictionary<string, object> LevelMission(Account a)
        {
            int level = a?.Level ?? 1, target = a == null ? 5 : TargetLevel(a);
            return new Dictionary<string, object>
            {
                ["can_apply"] = level >= target ? "YES" : "NO",
                ["user_level"] = level,
                ["target_level"] = target,
                ["target_reward"] = 10000L * target,
                ["last_apply_level"] = a?.MissionLevel ?? 0,
                ["current_step"] = target / 5,
                ["step_cnt"] = 20,
            };
        }
    }
}
