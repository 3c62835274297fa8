/*
 * Drives the shop through the running program and checks each purchase path without any payment
 * completing. A log writer installed by the constructor collects engine lines, and tests find
 * popups by the "[PopupMessage] " line with the localized text, clearing the log before a touch so
 * older lines cannot match. Tests read or change the test server's account, config and TCP
 * handlers, or call InAppBuy directly with a receipt or a verify answer. The last test works on a
 * ShopInfo built in memory to check when a time sale ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App.Models;
using DataPool;
using Host.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shop and purchases through the running program: products from the stand-in, purchases that end
    /// unpaid (the billing plug-in's stand-in never takes a payment; the purchase check never verifies), then the rules they rest on.</summary>
    public class ShopTests : HostTest
    {
        /// <summary>
        /// Every access to this list locks it.
        /// </summary>
        readonly List<string> log = new List<string>();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test installs its own writer into a
        /// fresh list.
        /// </summary>
        public ShopTests() { EngineLoop.LogWriter = line => { lock (log) log.Add(line); }; }

        /// <summary>
        /// Substring match, so a line with a prefix or extra text still counts.
        /// </summary>
        bool Logged(string text) { lock (log) return log.Any(l => l.Contains(text)); }

        /// <summary>
        /// Text in the current language, so the expected popup lines follow the language setting.
        /// </summary>
        static string Text(string key) => SettingSystem.Instance.Localize(key);

        [Fact]
        public void ShopListsTheStandInsProducts()
        {
            StartToLobby();
            Command("send LobbyUI OnClickShop");
            Assert.True(PopupShop.IsVisible);
            // Each product's tile shows its chips and price.
            Assert.Equal(new[] { "100K $0.99", "500K $4.99", "1.2M $9.99" },
                PopupShop.Instance.GetComponentsInChildren<PopupProductItem>().Select(t => t.transform.Find("chip").GetComponent<UILabel>().text + " " + t.transform.Find("price").GetComponent<UILabel>().text));
        }

        [Fact]
        public void ANewAccountsShopButtonShowsTheStarterPackWithItsCountdown()
        {
            StartToLobby();
            // The stand-in's user class "1" for the account's first day: only the starter-pack offer is shown.
            Assert.True(Run(() => UnityEngine.Object.FindObjectsOfType<ShopButtonItem>().Length == 1, 10));
            ShopButtonItem offer = UnityEngine.Object.FindObjectOfType<ShopButtonItem>();
            Assert.Equal(BuyUserType.TimeSale_StarterPack, offer.buyUserType);
            // The countdown is read shortly after start, so it shows 23:58 or 23:59, just under
            // its full span.
            Assert.Matches("^23:5[89]$", offer.transform.Find("labelTimer").GetComponent<UILabel>().text);
            Assert.True(ContentsInfo.Instance.ShopInfoData.IsTimeSaleNow());
        }

        [Fact]
        public void MyChipsInAGameOpensTheShopOverTheRoom()
        {
            StartToLobby();
            Command("send VideoPoker MatchedRoom");
            // The room is ready once the game module is the video poker game, game messages are
            // enabled and the player is seated; on timeout the engine errors become the message.
            Assert.True(Run(() => GameModule.GameMain is Videopoker && GameNetwork.isGameMsgEnable && GameDefine.IsPlayerMe), string.Join(" | ", EngineLoop.Errors));
            Command("send MY OnClickMyChips");   // CasinoMyInfo.OnClickMyChips -> GameModule.OnClickBuyChips
            Assert.True(PopupShop.IsVisible);
            Assert.Equal(PopupTools.Layer.INGAME, PopupShop.Instance.transform.localPosition);
        }

        [Fact]
        public void ABrokeGuestSittingDownInAGameGetsTheMoreChipsOffer()
        {
            StartToLobby();
            // Sets the server's copy of the money to 0 before entering the room.
            Server.State.Change(Server.State.ByUsn(MyInfo.Instance.USN), a => a.Money = 0);
            Command("send VideoPoker MatchedRoom");
            // Videopoker.PlayerSitdown: below the least bet and no refill -> PopupTools.CreateIngameMorechipsPopup (a guest's).
            Assert.True(Run(() => PopupIngameMorechipsFB.IsVisible, 30), string.Join(" | ", EngineLoop.Errors));
            Assert.Equal(PopupTools.Layer.INGAME, PopupIngameMorechipsFB.Instance.transform.localPosition);
            // The first product of the config's list for the user class and the room's category.
            string first = GalvelioConfig.Instance.GetGameConfig(string.Format("productlist.class.1.{0}", GameDataMan.Instance.GetRoomCategory())).Split(',')[0];
            PopupProductItem tile = PopupIngameMorechipsFB.Instance.GetComponentInChildren<PopupProductItem>();
            Assert.Equal(first, tile.name);
            // The tile's chip label is the first product's rewardTotal in the short money format.
            Assert.Equal(CommonTools.MoneyFormat(long.Parse(ContentsInfo.Instance.ShopInfoData.saleList[first].rewardTotal)), tile.transform.Find("chip").GetComponent<UILabel>().text);
        }

        [Fact]
        public void PurchaseEndsUnpaidWithChipsUnchanged()
        {
            StartToLobby();
            // Client money, purchased chips and the server's money are recorded so that any change
            // shows.
            long money = MyInfo.Instance.PokerMoney, purchased = MyInfo.Instance.PurchasedChips, server = Server.State.ByUsn(MyInfo.Instance.USN).Money;
            Command("send LobbyUI OnClickShop");
            // The shop's first tile; the store answers not paid -> the code's failure popup, loading off.
            for (int touch = 0; touch < 2; touch++)
            {
                // The log is cleared per touch, so the second touch must produce its own failure
                // popup.
                lock (log) log.Clear();
                // 1 is the name of the shop's first tile object.
                Command("send 1 OnClick");
                Assert.True(Run(() => Logged("[PopupMessage] " + Text("Popup.Buy.PurchaseFail")), 5));
                // The loading popup must be gone as well, not only the message shown.
                Assert.True(Run(() => GameObject.Find("PopupLoading") == null, 5));
                Command("send PopupMessage OnClickOK");
                Assert.True(Run(() => GameObject.Find("PopupMessage") == null, 5));
            }
            // A receipt given by this test goes to the billing service, which does not verify it.
            InAppBuy.Instance.RequestPurchaseReward("{\"mOriginalJson\":\"{}\",\"mSignature\":\"none\"}");
            // The receipt's original JSON is empty, and the answer is the verify-failure popup.
            Assert.True(Run(() => Logged("[PopupMessage] " + Text("Popup.Buy.VerifyFail")), 10));
            Assert.Equal(money, MyInfo.Instance.PokerMoney);
            Assert.Equal(purchased, MyInfo.Instance.PurchasedChips);
            // The server account's money is compared too, so a credit on either side would fail
            // the test.
            Assert.Equal(server, Server.State.ByUsn(MyInfo.Instance.USN).Money);
        }

        [Fact]
        public void AVerifiedAnswerSetByTheTestAddsTheChips()
        {
            StartToLobby();
            long purchased = MyInfo.Instance.PurchasedChips;
            // Result 0 with Chips 100000 is handled as a verified purchase and raises
            // PurchasedChips by exactly 100000.
            InAppBuy.Instance.OnPurchaseVerify(new VerifyAnswer { Result = 0, Chips = 100000, PurchaseCustomID = "test" });
            Assert.Equal(purchased + 100000, MyInfo.Instance.PurchasedChips);
        }

        [Fact]
        public void TheChipCeilingRefusesAPurchase()
        {
            StartToLobby();
            // The ceiling is set 1000 above current money, so the touch is refused at once: the
            // message names the ceiling in short format and no loading popup appears.
            ContentsInfo.Instance.LimitMoney = MyInfo.Instance.PokerMoney + 1000;
            Command("send LobbyUI OnClickShop");
            lock (log) log.Clear();
            Command("send 1 OnClick");
            Assert.True(Logged("[PopupMessage] " + string.Format(Text("Popup.Shop.ExceedChipsPurchase"), CommonTools.MoneyFormat(ContentsInfo.Instance.LimitMoney))));
            Assert.Null(GameObject.Find("PopupLoading"));
        }

        [Fact]
        public void PendingReceiptIsResentWhenTheNextSessionOpens()
        {
            StartToLobby();
            int checks = 0;
            // Registers a TCP handler for the purchase-verify request that counts calls and
            // answers unpaid with the request's own PurchaseCustomID.
            Server.Tcp.On(6, PurchaseRequest.PurchaseRequestCode.PURCHASEVERIFY_REQ_NFY, req =>
            {
                checks++;
                VersionedRecord p = req.Read<VersionedRecord>();
                req.Reply(new PurchaseAnswer(PurchaseAnswer.PurchaseAnswerCode.PURCHASEVERIFY_ANS_NFY,
                    new VerifyAnswer { Result = Handlers.PurchaseUnpaid, PurchaseCustomID = p.purchaseCustomID }));
            });
            // Paused: the receipt waits in the queue.
            InAppBuy.Instance.SendMessage("OnApplicationPause", true);
            InAppBuy.Instance.RequestPurchaseReward("{\"mOriginalJson\":\"{}\",\"mSignature\":\"none\"}");
            Run(() => false, 1);
            Assert.Equal(0, checks);
            // The next session: the queue (within 60 s) is sent once, and answered unpaid.
            InAppBuy.Instance.SendMessage("OnApplicationPause", false);
            // Opening the session sends the queued receipt once.
            InAppBuy.Instance.OnCreateSession(null);
            Assert.True(Run(() => checks == 1 && Logged("[PopupMessage] " + Text("Popup.Buy.VerifyFail")), 10));
            // A second session finds the queue empty, so checks stays at 1.
            InAppBuy.Instance.OnCreateSession(null);
            Run(() => false, 1);
            Assert.Equal(1, checks);
        }

        [Fact]
        public void ATimeSaleEndsWhenItsTimeIsOver()
        {
            // Server time is fixed and local time is now; the sale ends one second after that
            // server time.
            var shop = new ShopInfo { serverDateTime = new DateTime(2030, 1, 1, 12, 0, 0), localDateTime = DateTime.UtcNow };
            shop.userClassInfo.userClass = "3";
            shop.userClassInfo.endDateTime = shop.serverDateTime.AddSeconds(1);
            Assert.True(shop.IsTimeSaleNow());
            // Moving the local start back 2 s counts as 2 s elapsed, which passes the end set 1 s
            // after the server time.
            shop.localDateTime = DateTime.UtcNow.AddSeconds(-2);   // two seconds have passed
            Assert.False(shop.IsTimeSaleNow());
            // A season event counts its own end instead.
            shop.shopEventInfo.isActive = true;
            shop.shopEventInfo.endDateTime = shop.serverDateTime.AddDays(1);
            Assert.True(shop.IsTimeSaleNow());
        }
    }
}
