// Stands in for the game's servers on the start path: the membership web server (guest registration, sign-in by
// saved token, event log), the connection manager (CreateSession, CheckAlive), the login service (InitLobby) and
// the lobby service (JoinLobby). Other files add the contents web calls (Handlers.WebCall.cs) and the community
// service (Handlers.Community.cs). To add a request: Tcp.On(service, kind, handler) or Http.Routes[path].
using System;
using System.Collections.Generic;
using System.Net;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        public static void Register(GameServer g)
        {
            RegisterMembership(g);
            RegisterConnection(g);
            RegisterWebCalls(g);
            RegisterCommunity(g);
            RegisterRoom(g);
            RegisterVideoPoker(g);
            RegisterLobby(g);
            RegisterShop(g);
            RegisterSportsBook(g);
            RegisterSignIn(g);
            RegisterSlots(g);
            RegisterTournament(g);
            RegisterSlotsCDH(g);
            RegisterSlotsAB(g);
            RegisterBaccarat(g);
            RegisterBlackjack(g);
            RegisterSettings(g);
        }

        /// <summary>A fresh answer packet of the class that the client's AnswerTable reads for the message (null when it
        /// has none: then the client keeps a null peer).</summary>
        public static IBinaryPacket Blank(NetMessage message)
        {
            Type t = AnswerTable.Find(message.GetType(), message.Id);
            return t == null ? null : (IBinaryPacket)Activator.CreateInstance(t);
        }

        /// <summary>Sends the message with a blank packet of the class that the client reads for it.</summary>
        public static void ReplyBlank(Request req, NetMessage message)
        {
            message.Peer = Blank(message);
            req.Reply(message);
        }

        // ---- membership web server (MembershipManager through MembershipUtil.WebRequest*) ----
        static void RegisterMembership(GameServer g)
        {
            // First start: a new guest. The client keeps acc_token and signs in with it later.
            g.Http.Routes["account_mobile/join"] = form =>
            {
                if (Form(form, "route") != "G") return Http.Error("400", "only guest registration is served");
                return Http.Ok(SignInBody(g.State.NewGuest()), g.Config());
            };
            // Later starts: the saved token (escaped once more by the client). An unknown token is code 204.
            g.Http.Routes["auth_mobile/login"] = form =>
            {
                Account a = g.State.ByToken(WebUtility.UrlDecode(Form(form, "acc_token")));
                return a == null ? Http.Error("204", "unknown access token") : Http.Ok(SignInBody(a), g.Config());
            };
            // EventLog posts its lines to <contentsserver>/log/client and /log/push.
            g.Http.Routes["contents/log/*"] = form => Http.Ok(null);
        }

        static string Form(Dictionary<string, string> form, string key) => form.TryGetValue(key, out string v) ? v : "";

        static Dictionary<string, object> SignInBody(Account a) => new Dictionary<string, object>
        {
            ["acc_token"] = a.Token,
            ["usn"] = a.Usn,
            ["usr_id"] = WebUtility.UrlEncode(a.UserId),
            ["nickname"] = WebUtility.UrlEncode(a.Nickname),
            ["mem_type"] = a.MemType,
            ["img_url"] = "",
            ["push_receive"] = a.Push,
        };

        // ---- connection manager (service 0), login (1), lobby (3) ----
        static void RegisterConnection(GameServer g)
        {
            // Sequence.CreateSession: USN and auth key; answered with the result and the config, then the web calls
            // bundled in the request are answered as LRBGW.WebCall answers.
            g.Tcp.On(0, ModeEntry.ModeKind.CONNECTION_CREATE_SESSION_REQ, req =>
            {
                ComplexEntity p = req.Read<ComplexEntity>();
                Account a = g.State.ByUsn(p.Id);
                ResultCode result = SessionResult(g, req.Session, a, p.Title);
                bool ok = result == ResultCode.CON_ERR_CONNECT_SUCCESS;
                if (ok) { req.Session.Account = a; req.Session.Usn = a.Usn; }
                // The account's previous link dropped in a room: the server reconnects the session to that room.
                Room back = ok ? Dropped(a) : null;
                req.Reply(new KindEntry(KindEntry.KindCode.CONNECTION_CREATE_SESSION_ANS, new FlaggedRecord
                {
                    Width = (int)(back != null ? ResultCode.CON_ERR_CONNECT_RECONNECT : result),
                    Height = back != null ? (int)LogicalAddressType.Room : 0,
                    Items = back?.Id ?? new Size3D(),
                    Caption = ok ? g.ConfigJson() : "",
                }));
                if (!ok || p.Attributes == null) return;
                foreach (AttributeItem call in p.Attributes) WebCall(g, req.Session, call.Priority, call.Category, call.Description);
            });
            // The client's answer to the server's keep-alive check (Tcp.AliveCheckSeconds): nothing more to do.
            g.Tcp.On(0, ModeEntry.ModeKind.CONNECTION_ALIVE_CHECK_REQ, req => { });
            // SequenceLobby: InitLobby, then JoinLobby; the join answer carries the result in AccountRecord.Number and
            // the player's money in AccountRecord.Balance.
            g.Tcp.On(1, ModeEntry.ModeKind.CONNECTION_FORCE_LOBBY_ADDRESS_REQ, req =>
            {
                req.Read<LabeledGroup>();
                ReplyBlank(req, new PhaseEntry(PhaseEntry.PhaseCode.LOGIN_INIT_LOBBY_ANS));
            });
            g.Tcp.On(3, AlertMessage.AlertLevel.JoinLobby, req =>
            {
                req.Read<Profile4>();
                req.Session.InLobby = true;
                req.Reply(new StatusMessage(StatusMessage.StatusCode.JoinLobby, new AccountRecord { Number = (int)ResultCode.OK, Balance = g.State.ByUsn(req.Session.Usn)?.Money ?? 0 }));
            });
        }
    }
}
