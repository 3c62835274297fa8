using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App.Models;
using BACCARAT;
using BaccaratLogic;
using DataPool;
using Host.Server;
using UnityEngine;
using Xunit;
using Session = Host.Server.Session;

namespace Game.Tests
{
    /// <summary>The baccarat table's jobs from the program's start (lobby button SSN 103) on the host and the stand-in.</summary>
    public class BaccaratTests : HostTest
    {
        /// <summary>
        /// Null until the game module's main object is a BaccaratMain, so State, which dereferences
        /// it, throws until then.
        /// </summary>
        static BaccaratMain Main => GameModule.GameMain as BaccaratMain;
        static GameState State => Main.CurrentGameState;
        /// <summary>
        /// The server's record of the signed-in user, found by the client's USN, so money checks
        /// use the amount the server keeps rather than any label.
        /// </summary>
        Account Me => Server.State.ByUsn(MyInfo.Instance.USN);

        /// <summary>
        /// Reads an instance field by name, public or not. A wrong name makes GetField return null
        /// and the call throw NullReferenceException, and a wrong T throws InvalidCastException.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        /// <summary>
        /// Joined into failure messages so that a timed-out wait shows what the engine loop logged.
        /// </summary>
        static string Errors() => string.Join(" | ", EngineLoop.Errors);

        /// <summary>From the lobby's baccarat button to the table, watching.</summary>
        void EnterWatching()
        {
            StartToLobby();
            Command("send Baccarat MatchedRoom");
            // Main is tested first so that the && keeps State from being read, and throwing,
            // before the table object exists.
            Assert.True(Run(() => Main != null && GameNetwork.isGameMsgEnable && State != GameState.GS_INVALID), "not at the table; errors: " + Errors());
            // Entering leaves me watching: no seat is held until a sit command.
            Assert.False(GameDefine.IsPlayerMe);
        }

        /// <summary>At the table, seated at a random seat, in a betting round with the zones open.</summary>
        void EnterSeated()
        {
            EnterWatching();
            Command("send BaccaratMain OnClickRandomSit");
            // The betting zones open (the server's button states) once seated in a betting round.
            Assert.True(Run(() => GameDefine.IsPlayerMe && State == GameState.GS_BETTING_0 && GameObject.Find("Player") != null), "not betting at the table; errors: " + Errors());
        }

        static int MySeat => Main.FindPlayerSeatIndex(GameDefine.MyUSN);
        /// <summary>My seat's UI (BaccaratPlayerUI), its stake label and money as the labels show them.</summary>
        static BaccaratPlayerUI MyUI => (BaccaratPlayerUI)Main.GetPlayerUI(MySeat);
        /// <summary>
        /// The label's text, compared with Money(...), so one check covers both the amount and its
        /// formatting.
        /// </summary>
        static string MyStake => Field<UILabel>(MyUI, "labelBettingMoney").text;
        /// <summary>
        /// Builds expected label text the same way the seat labels format money.
        /// </summary>
        static string Money(long m) => CommonTools.MoneyFormat(m, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);

        /// <summary>The scoreboard the client keeps (BaccaratDataPool): the outcomes and their counts.</summary>
        static List<OUTCOMEBACCARAT> Board => Field<List<OUTCOMEBACCARAT>>(BaccaratDataPool.Instance, "scoreBoard");
        static SCOREBOARDSTATS Stats => Field<SCOREBOARDSTATS>(BaccaratDataPool.Instance, "scoreBoardStats");

        /// <summary>A hand's points from the cards it shows, by the game's rules: the cards' values added, mod 10.</summary>
        static int Points(string hand) =>
            GameObject.Find(hand).GetComponentsInChildren<BaccaratPlayerHandUI>(true).Sum(c => BaccaratTools.CardValue(c.GetCardIndex())) % 10;

        [Fact]
        public void BetOnBankerDealShowsTheResultAndTheMoneyOfTheSettlement()
        {
            EnterSeated();
            Server.State.Change(Me, a => a.LevelPoints = 290);  // 1K short of levels 2 and 3
            // Read after the level change and before any stake; every money check below is
            // measured from it.
            long before = Me.Money;
            Command("send BettingChip OnClickChip Chip_1K");
            Command("send BaccaratMain OnClickBettingZone Banker");
            // The server takes the stake as soon as the chip lands on the zone, before any deal.
            Assert.True(Run(() => Me.Money == before - 1000, 10), "stake not taken; errors: " + Errors());
            Command("send BaccaratMain OnClickDeal");
            // Board.Count == 1 also requires the outcome to have reached the scoreboard, not only
            // the state change.
            Assert.True(Run(() => State == GameState.GS_RESULT && Board.Count == 1, 30), "no result; state " + State + "; errors: " + Errors());

            OUTCOMEBACCARAT outcome = Board[0];
            // Banker pays 0.95 to 1; a tie returns the stake.
            int player = Points("PlayerHand"), banker = Points("BankerHand");
            // Example: banker 7 over player 5 gives 1000 + 950 = 1950 back, and Money ends at
            // before − 1000 + 1950 + 5000 = before + 5950; a player win gives 0 back.
            long back = banker > player ? 1950 : banker == player ? 1000 : 0;
            Assert.Equal(before - 1000 + back + 5000, Me.Money);   // and levels 2 and 3's chips, the popup's reward
            // Only the final level, 3, is expected on the popup, although the stake crossed two
            // levels.
            Assert.True(Run(() => GameLevelUp.IsVisible && Host.HostConsole.Find("LevelUp2(Clone)/level").GetComponent<UILabel>().text == "3", 5));
            // The reward label uses the two-argument MoneyFormat, unlike the seat labels.
            Assert.Equal(CommonTools.MoneyFormat(5000, MoneyType.Normal), Host.HostConsole.Find("LevelUp2(Clone)/reward").GetComponent<UILabel>().text);
            // Shown: the winner's effect, my win or loss over my seat, my money; the scoreboard counts the round.
            Assert.True(Field<GameObject[]>(Main, "winner_effect")[outcome.winner].activeSelf);
            // The signed net result: −1000 on a loss, +950 on a banker win, 0 on a tie, where the
            // 1000 stake comes back.
            Assert.Equal(CommonTools.MoneyFormat(back == 0 ? -1000 : back - 1000, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, true),
                Field<UILabel>(MyUI, "getMoneyLabel").text);
            Assert.Equal(Money(Me.Money), MyUI.MoneyLabel.text);
            // Exactly one of the three winner counts moves, whichever side won.
            Assert.Equal(1, Stats.NumberOfPlayers + Stats.NumberOfBankers + Stats.NumberOfTies);
            // The chat's info tab tells the winner and my win or loss.
            string info = Host.HostConsole.Find("infoUI/textList/textLabel").GetComponent<UILabel>().text;
            // Winner code 0 reads as Player and 3 as Banker; any other code is expected to read as
            // a tie.
            Assert.Contains((outcome.winner == 0 ? "Player wins with " : outcome.winner == 3 ? "Banker wins with " : "Tie at ") + outcome.score, info);
            Assert.Contains("(me) " + (back == 0 ? "lost " : "won "), info);
            // The winning hand shows its score (the tie's: either hand).
            UILabel score = Field<UILabel>(GameObject.Find(outcome.winner == 3 ? "BankerHand" : "PlayerHand").GetComponent<BaccaratHand>(), "label");
            // Waited on, since the score label need not be set when the result state arrives.
            Assert.True(Run(() => score.text == outcome.score.ToString(), 5), "hand score " + score.text + ", result " + outcome);
            // Checked last, so an error logged while the result was shown still fails the test.
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void SitAtAChosenSeatInviteFromItStandUpWhenBrokeThenSitAtRandom()
        {
            EnterWatching();
            // Seat objects are named Seat plus the index that FindPlayerSeatIndex later reports.
            Command("send BaccaratMain OnClickSeatDown Seat3");
            Assert.True(Run(() => GameDefine.IsPlayerMe && MySeat == 3, 10), "not seated at seat 3; errors: " + Errors());
            // A seat touched while seated invites friends to the table.
            Command("send BaccaratMain OnClickSeatDown Seat5");
            Assert.Contains(Object.FindObjectsOfType<PopupIngameInvite>(), p => p.gameObject.activeInHierarchy);
            Assert.Empty(EngineLoop.Errors);

            // Short of the table's minimum after a round: the stand-in stands me up and the chips offer follows.
            Server.State.Change(Me, a => a.Money = 500);
            // Waits for a fresh betting round, so the deal below plays a whole round with the
            // lowered money.
            Assert.True(Run(() => State == GameState.GS_BETTING_0, 20), "no betting round; state " + State);
            Command("send BaccaratMain OnClickDeal");
            // Standing up clears both marks: IsPlayerMe turns false and the seat index becomes −1.
            Assert.True(Run(() => !GameDefine.IsPlayerMe && MySeat == -1, 30), "not stood up; state " + State + "; errors: " + Errors());
            Assert.True(Run(() => Object.FindObjectOfType<PopupIngameMorechipsFB>() != null, 5), "no chips offer; errors: " + Errors());   // a guest's

            // Sitting at random still works right after the stand-up, with the offer popup having
            // appeared.
            Command("send BaccaratMain OnClickRandomSit");
            Assert.True(Run(() => GameDefine.IsPlayerMe && MySeat >= 0, 10), "not seated at random; errors: " + Errors());
        }

        [Fact]
        public void BuyInOfAChosenAmountIsTheSeatsTableMoney()
        {
            EnterWatching();
            Command("send BaccaratMain OnClickBuyIn");
            // A slider value of 0.5 picks the middle of the range from 100 to all my money.
            Command("send GameBuyInPopup OnSliderChange 0.5");
            Command("send GameBuyInPopup OnClickOk");
            Assert.True(Run(() => GameDefine.BuyInMoney > 0, 10), "no buy-in; errors: " + Errors());
            long buyIn = GameDefine.BuyInMoney;
            // Example: with 10,100 money, 100 + 10,000 / 2 = 5,100. The tolerance of 1 allows for
            // rounding of the slider value.
            Assert.Equal(100 + (Me.Money - 100) / 2, buyIn, 1.0);
            Command("send BaccaratMain OnClickSeatDown Seat3");
            Assert.True(Run(() => GameDefine.IsPlayerMe && MySeat == 3, 10), "not seated; errors: " + Errors());
            // The seat's table money is the chosen buy-in, not the whole account.
            Assert.Equal(buyIn, GameDefine.MyTableMoney);
            Assert.Equal(Money(buyIn), MyUI.MoneyLabel.text);
        }

        [Fact]
        public void EmoticonFromMyProfileShowsOverMySeat()
        {
            EnterWatching();
            Command("send BaccaratMain OnClickSeatDown Seat3");
            Assert.True(Run(() => GameDefine.IsPlayerMe && MySeat == 3, 10), "not seated; errors: " + Errors());
            // PlayerUI3 is the UI of seat 3, the seat just taken.
            Command("send PlayerUI3 OnClickPlayer");
            UILabel record = Host.HostConsole.Find("GameProfilePopup/recordInRoom").GetComponent<UILabel>();
            // +0 is expected, since no round has been played in this room yet.
            Assert.True(Run(() => record.text == "+0", 5), "room record " + record.text);
            Command("send GameProfilePopup OnClickEmoticon Happy");
            // Emoticons is indexed by the enum's value, so its order has to follow
            // GameDefine.Emoticon.
            Assert.True(Run(() => MyUI.Emoticons[(int)GameDefine.Emoticon.Happy].activeSelf, 10), "no emoticon; errors: " + Errors());
        }

        [Fact]
        public void AboveTheZonesMaximumTheErrorShowsThenHides()
        {
            EnterSeated();
            Command("send BettingChip OnClickChip Chip_100K");
            // The pair zone takes a tenth of the table's maximum (1M): a second 100K is refused.
            Command("send BaccaratMain OnClickBettingZone Banker");
            Command("send BaccaratMain OnClickBettingZone BankerPair");
            // The second press would bring BankerPair to 200K, over its 100K cap.
            Command("send BaccaratMain OnClickBettingZone BankerPair");
            var banker = Host.HostConsole.Find("BaccaratBettingZoneRoot/BankerPair").GetComponent<BaccaratBettingZoneButton>();
            Assert.True(Run(() => Field<GameObject>(banker, "betErrorMax").activeSelf, 10), "no max error; errors: " + Errors());
            // Right after the error shows, its hide is pending as an Invoke; the next wait expects
            // that to run within 5 seconds.
            Assert.True(banker.IsInvoking());
            Assert.True(Run(() => !banker.IsInvoking(), 5));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FriendTickedInTheSeatsInviteIsInvited()
        {
            EnterWatching();
            Account friend = Server.State.NewGuest();
            Server.State.Change(Me, a => a.Friends.Add(friend.Usn));
            Command("send BaccaratMain OnClickSeatDown Seat3");
            Assert.True(Run(() => GameDefine.IsPlayerMe && MySeat == 3, 10), "not seated; errors: " + Errors());
            Command("send BaccaratMain OnClickSeatDown Seat5");
            // One list item is cloned per friend; this waits for the first one.
            Assert.True(Run(() => GameObject.Find("PopupIngameInviteItem(Clone)") != null, 10), "no friend listed; errors: " + Errors());
            Assert.Equal(friend.Nickname, GameObject.Find("PopupIngameInviteItem(Clone)").GetComponent<PopupIngameInviteItem>().NickName);
            // Ticks the friend, then invites; the invite popup closing is taken as the sign that
            // the invite went out.
            Command("send PopupIngameInviteItem(Clone) OnClick");
            Command("send PopupIngameInvite(Clone) OnClickInvite");
            Assert.True(Run(() => GameObject.Find("PopupIngameInvite(Clone)") == null, 10), "not invited; errors: " + Errors());
        }

        [Fact]
        public void AtOneTableEachSeesTheOthersBetAndTheAdviceReachesTheLeader()
        {
            // This static is shared by every test, so finally puts it back to 3 even when an
            // assert fails. With 1, the first deal already leads to the chance game.
            BaccaratTable.ChanceGameEvery = 1;
            try
            {
                EnterSeated();
                // The other player's session; the wait below checks that it ends up at seat 5.
                Session other = SecondPlayer(5);
                Assert.True(Run(() => Main.FindPlayerSeatIndex(other.Usn) == 5, 10), "the other player not seated; errors: " + Errors());
                // His stake shows over his seat; mine is the bigger one, so I lead the chance game.
                var chip = new ProgressHolder();
                chip.Progress.Zone = (int)BonusKind.BANKER;
                chip.Progress.Money = 1000;
                // Sent as game message 8 from the other session: 1000 on Banker.
                Game(other, GroupId.Baccarat, 8, chip.Deserialize);
                Assert.True(Run(() => Field<UILabel>(Main.GetPlayerUI(5), "labelBettingMoney").text == Money(1000), 10), "his bet not shown; errors: " + Errors());
                Command("send BettingChip OnClickChip Chip_5K");
                Command("send BaccaratMain OnClickBettingZone Player");
                Command("send BaccaratMain OnClickDeal");
                // Message 9 from the other session, with Total set to HandStage.Deal.
                Game(other, GroupId.Baccarat, 9, new Tally { Total = (int)HandStage.Deal }.Deserialize);
                Assert.True(Run(() => State == GameState.GS_CHANCE_GAME_SELECT_PB, 20), "no chance game; state " + State + "; errors: " + Errors());
                Assert.Equal(GameDefine.MyUSN, BaccaratDataPool.Instance.chanceGameLeaderUSN);
                // Right carries the other player's USN, Top mine and Bottom the BANKER side. The
                // advice is then expected over his seat 5, as adviceBanker.
                Game(other, GroupId.Baccarat, 19, new Margins { Left = 1, Right = other.Usn, Top = GameDefine.MyUSN, Bottom = (int)BonusKind.BANKER }.Deserialize);
                Assert.True(Run(() => Host.HostConsole.Find("AdvicePlayer5/adviceBanker(Clone)") != null, 10), "no advice shown; errors: " + Errors());
            }
            finally { BaccaratTable.ChanceGameEvery = 3; }
        }

        [Fact]
        public void ChatLineShowsInTheBubbleOverMySeatProfileOpensThenEscapeLeavesToTheLobby()
        {
            EnterSeated();
            // type fills the chat input; the send button then posts the text.
            Command("type GameChat/pcInputUI hello table");
            Command("send GameChat OnClickSendButton");
            // The line is expected in the bubble over my seat, and the bubble must also be shown.
            Assert.True(Run(() => Field<UILabelEllipsis>(MyUI, "chattingBubbleLabel0").text == "hello table", 10), "no chat bubble; errors: " + Errors());
            Assert.True(Field<GameObject>(MyUI, "wordBubble").activeSelf);
            // My seat touched: my profile.
            Command("send PlayerUI" + MySeat + " OnClickPlayer");
            // Single requires exactly one profile popup under the table, active or not.
            GameProfilePopup profile = Main.GetComponentsInChildren<GameProfilePopup>(true).Single();
            Assert.True(profile.gameObject.activeSelf);
            Assert.Equal(GameDefine.MyUSN, Field<ExtendedProfile>(profile, "pi").Code);

            // Escape closes the profile, then the chat panel (the dealer popup hides itself), then leaves the table.
            GameDealerPopup dealer = Main.GetComponentsInChildren<GameDealerPopup>(true).Single();
            // Waits for the dealer popup to be gone first, so that the three escapes below close
            // only the profile, the chat panel and the table.
            Assert.True(Run(() => !dealer.gameObject.activeSelf, 10), "dealer popup still shown");
            Command("send Sequence OnKeyUpEscape");
            // Escape acts at once: the profile is shut without any waiting.
            Assert.False(profile.gameObject.activeSelf);
            Command("send Sequence OnKeyUpEscape");
            Command("send Sequence OnKeyUpEscape");
            Assert.True(Run(() => InLobbyScene() && Sequence.Instance.State == Sequence.ClientState.LobbyIn), "not back in the lobby; errors: " + Errors());
            // On the server, the one session with an account no longer belongs to a room.
            Assert.Null(Handlers.RoomOf(Server.Tcp.Sessions.Single(x => x.Account != null)));
        }

        [Fact]
        public void ChipsOnZonesBelowTheMinimumCancelResetDealThenRebet()
        {
            EnterSeated();
            long before = Me.Money;
            // Below the zone's minimum: taken, and the zone shows its minimum.
            Command("send BettingChip OnClickChip Chip_100");
            Command("send BaccaratMain OnClickBettingZone Player");
            // The Player zone's minimum marker, kept so that the test can check it hides again.
            GameObject minimum = Field<GameObject>(GameObject.Find("Player").GetComponent<BaccaratBettingZoneButton>(), "betErrorMin");
            Assert.True(Run(() => Me.Money == before - 100 && minimum.activeSelf, 10), "no minimum shown; errors: " + Errors());
            Assert.Equal("Min " + Money(1000), Field<UILabel>(GameObject.Find("Player").GetComponent<BaccaratBettingZoneButton>(), "betErrorMinLabel").text);
            Command("send BettingChip OnClickChip Chip_1K");
            Command("send BaccaratMain OnClickBettingZone Player");
            Command("send BettingChip OnClickChip Chip_100");
            // 100 meets the Tie zone's minimum of a tenth of 1000, and Player at 1100 is now above
            // 1000, so the marker hides.
            Command("send BaccaratMain OnClickBettingZone Tie");
            Assert.True(Run(() => Me.Money == before - 1200 && MyStake == Money(1200) && !minimum.activeSelf, 10), "stakes not taken; errors: " + Errors());
            // Cancelling a zone gives back only that zone's 100.
            Command("send BaccaratMain OnCancelBettingZone Tie");
            Assert.True(Run(() => Me.Money == before - 1100 && MyStake == Money(1100), 10), "tie not cancelled");
            // Reset gives back every stake left, all 1100.
            Command("send BaccaratMain OnClickReset");
            Assert.True(Run(() => Me.Money == before && MyStake == Money(0), 10), "not reset");
            Command("send BettingChip OnClickChip Chip_1K");
            Command("send BaccaratMain OnClickBettingZone Player");
            Command("send BaccaratMain OnClickDeal");
            // The longer limit covers the whole round: the deal, the result and the next betting
            // state.
            Assert.True(Run(() => Board.Count == 1 && State == GameState.GS_BETTING_0, 40), "no next round; state " + State + "; errors: " + Errors());

            // The next round: rebet stakes the last round's bet again.
            long after = Me.Money;
            // Me.Money is read after the round ends, so the payout stays out of this check; rebet
            // stakes the last 1000 on Player again.
            Command("send BaccaratMain OnClickRebet");
            Assert.True(Run(() => Me.Money == after - 1000 && MyStake == Money(1000), 10), "no rebet");
        }

        [Fact]
        public void ChanceGameLeaderPicksASideThenRebetsDoubleInTheSecondRound()
        {
            // Put back to 3 in finally, as in the other chance game test.
            BaccaratTable.ChanceGameEvery = 1;
            try
            {
                EnterSeated();
                long before = Me.Money;
                Command("send BettingChip OnClickChip Chip_1K");
                Command("send BaccaratMain OnClickBettingZone Player");
                Command("send BaccaratMain OnClickDeal");
                Assert.True(Run(() => State == GameState.GS_CHANCE_GAME_SELECT_PB, 20), "no chance game; state " + State + "; errors: " + Errors());
                Assert.Equal(GameDefine.MyUSN, BaccaratDataPool.Instance.chanceGameLeaderUSN);
                Command("send BaccaratMain OnClickChanceGameSelectPlayer");
                Assert.True(Run(() => State == GameState.GS_BETTING_1, 10), "no second round; state " + State);
                // Picking Player records 1 in the data pool.
                Assert.Equal(1, BaccaratDataPool.Instance.chanceGamePB);
                Command("send BaccaratMain OnClickRebetDouble");
                // Double stakes round one's 1000 again in round two, so 2000 is out in all.
                Assert.True(Run(() => Me.Money == before - 2000 && MyStake == Money(2000), 10), "no double: money " + (before - Me.Money) + ", stake " + MyStake + "; errors: " + Errors());
                Command("send BaccaratMain OnClickDeal");
                Assert.True(Run(() => State == GameState.GS_RESULT && Board.Count == 1, 20), "no result; state " + State + "; errors: " + Errors());
                // The side picked (Player) brings back 1.95 times the first stake and 1.90 times the second; a tie returns both.
                int player = Points("PlayerHand"), banker = Points("BankerHand");
                // Example: with Player ahead, before − 2000 + 3850 = before + 1850. With Banker
                // ahead, both stakes are lost.
                Assert.Equal(before - 2000 + (player > banker ? 1950 + 1900 : player == banker ? 2000 : 0), Me.Money);

                // The next chance game: pass in the second round keeps only the first round's stake.
                Assert.True(Run(() => State == GameState.GS_BETTING_0, 20), "no next round; state " + State);
                // Rebet brings back only the first round's 1000 on Player.
                Command("send BaccaratMain OnClickRebet");
                Command("send BaccaratMain OnClickDeal");
                Assert.True(Run(() => State == GameState.GS_CHANCE_GAME_SELECT_PB, 20), "no second chance game; state " + State);
                Command("send BaccaratMain OnClickChanceGameSelectBanker");
                Assert.True(Run(() => State == GameState.GS_BETTING_1, 10), "no second round; state " + State);
                long staked = Me.Money;
                // Pass leaves round two without a stake: the money stays the same, and the stake
                // label keeps round one's 1000.
                Command("send BaccaratMain OnClickPass");
                Assert.True(Run(() => State != GameState.GS_BETTING_1, 10), "pass did not end the round");
                Assert.Equal(staked, Me.Money);
                Assert.Equal(Money(1000), MyStake);
            }
            finally { BaccaratTable.ChanceGameEvery = 3; }
        }
    }

    /// <summary>Baccarat's rules (BaccaratBetControl, ScoreboardStats, card values).</summary>
    public class BaccaratRuleTests
    {
        /// <summary>A bet control over 1000..100000 (side zones 100..10000) and a wallet; errors are kept.</summary>
        class Table
        {
            public long Money;
            /// <summary>
            /// Every chip bet adds an entry, NONE when it is accepted, so Last is the outcome of
            /// the latest BetChip. Last throws if nothing has been recorded.
            /// </summary>
            public readonly List<BETERROR> Errors = new List<BETERROR>();
            /// <summary>
            /// The button states most recently reported by the control; each report overwrites
            /// them.
            /// </summary>
            public BACCARAT.STATES States;
            public readonly BetAmount Prev1 = new BetAmount(), Prev2 = new BetAmount(), Curr1 = new BetAmount(), Curr2 = new BetAmount();
            public readonly BaccaratBetControl Control = new BaccaratBetControl();

            public Table(long money)
            {
                Money = money;
                // The main zones are limited to 1000..100000. The wallet is read and written
                // through Money, errors and states are captured, and the last callback is ignored.
                Control.Init(1000, 100000, new BETAMOUNT(), Prev1, Prev2, Curr1, Curr2,
                    () => Money, v => Money = v, e => Errors.Add(e), s => States = s, a => { });
            }

            public BETERROR Last => Errors[Errors.Count - 1];
        }

        static void AssertError(BETERROR e, BonusKind zone, BoardZone error, long param = 0)
        {
            // Zone and error are compared as ints. param is the limit the error reports, 0 when
            // there is none.
            Assert.Equal((int)zone, e.m_Zone);
            Assert.Equal((int)error, e.m_Error);
            Assert.Equal(param, e.m_Param1);
        }

        [Fact]
        public void BelowTheMinimumIsTakenThenRefundedOnDeal()
        {
            var t = new Table(50000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            t.Control.BetChip(BonusKind.PLAYER, 500);
            // Below the minimum the chip is still taken, and the error reports the 1000 minimum.
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.MIN, 1000);
            Assert.Equal(49500, t.Money);
            Assert.False(t.States.m_Deal);          // below the minimum: not dealable

            t.Control.BetChip(BonusKind.PLAYER, 500);
            // 500 + 500 reaches 1000, so the bet is accepted and NONE is recorded.
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.NONE);
            Assert.True(t.States.m_Deal);
            Assert.False(t.States.m_Banker);        // a player stake closes banker

            t.Control.BetChip(BonusKind.TIE, 50);   // side zone minimum is a tenth: 100
            AssertError(t.Last, BonusKind.TIE, BoardZone.MIN, 100);
            // Deal refunds stakes still below their minimum: the tie's 50 comes back, leaving
            // 50000 − 1000 = 49000.
            t.Control.BetButton(HandStage.BB_DEAL);
            Assert.Equal(1000, t.Curr1.amount.Player);
            Assert.Equal(0, t.Curr1.amount.Tie);    // refunded at deal
            Assert.Equal(49000, t.Money);
            Assert.True(t.Control.IsDone(MatchPhase.BR_FIRST));
        }

        [Fact]
        public void AboveTheMaximumOrTheMoneyIsRefused()
        {
            var t = new Table(150000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            // Over the maximum the chip is refused outright and nothing is taken, unlike a stake
            // below the minimum.
            t.Control.BetChip(BonusKind.BANKER, 100001);
            AssertError(t.Last, BonusKind.BANKER, BoardZone.MAX, 100000);
            Assert.Equal(150000, t.Money);
            // 200000 exceeds both the wallet and the maximum, and the wallet error is the one
            // reported.
            t.Control.BetChip(BonusKind.BANKER, 200000);
            AssertError(t.Last, BonusKind.BANKER, BoardZone.NOMONEY);
            Assert.Equal(0, t.Curr1.amount.Banker);
        }

        [Fact]
        public void PairZoneOpensWithItsMainZoneAndTakesATenth()
        {
            var t = new Table(100000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            // With no banker stake yet, the pair zone is closed.
            t.Control.BetChip(BonusKind.BANKERPAIR, 1000);
            AssertError(t.Last, BonusKind.BANKERPAIR, BoardZone.NOTBETTABLE);

            t.Control.BetChip(BonusKind.BANKER, 5000);
            // The pair zone's cap is a tenth of 100000, which is 10000.
            t.Control.BetChip(BonusKind.BANKERPAIR, 10001);
            AssertError(t.Last, BonusKind.BANKERPAIR, BoardZone.MAX, 10000);
            t.Control.BetChip(BonusKind.BANKERPAIR, 10000);
            AssertError(t.Last, BonusKind.BANKERPAIR, BoardZone.NONE);
            // 100000 − 5000 − 10000 = 85000.
            Assert.Equal(85000, t.Money);

            // Cancelling banker cancels its pair too.
            t.Control.BetButton(HandStage.BB_UNBET_BANKER);
            Assert.Equal(100000, t.Money);
            Assert.True(t.Curr1.amount.IsClear());
        }

        [Fact]
        public void RoundTwoOnlyRepeatsOrDoublesRoundOne()
        {
            var t = new Table(100000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            t.Control.BetChip(BonusKind.PLAYER, 2000);
            t.Control.BetButton(HandStage.BB_DEAL);
            Assert.Equal(98000, t.Money);

            t.Control.Start(7, MatchPhase.Betting1);
            Assert.True(t.States.m_Double && t.States.m_Pass);
            Assert.False(t.States.m_Banker);
            t.Control.BetChip(BonusKind.BANKER, 2000);
            AssertError(t.Last, BonusKind.BANKER, BoardZone.NOTBETTABLE);
            t.Control.BetChip(BonusKind.PLAYER, 3000);
            // Round two is held to round one's 2000: more gives MAX, less gives MIN, both with
            // param 2000.
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.MAX, 2000);
            t.Control.BetChip(BonusKind.PLAYER, 1000);
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.MIN, 2000);
            // Whatever the refused and short bets did, reset leaves 98000, with round one's stake
            // still spent.
            t.Control.BetButton(HandStage.BB_RESET);
            Assert.Equal(98000, t.Money);

            // Double puts round one's 2000 into Curr2 and takes it from the wallet.
            t.Control.BetButton(HandStage.BB_DOUBLE);
            Assert.Equal(2000, t.Curr2.amount.Player);
            Assert.Equal(96000, t.Money);
            t.Control.BetButton(HandStage.BB_DEAL);

            // The next game: rebet offers the finished first round again.
            t.Control.GameClear();
            Assert.Equal(2000, t.Prev1.amount.Player);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            Assert.True(t.States.m_Rebet);
            t.Control.BetButton(HandStage.BB_REBET);
            Assert.Equal(2000, t.Curr1.amount.Player);
            Assert.Equal(94000, t.Money);
        }

        [Fact]
        public void RoundTwoWithoutARoundOneStakeIsDone()
        {
            var t = new Table(100000);
            t.Control.Start(7, MatchPhase.BR_FIRST);
            // Deals with nothing staked.
            t.Control.BetButton(HandStage.BB_DEAL);
            t.Control.Start(7, MatchPhase.Betting1);
            // With no round one stake, round two is done as soon as it starts, so any chip gets
            // DONE.
            Assert.True(t.Control.IsDone(MatchPhase.Betting1));
            t.Control.BetChip(BonusKind.PLAYER, 1000);
            AssertError(t.Last, BonusKind.PLAYER, BoardZone.DONE);
        }

        [Fact]
        public void ScoreboardCountsWinnersAndPairs()
        {
            var s = new SCOREBOARDSTATS();
            // The arguments read as winner code, score, player pair and banker pair, as the counts
            // below require.
            s.Add(new OUTCOMEBACCARAT(0, 8, true, false));
            s.Add(new OUTCOMEBACCARAT(3, 9, true, true));
            s.Add(new OUTCOMEBACCARAT(2, 5, false, false));
            s.Add(new OUTCOMEBACCARAT(1, 0, false, false));   // not a winner code
            // Winner codes 0, 3 and 2 count once each, and code 1 counts nowhere; player pairs are
            // 2 because two outcomes carry that flag.
            Assert.Equal(new[] { 1, 1, 1, 2, 1 }, new[] { s.NumberOfPlayers, s.NumberOfBankers, s.NumberOfTies, s.NumberOfPlayerPairs, s.NumberOfBankerPairs });
        }

        [Fact]
        public void CardValuesAndNames()
        {
            // index % 13: 0..7 are twos to nines, 8..11 ten to king (0), 12 the ace (1).
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0, 1 }, System.Linq.Enumerable.Range(13, 13).Select(BaccaratTools.CardValue));
            // Outside 0..51 the value is 0.
            Assert.Equal(0, BaccaratTools.CardValue(52));
            Assert.Equal(0, BaccaratTools.CardValue(-1));
            // Cards convert from their index: 25 % 13 = 12 makes 25 an ace, and 13 is a two.
            BaccaratCard ace = 25, two = 0, twoOfSuit1 = 13;
            Assert.Equal("A", ace.Name());
            Assert.Equal("2", twoOfSuit1.Name());
            Assert.True(ace > two && twoOfSuit1 > two);
            Assert.Equal(1, twoOfSuit1.Suit());
        }
    }
}
