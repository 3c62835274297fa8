using System;
using System.Collections.Generic;
using System.Linq;
using App.Models;
using DataPool;
using Host.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The community jobs through the running program: the client's requests (console commands to
    /// SequenceCommunity, or the handlers that the popups call) against the stand-in's community state, and the
    /// lists and counts that the client's code keeps from the answers.</summary>
    public class CommunityTests : HostTest
    {
        /// <summary>A second player that the stand-in knows (another guest).</summary>
        Account Other() => Server.State.NewGuest();

        int Me => MyInfo.Instance.USN;

        [Fact]
        public void TheFifthFreeSpinOpensTheFacebookInvitePopupWithNoFriendToInvite()
        {
            StartToLobby();
            Account me = Server.State.ByUsn(MyInfo.Instance.USN);
            Server.State.Change(me, a => { a.CoolTimeCount = 4; a.CoolTimeDate = DateTime.UtcNow.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss"); });
            MyInfo.Instance.CoolTimeCount = 4;
            ClientInfo.Instance.CoolTime = DateTime.UtcNow.AddMinutes(-2);
            Command("send CoolTimeButton OnClickCoolTimeBonus");
            // After the spin's coins (CoolTimeButton.CoolTimeAni): PopupTools.CreateInviteFriendsPopup.
            Assert.True(Run(() => PopupFBInvitableFriend.IsVisible && InvitableFBFriendsInfo.Instance.HaveValidData(), 30), string.Join(" | ", EngineLoop.Errors));
            Assert.Equal(5, InvitableFBFriendsInfo.Instance.AuxInfo.goal_count);
            Assert.True(PopupFBInvitableFriend.Instance.transform.Find("noFriendObj").gameObject.activeSelf);
        }

        [Fact]
        public void AcceptingARequestGrowsTheFriendListAndRemoveShrinksIt()
        {
            StartToLobby();
            Account other = Other();
            Server.State.Community.AddRequest(other.Usn, Me);

            // The request list (PopupFriendRequest.Initialize) carries the requester.
            Tagset requests = null;
            var listener = Listen(m => requests = m as Tagset);
            COMMUNITY.FriendRequestList.Instance.AddAnswerCallback(listener, "On");
            COMMUNITY.FriendRequestList.Instance.Request();
            Assert.True(Run(() => requests != null, 10));
            Assert.Equal(new[] { other.Usn }, requests.Tags.Select(t => t.Code));

            // Accept (PopupFriendRequestItem -> SequenceCommunity.AddFriend).
            Command("send SequenceCommunity AddFriend " + other.Usn);
            Assert.True(Run(() => FriendsInfo.Instance.FindTorbetiaFriend(other.Usn) != null, 10));
            Assert.Equal(other.Nickname, FriendsInfo.Instance.FindTorbetiaFriend(other.Usn).Data.Name);
            Assert.Empty(Server.State.Community.Requests);
            Assert.Contains(Me, Server.State.ByUsn(other.Usn).Friends);

            // The whole list again, then the online state (other is not connected: Top -1).
            FriendsInfo.Instance.TorbetiaFriendsData = new Dictionary<int, TorbetiaFriendInfo>();
            Command("send SequenceCommunity GetAllFriends");
            Assert.True(Run(() => FriendsInfo.Instance.TorbetiaFriendsData.Count == 1, 10));
            SequenceCommunity.Instance.GetOnlineInfo(FriendsInfo.Instance.TorbetiaFriendsData);
            Assert.True(Run(() => FriendsInfo.Instance.FindTorbetiaFriend(other.Usn).Location.Left == other.Usn, 10));

            Command("send SequenceCommunity RemoveFriend " + other.Usn);
            Assert.True(Run(() => FriendsInfo.Instance.FindTorbetiaFriend(other.Usn) == null, 10));
            Assert.DoesNotContain(other.Usn, Server.State.ByUsn(Me).Friends);
        }

        [Fact]
        public void RejectingARequestTakesItOffTheList()
        {
            StartToLobby();
            Account other = Other();
            Server.State.Community.AddRequest(other.Usn, Me);
            Spacing answer = null;
            var listener = Listen(m => answer = m as Spacing);
            COMMUNITY.DenyFriendRequest.Instance.AddAnswerCallback(listener, "On");
            COMMUNITY.DenyFriendRequest.Instance.Request(other.Usn);
            Assert.True(Run(() => answer != null, 10));
            Assert.Equal(other.Usn, answer.Right);
            Assert.Empty(Server.State.Community.Requests);
            Assert.Null(FriendsInfo.Instance.FindTorbetiaFriend(other.Usn));
        }

        [Fact]
        public void ASentMessageShowsInTheListAndItsHistory()
        {
            StartToLobby();
            Account other = Other();
            COMMUNITY.P2pMessageSend.Instance.Request(other.Usn, "hello there");
            Assert.True(Run(() => Server.State.Community.Notes.Count == 1, 10));

            Command("send SequenceCommunity GetP2pMessageList");
            Assert.True(Run(() => CommunityInfo.Instance.P2pMessageListData != null && CommunityInfo.Instance.P2pMessageListData.ContainsKey(other.Usn), 10));
            Asset talk = CommunityInfo.Instance.P2pMessageListData[other.Usn];
            Assert.Equal(other.Nickname, talk.Path);
            Assert.Equal("hello there", talk.Mime);
            Assert.Equal(0, talk.Flags);

            Document2 history = null;
            var listener = Listen(m => history = m as Document2);
            COMMUNITY.P2pMessageHistory.Instance.AddAnswerCallback(listener, "On");
            COMMUNITY.P2pMessageHistorySimple.Instance.Request(other.Usn, talk.Path, talk.Hash);
            Assert.True(Run(() => history != null, 10));
            Assert.Equal(0, history.Width);
            Assert.Equal("hello there", history.Blocks.Single().Text);
            Assert.Equal(Me, history.Blocks.Single().Priority);

            Command("send SequenceCommunity P2pMessageDelete " + other.Usn);
            Assert.True(Run(() => !CommunityInfo.Instance.P2pMessageListData.ContainsKey(other.Usn), 10));
            Assert.Empty(Server.State.Community.Notes);
        }

        [Fact]
        public void AReceivedMessageRaisesTheUnreadCount()
        {
            StartToLobby();
            Account other = Other();
            int before = ClientInfo.Instance.UnreadMsgCount;
            // Another player's note: the stand-in tells the open session (AddMsgCount SnsSend, AddP2pMessageNtf).
            Server.State.Community.Notes.Add(new P2pNote { From = other.Usn, To = Me, Text = "hi", Created = Handlers.TimeNumber(System.DateTime.Now) });
            foreach (Host.Server.Session s in Server.Tcp.Sessions.Where(s => s.Usn == Me))
                s.Send(8, new App.Models.Command(App.Models.Command.CommandKind.COMMUNITY_ANS_ADDMSGCOUNT, new Counter3 { Total = (int)PresentType.SnsSend }));
            Assert.True(Run(() => ClientInfo.Instance.UnreadMsgCount == before + 1, 10));
            // SnsSend also reloads the message list: the talk has one unread note.
            Assert.True(Run(() => CommunityInfo.Instance.P2pMessageListData != null && CommunityInfo.Instance.P2pMessageListData.ContainsKey(other.Usn), 10));
            Assert.Equal(1, CommunityInfo.Instance.P2pMessageListData[other.Usn].Flags);
        }

        [Fact]
        public void TakingAGiftGrowsTheMoneyAndEmptiesTheInbox()
        {
            StartToLobby();
            Account other = Other();
            long money = Server.State.ByUsn(Me).Money;
            Gift gift = Server.State.Community.AddGift(other.Usn, Me, 5000);
            Server.State.Community.AddGift(other.Usn, Me, 7000);

            Route inbox = null;
            var listener = Listen(m => inbox = m as Route);
            COMMUNITY.DisplayPresentInventory.Instance.AddAnswerCallback(listener, "On");
            COMMUNITY.DisplayPresentInventory.Instance.Request((PresentInventoryType)PopupGift.Tab.Received);
            Assert.True(Run(() => inbox != null, 10));
            Assert.Equal(2, inbox.Tiles.Count);
            LayoutItem first = inbox.Tiles.Single(t => t.Width == gift.Serial);
            Assert.Equal(5000, first.End);

            // Take one (PopupGiftItem.OnClickAccept -> PopupGift.ConfirmSomething).
            Vector taken = null;
            var l2 = Listen(m => taken = m as Vector);
            COMMUNITY.ConfirmSomething.Instance.AddAnswerCallback(l2, "On");
            COMMUNITY.ConfirmSomething.Instance.Request(first);
            Assert.True(Run(() => taken != null, 10));
            Assert.Equal(0, taken.X);
            Assert.Equal(gift.Serial, taken.Y);
            Assert.Equal(money + 5000, Server.State.ByUsn(Me).Money);

            // Take all (PopupGift.OnClickAllAccept -> NConfirmSomething).
            Chain all = null;
            var l3 = Listen(m => all = m as Chain);
            COMMUNITY.NConfirmSomething.Instance.AddAnswerCallback(l3, "On");
            var rest = new LinkedList<Dimensions>(Server.State.Community.Gifts.Select(x => new Dimensions { Width = x.Serial, Height = x.Type }));
            COMMUNITY.NConfirmSomething.Instance.Request(MyInfo.Instance.NickName, MyInfo.Instance.ProfileImage, rest);
            Assert.True(Run(() => all != null, 10));
            Assert.Single(all.Forward);
            Assert.Equal(money + 12000, Server.State.ByUsn(Me).Money);
            Assert.Empty(Server.State.Community.Gifts);
        }

        [Fact]
        public void WhoIsOnlineListsTheChannelsPlayers()
        {
            StartToLobby();
            Command("send SequenceCommunity ChannelUserList");
            Assert.True(Run(() => CommunityInfo.Instance.UserData != null && CommunityInfo.Instance.UserData.ContainsKey(Me), 10));
            Assert.Equal(MyInfo.Instance.NickName, CommunityInfo.Instance.UserData[Me].Data.Sender);
        }

        [Fact]
        public void AnotherPlayersInvitationCodeMakesAFriend()
        {
            StartToLobby();
            // The session's own code arrived at the start.
            Assert.True(Run(() => CommunityInfo.Instance.FriendInviteInfoData != null, 10));
            Assert.Equal(Me.ToString(), CommunityInfo.Instance.FriendInviteInfoData.inviteCode);
            Assert.True(CommunityInfo.Instance.FriendInviteInfoData.openEvent);

            Account other = Other();
            Slot2 answer = null;
            var listener = Listen(m => answer = m as Slot2);
            COMMUNITY.RegistFriendInviteCode.Instance.AddAnswerCallback(listener, "On");
            COMMUNITY.RegistFriendInviteCode.Instance.Request(other.Usn.ToString(), MyInfo.Instance.NickName, MyInfo.Instance.ProfileImage);
            Assert.True(Run(() => answer != null, 10));
            Assert.Equal((int)ResultCode.CMS_OK, answer.Index);
            Assert.Equal(other.Usn, answer.Content.Id);

            answer = null;
            COMMUNITY.RegistFriendInviteCode.Instance.Request(Me.ToString(), MyInfo.Instance.NickName, MyInfo.Instance.ProfileImage);
            Assert.True(Run(() => answer != null, 10));
            Assert.Equal((int)ResultCode.CMS_ERR_AUTHFRIENDINVITE_MY_CODE, answer.Index);
        }

        [Fact]
        public void ChangingTheAvatarKeepsTheNewImage()
        {
            StartToLobby();
            Command("send SequenceCommunity ChangeImage avatar_07");
            Assert.True(Run(() => MyInfo.Instance.ProfileImage == "avatar_07", 10));
            Assert.Equal("avatar_07", Server.State.Community.Image(Me));
        }

        [Fact]
        public void UnreadCountAtTheStartCountsGiftsRequestsAndNotes()
        {
            // The first guest's usn is known before the start: seed its inbox.
            int me = 100001;
            Account other = Server.State.NewGuest();
            Assert.Equal(me, other.Usn);
            Account sender = Server.State.NewGuest();
            // The start registers a new guest (100003); seed its inbox when it exists.
            Host.Program.LoadFirstScene();
            Assert.True(Run(() => Server.State.Count == 3, 30));
            int usn = Server.State.ByUsn(100003).Usn;
            Server.State.Community.AddGift(sender.Usn, usn, 100);
            Server.State.Community.AddRequest(other.Usn, usn);
            Assert.True(Run(InLobbyScene, 30));
            COMMUNITY.GetUnreadMsgCount.Instance.Request();
            Assert.True(Run(() => ClientInfo.Instance.UnreadMsgCount == 2, 10));
        }

        /// <summary>Takes a handler's answers (the handlers call back a component's method by name).</summary>
        public class Listener : DrareVo.Network.NmZalderenMono
        {
            public System.Action<object> Got;
            public void On(object message) => Got(message);
        }

        static Listener Listen(System.Action<object> got)
        {
            Listener l = new UnityEngine.GameObject("listener").AddComponent<Listener>();
            l.Got = got;
            return l;
        }
    }
}
