/*
 * End-to-end video poker tests that drive the client from the lobby through console commands while
 * fixing the server's next cards, followed by direct checks of the ranking, payout, keno and deck
 * rules. Cards queues the card indexes that the server's handlers hand out, and the constructor
 * empties that queue so each test starts clean. Enter, Play and Payout must run in that order:
 * Play needs the table in VPS_Reset, and Payout needs VPS_DoubleTry. Money reads the server's
 * account, while CasinoTools.GameMoney is the client's copy, and Payout requires the two to agree.
 */
using System.Collections;
using System.Linq;
using App.Models;
using DataPool;
using Host.Server;
using UnityEngine;
using Xunit;
using Rank = VideopokerLogic.Rank;
using RankDouble = VideopokerLogic.RankDouble;

namespace Game.Tests
{
    /// <summary>Video poker from the program's start (the lobby's button, the table's buttons on the console), with the
    /// stand-in's cards fixed (Handlers.NextCards); then the rules the table rests on.</summary>
    public class VideoPokerTests : HostTest
    {
        /// <summary>
        /// Handlers.NextCards is static and outlives each test, so cards a previous test left
        /// unused would otherwise be dealt here; the lock is the same one Cards takes.
        /// </summary>
        public VideoPokerTests() { lock (Handlers.NextCards) Handlers.NextCards.Clear(); }

        /// <summary>
        /// The table is searched for on every read rather than cached, so after a reconnect it
        /// returns the newly built table; the pause test relies on this.
        /// </summary>
        static Videopoker Table => Object.FindObjectOfType<Videopoker>();
        /// <summary>
        /// VPS_Undefined while no table exists, so Run predicates can poll State before the table
        /// has loaded without a null check.
        /// </summary>
        static VideopokerState State => Table != null ? Table.State : VideopokerState.VPS_Undefined;
        long Money => Server.State.ByUsn(MyInfo.Instance.USN).Money;
        static string Errors => string.Join(" | ", EngineLoop.Errors);

        /// <summary>
        /// Indexes are dealt first-in, first-out: the five dealt cards, then one for each card
        /// replaced on the draw, then any double-up cards.
        /// </summary>
        static void Cards(params int[] cards) { lock (Handlers.NextCards) Handlers.NextCards.AddRange(cards); }
        static string[] Shown(params VideopokerCard[] cards) => cards.Select(c => c.cardSprite.spriteName).ToArray();
        static string[] Names(params int[] cards) => cards.Select(VideopokerTools.CardSpriteName).ToArray();

        /// <summary>From the start into the table, ready to bet.</summary>
        void Enter()
        {
            StartToLobby();
            Command("send VideoPoker MatchedRoom");
            Assert.True(Run(() => State == VideopokerState.VPS_Reset), "table not ready; errors: " + Errors);
        }

        /// <summary>Two 1K chips, deal, draw (after the holds that the test gives): the hand's result is shown.</summary>
        void Play(params string[] holds)
        {
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            Command("send VideopokerGameMain OnClickDeal dealButton");
            Assert.True(Run(() => State == VideopokerState.VPS_Hold), "no hand dealt; errors: " + Errors);
            // Each card named here toggles that card's hold, adding to whatever the auto hold
            // already kept.
            foreach (string card in holds) Command("send " + card + " OnClick");
            Command("send VideopokerGameMain OnClickDraw");
            Assert.True(Run(() => State == VideopokerState.VPS_DoubleTry), "no won hand shown; errors: " + Errors);
        }

        /// <summary>Takes the win: the round ends and the stand-in pays it.</summary>
        void Payout(long money)
        {
            Command("send VideopokerGameMain OnClickPayout");
            // Both conditions are polled together because the server's credit arrives after the
            // state change.
            Assert.True(Run(() => State == VideopokerState.VPS_Reset && Money == money), "not paid: " + Money + "; errors: " + Errors);
            Assert.Equal(money, CasinoTools.GameMoney);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void DealHoldAndDrawShowTheHandAndPayIt()
        {
            Enter();
            long start = Money;
            // Dealt A♣ A♥ 5♣ 6♥ 9♦ (auto hold keeps the aces, the player the five); drawn A♦ 5♦: a full house.
            Cards(12, 25, 3, 17, 33, 38, 29);
            VideopokerGameMain main = Table.MG;
            // The first chip is tested alone because the face-down step happens on the round's
            // first chip, before the deal.
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            // The round's first chip turns the cards face down.
            Assert.True(Run(() => main.cardScripts.All(c => c.IsShown() && c.cardSprite.spriteName == VideopokerDefine.HIDDEN_CARDNAME), 3), "cards not face down; errors: " + Errors);
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            Command("send VideopokerGameMain OnClickDeal dealButton");
            Assert.True(Run(() => State == VideopokerState.VPS_Hold), "no hand dealt; errors: " + Errors);
            Assert.Equal(Names(12, 25, 3, 17, 33), Shown(main.cardScripts));
            Command("send Card2 OnClick");
            Assert.Equal(new[] { true, true, true, false, false }, main.cardScripts.Select(c => c.Hold));
            Command("send Videopoker OnClickPayTable");
            // rankText[5] shows the full house's pay for the current 2K bet: 9 × 2000 = 18000,
            // matching Reward(FullHouse, 0, 1000) = 9000.
            Assert.Equal(CommonTools.MoneyFormat(18000, CasinoDefine.MONEY_CURRENCY), Table.payTable.GetComponent<VideopokerPayTable>().rankText[5].text);
            Command("send Videopoker OnClosePayTable");
            Command("send VideopokerGameMain OnClickDraw");
            Assert.True(Run(() => State == VideopokerState.VPS_DoubleTry), "no won hand shown; errors: " + Errors);
            Assert.Equal(Names(12, 25, 3, 38, 29), Shown(main.cardScripts));
            Assert.Equal(Rank.FullHouse, main.RankResult);
            Assert.Equal("Full House\nYou win!", main.resultScript.rankText.text);
            Assert.Equal("+18K", main.resultScript.moneyText.text);
            // 2K staked and 18K won gives start − 2000 + 18000 = start + 16000.
            Payout(start + 16000);
        }

        [Fact]
        public void PausedWithAChipDownTheResumedSessionEntersTheTableAgainAndPlays()
        {
            Enter();
            long start = Money;
            Videopoker paused = Table;
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            // The server takes the chip at once, so Money already reads start − 1000 before any
            // deal.
            Assert.True(Run(() => Money == start - 1000, 5), "chip not down; errors: " + Errors);
            Command("pause");
            // The predicate never holds, so this only lets the loop run out its limit of 3 while
            // the session is paused.
            Run(() => false, 3);
            Command("resume");
            // The server reconnects the new session to the room (the dropped link's chip given back): the table comes again.
            Assert.True(Run(() => Table != paused && State == VideopokerState.VPS_Reset && GameObject.Find("PopupLoading") == null, 20),
                "not at the table again; state " + Sequence.Instance.State + "; errors: " + Errors);
            // Back at start means the 1K from the dropped link was returned, not kept as a bet.
            Assert.Equal(start, Money);
            Cards(12, 25, 3, 17, 33, 38, 29);
            Play("Card2");
            Payout(start + 16000);
        }

        [Fact]
        public void TheServersEmergencyNoticeIsToldOnJoiningTheRoom()
        {
            // The notice is added to the server's config before joining, so the room join carries
            // it; target "A" is expected to be shown as "All Game".
            Server.ExtraConfig["emergency"] = System.Text.Json.JsonDocument.Parse("{\"target\":\"A\"}").RootElement.Clone();
            Enter();
            Assert.True(Run(() => GameObject.Find("PopupMessage")?.GetComponentInChildren<UILabel>().text == string.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), "All Game"), 5));
        }

        [Fact]
        public void DoubleUpTryResolves()
        {
            Enter();
            long start = Money;
            // Three aces held, 6♣ 7♥ drawn (3 × 2K); the double-up's left card 7♣, the right K♥: High wins.
            Cards(12, 25, 38, 3, 17, 4, 18, 5, 24);
            Play();
            Assert.Equal(Rank.Triple, Table.MG.RankResult);
            VideopokerGameDouble dg = Table.DG;
            // Entering the double-up moves the state to VPS_DoubleDeal; the High button appears
            // only once the left card is shown.
            Command("send DG OnClickYesNo doubleBonusButton");
            Assert.True(Run(() => State == VideopokerState.VPS_DoubleDeal && dg.highButton.gameObject.activeSelf), "no double-up card; errors: " + Errors);
            Assert.Equal(Names(5), Shown(dg.cardLeft));
            Command("send DG OnClickHigh");
            Assert.True(Run(() => State == VideopokerState.VPS_DoubleTry && dg.TryDoubleCount == 1), "double-up not resolved; errors: " + Errors);
            Assert.Equal(Names(24), Shown(dg.cardRight));
            Assert.Equal("High wins!", dg.resultScript.resultText.text);
            Assert.Equal("+8K", dg.resultScript.resultMoney.text);
            // The 2K bet is taken and the shown +8K is paid, so the account ends at start + 6000.
            Payout(start - 2000 + 8000);
        }

        [Fact]
        public void KenoTicketIsBoughtAndItsMatchesPaid()
        {
            Enter();
            long start = Money;
            Command("send Videopoker OnClickKeno");
            Assert.NotNull(GameObject.Find("Keno(Clone)"));
            // The three shape-and-number picks become ChoiceCards 12, 25 and 38, as asserted
            // below.
            foreach (int shape in new[] { 0, 1, 2 })
            {
                Command("send Keno(Clone) OnClickShape shape/" + shape);
                Command("send Keno(Clone) OnClickNumber number/14");
            }
            Command("send Keno(Clone) OnClickBuy");
            KenoAlarm alarm = Table.kenoAlarmScript;
            // The ticket's 100 is taken from both the server and the client before any hand is
            // played.
            Assert.True(Run(() => CasinoTools.GameMoney == start - 100 && Money == start - 100), "keno buy not answered; errors: " + Errors);
            Assert.Equal(new[] { 12, 25, 38 }, alarm.ChoiceCards);
            Assert.True(alarm.IsValid());
            // A♣ A♥ dealt and held, 6♣ 7♥ 5♦ drawn: kings or better (2K) and two keno cards (10 × 100).
            Cards(12, 25, 3, 17, 33, 4, 18, 29);
            Play();
            Assert.Equal(2, alarm.CheckCount());
            // The poker hand pays back its 2K stake (kings or better, 1 × 2000), so the net is
            // only keno's: −100 + Reward(100, 2) = +900.
            Payout(start - 100 + 1000);
            Assert.Equal("2nd: 2 cards!", alarm.rankText.text);
            Assert.Equal("x10", alarm.rewardText.text);
        }

        static VideopokerHelp Help => Table.HP;
        /// <summary>
        /// True only while the help message is visible and shows the localized text for that key.
        /// </summary>
        static bool Shown(string key) => Help.messageObject.activeSelf && Help.message.text == SettingSystem.Instance.Localize(key);
        /// <summary>
        /// Looks up a named child of the table's buy-money panel by its path and reports whether it
        /// is active.
        /// </summary>
        static bool Visible(string part) => Table.buyMoneyScript.transform.Find(part).gameObject.activeSelf;

        [Fact]
        public void HelpTellsTheMaxBetAndTheHoldThenHides()
        {
            Enter();
            // The refused chip leaves BettingMoney at 0, so the next 1K chip is the only bet.
            Command("send VideopokerGameMain OnClickChip Chip_100K");   // over the table's 50K maximum: refused
            Assert.True(Shown("Videopoker.MaxMoney"));
            Assert.Equal(0, Table.MG.BettingMoney);
            Command("send VideopokerGameMain OnClickChip Chip_1K");
            Command("send VideopokerGameMain OnClickDeal dealButton");
            Assert.True(Run(() => State == VideopokerState.VPS_Hold && Shown("Videopoker.ChoiceCard")), "no hold hint; errors: " + Errors);
            // The hint hides on its own; the limit allows two units beyond HELP_DELAY for it.
            Assert.True(Run(() => !Help.messageObject.activeSelf, VideopokerDefine.HELP_DELAY + 2), "hint not hidden");
        }

        [Fact]
        public void BuyChipsAtTheTableOpensTheShop()
        {
            StartToLobby();
            // 50 is enough for neither a bet nor a refill offer here, so the panel offers buying
            // chips and keeps refill hidden.
            Server.State.Change(Server.State.ByUsn(MyInfo.Instance.USN), a => a.Money = 50);   // below the 100 least bet
            Command("send VideoPoker MatchedRoom");
            Assert.True(Run(() => Table != null && Visible("buyChipsObject")), "no buy chips; errors: " + Errors);
            Assert.True(Shown("Videopoker.NotEnoughMoney"));
            Assert.False(Visible("refillObject"));
            Command("send buyMoneyScript OnClickBuyChips");
            Assert.True(PopupShop.IsVisible);
            Assert.Equal(PopupTools.Layer.INGAME, PopupShop.Instance.transform.localPosition);
        }

        [Fact]
        public void RefillAtTheTableGivesTheStandInsChips()
        {
            // Broke before the session opens (its /refill/info then offers a refill).
            Host.Program.LoadFirstScene();
            Assert.True(Run(() => Server.State.Count == 1), "no guest; errors: " + Errors);
            // Setting BonusDate to today keeps the welcome bonus from topping up the 0 balance
            // before the refill check.
            Server.State.Change(Server.State.ByUsn(100001), a => { a.Money = 0; a.BonusDate = System.DateTime.UtcNow.ToString("yyyy-MM-dd"); });   // no welcome bonus
            Assert.True(Run(InLobbyScene), "no lobby; errors: " + Errors);
            Command("send VideoPoker MatchedRoom");
            Assert.True(Run(() => Table != null && Visible("refillObject")), "no refill; errors: " + Errors);
            Assert.True(Shown("Videopoker.NotEnoughMoney.DoRefill"));
            Command("send buyMoneyScript OnClickRefill");
            // The refill replaces the balance with RefillMoney rather than adding to 0, and the
            // refill button hides once it is paid.
            Assert.True(Run(() => CasinoTools.GameMoney == Handlers.RefillMoney && !Visible("refillObject")), "not refilled: " + CasinoTools.GameMoney + "; errors: " + Errors);
            Assert.Equal(Handlers.RefillMoney, Money);
            // These labels tie RefillMoney to 50,000.
            Assert.Equal("50,000", Table.MY.gameMoney.text);
            Assert.Equal("+50K", Table.MY.refillMoneyLabel.text);   // the table's chip box ran the refill effect
            Assert.Empty(EngineLoop.Errors);
        }

        // ---- rules ----

        [Theory]
        [InlineData(Rank.RoyalFlushJoker, 51, 50, 49, 48, 52)]   // A♠ K♠ Q♠ J♠ and the joker
        [InlineData(Rank.RoyalFlush, 47, 51, 49, 48, 50)]        // 10♠ .. A♠
        [InlineData(Rank.FiveOfKind, 12, 25, 52, 38, 51)]        // four aces and the joker
        [InlineData(Rank.Straight, 12, 13, 27, 41, 3)]           // A 2 3 4 5: the back straight
        [InlineData(Rank.Nothing, 0, 16, 33, 48, 11)]            // 2 5 9 J K
        [InlineData(Rank.Nothing, 10, 23, 0, 16, 33)]            // a pair of queens pays nothing
        public void HandsRank(Rank rank, params int[] cards)
        {
            // Result fills made with every rank it recognises, alongside the best rank it returns.
            var made = new ArrayList();
            Assert.Equal(rank, VideopokerLogic.Result(cards, made));
            // Only the back-straight row contains card 13, so only that row checks that
            // BackStraight was recorded among the made ranks.
            if (cards.Contains(13)) Assert.True(VideopokerLogic.IsMadeRank(Rank.BackStraight, made));
        }

        [Fact]
        public void PayoutsFollowTheTableAndTheDoubleScore()
        {
            // Reward with a double score of 0 is the table pay times the bet: royal flush 500×,
            // full house 9×, kings or better 1×, pair 0×.
            Assert.Equal(500_000, VideopokerLogic.Reward(Rank.RoyalFlush, 0, 1000));
            Assert.Equal(1000, VideopokerLogic.Reward(Rank.KingOrBetter, 0, 1000));
            Assert.Equal(0, VideopokerLogic.Reward(Rank.Pair, 0, 1000));
            Assert.Equal(9000, VideopokerLogic.Reward(Rank.FullHouse, 0, 1000));
            // Double-up: High and Low double, Swing (equal ranks, the ace low) pays eight times, a miss loses all.
            Assert.Equal(RankDouble.High, VideopokerLogic.ResultDouble(12, 0));
            Assert.Equal(RankDouble.Low, VideopokerLogic.ResultDouble(11, 12));
            Assert.Equal(RankDouble.Swing, VideopokerLogic.ResultDouble(3, 16));
            int score = VideopokerLogic.DoubleScore(RankDouble.High, 0);
            score = VideopokerLogic.DoubleScore(RankDouble.Swing, score);
            // High from 0 gives 2, and Swing multiplies by eight: 2 × 8 = 16.
            Assert.Equal(16, score);
            // Once the score is set, it replaces the table pay: 16 × 2000 = 32000.
            Assert.Equal(32_000, VideopokerLogic.Reward(Rank.TwoPairs, score, 2000));
            Assert.Equal(0, VideopokerLogic.Reward(Rank.TwoPairs, VideopokerLogic.DoubleScore(RankDouble.Lost, score), 2000));
        }

        [Fact]
        public void KenoPaysByMatches()
        {
            // Keno pays by the number of matches on a 100 ticket: 0 for none, then 1×, 10× and
            // 100× the ticket for 1, 2 and 3 matches.
            Assert.Equal(new long[] { 0, 100, 1000, 10000 }, Enumerable.Range(0, 4).Select(m => KenoLogic.Reward(100, m)));
        }

        [Fact]
        public void DeckGivesTheServersCardsInOrderThenTheBack()
        {
            VideopokerDeck.Push(7);
            VideopokerDeck.Push(52);
            // The deck is first-in, first-out, and an empty deck yields HIDDEN_CARDINDEX instead
            // of failing.
            Assert.Equal(new[] { 7, 52, VideopokerDefine.HIDDEN_CARDINDEX }, new[] { VideopokerDeck.Pop(), VideopokerDeck.Pop(), VideopokerDeck.Pop() });
        }
    }
}
