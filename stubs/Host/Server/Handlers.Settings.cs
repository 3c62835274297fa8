// Stands in for the servers' side of the settings screen: the push setting (contents web call /user/setpush, kept in
// the account and given back at sign-in as push_receive), the notices read (listed read from then on); and for
// the cross promotion's server (its fixed address is pointed here by the host: WWW.Hosts): one promotion and its image.
using System.Collections.Generic;
using System.Text.Json;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        static void RegisterSettings(GameServer g)
        {
            // SequenceContents.SetPush: {"push":"Y"|"N"}; the answer names the value kept.
            WebCalls["/user/setpush"] = (s, body) =>
            {
                string push = JsonDocument.Parse(body).RootElement.GetProperty("push").GetString() == "Y" ? "Y" : "N";
                if (s.Account == null) return new Dictionary<string, object> { ["msg"] = "not signed in" };
                g.State.Change(s.Account, a => a.Push = push);
                return new Dictionary<string, object> { ["push"] = push };
            };
            // PopupNotice.ConfirmNotice: the notice (its Slot in Grade) that the player opened; no answer is read.
            g.Tcp.On(8, SlotPacket.SlotKind.COM_REQ_CHK_NOTICE, req =>
            {
                int slot = req.Read<Level2>().Grade;
                if (req.Session.Account != null && !req.Session.Account.NoticesRead.Contains(slot)) g.State.Change(req.Session.Account, a => a.NoticesRead.Add(slot));
            });
            // CrossPromotion.GetData: the promotions (one), each an app's package id and its image address without ".png".
            g.Http.Routes["ExtNotify/ExtNotify.aspx"] = form => new Dictionary<string, object>
            {
                ["notilistcnt"] = 1,
                ["notilist"] = new List<object> { new Dictionary<string, object> { ["id"] = "com.example.puzzle", ["url"] = "http://" + Program.CrossPromotionHost + "/ExtNotify/banner" } },
            };
            // The image (the engine stand-in does not decode images).
            g.Http.Routes["ExtNotify/banner.png"] = form => "PNG";
        }
    }
}
