/*
 * Drives the client from the start screen through the lobby into game rooms against a host server
 * running in the same process. Tests act through HostTest's console commands, which call a method
 * on a named object or type into an input, and through Run, which steps until a condition holds.
 * Each test then compares the client's view (scene, GameMain, GameDataMan, labels) with the
 * server's session and room for the one logged-in account. The last test calls GameDataMan's
 * sitting rules directly with a room info built by hand.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Models;
using Host.Server;
using Session = Host.Server.Session;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Entering a game room from the lobby (SequenceGame, GameModule, GameMain) on the host and the stand-in.</summary>
    public class RoomTests : HostTest
    {
        /// <summary>
        /// Being seated requires all four: the scene, a Videopoker as GameMain, game messages
        /// switched on, and the local player seated.
        /// </summary>
        static bool InVideoPoker() => SceneManager.GetActiveScene().name == "VideoPoker" && GameModule.GameMain is Videopoker
            && GameNetwork.isGameMsgEnable && GameDefine.IsPlayerMe;

        /// <summary>From the start to the lobby, then the video poker button: the room's scene, the player seated.</summary>
        protected void EnterVideoPoker()
        {
            StartToLobby();
            Command("send VideoPoker MatchedRoom");
            // On failure the message lists the EngineLoop.Errors collected while running.
            Assert.True(Run(InVideoPoker), "not seated in video poker; errors: " + string.Join(" | ", EngineLoop.Errors));
        }

        [Fact]
        public void VideoPokerButtonEntersTheRoomSeated()
        {
            EnterVideoPoker();
            Assert.Equal(Sequence.ClientState.GameIn, Sequence.Instance.State);
            // The only session with an account is the logged-in client.
            Session s = Server.Tcp.Sessions.Single(x => x.Account != null);
            Room room = Handlers.RoomOf(s);
            // The server's room and the client's GSSN both read 301, and the room's entry for this
            // session is 0.
            Assert.Equal(301u, room.Ssn);
            Assert.Equal(0, room.Members[s]);
            Assert.Equal(301u, GameDataMan.Instance.GetGSSN());
            // The client's game money is the account's money on the server.
            Assert.Equal(s.Account.Money, CasinoTools.GameMoney);
        }

        [Fact]
        public void ARoomWhoseUnitMoneyPassesTheIntRangeIsEnteredAllTheSame()
        {
            // 3,000,000,000 is past int.MaxValue (2,147,483,647), so the ante has to arrive at
            // Rule_BETTING_Ante as a long with its full value.
            Handlers.RoomRules[301]["UNITMONEY"] = "3000000000";   // a high-stakes table's unit
            EnterVideoPoker();
            Assert.Equal(3000000000L, GameDataMan.Instance.Rule_BETTING_Ante());
        }

        [Fact]
        public void ChatLineComesBackOnScreen()
        {
            EnterVideoPoker();
            Command("type GameChat/pcInputUI hello table");
            Command("send GameChat OnClickSendButton");
            // The chat tab's list (the panel's info tab has a list too, hidden while chatting).
            UITextListEx list = Object.FindObjectOfType<GameChat>().GetComponentsInChildren<UITextListEx>(true).FirstOrDefault(l => l.transform.parent.name == "chatUI");
            Assert.NotNull(list);
            // A chat line is the local nickname, a colon and the text; the second line below is
            // matched by its tail only.
            Assert.True(Run(() => TextOf(list).Contains(DataPool.MyInfo.Instance.NickName + ": hello table"), 10), "chat line not shown: " + TextOf(list));
            // Closed, the panel leaves its notification button, which opens it again.
            Command("send GameChat OnClickClose");
            Assert.False(GameChat.IsActive());
            Command("send GameChatNotification OnClick");
            Assert.True(GameChat.IsActive());
            Command("type GameChat/pcInputUI again");
            Command("send GameChat OnClickSendButton");
            Assert.True(Run(() => TextOf(list).Contains(": again"), 10), "chat line not shown: " + TextOf(list));
            // No engine error may have been logged anywhere in the exchange.
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>The list's lines (its paragraphs' text).</summary>
        static string TextOf(UITextListEx list)
        {
            // mParagraphs is private; each paragraph's public text field is read and the lines are
            // joined with newlines, so Contains can match any single line.
            var paragraphs = (System.Collections.IEnumerable)typeof(UITextListEx).GetField("mParagraphs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(list);
            return string.Join("\n", paragraphs.Cast<object>().Select(p => (string)p.GetType().GetField("text").GetValue(p)));
        }

        [Fact]
        public void LeavingReturnsToTheLobby()
        {
            EnterVideoPoker();
            // Escape closes the room's popups first (the dealer popup shown on joining hides itself after its time),
            // then the chat panel, open in the room (GameMain.OnKeyUpEscape2); the next escape leaves.
            GameDealerPopup dealer = GameModule.GameMain.GetComponentsInChildren<GameDealerPopup>(true).Single();
            // The popup has to be gone first, or the first escape would close it rather than the
            // chat.
            Assert.True(Run(() => !dealer.gameObject.activeSelf, 10), "dealer popup still shown");
            Assert.True(GameChat.IsActive());
            Command("send Sequence OnKeyUpEscape");
            Assert.False(GameChat.IsActive());
            // The first escape only closes the chat, and the client stays in the room.
            Assert.Equal(Sequence.ClientState.GameIn, Sequence.Instance.State);
            Command("send Sequence OnKeyUpEscape");
            Assert.True(Run(() => InLobbyScene() && Sequence.Instance.State == Sequence.ClientState.LobbyIn), "not back in the lobby; errors: " + string.Join(" | ", EngineLoop.Errors));
            // The server has taken the session out of its room.
            Assert.Null(Handlers.RoomOf(Server.Tcp.Sessions.Single(x => x.Account != null)));
        }

        [Fact]
        public void InvitationShownInTheLobbyAcceptedJoinsTheRoom()
        {
            StartToLobby();
            // A friend's invitation to a baccarat table (the stand-in's GameInviteUserNtf).
            Session me = Server.Tcp.Sessions.Single(x => x.Account != null);
            // Details.Width carries the ssn of the room, 103, which is checked after joining;
            // Revision carries the seat type that leads to BaccaratMain.
            var invite = new JobRecord { Indexes = new LinkedList<int>(new[] { 100099 }), Title = "Friend", Summary = "", StartTicks = 5000,
                Details = new Size3D { Width = 103, Height = 1 }, Revision = (int)SeatType.Baccarat };
            // The invitation is sent on service 8, the same service the community answers use in
            // PacketTests.
            me.Send(8, new App.Models.Command(App.Models.Command.CommandKind.COM_ANS_INVITE_USER_NTF, invite));
            AlertGameInvite alert = LobbyUI.Instance.InviteAlert;
            Assert.True(Run(() => alert.gameObject.activeSelf, 10), "no invitation shown; errors: " + string.Join(" | ", EngineLoop.Errors));
            Command("send AlertGameInvite OnClickAccept");
            // Joining from an invitation is given a longer limit.
            Assert.True(Run(() => GameModule.GameMain is BaccaratMain && GameNetwork.isGameMsgEnable, 30), "not at the table; errors: " + string.Join(" | ", EngineLoop.Errors));
            Assert.Equal(103u, Handlers.RoomOf(me).Ssn);
        }

        [Fact]
        public void BuyInMaxIsTheTableMaximumAndTheSeatShowsItsTableMoneyAfterABet()
        {
            StartToLobby();
            Session s = Server.Tcp.Sessions.Single(x => x.Account != null);
            Server.State.Change(s.Account, a => a.Money = 30000000);      // more than the table's maximum
            Command("send Baccarat MatchedRoom");
            Assert.True(Run(() => GameModule.GameMain is BaccaratMain && GameNetwork.isGameMsgEnable), "not at the table; errors: " + string.Join(" | ", EngineLoop.Errors));
            long max = GameDataMan.Instance.Rule_TableMax();
            Command("send BaccaratMain OnClickBuyIn");
            Command("send GameBuyInPopup OnClickMax");
            UILabel amount = Host.HostConsole.Find("GameBuyInPopup/buyInMoneyLabel").GetComponent<UILabel>();
            // The Max button fills in the table maximum in full-money format, not the account's
            // 30,000,000.
            Assert.True(Run(() => amount.text == CommonTools.MoneyFormat(max, GameDefine.GameMoneyCurrency, MoneyType.FullMoney, true, false), 5), "buy-in shows " + amount.text);
            Command("send GameBuyInPopup OnClickOk");
            // Seat3 is the seat that GetPlayerUI(3) returns below.
            Command("send BaccaratMain OnClickSeatDown Seat3");
            BaccaratMain main = (BaccaratMain)GameModule.GameMain;
            // Betting opens only once the round is in GS_BETTING_0 and the Banker zone exists.
            Assert.True(Run(() => GameDefine.IsPlayerMe && main.CurrentGameState == GameState.GS_BETTING_0 && GameObject.Find("Banker") != null, 20), "not betting; errors: " + string.Join(" | ", EngineLoop.Errors));
            Command("send BettingChip OnClickChip Chip_1K");
            Command("send BaccaratMain OnClickBettingZone Banker");
            // The seat's money is its table money less the stake, the rest of the money kept.
            UILabel money = ((BaccaratPlayerUI)main.GetPlayerUI(3)).MoneyLabel;
            string expected = CommonTools.MoneyFormat(max - 1000, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
            // A 1,000 chip on Banker takes the account from 30,000,000 to 29,999,000 on the
            // server, while the seat shows max less 1,000 in Normal format.
            Assert.True(Run(() => s.Account.Money == 30000000 - 1000 && money.text == expected, 10), "seat shows " + money.text + "; errors: " + string.Join(" | ", EngineLoop.Errors));
        }

        // ---- rules ----

        [Fact]
        public void SitDownNeedsTheTableMinimum()
        {
            // With Width 200 and MINTABLEMONEY 1000, 999 gives 4022 and 1000 gives 0, so the
            // minimum itself is enough to sit.
            var info = new DocumentInfo { Transform = new Size3D { Width = 200, Height = 1, Depth = 1 } };
            info.Metadata = new System.Collections.Generic.Dictionary<string, string> { ["UNITMONEY"] = "100", ["MINTABLEMONEY"] = "1000" };
            GameDataMan.Instance.SetGameRoomInfo(info);
            Assert.Equal(4022, GameDataMan.Instance.TestCondition_SitDown(999));
            Assert.Equal(0, GameDataMan.Instance.TestCondition_SitDown(1000));
            // Poker (100) needs the ante and the table minimum.
            info.Transform.Width = 100;
            info.Metadata["UNITMONEY"] = "2000";
            GameDataMan.Instance.SetGameRoomInfo(info);
            // 1500 meets the 1000 table minimum but not the 2000 ante, so it gives 4022; 2000
            // passes both.
            Assert.Equal(4022, GameDataMan.Instance.TestCondition_SitDown(1500));
            Assert.Equal(0, GameDataMan.Instance.TestCondition_SitDown(2000));
            info.Transform.Width = 301;
            // With Width 301, even 0 money returns 0.
            Assert.Equal(0, GameDataMan.Instance.TestCondition_SitDown(0));
        }
    }
}
