// Stands in for the game server's account store: the accounts (token, email, password, money, friends) that the
// membership web server and the game server share. Kept in memory and written to accounts.json in the host's data
// folder, so that a client's saved token is still known after the host restarts (an unknown guest token only gets
// the client's retry popup).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Host.Server
{
    public class Account
    {
        public int Usn { get; set; }
        public string Token { get; set; } = "";
        public string MemType { get; set; } = "G";
        public string UserId { get; set; } = "";
        public string Email { get; set; } = "";
        public string Password { get; set; } = "";
        public string Nickname { get; set; } = "";
        public long Money { get; set; }
        public List<int> Friends { get; set; } = new List<int>();
        // Lobby contents (Handlers.Lobby.cs): level, the day the daily bonus was last taken (none yet: a new account's
        // welcome bonus is due), days in a row, cool-time spins today and the last one's time (UTC), refills today.
        public int Level { get; set; } = 1;
        /// <summary>The player whose invitation code this player entered (0: none yet).</summary>
        public int InvitedBy { get; set; }
        /// <summary>How many of server-config.json's gifts the player got.</summary>
        public int GiftsGiven { get; set; }
        public string BonusDate { get; set; } = "";
        public int AttendDay { get; set; } = 1;
        public int CoolTimeCount { get; set; }
        public string CoolTimeDate { get; set; } = "";
        public int RefillCount { get; set; }
        public string RefillDate { get; set; } = "";
        public int MissionLevel { get; set; }
        /// <summary>The games (SSN; a slot machine as the slot lobby's) whose rooms the account joined, and whether the
        /// all-games mission was paid (Handlers.Lobby.cs).</summary>
        public List<int> Played { get; set; } = new List<int>();
        public bool TourPaid { get; set; }
        /// <summary>Whether the upgrade's welcome bonus was given (Handlers.Community.cs).</summary>
        public bool UpgradeBonusGiven { get; set; }
        /// <summary>Points toward the next level (a point a hundred chips staked; Handlers.Lobby.cs).</summary>
        public int LevelPoints { get; set; }
        /// <summary>When the account was made (UTC): its first day is the shop's starter-pack day (Handlers.WebCall.cs).</summary>
        public string Created { get; set; } = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>Push messages wanted ("Y"/"N"; Handlers.Settings.cs).</summary>
        public string Push { get; set; } = "Y";
        /// <summary>The notices (their Slot) that the player opened (Handlers.Settings.cs).</summary>
        public List<int> NoticesRead { get; set; } = new List<int>();
    }

    public class State
    {
        const long StartMoney = 1000000;
        static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { WriteIndented = true };
        readonly object sync = new object();
        readonly string file;
        readonly Random random = new Random();
        List<Account> accounts = new List<Account>();
        /// <summary>Friend requests, private messages, gifts and profile images (in memory; Handlers.Community.cs).</summary>
        public readonly CommunityState Community = new CommunityState();

        /// <param name="folder">where accounts.json is kept; null keeps the accounts in memory only</param>
        public State(string folder)
        {
            if (folder == null) return;
            file = Path.Combine(folder, "accounts.json");
            if (File.Exists(file)) accounts = JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(file)) ?? accounts;
        }

        /// <summary>A new guest account with a fresh alphanumeric token.</summary>
        public Account NewGuest()
        {
            lock (sync)
            {
                int usn = accounts.Count == 0 ? 100001 : accounts[accounts.Count - 1].Usn + 1;
                var a = new Account { Usn = usn, Token = NewToken(), UserId = "guest" + usn, Nickname = "Guest" + usn, Money = StartMoney };
                accounts.Add(a);
                Save();
                return a;
            }
        }

        public int Count { get { lock (sync) return accounts.Count; } }

        public Account ByToken(string token)
        {
            lock (sync) return string.IsNullOrEmpty(token) ? null : accounts.Find(a => a.Token == token);
        }

        public Account ByUsn(int usn)
        {
            lock (sync) return accounts.Find(a => a.Usn == usn);
        }

        /// <summary>The member (not guest) account signed up with the e-mail (case-insensitive).</summary>
        public Account ByEmail(string email)
        {
            lock (sync) return string.IsNullOrEmpty(email) ? null : accounts.Find(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A new e-mail member account ("S") with a fresh token.</summary>
        public Account NewMember(string email, string password)
        {
            Account a = NewGuest();
            Change(a, x => { x.MemType = "S"; x.Email = x.UserId = email; x.Password = password; x.Nickname = email.Split('@')[0]; });
            return a;
        }

        /// <summary>Gives the account a fresh token (sign-in after a logout, migration); returns it.</summary>
        public string NewTokenFor(Account a)
        {
            lock (sync) { a.Token = NewToken(); Save(); return a.Token; }
        }

        /// <summary>Runs a change on an account under the lock and writes the store.</summary>
        public void Change(Account a, Action<Account> change)
        {
            lock (sync) { change(a); Save(); }
        }

        string NewToken()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var c = new char[32];
            for (int i = 0; i < c.Length; i++) c[i] = chars[random.Next(chars.Length)];
            return new string(c);
        }

        void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(accounts, Indented));
        }
    }
}
