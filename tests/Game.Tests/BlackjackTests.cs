/*
 * Drives the blackjack room end to end through console commands and a host server, with the deck
 * stacked so every deal is known in advance, and checks the money, seats, game states and popups
 * that follow. A second class checks the dealer's first-card rank test on objects built by hand
 * without a running room. A third drives BJM_BetControl directly through a small harness that
 * records every notice it sends. The room tests build on chained helpers: Enter gets into the room
 * watching, BetOneK also sits down and bets 1K, and DealToChoice also stacks the cards and deals
 * until a choice is asked.
 */
using System.Collections.Generic;
using System.Linq;
using App.Models;
using Host.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The blackjack table's jobs from the start (lobby button SSN 102, BlackjackMulti, BJM_Main) on
    /// the stand-in's table; the cards are stacked (BlackjackTable.Stacked: rank = index % 13, 0 = two ... 8 = ten, 12 = ace).</summary>
    public class BlackjackTests : HostTest
    {
        /// <summary>
        /// These are properties rather than fields, so each Run poll reads the room, state and
        /// player as they are now, not as they were when the test began.
        /// </summary>
        static BJM_Main Main => GameModule.GameMain as BJM_Main;
        static GameState State => Main.CurrentGameState;
        static BJM_Player Me => Main.FindPlayer(GameDefine.MyUSN) as BJM_Player;
        /// <summary>
        /// This is the server-side account, looked up again by USN on every read; Me.Money is the
        /// client's copy, and several tests assert that the two agree.
        /// </summary>
        Account Account => Server.State.ByUsn(GameDefine.MyUSN);
        /// <summary>
        /// Every failure message appends the engine errors gathered so far, so a hang shows what
        /// went wrong underneath it.
        /// </summary>
        static string Errors() => string.Join(" | ", EngineLoop.Errors);

        /// <summary>
        /// xUnit makes a new instance for every test, so this runs before each one. The stacked
        /// deck is static and would otherwise keep cards left over from an earlier test, and
        /// MissionEvery goes back to 5 after the test that sets it to 1.
        /// </summary>
        public BlackjackTests() { BlackjackTable.Stacked.Clear(); BlackjackTable.MissionEvery = 5; }

        /// <summary>From the lobby's blackjack button into the room, watching.</summary>
        void Enter()
        {
            StartToLobby();
            Command("send BlackjackMulti MatchedRoom");
            // All three conditions must hold, because the room object can exist before place 0 is
            // built or before a real game state arrives.
            Assert.True(Run(() => Main != null && Main.GetPlace(0) != null && Main.CurrentGameState != GameState.GS_INVALID), "not in the blackjack room; errors: " + Errors());
            Assert.False(GameDefine.IsPlayerMe, "seated on entry");
        }

        /// <summary>Seated at a random place with a 1K chip on the main box, in the betting state; the money before the bet.</summary>
        long BetOneK()
        {
            Enter();
            // The money is read before sitting down, and the check after the bet compares against
            // it, so sitting at a random place must not change the account's money.
            long start = Account.Money;
            Command("send observerButton OnClickSitRandom");
            Assert.True(Run(() => Me != null && State == GameState.GS_BETTING_MAIN), "not betting; errors: " + Errors());
            Command("send BettingChip OnClickChip Chip_1K");
            Command("send Place" + Me.constSeatIDX + " OnClickBettingZone");
            // Both sides are awaited together: the box shows 1000 and the server has taken exactly
            // 1000 from the account.
            Assert.True(Run(() => Me.GetMainPlace().hands[0].betAmount == 1000 && Account.Money == start - 1000, 10), "bet not taken; errors: " + Errors());
            Assert.Equal(start - 1000, Me.Money);
            return start;
        }

        /// <summary>
        /// Sitting at place 2 and then occupying place 3 makes me the occupant of both boxes, while
        /// place 2 stays my main place.
        /// </summary>
        [Fact]
        public void SitAtAChosenPlaceTakeAndVacateTheNeighbourBox()
        {
            Enter();
            Command("send Place2 OnClickSit");
            Assert.True(Run(() => Me != null && Main.GetPlace(2).Occupant == Me, 10), "not seated at place 2; errors: " + Errors());
            Command("send Place3 OnClickOccupy");
            Assert.True(Run(() => Main.GetPlace(3).Occupant == Me, 10), "neighbour box not taken; errors: " + Errors());
            Assert.Same(Main.GetPlace(2), Me.GetMainPlace());
            // Place 3 holds no bet, so clicking it releases the box straight away while place 2
            // stays mine.
            Command("send BJM_Main OnClickPlayer 3");         // my neighbour box, empty: vacated at once
            Assert.True(Run(() => Main.GetPlace(3).Occupant == null, 10), "neighbour box not vacated; errors: " + Errors());
            Assert.Same(Me, Main.GetPlace(2).Occupant);
        }

        /// <summary>
        /// A buy-in chosen while watching becomes the table money of the seat taken afterwards.
        /// </summary>
        [Fact]
        public void WatchersBuyInIsTheNextSeatsTableMoney()
        {
            Enter();
            Command("send observerButton OnClickBuyIn");
            Command("send GameBuyInPopup OnSliderChange 0.5");
            Command("send GameBuyInPopup OnClickOk");
            Assert.True(Run(() => GameDefine.BuyInMoney > 0, 10), "no buy-in; errors: " + Errors());
            long buyIn = GameDefine.BuyInMoney, min = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin();
            // With the slider at 0.5 the buy-in lies halfway between the table minimum and the
            // account's money. For example, money 10000 and minimum 1000 give 1000 + 9000 / 2 =
            // 5500, and the check allows a difference of 1 for rounding.
            Assert.Equal(min + (Account.Money - min) / 2, buyIn, 1.0);
            Command("send observerButton OnClickSitRandom");
            Assert.True(Run(() => Me != null, 10), "not seated; errors: " + Errors());
            Assert.Equal(buyIn, GameDefine.MyTableMoney);
            Assert.Equal(buyIn, Me.Money);
        }

        /// <summary>
        /// Leaving during the betting state with a stake down asks for confirmation first, then
        /// refunds the stake in full.
        /// </summary>
        [Fact]
        public void LeavingWhileBettingAsksFirstAndGivesTheStakeBack()
        {
            long start = BetOneK();
            // The account object is captured now because, after leaving, its money is read from
            // this object to compare with the amount held before the bet.
            Account me = Account;
            Command("send Sequence OnKeyUpEscape");             // the chat panel
            Command("send Sequence OnKeyUpEscape");             // the room: a stake is down, so it asks
            Assert.True(Run(() => GameObject.Find("exitConfirmPopup") != null, 10), "not asked; errors: " + Errors());
            Command("send exitConfirmPopup OnClickOk");
            Assert.True(Run(() => InLobbyScene() && me.Money == start, 20), "not back in the lobby with the stake; errors: " + Errors());
        }

        /// <summary>The cards stacked (mine, the dealer's up card, mine, his hole card, then the draws), 1K bet and dealt:
        /// my choice is asked. The money before the bet.</summary>
        long DealToChoice(params int[] cards)
        {
            // The cards go in dealing order: mine, the dealer's up card, mine, his hole card, then
            // any draws.
            BlackjackTable.Stacked.AddRange(cards);
            long start = BetOneK();
            Command("send bettingButton OnClickBet");
            Assert.True(Run(() => State == GameState.GS_PLAYERHAND_CHOICE, 30), "no choice; errors: " + Errors());
            return start;
        }

        /// <summary>
        /// With MissionEvery set to 1, even the first round is a mission round.
        /// </summary>
        [Fact]
        public void MissionRoundWonPaysTheWinTwice()
        {
            // every round a mission round (reward X2); me 10, 9 (19) against the dealer's 7 and jack (17).
            BlackjackTable.MissionEvery = 1;
            // The cards trace as 8 → ten and 7 → nine for me (19), and 5 → seven and 21 % 13 = 8 →
            // jack for the dealer (17).
            long before = DealToChoice(8, 5, 7, 21);
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_STAND");
            // The target is 2000 above the money held before the bet: the 1K stake comes back, and
            // the 1K win is paid twice.
            Assert.True(Run(() => Account.Money == before + 2000 && Me.Money == before + 2000, 30), "mission reward not paid; errors: " + Errors());
            Assert.True(Run(() => Main.Dealer.GetComponentInChildren<UILabel>(true)?.text == "Mission complete!", 10), "the dealer did not say it; errors: " + Errors());
            // The round ends (the success shown) without an error.
            Assert.True(Run(() => State == GameState.GS_RESULT, 20), "no result; errors: " + Errors());
            // Nothing may have gone to the engine's error list at any point, including while the
            // success was being shown.
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void WonPastTheEntryLimitTheChangeChannelPopupTakesMeToTheNextChannel()
        {
            // The limit sits just above a new account's chips, so the seat is allowed, and the 1K
            // win pushes the money over it.
            Handlers.RoomRules[102]["ENTRYLIMITMONEY"] = "1100000";   // a new account's chips: sat down with them, the win goes past
            DealToChoice(8, 5, 7, 21);
            // The channel is read before the win so that the move can be checked as exactly one
            // step, to channel + 1.
            uint channel = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.GetRoomCategory();
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_STAND");
            Assert.True(Run(() => GameObject.Find("changeChannelAlert") != null, 30), "no change-channel popup; errors: " + Errors());
            Command("send BJM_ChangeChannelPopup OnClickChangeChannel");
            // The 3-second wait is not asserted: the confirmation shows up only if a stake was put
            // down again.
            if (Run(() => GameObject.Find("exitConfirmPopup") != null, 3)) Command("send exitConfirmPopup OnClickOk");   // a stake down again
            Assert.True(Run(() => Main != null && DrareVo.Common.ZalbeZa<GameDataMan>.Instance.GetRoomCategory() == channel + 1
                && State != GameState.GS_INVALID, 30), "not in the next channel; errors: " + Errors());
        }

        [Fact]
        public void InviteButtonOfAFarEmptyPlaceOpensTheFriendInvite()
        {
            Enter();
            Command("send Place0 OnClickSit");
            Assert.True(Run(() => Me != null && Main.GetPlace(0).Occupant == Me, 10), "not seated at place 0; errors: " + Errors());
            Assert.True(Main.GetPlace(3).transform.Find("inviteButton").gameObject.activeSelf, "no invite button on place 3");
            Command("send Place3 OnClickInvite");
            Assert.True(Run(() => Object.FindObjectsOfType<PopupIngameInvite>().Any(p => p.gameObject.activeInHierarchy), 5), "no invite popup; errors: " + Errors());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AtOneTableTheOthersAdviceShowsToThePlayerThenATableStuffIsThrown()
        {
            // Me at place 0 with 10, 9; the other player at place 2 with 2, 3; the dealer 7 up, jack in the hole.
            BlackjackTable.Stacked.AddRange(new[] { 8, 0, 5, 7, 1, 21 });
            Enter();
            Command("send Place0 OnClickSit");
            // The second session joins and sits at place 2; its requests go straight to the server
            // through Game.
            Host.Server.Session other = SecondPlayer(2);
            Assert.True(Run(() => Me != null && Main.FindPlayer(other.Usn) != null && State == GameState.GS_BETTING_MAIN, 20), "not both at the table betting; errors: " + Errors());
            long start = Account.Money;
            Command("send BettingChip OnClickChip Chip_1K");
            Command("send Place0 OnClickBettingZone");
            // Tier carries his place, 2, and Cost carries his 1K bet; the next check reads that
            // bet from place 2.
            Game(other, GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_BET, new TierRecord { Tier = 2, Cost = 1000 }.Deserialize);
            Game(other, GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_BETDONE, null);
            Assert.True(Run(() => Main.GetPlace(2).hands[0].betAmount == 1000, 10), "his bet not shown; errors: " + Errors());
            Command("send bettingButton OnClickBet");
            Assert.True(Run(() => State == GameState.GS_PLAYERHAND_CHOICE, 30), "no choice; errors: " + Errors());
            // The other player's advice shows over his seat to me, whose hand it is.
            Game(other, GroupId.BJM, (uint)BlackjackPacket.NTF_BJM_ADVICE_CHOICE, new RangeBounds { Min = other.Usn, Max = (int)BlackjackChoice.BJM_CHOICE_HIT }.Deserialize);
            UILabelEllipsis bubble = Host.HostConsole.Find("PlayerUI2").GetComponent<BJM_PlayerUI>().ChattingBubbleLabel;
            Assert.True(Run(() => bubble.text == "Hit!", 10), "no advice shown: " + bubble.text + "; errors: " + Errors());
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_STAND");
            // He stands when his turn comes; after the result, the table stuff: mine thrown at him.
            var stand = new BaseRecord { Info = new Coordinate { X = other.Usn, Y = 2, Z = 0 }, Revision = (int)BlackjackChoice.BJM_CHOICE_STAND };
            // The stand is sent again on every poll, because his turn starts after mine at a
            // moment the test can't predict. Polling stops as soon as the table-stuff state
            // appears.
            Assert.True(Run(() => { Game(other, GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_CHOICE, stand.Deserialize); return State == GameState.GS_TABLESTUFF; }, 60),
                "no table stuff; state " + State + "; errors: " + Errors());
            long before = Account.Money;
            Command("send PlayerUI0 OnClickTableStuff SymbolZero");
            // The price taken from the account is the table's listed price for SymbolZero.
            Assert.True(Run(() => Account.Money == before - BlackjackTable.Stuffs[TableStuff.SymbolZero], 10), "stuff not bought; errors: " + Errors());
            Assert.True(Run(() => Host.HostConsole.Find("PlayerUI0/tableStuffThrow").gameObject.activeSelf, 10), "nothing thrown; errors: " + Errors());
            // His bought in turn: thrown from his seat on my screen.
            Game(other, GroupId.IGA_C2S_REQ_BJM, (uint)BlackjackTable.TableStuffTag, new Delta { Amount = (int)TableStuff.SymbolOne }.Deserialize);
            Assert.True(Run(() => Host.HostConsole.Find("PlayerUI2/tableStuffThrow/SymbolOne(Clone)") != null, 10), "his not thrown; errors: " + Errors());
        }

        /// <summary>
        /// A player who confirms his bet without picking a chip has his main box raised to the
        /// table minimum, and only that minimum is charged to him.
        /// </summary>
        [Fact]
        public void AtOneTableAPlayerWhoPicksNoChipPlaysTheTableMinimum()
        {
            Enter();
            Command("send Place0 OnClickSit");
            Host.Server.Session other = SecondPlayer(2);
            Assert.True(Run(() => Me != null && Main.FindPlayer(other.Usn) != null && State == GameState.GS_BETTING_MAIN, 20), "not both at the table betting; errors: " + Errors());
            long mine = Account.Money, his = other.Account.Money, min = DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin();
            // He touches no chip and is done: his main box is topped up to the table minimum; I pick 1K and bet.
            Game(other, GroupId.GROUP_GAME, (uint)ExtendedRequest.ExtendedKind.BJM_TAG_CG_BETDONE, null);
            Command("send BettingChip OnClickChip Chip_1K");
            Command("send Place0 OnClickBettingZone");
            Command("send bettingButton OnClickBet");
            // Both places must hold two cards, which shows that his zero bet still took part in
            // the deal.
            Assert.True(Run(() => Main.GetPlace(0).hands[0].CardCount == 2 && Main.GetPlace(2).hands[0].CardCount == 2, 30), "not dealt; errors: " + Errors());
            Assert.Equal(1000, Main.GetPlace(0).hands[0].betAmount);
            Assert.Equal(mine - 1000, Account.Money);
            Assert.Equal(min, Main.GetPlace(2).hands[0].betAmount);
            Assert.Equal(his - min, other.Account.Money);
        }

        /// <summary>
        /// The dealer stands on 17 and loses to my 19, and the level-up popup arrives together with
        /// the result.
        /// </summary>
        [Fact]
        public void DealThenStandSettlesTheHandAndPaysTheWin()
        {
            // me 10, 9 (19); the dealer 7 up, jack in the hole (17): he stands, I win 1:1.
            long before = DealToChoice(8, 5, 7, 21);
            // Place 5 is the dealer's; its first hand holds his cards.
            BJM_Hand mine = Me.GetMainPlace().hands[0], dealer = Main.GetPlace(5).hands[0];
            Assert.Equal(2, mine.CardCount);
            // Codes lists the totals of the hand; ten plus nine gives the single total 19.
            Assert.Equal(new List<int> { 19 }, mine.Status.Codes);
            Assert.Equal(2, dealer.CardCount);
            // His up card is the seven (index 5), neither an ace nor a ten.
            Assert.False(Main.DealerFirstCardIsAceOrTen());
            Server.State.Change(Account, a => a.LevelPoints = 90);   // 1K short of level 2: its chips and popup come with the result
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_STAND");
            // The expected 3000 is the 1K win plus 2000 more that arrive with the level-2 result.
            Assert.True(Run(() => Account.Money == before + 3000 && Me.Money == before + 3000, 30), "not paid; errors: " + Errors());
            Assert.Equal(new List<int> { 17 }, dealer.Status.Codes);
            Assert.True(Run(() => GameLevelUp.IsVisible && Host.HostConsole.Find("LevelUp2(Clone)/level").GetComponent<UILabel>().text == "2", 10));
        }

        /// <summary>
        /// The stake of the last round is put down again on its own for the next round, and X2 then
        /// doubles it.
        /// </summary>
        [Fact]
        public void NextRoundPutsTheLastStakeDownAgainAndX2DoublesIt()
        {
            long before = DealToChoice(8, 5, 7, 21);
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_STAND");
            BJM_Hand mine = Me.GetMainPlace().hands[0];
            Assert.True(Run(() => State == GameState.GS_END, 30), "round not over; errors: " + Errors());
            // The rebet has to be 1000 already in the next betting state, with no input from the
            // test.
            Assert.True(Run(() => State == GameState.GS_BETTING_MAIN && mine.betAmount == 1000, 30), "no rebet; errors: " + Errors());
            Assert.Null(GameObject.Find("changeChannelAlert"));   // a new account's win offers no channel change
            // Winning 1K and having the 1K rebet taken leave the account where it was before the
            // first bet.
            Assert.Equal(before, Account.Money);                // won 1K, 1K down again
            Assert.Equal(before, Me.Money);
            Assert.Equal((int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REDEAL, Main.BettingButton.status.Level2);
            Command("send Place" + Me.constSeatIDX + " OnClickX2");
            // X2 takes a second 1000, so the box shows 2000 and the account drops 1000 below its
            // starting figure.
            Assert.True(Run(() => mine.betAmount == 2000 && Account.Money == before - 1000, 10), "not doubled; errors: " + Errors());
            Assert.Equal(before - 1000, Me.Money);
        }

        [Fact]
        public void HitToTwentyOneEndsTheHandAndWins()
        {
            // me 10, 2, then a 9 (21); the dealer 7 up, jack in the hole (17).
            long before = DealToChoice(8, 5, 0, 21, 7);
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_HIT");
            BJM_Hand mine = Me.GetMainPlace().hands[0];
            Assert.True(Run(() => mine.CardCount == 3 && mine.Status.Beta, 30), "no third card; errors: " + Errors());
            // A hand of 21 against 17 is paid 1:1: 1K more than the money held before the bet.
            Assert.True(Run(() => Account.Money == before + 1000 && Me.Money == before + 1000, 30), "not paid; errors: " + Errors());
        }

        [Fact]
        public void DoubleDownDoublesTheBetAndTheWin()
        {
            // me 6, 5 (11), doubled: a 10 (21); the dealer 7 up, jack in the hole (17).
            long before = DealToChoice(4, 5, 3, 21, 8);
            // Before the double down, the test requires this flag to be set on the hand of 11.
            Assert.True(Me.GetMainPlace().hands[0].Status.Eta);
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_DOUBLEDOWN");
            BJM_Hand mine = Me.GetMainPlace().hands[0];
            Assert.True(Run(() => mine.CardCount == 3 && mine.betAmount == 2000 && mine.Status.Epsilon, 30), "not doubled; errors: " + Errors());
            // The doubled 2000 bet wins 1:1, which is 2000 above the money held before the bet.
            Assert.True(Run(() => Account.Money == before + 2000 && Me.Money == before + 2000, 30), "not paid; errors: " + Errors());
        }

        [Fact]
        public void InsuranceOnTheDealersAceWinsAgainstHisBlackjack()
        {
            // me 10, 9; the dealer an ace up and a jack in the hole: insurance 500 pays 2:1, the 1K bet is lost.
            BlackjackTable.Stacked.AddRange(new[] { 8, 12, 7, 21 });
            long start = BetOneK();
            Command("send bettingButton OnClickBet");
            BJM_Place place = Me.GetMainPlace();
            // The popup is a non-public field, so it is read by reflection from my main place.
            var popup = (GameObject)typeof(BJM_Place).GetField("insurancePopup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(place);
            Assert.True(Run(() => State == GameState.GS_DEALERHAND_ISACE && popup.activeSelf, 30), "no insurance asked; errors: " + Errors());
            Assert.True(Main.DealerFirstCardIsAceOrTen());
            Command("send Place" + place.constSeatIDX + " OnClickInsuranceYes");
            // without the insurance the money would end 1K down
            bool settled = false;
            // The settlement state may already have passed when the money settles, so settled
            // records, once and for all, that it was seen. The net result is 0: the 1K bet is
            // lost, and the 500 insurance comes back with 1000 on top (2:1), giving -1000 - 500 +
            // 1500.
            Assert.True(Run(() => (settled |= State == GameState.GS_SETTLEMENT) && Me.Money == start && place.hands[0].betAmount == 0, 30), "not settled; errors: " + Errors());
            Assert.Equal(start, Account.Money);
            // The dealer's hand carries this flag after his ace and jack.
            Assert.True(Main.GetPlace(5).hands[0].Status.Alpha);
        }

        [Fact]
        public void SplitMakesTwoHands()
        {
            // me 8, 8; the dealer 7 up, jack in the hole; then a 4 on my first hand.
            long before = DealToChoice(6, 5, 19, 21, 2);
            Assert.True(Me.GetMainPlace().hands[0].Status.Zeta);
            Command("send playChoiceButton OnClickChoice BJM_CHOICE_SPLIT");
            BJM_Place place = Me.GetMainPlace();
            // The first hand gets the drawn four and has two cards; the second hand keeps only the
            // other eight.
            Assert.True(Run(() => place.GetLastHandIDX() == 1 && place.hands[1].CardCount == 1 && place.hands[0].CardCount == 2, 30), "no second hand; errors: " + Errors());
            Assert.Equal(1000, place.hands[1].betAmount);
            // The split places a second 1000, so 2000 is down in all.
            Assert.Equal(before - 2000, Account.Money);
            // The first hand's total is 8 + 4 = 12.
            Assert.Equal(new List<int> { 12 }, place.hands[0].Status.Codes);
        }
    }

    /// <summary>BJM_Main.DealerFirstCardIsAceOrTen reads the rank of the dealer's first card (index % 13).</summary>
    public class BlackjackDealerCardTests : EngineTest
    {
        /// <summary>
        /// Fields are set by reflection, public or not, so that only the parts the check reads are
        /// filled in.
        /// </summary>
        static void Set(object o, string field, object value) =>
            o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(o, value);

        /// <summary>
        /// Each sprite name built from an index must be read back as ace or ten exactly when index
        /// % 13 is 12 or from 8 to 11.
        /// </summary>
        [Fact]
        public void AceIsRankTwelveAndTensAreEightToEleven()
        {
            // The card manager must exist, because its Instance builds the sprite names below.
            new GameObject("cards").AddComponent<BJM_CardManager>();
            var holder = new GameObject("table");
            holder.SetActive(false);                    // no Awake: only the places are set
            BJM_Main main = holder.AddComponent<BJM_Main>();
            var places = new BJM_Place[6];
            for (int i = 0; i < 6; i++) places[i] = holder.AddComponent<BJM_Place>();
            BJM_Hand hand = holder.AddComponent<BJM_Hand>();
            Set(hand, "cardRoot", new GameObject("cardRoot"));
            // Place 5 is the dealer's, and the check reads that place's first hand.
            places[5].hands[0] = hand;
            Set(main, "places", places);
            Assert.False(main.DealerFirstCardIsAceOrTen());     // no card yet

            var card = new GameObject("card");
            UISprite sprite = card.AddComponent<UISprite>();
            hand.AddCard(card);
            // The expected results trace as 25 % 13 = 12 (ace) → true, 21 % 13 = 8 → true, and 8 →
            // true. The other three are false: 14 % 13 = 1, then 7, then 0.
            foreach (var (index, expected) in new[] { (25, true), (21, true), (8, true), (14, false), (7, false), (0, false) })
            {
                // One card object is reused, and only its sprite name changes between cases, so
                // the check depends on nothing but that name.
                sprite.spriteName = BJM_CardManager.Instance.GetSpriteName(index);
                Assert.True(expected == main.DealerFirstCardIsAceOrTen(), "card " + index);
            }
        }
    }

    /// <summary>Blackjack's bet rules (BJM_BetControl's button state machine).</summary>
    public class BlackjackRuleTests
    {
        /// <summary>A bet control over boxes 1 (main) and 2 (side) open, min 100, max 1000; the notices are kept.</summary>
        class Table
        {
            /// <summary>
            /// Money is held here, and the control reads and writes it only through the getter and
            /// setter passed to Init.
            /// </summary>
            public long Money;
            /// <summary>
            /// Each box is -1 when closed and 0 when open but empty, so only boxes 1 and 2 accept
            /// bets.
            /// </summary>
            public long[] Boxes = { -1, 0, 0, -1, -1 };
            public readonly List<ActiveState> Chips = new List<ActiveState>();
            public readonly List<FullState> Buttons = new List<FullState>();
            public readonly List<int> Vacated = new List<int>();
            public readonly BJM_BetControl Control = new BJM_BetControl();

            public Table(long money)
            {
                Money = money;
                // In order, Init receives the minimum and maximum, the money getter and setter, a
                // reader that fills bets from Boxes, and a writer that copies them back. After
                // those come the callback for vacated places, the chip notice and two button
                // notices.
                Control.Init(() => 100, () => 1000, () => Money, v => Money = v,
                    bets => { for (int i = 0; i < 5; i++) bets.Set(i, Boxes[i]); },
                    bets => { for (int i = 0; i < 5; i++) Boxes[i] = bets[i]; },
                    place => Vacated.Add(place),
                    n => Chips.Add(Copy(n)), n => Buttons.Add(Copy(n)), n => Buttons.Add(Copy(n)));
            }

            /// <summary>
            /// Each notice is cloned and given its own slot list, so a recorded notice keeps the
            /// slots it had when sent, whatever later happens to the object passed in.
            /// </summary>
            static FullState Copy(FullState n) { var c = (FullState)n.Clone(); c.Slots = new List<SlotRecord>(n.Slots); return c;
            }

            static ActiveState Copy(ActiveState n) { var c = (ActiveState)n.Clone(); c.Slots = new List<SlotRecord>(n.Slots); return c; }

            /// <summary>As the server's notice would: the box takes the amount that the notice reports.</summary>
            public ee Chip(long chip, int place)
            {
                Control.BetChip(chip, place);
                ActiveState n = Chips[Chips.Count - 1];
                // A Threshold of 0 is taken as acceptance; only then does the box take the chip,
                // standing in for the server's answer.
                if (n.Threshold == 0) Boxes[place] += chip;
                return (ee)n.Threshold;
            }

            /// <summary>A bet button; the boxes take the amounts that the notice reports.</summary>
            public FullState Button(ec button, int place)
            {
                Control.BetButton(button, place);
                FullState n = Buttons[Buttons.Count - 1];
                // Each slot names a box (Slot) and the amount it ends with (Ended), which
                // overwrites that box.
                foreach (SlotRecord r in n.Slots) Boxes[r.Slot] = r.Ended;
                return n;
            }

            /// <summary>
            /// This reads the multifunction button state from the most recent chip notice.
            /// </summary>
            public ed MultiFunc => (ed)Chips[Chips.Count - 1].Status.Level2;
        }

        /// <summary>
        /// The rules for closed boxes, minimum, maximum and money are checked chip by chip. Money
        /// falls from 5000 to 4600 by the 50, 50 and 300 that were accepted.
        /// </summary>
        [Fact]
        public void ChipsFollowTheBoxRules()
        {
            var t = new Table(5000);
            Assert.True(t.Control.Start(7, 1));
            Assert.Equal(ee.BETERROR_PLACE, t.Chip(100, 0));     // a closed box
            Assert.Equal(ee.BETERROR_PLACE, t.Chip(100, 2));     // side box before the main box has the minimum
            Assert.Equal(ee.BETERROR_NONE, t.Chip(50, 1));
            Assert.Equal(ed.BMF_NONE, t.MultiFunc);               // below the minimum: no deal yet
            Assert.Equal(ee.BETERROR_NONE, t.Chip(50, 1));
            Assert.Equal(ed.BMF_DEAL, t.MultiFunc);
            // The box already holds 100, and 100 + 950 is over the 1000 maximum, so the chip is
            // refused and the maximum is reported as Deadline.
            Assert.Equal(ee.BETERROR_BETMAX, t.Chip(950, 1));
            Assert.Equal(1000, t.Chips[t.Chips.Count - 1].Deadline);
            // Box 1 now holds 100, so the side box opens, but 9000 is more than the 4900 left.
            Assert.Equal(ee.BETERROR_MONEY, t.Chip(9000, 2));
            Assert.Equal(ee.BETERROR_NONE, t.Chip(300, 2));
            Assert.Equal(4600, t.Money);
            Assert.Equal(new long[] { -1, 100, 300, -1, -1 }, t.Boxes);
        }

        /// <summary>
        /// The main box at 30 is raised to the minimum of 100, and the side box at 50, below the
        /// minimum, is given up.
        /// </summary>
        [Fact]
        public void DoneTopsUpTheMainBoxAndVacatesShortSideBoxes()
        {
            var t = new Table(5000);
            t.Control.Start(7, 1);
            t.Boxes[1] = 30;
            t.Boxes[2] = 50;
            t.Control.SetDone();
            Assert.Equal(new[] { 2 }, t.Vacated);
            // The first slot's Began is the top-up, 100 - 30 = 70; the guard makes an empty slot
            // list count as 0 and fail.
            Assert.Equal(70, t.Chips[t.Chips.Count - 1].Slots.Count == 0 ? 0 : t.Chips[t.Chips.Count - 1].Slots[0].Began);
            Assert.True(t.Control.m_Done);
            // Once done, any further chip is refused.
            Assert.Equal(ee.BETERROR_DONEING, t.Chip(100, 1));
        }

        [Fact]
        public void ResetRebetAndX2()
        {
            var t = new Table(5000);
            t.Control.Start(7, 1);
            t.Chip(200, 1);
            t.Chip(100, 2);
            // Reset returns the 200 and 100, and the money goes back to 5000.
            t.Button(ec.BBT_RESET, 1);
            Assert.Equal(0, t.Buttons[t.Buttons.Count - 1].Threshold);
            Assert.Equal(5000, t.Money);
            Assert.Equal(ed.BMF_NONE, (ed)t.Buttons[t.Buttons.Count - 1].Status.Level2);

            // A round: bet 200 on the main box and close; the next round offers redeal with x2.
            t.Chip(200, 1);
            t.Control.SetDone();
            // The 200 stays on the table after SetDone, leaving 4800.
            Assert.Equal(4800, t.Money);
            // The boxes are emptied as a new round would find them, before Start is called again.
            t.Boxes = new long[] { -1, 0, 0, -1, -1 };
            Assert.True(t.Control.Start(7, 1));
            t.Button(ec.BBT_RESET, 1);                          // back to rebet
            Assert.Equal(ed.BMF_REBET, (ed)t.Buttons[t.Buttons.Count - 1].Status.Level2);
            // In rebet mode, the deal button puts last round's 200 down again, taking the money to
            // 4600.
            t.Button(ec.BBT_DEAL, 1);                           // rebet: 200 again
            FullState n = t.Buttons[t.Buttons.Count - 1];
            Assert.Equal(ed.BMF_REDEAL, (ed)n.Status.Level2);
            Assert.True(n.Status.Paused);                        // x2 offered
            Assert.Equal(200, n.Slots.Find(s => s.Slot == 1).Ended);
            Assert.Equal(4600, t.Money);
            // X2 doubles the box to 400 and takes another 200, leaving 4400, and the button
            // returns to plain deal.
            t.Button(ec.BBT_X2, 1);
            n = t.Buttons[t.Buttons.Count - 1];
            Assert.Equal(400, n.Slots.Find(s => s.Slot == 1).Ended);
            Assert.Equal(ed.BMF_DEAL, (ed)n.Status.Level2);
            Assert.Equal(4400, t.Money);
        }
    }
}
