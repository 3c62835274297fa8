// Stands in for the contents web server, whose calls the client tunnels through the game server (LRBGW.WebCall,
// service 9): request TextRecord2 {Code = key, Summary = <membership.contentsserver> + path, Notes = JSON body},
// answer NamedCounter2 {Major = key, Name = {"status","code","body"}} (read by SequenceContents.OnWebCallAnswer).
// Sequence.CreateSession bundles /shop/salelist, /refill/info and /bonus/report in its request.
// To add a call: WebCalls["/path"] = (session, body) => the "body" object of the reply.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        /// <summary>Web calls by path below the contents server; each returns the reply's "body".</summary>
        public static readonly Dictionary<string, Func<Session, string, object>> WebCalls = new Dictionary<string, Func<Session, string, object>>
        {
            // SequenceContents.OnGetSaleList: the chip products and the server's time.
            ["/shop/salelist"] = (s, body) => new Dictionary<string, object>
            {
                ["money"] = new List<object> { Product("1", "100,000 Chips", "0.99", 100000), Product("2", "500,000 Chips", "4.99", 500000), Product("3", "1,200,000 Chips", "9.99", 1200000) },
                ["user_class"] = UserClass(s.Account),
                ["server_datetime"] = Now(),
            },
            // SequenceContents.OnGetRefillInfo: a refill is offered when the chips are gone and today's refills are not
            // used up; the refills left today.
            ["/refill/info"] = (s, body) => new Dictionary<string, object>
            {
                ["can_refill"] = s.Account != null && s.Account.Money <= 0 && RefillsUsed(s.Account) < RefillsADay ? "YES" : "NO",
                ["refill_cnt"] = RefillsADay - RefillsUsed(s.Account),
                ["last_refill_date"] = s.Account?.RefillDate ?? "",
                ["server_date"] = Now(),
            },
            // /bonus/report and the other lobby calls: Handlers.Lobby.cs; the purchase check: Handlers.Shop.cs.
        };

        static void RegisterWebCalls(GameServer g)
        {
            g.Tcp.On(9, ChannelEntry.ChannelCode.WebCall, req =>
            {
                TextRecord2 p = req.Read<TextRecord2>();
                WebCall(g, req.Session, p.Code, p.Summary, p.Notes);
            });
        }

        /// <summary>Answers one web call (key, full URL, JSON body) on the session, from service 9.</summary>
        static void WebCall(GameServer g, Session session, int key, string url, string body)
        {
            string path = url != null && url.StartsWith(g.ContentsServer) ? url.Substring(g.ContentsServer.Length) : url;
            Dictionary<string, object> reply;
            if (WebCalls.TryGetValue(path ?? "", out var call))
                reply = new Dictionary<string, object> { ["status"] = "OK", ["code"] = "0", ["body"] = call(session, body) };
            else
            {
                GameServer.Log("no web call " + path + " (answered ERROR)");
                reply = Http.Error("404", "not served by the stand-in: " + path);
            }
            session.Send(9, new LayerEntry(LayerEntry.LayerCode.WebCall, new NamedCounter2 { Major = key, Name = JsonSerializer.Serialize(reply) }));
        }

        static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");

        static int RefillsUsed(Account a) => a != null && a.RefillDate == Today() ? a.RefillCount : 0;

        /// <summary>The shop's user class (ShopButton's offer; no account has bought here, a purchase is never verified):
        /// "1", the starter pack, until a day after the account was made (its end is the offer's countdown); "2", the
        /// first-purchase sale (PopupSpecialOffer), until the seventh day's end; then "5", the plain shop.</summary>
        static Dictionary<string, object> UserClass(Account a)
        {
            DateTime made = DateTime.ParseExact(a?.Created ?? Now(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), end = made.AddDays(1);
            bool sale = end <= DateTime.UtcNow;
            if (sale) end = made.AddDays(7);
            return new Dictionary<string, object> { ["class"] = end <= DateTime.UtcNow ? "5" : sale ? "2" : "1", ["end_datetime"] = end.ToString("yyyy-MM-dd HH:mm:ss") };
        }

        static Dictionary<string, object> Product(string srl, string name, string usd, long chips) => new Dictionary<string, object>
        {
            ["srl"] = srl,
            ["name"] = name,
            ["google_id"] = "chips_" + srl,
            ["price"] = new Dictionary<string, object> { ["usd"] = usd },
            ["price_discount"] = new Dictionary<string, object> { ["usd"] = usd },
            ["price_discount_rate"] = "0",
            ["msn"] = 0,
            ["reward"] = new Dictionary<string, object> { ["base"] = chips.ToString(), ["total"] = chips.ToString(), ["rate"] = "0" },
            ["type"] = "M",
            ["class"] = srl == "3" ? "0" : "2",   // "1": kept off the shop's tiles (PopupShop), "2": the special offer's two
        };
    }
}
