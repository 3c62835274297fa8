/*
 * Drives the lobby's features through the running client and the test server, then checks their
 * rules on the client's objects directly. The constructor fixes the wheel at slot 3 and empties
 * the queued cards, so rewards and deals are predictable; Dispose puts the random slot back. Tests
 * change the server account through Me and Server.State.Change, then trigger screens with Command
 * or SequenceContents. They wait with Run and compare the server's money and level with MyInfo and
 * ContentsInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DataPool;
using Host.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The lobby's jobs through the running program (host scenes and the server stand-in), then their rules.</summary>
    public class LobbyTests : HostTest
    {
        /// <summary>
        /// NextCards is locked while cleared because the server's handlers also read it.
        /// </summary>
        public LobbyTests() { Handlers.WheelSlot = () => 3; lock (Handlers.NextCards) Handlers.NextCards.Clear(); }

        public override void Dispose()
        {
            // Restores a random slot over the whole WheelTable, so later tests do not keep the
            // fixed slot 3.
            Handlers.WheelSlot = () => new System.Random().Next(Handlers.WheelTable.Length);
            base.Dispose();
        }

        /// <summary>
        /// Fetched afresh from the server on each access, so it always shows the latest saved
        /// values.
        /// </summary>
        Account Me => Server.State.ByUsn(MyInfo.Instance.USN);

        /// <summary>
        /// Tells copies of a component apart by the name of their direct parent, for example the
        /// wheel popup under "DailyBonus".
        /// </summary>
        static T Shown<T>(string parent) where T : Component =>
            UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.transform.parent != null && c.transform.parent.name == parent);

        [Fact]
        public void DailyBonusWheelStopsOnTheServersSlotAndTheClaimShowsTheNewBalance()
        {
            StartToLobby();
            // A new account's first session had the welcome bonus; the next day's session asks again (/bonus/report).
            Server.State.Change(Me, a => a.BonusDate = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd"));
            long before = Me.Money;
            SequenceContents.Instance.GetBonusInfo();

            Assert.True(Run(() => Shown<DailyBonusPopup>("DailyBonus") != null, 20), string.Join(" | ", EngineLoop.Errors));
            // The wheel stands on slot 3 of 10 (108 degrees), the slot of the reward the server gave.
            Assert.Equal(108f, GameObject.Find("wheelObj").transform.localEulerAngles.z, 1);
            Assert.True(Me.Money > before);
            // The client's balance matches the server's after the reward.
            Assert.Equal(Me.Money, MyInfo.Instance.PokerMoney);

            Command("send dailyBonusPopup OnClickClaim");
            // A condition that never holds makes Run a plain 0.3-second wait.
            Run(() => false, 0.3);
            Assert.True(LobbyUI.Instance.gameObject.activeInHierarchy);
            Assert.False(Sequence.Instance.ShowDailyBonus);
        }

        [Fact]
        public void CoolTimeSpinAddsTheServersRewardAndStartsTheCountdown()
        {
            StartToLobby();
            long before = Me.Money;
            Command("send CoolTimeButton OnClickCoolTimeBonus");
            // With the slot fixed at 3, the reward is WheelTable[3]; the count goes from 0 to 1.
            Assert.True(Run(() => MyInfo.Instance.CoolTimeCount == 1 && MyInfo.Instance.PokerMoney == before + Handlers.WheelTable[3], 20),
                string.Join(" | ", EngineLoop.Errors));
            Assert.Equal(before + Handlers.WheelTable[3], Me.Money);
            // The spin game closed itself; the next free spin waits for the interval, also after a new start.
            Assert.Null(Shown<DailyBonusWheel>("coolTimeSpinGame"));
            // After a new start the count comes back from the server as 1, with the button off and
            // the countdown showing.
            Restart();
            Assert.True(Run(() => MyInfo.Instance.CoolTimeCount == 1, 10));
            Assert.False(Find("CoolTimeButton/on").activeSelf);
            Assert.True(Find("CoolTimeButton/countDown").activeSelf);
        }

        [Fact]
        public void MegaSpinAsksForItsReadyInfoAndDoesNotSpinWithoutTheItem()
        {
            StartToLobby();
            // The daily maximum together with a cool time of now puts the button into its
            // mega-spin state.
            MyInfo.Instance.CoolTimeCount = ContentsInfo.Instance.CooltimeDailyMaxCount;
            ClientInfo.Instance.CoolTime = DateTime.UtcNow;   // the count-down (MEGASPIN) state
            long money = Me.Money;
            Command("send CoolTimeButton OnClickCoolTimeBonus");
            Assert.True(Run(() => ContentsInfo.Instance.MegaSpinReadyInfoData != null, 20));
            // The flag arrives as the text "false", not as a bool.
            Assert.Equal("false", ContentsInfo.Instance.MegaSpinReadyInfoData.isHaveMegaSpinItem);
            Command("send coolTimeSpinGame OnClickMegaSpin");
            // A one-second wait lets any answer arrive; no bonus info and unchanged money show
            // that no spin happened.
            Run(() => false, 1);
            Assert.Null(ContentsInfo.Instance.MegaSpinBonusInfo);
            Assert.Equal(money, Me.Money);
        }

        [Fact]
        public void RefillWhenBrokeSetsTheServersMoney()
        {
            StartToLobby();
            Server.State.Change(Me, a => a.Money = 0);
            MyInfo.Instance.PokerMoney = 0;
            // With money at 0 on both sides, the refill is allowed.
            SequenceContents.Instance.DoRefill(0);   // what PopupRefillBtn.OnClick and CasinoBuyMoney.OnClickRefill send
            Assert.True(Run(() => MyInfo.Instance.PokerMoney == Handlers.RefillMoney, 10));
            Assert.Equal(Handlers.RefillMoney, Me.Money);
            // Once used, the refill is no longer offered while money remains.
            Assert.False(ContentsInfo.Instance.CanRefill);
        }

        [Fact]
        public void MissionsNotReachedShowTheirCheerUpNotes()
        {
            StartToLobby();
            Command("send LobbyUI OnClickEarnFreeChips");
            Assert.True(Run(() => ContentsInfo.Instance.LevelMissionInfoData2 != null && ContentsInfo.Instance.AllGamePlayInfoData != null, 10));
            Command("send RewardMissionItemLevel OnClick");
            // Showing searches the labels that are active in the scene for a name and text pair.
            Assert.True(Showing("message", "Reach level 5 and get a reward!") && Showing("reward", "50K"));
            Command("send RewardMissionItemPlayGame OnClick");
            // A new account has played none of the 4 games.
            Assert.True(Showing("message", "Play 4 more of the 4 games and get a reward!") && Showing("reward", "100K"));
        }

        [Fact]
        public void TheAllGamesMissionPaysOnceEveryGameWasPlayed()
        {
            StartToLobby();
            // Recording every tour game as played makes the mission count 4/4 and lets it pay.
            Server.State.Change(Me, a => a.Played.AddRange(Handlers.TourGames));
            long before = Me.Money;
            Command("send LobbyUI OnClickEarnFreeChips");
            Assert.True(Run(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "count" && l.text == "4/4") && ContentsInfo.Instance.AllGamePlayInfoData.canApply, 10));
            Command("send RewardMissionItemPlayGame OnClick");
            Assert.True(Run(() => Me.Money == before + Handlers.TourReward, 10));
            Command("send RewardMissionItemPlayGame OnClick");
            Run(() => false, 1);
            // The second click pays nothing: after a one-second wait the money is still the single
            // reward above.
            Assert.Equal(before + Handlers.TourReward, Me.Money);
        }

        [Fact]
        public void TheTablesJackpotShowsThePotThatStakesFeed()
        {
            StartToLobby();
            // The pot is read from the handlers before play, as the base for the check after the
            // deal.
            long pot = Handlers.JackpotPot, before = Me.Money;
            Func<string> shown = () => UnityEngine.Object.FindObjectOfType<PokerJackpotMoney>()?.MoneyLabel.text;
            Command("send VideoPoker MatchedRoom");
            Assert.True(Run(() => shown() == pot.ToString("#,0") && UnityEngine.Object.FindObjectOfType<Videopoker>().State == App.Models.VideopokerState.VPS_Reset, 20));
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            Assert.True(Run(() => Me.Money == before - 1000, 10));
            // For one second the shown pot never leaves its starting value: a placed chip leaves
            // the money but is not staked until the deal.
            Assert.False(Run(() => shown() != pot.ToString("#,0"), 1));   // a chip placed is not staked yet: it comes back until the deal
            Command("send VideopokerGameMain OnClickDeal dealButton");
            // The 1,000 stake dealt raises the shown pot by 10; "#,0" adds thousands separators.
            Assert.True(Run(() => shown() == (pot + 10).ToString("#,0"), 10));
        }

        [Fact]
        public void StakesRaiseTheLevelAndItsMissionPays()
        {
            StartToLobby();
            // Level 4, one short of the level mission's level 5.
            Server.State.Change(Me, a => a.Level = 4);
            Command("send VideoPoker MatchedRoom");
            Assert.True(Run(() => UnityEngine.Object.FindObjectOfType<Videopoker>()?.State == App.Models.VideopokerState.VPS_Reset, 20));
            for (int i = 0; i < 4; i++) Command("send VideopokerGameMain OnClickChip Chip_10K");   // 40K: level 4's stake
            Command("send VideopokerGameMain OnClickDeal dealButton");
            Assert.True(Run(() => UnityEngine.Object.FindObjectOfType<Videopoker>().State == App.Models.VideopokerState.VPS_Hold, 10));
            Command("send VideopokerGameMain OnClickDraw");
            // The draw settles the stake, and the level-up popup shows 5.
            Assert.True(Run(() => GameLevelUp.IsVisible && Find("LevelUp2(Clone)/level").GetComponent<UILabel>().text == "5", 10));
            Assert.Equal(5, Me.Level);
            long money = Me.Money;
            // Opens the free-chip popup directly, as the shop's button would.
            PopupTools.CreateFreeChipPopup(PopupTools.Layer.NORMAL);   // PopupShop.OnClickFreeChip
            Assert.True(Run(() => ContentsInfo.Instance.LevelMissionInfoData2?.canApply == true, 10));
            Command("send RewardMissionItemLevel OnClick");
            // The level mission pays 50000 and records level 5, the figures shown earlier as
            // "Reach level 5" and "50K".
            Assert.True(Run(() => Me.Money == money + 50000 && Me.MissionLevel == 5, 10));
        }

        static bool Showing(string label, string text) => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == label && l.text == text);

        [Fact]
        public void TheServersBroadcastsAndNoticesAreShown()
        {
            // Clone makes the JsonElement outlive its JsonDocument.
            Server.ExtraConfig["broadcasts"] = JsonDocument.Parse("[{\"type\":\"BE_VIDEOPOKER_ROYALFLUSH\",\"nickname\":\"Lucky\",\"money\":2500000}]").RootElement.Clone();
            Server.ExtraConfig["notices"] = JsonDocument.Parse("[{\"code\":\"E\",\"title\":\"Winter event\",\"contents\":\"Double chips\"},{\"code\":\"N\"}]").RootElement.Clone();
            StartToLobby();
            // 2500000 is shown in short form as "2.5M".
            Assert.True(Run(() => Showing("nickname", "Lucky") && Showing("rewardMoney", "2.5M"), 10));
            Command("send LobbyUI OnClickSettings");
            Command("send PopupSettings(Clone) OnClickNotice");
            // Code "E" is drawn as an "Event" notice.
            Assert.True(Run(() => Showing("label", "Winter event") && Showing("noticeType", "Event"), 10));
            Command("send PopupNoticeItem(Clone) OnClick");   // one read: one of the two is new
            // One of the two notices is read, so one is counted new.
            Assert.True(Showing("newNoticeLabel", "1"));
            Command("send PopupSettings(Clone) OnClickNotice");   // listed again: the read one is drawn read
            // Exactly one notice type label is drawn faded (alpha below 1), the one that was read.
            Assert.True(Run(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Count(l => l.name == "noticeType" && l.color.a < 1f) == 1, 10));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ARoyalFlushIsBroadcastToTheLobby()
        {
            StartToLobby();
            // Ten queued cards: the first five are dealt, and the next five replace cards that are
            // not held.
            lock (Handlers.NextCards) Handlers.NextCards.AddRange(new[] { 47, 51, 49, 48, 50, 47, 51, 49, 48, 50 });   // dealt, and drawn if not held
            Command("send VideoPoker MatchedRoom");
            Assert.True(Run(() => UnityEngine.Object.FindObjectOfType<Videopoker>()?.State == App.Models.VideopokerState.VPS_Reset, 20));
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            Command("send VideopokerGameMain OnClickDeal dealButton");
            Assert.True(Run(() => UnityEngine.Object.FindObjectOfType<Videopoker>().State == App.Models.VideopokerState.VPS_Hold, 10));
            Command("send VideopokerGameMain OnClickDraw");
            // The broadcast from my own royal flush reaches the lobby's broadcast list.
            Assert.True(Run(() => CommunityInfo.Instance.UpdateBroadcastingInfo?.First?.Value.Stamp == 500_000, 10));
            // The first pair of that broadcast names me.
            Assert.Equal(MyInfo.Instance.NickName, CommunityInfo.Instance.UpdateBroadcastingInfo.First.Value.Pairs[0].Key);
        }

        /// <summary>A new day's session: the day's bonus (the wheel), claimed; the lobby's popups follow.</summary>
        void ClaimTheDaysBonus()
        {
            // The same day-bonus trigger as in the wheel test, then the claim.
            Server.State.Change(Me, a => a.BonusDate = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd"));
            SequenceContents.Instance.GetBonusInfo();
            Assert.True(Run(() => Shown<DailyBonusPopup>("DailyBonus") != null, 20));
            Command("send dailyBonusPopup OnClickClaim");
        }

        [Fact]
        public void TheFirstPurchaseOfferFollowsTheDaysBonusOnce()
        {
            // A new account's first start: the welcome bonus, then the offer.
            Host.Program.LoadFirstScene();
            Assert.True(Run(() => Showing("welcomBonusMoney", "100K"), 20));
            Command("send dailyBonusPopup OnClickClaim");
            // The first-purchase offer follows the claim within 5 seconds.
            Assert.True(Run(() => PopupFirstPurchase.IsVisible && PopupFirstPurchase.Instance.GetComponentsInChildren<UILabel>().Any(l => l.text == "$0.99"), 5));
            Command("send PopupFirstPurchase(Clone) OnClose");
            ClaimTheDaysBonus();
            Run(() => false, 0.5);
            // After the next day's bonus the offer does not return, so it is shown once.
            Assert.False(PopupFirstPurchase.IsVisible);
        }

        [Fact]
        public void TheSpecialOfferFollowsTheDaysBonusOnTheAccountsDaysTwoToSeven()
        {
            StartToLobby();
            // Made three days ago, signed in on another device (no offer shown there yet) on a new day.
            Server.State.Change(Me, a => { a.Created = DateTime.UtcNow.AddDays(-3).ToString("yyyy-MM-dd HH:mm:ss"); a.BonusDate = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd"); });
            // Removing this account's local record makes the offer count as not yet shown on this
            // device.
            PlayerPrefs.DeleteKey(CommonTools.GetStringConcatUSN("ShowNBUPopup"));
            Restart();
            Assert.True(Run(() => PopupSpecialOffer.IsVisible && PopupSpecialOffer.Instance.GetComponentsInChildren<UILabel>().Any(l => l.text == "$4.99"), 5));
        }

        [Fact]
        public void AGameThatTheServerClosedShowsItsButtonClosed()
        {
            // The maintenance settings list the game numbers to close; here only baccarat.
            Server.ExtraConfig["maintenance"] = new Dictionary<string, object> { ["closedgamessn"] = new[] { (int)zalderen.GALVELIOGameSSN.NGSSN_BACCARAT } };
            StartToLobby();
            Assert.True(Find("Baccarat/disable").activeSelf);
            // Games that are not listed keep their buttons enabled.
            Assert.False(Find("VideoPoker/disable").activeSelf);
        }

        [Fact]
        public void TheEventPageShowsOnceWhileTheEventIsOpen()
        {
            // The event window runs from yesterday to tomorrow in local time, written in the
            // sortable "s" format.
            Server.ExtraConfig["eventpopup"] = new Dictionary<string, object> { ["name"] = "Winter", ["start"] = DateTime.Now.AddDays(-1).ToString("s"),
                ["end"] = DateTime.Now.AddDays(1).ToString("s"), ["url"] = Server.MembershipUrl + "event/winter" };
            StartToLobby();   // the welcome bonus, then the offer, then the event page
            Assert.True(Run(() => PopupWebview.IsVisible, 5));
            Assert.Equal(Server.MembershipUrl + "event/winter", PopupWebview.Instance.webView.url);
            // The page's showing is recorded under the event's name for this account, so it shows
            // once.
            Assert.Equal("true", PlayerPrefs.GetString(CommonTools.GetStringConcatUSN("Winter")));
        }

        // ---- rules ----

        [Fact]
        public void RewardSlotIsTheFirstEntryOfTheReward()
        {
            var table = new List<object> { 1000L, 2000L, 5000L, 2000L };
            // 2000 sits at indexes 1 and 3, and the first one, 1, is returned.
            Assert.Equal(1, DailyBonus.GetRewardSlot(table, 2000));
            // A reward that is not in the table gives -1.
            Assert.Equal(-1, DailyBonus.GetRewardSlot(table, 7));
        }

        [Fact]
        public void CoolTimeIsReadyAfterTheIntervalAndBelowTheDailyMaximum()
        {
            StartToLobby();
            MyInfo.Instance.CoolTimeCount = 0;
            ClientInfo.Instance.CoolTime = DateTime.UtcNow;
            Run(() => false, 0.2);
            // With a count of 0 and a cool time of now, the interval has not passed, so the button
            // is off.
            Assert.False(Find("CoolTimeButton/on").activeSelf);
            // One minute beyond the bonus interval turns the button on.
            ClientInfo.Instance.CoolTime = DateTime.UtcNow.AddMinutes(-(ContentsInfo.Instance.CooltimeBonusTime + 1));
            Assert.True(Find("CoolTimeButton/on").activeSelf);
            MyInfo.Instance.CoolTimeCount = ContentsInfo.Instance.CooltimeDailyMaxCount;
            ClientInfo.Instance.CoolTime = DateTime.UtcNow.AddHours(-1);
            // At the daily maximum the button stays off even an hour later.
            Assert.False(Find("CoolTimeButton/on").activeSelf);
        }

        [Fact]
        public void TheFreeSpinCountdownEndsWithTheButtonOn()
        {
            StartToLobby();
            // A cool time 55 seconds past is still counting down; the 15-second wait below lets
            // the countdown end.
            ClientInfo.Instance.CoolTime = DateTime.UtcNow.AddSeconds(-55);
            Assert.False(Find("CoolTimeButton/on").activeSelf);
            Assert.True(Find("CoolTimeButton/countDown").activeSelf);
            // The countdown (CountDown) tells its button (OnFinishCoolDown) when it ends.
            Assert.True(Run(() => Find("CoolTimeButton/on").activeSelf, 15));
        }

        static GameObject Find(string path)
        {
            // The path must be exactly "parent/child"; only its first two parts are used.
            string[] parts = path.Split('/');
            // Matches the first object whose name is the child and whose direct parent has the
            // given name; First throws if none matches.
            return EngineLoop.AllObjects.First(g => g.name == parts[1] && g.transform.parent != null && g.transform.parent.name == parts[0]);
        }

        [Fact]
        public void RefillInfoTakesTheServersCountAndFiveOnANewDay()
        {
            StartToLobby();
            // At the start (/refill/info bundled in the session): money left, so no refill.
            Assert.False(ContentsInfo.Instance.CanRefill);
            Server.State.Change(Me, a => { a.RefillDate = DateTime.UtcNow.ToString("yyyy-MM-dd"); a.RefillCount = 2; });
            SequenceContents.Instance.GetRefillInfo();
            // With two refills recorded today the client reports 3.
            Assert.True(Run(() => ContentsInfo.Instance.RefillCount == 3));
            Server.State.Change(Me, a => a.RefillDate = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd"));
            SequenceContents.Instance.GetRefillInfo();
            // A refill date of yesterday counts as a new day and gives 5.
            Assert.True(Run(() => ContentsInfo.Instance.RefillCount == 5));
        }
    }
}
