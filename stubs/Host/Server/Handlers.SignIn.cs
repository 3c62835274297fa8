// Stands in for the membership web server's account pages (MembershipManager through MembershipUtil.WebRequest*):
// e-mail accounts ("S", the code's "Torbetia") with their password and token, sign-up, a guest's upgrade to an e-mail
// account, the temporary-password mail (recorded, never sent), logout and token checks. The client sends the e-mail
// Base64-encoded and the token URL-escaped once more. Error codes are the ones the client has texts for:
// 201 a Facebook account, 204 no such account, 205 wrong password.
// Facebook routes ("F") are refused: the Facebook SDK's stand-in never signs in, so no Facebook token comes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        /// <summary>The e-mails that asked for a temporary password (passwd/mail), in order.</summary>
        public static readonly ConcurrentQueue<string> PasswordMails = new ConcurrentQueue<string>();

        static void RegisterSignIn(GameServer g)
        {
            // EventLog.SendLogToWeb posts "param" = Base64 of {"USN","Platform","Param"} and decodes the reply as Base64.
            g.Http.Routes["contents/log/*"] = form =>
            {
                string line;
                try { line = Encoding.UTF8.GetString(Convert.FromBase64String(Form(form, "param"))); }
                catch (FormatException) { return Http.Error("400", "param is not Base64"); }
                ClientLogs.Enqueue(line);
                GameServer.Log("event log: " + line);
                return Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"status\":\"OK\"}"));
            };
            // The maintenance notice page (config maintenance.noticeurl = <MembershipUrl>notice/{0}) that PopupWebview
            // shows: its link "uniwebview://cancel" closes the notice (MaintenanceInfo.OnClickMaintenanceNotice).
            g.Http.Routes["notice/*"] = form => "<html><body><p>The service is down for maintenance.</p><a href=\"uniwebview://cancel\">Close</a></body></html>";
            // The session's renewal of an expired token: a new token, then the usual sign-in by token.
            Func<Dictionary<string, string>, object> loginByToken = g.Http.Routes["auth_mobile/login"];
            g.Http.Routes["auth_mobile/login"] = form =>
            {
                string token = WebUtility.UrlDecode(Form(form, "acc_token"));
                Account a = g.State.ByToken(token);
                if (a != null && ExpiredTokens.TryRemove(token, out _)) form["acc_token"] = WebUtility.UrlEncode(g.State.NewTokenFor(a));
                return loginByToken(form);
            };
            // TorbetiaLogin / SignUp / ForgotPassword ask first whether the e-mail has an account.
            g.Http.Routes["account/exists"] = form =>
            {
                Account a = g.State.ByEmail(Email(form));
                return a == null ? Http.Error("204", "no account with this e-mail") : Http.Ok(new Dictionary<string, object> { ["mem_type"] = a.MemType });
            };
            // E-mail and password: the account's token, with which the client then signs in (auth_mobile/login route S).
            g.Http.Routes["valid/account"] = form =>
            {
                Account a = g.State.ByEmail(Email(form));
                if (a == null) return Http.Error("204", "no account with this e-mail");
                if (a.MemType == "F") return Http.Error("201", "a Facebook account");
                if (a.Password != Form(form, "passwd")) return Http.Error("205", "wrong password");
                string token = string.IsNullOrEmpty(a.Token) ? g.State.NewTokenFor(a) : a.Token;
                return Http.Ok(new Dictionary<string, object> { ["acc_token"] = token, ["push_receive"] = a.Push });
            };
            // Registration: route G (a new guest, as before) or S (a new e-mail account).
            Func<Dictionary<string, string>, object> guestJoin = g.Http.Routes["account_mobile/join"];
            g.Http.Routes["account_mobile/join"] = form =>
            {
                switch (Form(form, "route"))
                {
                    case "G": return guestJoin(form);
                    case "S":
                        string email = Email(form);
                        if (email.Length == 0 || Form(form, "passwd").Length == 0) return Http.Error("400", "e-mail and password needed");
                        if (g.State.ByEmail(email) != null) return Http.Error("202", "this e-mail already has an account");
                        return Http.Ok(SignInBody(g.State.NewMember(email, Form(form, "passwd"))), g.Config());
                    default: return Http.Error("3", "no Facebook sign-in here");
                }
            };
            // A signed-in guest becomes an e-mail account (route S): same account, new token; the client stages it and
            // signs in again with it.
            g.Http.Routes["migrate/user"] = form =>
            {
                if (Form(form, "route") != "S") return Http.Error("3", "no Facebook sign-in here");
                Account a = g.State.ByToken(WebUtility.UrlDecode(Form(form, "acc_token")));
                if (a == null) return Http.Error("204", "unknown access token");
                string email = Email(form);
                Account other = g.State.ByEmail(email);
                if (other != null) return Http.Error(other.MemType == "F" ? "201" : "207", "this e-mail already has an account");
                g.State.Change(a, x => { x.MemType = "S"; x.Email = x.UserId = email; x.Password = Form(form, "passwd"); x.Nickname = email.Split('@')[0]; });
                g.State.NewTokenFor(a);
                return Http.Ok(SignInBody(a));
            };
            // Forgot password: recorded, no mail is sent.
            g.Http.Routes["passwd/mail"] = form =>
            {
                string email = Email(form);
                if (g.State.ByEmail(email) == null) return Http.Error("204", "no account with this e-mail");
                PasswordMails.Enqueue(email);
                GameServer.Log("temporary password mail for " + email + " (recorded, not sent)");
                return Http.Ok(null);
            };
            g.Http.Routes["passwd/change"] = form =>
            {
                Account a = g.State.ByToken(WebUtility.UrlDecode(Form(form, "acc_token")));
                if (a == null) return Http.Error("204", "unknown access token");
                g.State.Change(a, x => x.Password = Form(form, "passwd"));
                return Http.Ok(null);
            };
            // Logout ends the token; an e-mail account gets a new one at its next sign-in.
            g.Http.Routes["logout/user"] = form =>
            {
                Account a = g.State.ByToken(WebUtility.UrlDecode(Form(form, "acc_token")));
                if (a == null) return Http.Error("204", "unknown access token");
                g.State.Change(a, x => x.Token = "");
                return Http.Ok(null);
            };
            // MembershipManager.ReAuth: the token is still good.
            g.Http.Routes["valid/token"] = form =>
            {
                Account a = g.State.ByToken(WebUtility.UrlDecode(Form(form, "acc_token")));
                return a == null ? Http.Error("204", "unknown access token") : Http.Ok(new Dictionary<string, object> { ["acc_token"] = a.Token });
            };
        }

        /// <summary>Tokens that the game server counts as expired: CreateSession answers ATH_ERR_EXPIRED_TOKEN, and the
        /// client's renewal (auth_mobile/login) gets a new token.</summary>
        public static readonly ConcurrentDictionary<string, bool> ExpiredTokens = new ConcurrentDictionary<string, bool>();

        /// <summary>The next CreateSession finds its token expired (server-config.json: {"standin":{"expire_next_session":true}}).</summary>
        public static volatile bool ExpireNextSession;

        /// <summary>The event log's lines (log/client, log/push) as the client posted them: the decoded JSON of "param".</summary>
        public static readonly ConcurrentQueue<string> ClientLogs = new ConcurrentQueue<string>();

        /// <summary>CreateSession's result: unknown token, expired token, the service down for maintenance (config
        /// maintenance.open set to a false word), else success.</summary>
        static ResultCode SessionResult(GameServer g, Session current, Account a, string token)
        {
            if (a == null || a.Token != token) return ResultCode.ATH_ERR_NOTFOUND_TOKEN;
            if (ExpireNextSession) { ExpireNextSession = false; ExpiredTokens[token] = true; }
            if (ExpiredTokens.ContainsKey(token)) return ResultCode.ATH_ERR_EXPIRED_TOKEN;
            if (g.ExtraConfig.TryGetValue("maintenance", out object m) && m is JsonElement e && e.ValueKind == JsonValueKind.Object &&
                e.TryGetProperty("open", out JsonElement open) && Array.IndexOf(new[] { "false", "no", "x", "closed", "close" }, open.ToString().Trim().ToLower()) >= 0)
                return ResultCode.CON_ERR_CONNECT_SERVICE_DOWN;
            // The same account signed in elsewhere: its older session gets the duplicate notice (PopupDisconnected).
            foreach (Session old in g.Tcp.Sessions)
                if (old.Usn == a.Usn && old.Connected && old.Account != null)
                    NoticeDisconnect(old, ResultCode.CON_ERR_CONNECT_DUPLICATE);
            ScheduleNotices(g);
            return ResultCode.CON_ERR_CONNECT_SUCCESS;
        }

        /// <summary>Seconds after the first sign-in of the run at which the signed-in sessions get the disconnect notice
        /// and the shutdown notice (server-config.json: {"standin":{"disconnect_after":20,"shutdown_after":60}}); 0: none.</summary>
        public static double DisconnectAfter, ShutdownAfter;

        static void ScheduleNotices(GameServer g)
        {
            Notice(g, DisconnectAfter, "disconnect", s => NoticeDisconnect(s, ResultCode.CON_ERR_SOCKET_CLOSE_SERVER));
            Notice(g, ShutdownAfter, "shutdown", s => NoticeShutdown(s, ServiceId.LevelOne));
            DisconnectAfter = ShutdownAfter = 0;
        }

        static void Notice(GameServer g, double seconds, string name, Action<Session> send)
        {
            if (seconds > 0)
                System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
                {
                    foreach (Session s in g.Tcp.Sessions)
                        if (s.Account != null && s.Connected) { GameServer.Log(name + " notice to usn " + s.Usn); send(s); }
                });
        }

        /// <summary>The server's disconnect notice to a session (CONNECTION.Disconnect): its reason, e.g.
        /// CON_ERR_CONNECT_DUPLICATE (the duplicate sign-in message), CON_ERR_CONNECT_SERVICE_DOWN (the maintenance
        /// notice) or another code (the disconnected popup).</summary>
        public static void NoticeDisconnect(Session s, ResultCode reason) =>
            s.Send(0, new KindEntry(KindEntry.KindCode.CONNECTION_DISCONNECT_NTF, new RankRecord { Rank = (int)reason }));

        /// <summary>The server's shutdown notice to a session (CONNECTION.ServerShutdown): the service that goes down.</summary>
        public static void NoticeShutdown(Session s, ServiceId service) =>
            s.Send(0, new KindEntry(KindEntry.KindCode.ServerShutdown, new ScoreRecord2 { Score = (int)service }));

        /// <summary>server-config.json in the data folder: more config sections for the stand-in to hand out, e.g.
        /// {"appinfo":{"minreq_version":"2.0.0","installurl":"..."}} or {"maintenance":{"open":"false","noticeurl":"..."}};
        /// "standin" sets the stand-in's own switches.</summary>
        public static void ReadServerConfig(GameServer g, string dataFolder)
        {
            string file = dataFolder == null ? null : Path.Combine(dataFolder, "server-config.json");
            if (file == null || !File.Exists(file)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                if (doc.RootElement.TryGetProperty("standin", out JsonElement own))
                {
                    if (own.TryGetProperty("disconnect_after", out JsonElement after)) DisconnectAfter = after.GetDouble();
                    if (own.TryGetProperty("shutdown_after", out after)) ShutdownAfter = after.GetDouble();
                }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    if (p.Name != "standin") g.ExtraConfig[p.Name] = p.Value.Clone();
                    else if (p.Value.TryGetProperty("expire_next_session", out JsonElement x) && x.ValueKind == JsonValueKind.True) ExpireNextSession = true;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                if (doc.RootElement.TryGetProperty("standin", out JsonElement s) && s.TryGetProperty("sportsbook_clock", out JsonElement rate)) SportsBookStandIn.ClockRate = rate.GetDouble();
            GameServer.Log("config from " + file + ": " + string.Join(", ", g.ExtraConfig.Keys));
        }

        /// <summary>The form's e-mail, sent Base64-encoded (MembershipUtil.Base64Encode).</summary>
        static string Email(Dictionary<string, string> form)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(Form(form, "email"))).Trim(); }
            catch (FormatException) { return ""; }
        }
    }
}
