// Stands in for the billing service (service 6, BILL.PurchaseVerify): it never verifies a receipt. Every purchase
// check is answered unpaid (VerifyAnswer.Result = LOB_ERR_MONEY_PAID_FAIL, no chips) for the request's
// purchaseCustomID, so the client shows its own "VerifyFail" popup and the chips stay as they were. The chip
// products themselves come from the web call /shop/salelist (Handlers.WebCall.cs).
using System.Collections.Generic;
using App.Models;

namespace Host.Server
{
    public static partial class Handlers
    {
        /// <summary>The answer to a purchase check: unpaid.</summary>
        public const int PurchaseUnpaid = (int)ResultCode.LOB_ERR_MONEY_PAID_FAIL;

        static void RegisterShop(GameServer g)
        {
            // The in-game more-chips offers (PopupIngameMorechips): config productlist.class.<user class>.<room category>,
            // the srls of /shop/salelist that the popup shows (one slot each).
            var byCategory = new Dictionary<string, object> { ["1"] = "1,2,3", ["2"] = "2,3,1", ["3"] = "3,2,1", ["4"] = "3,2,1" };
            g.ExtraConfig["productlist"] = new Dictionary<string, object> { ["class"] = new Dictionary<string, object> { ["1"] = byCategory, ["2"] = byCategory, ["5"] = byCategory } };
            // The lobby's first-purchase offer (PopupFirstPurchase): config productlist.NBU.
            ((Dictionary<string, object>)g.ExtraConfig["productlist"])["NBU"] = "1,2,3";
            g.Tcp.On(6, PurchaseRequest.PurchaseRequestCode.PURCHASEVERIFY_REQ_NFY, req =>
            {
                VersionedRecord p = req.Read<VersionedRecord>();
                GameServer.Log("purchase check of " + p.productID + " for " + p.parameter1 + ": not verified (unpaid)");
                req.Reply(new PurchaseAnswer(PurchaseAnswer.PurchaseAnswerCode.PURCHASEVERIFY_ANS_NFY,
                    new VerifyAnswer { Result = PurchaseUnpaid, PurchaseCustomID = p.purchaseCustomID, Chips = 0 }));
            });
        }
    }
}
