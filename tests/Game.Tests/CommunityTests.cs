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
    /// <summary>The community jobs through the running program's screens (the lobby's buttons, the message centre and
    /// the community popups); the second player acts on the stand-in's state (accounts, requests, notes, sessions).</summary>
    public class CommunityTests : HostTest
    {
        /// <summary>A second player that the stand-in knows (another guest).</summary>
        Account Other() => Server.State.NewGuest();

        /// <summary>
        /// The client's own user number as MyInfo holds it; the last test waits for it to become
        /// nonzero before seeding anything with it.
        /// </summary>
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
            // The invite data's goal count matches the five spins.
            Assert.Equal(5, InvitableFBFriendsInfo.Instance.AuxInfo.goal_count);
            // A new guest has no invitable friends, so the popup shows its no-friend object.
            Assert.True(PopupFBInvitableFriend.Instance.transform.Find("noFriendObj").gameObject.activeSelf);
        }

        [Fact]
        public void AcceptingARequestGrowsTheFriendListAndRemoveShrinksIt()
        {
            StartToLobby();
            Account other = Other();
            // The other player's add-friend: he lists me, I get his request.
            Server.State.Change(other, a => a.Friends.Add(Me));
            // A pending request has two halves here: me already in his list (above) and a request
            // entry from him to me.
            Server.State.Community.AddRequest(other.Usn, Me);

            // The message centre's friend tab lists the request; its profile accepts it.
            Command("send LobbyUI OnClickMessageCenter");
            Command("send PopupMessageCenter(Clone) OnClickFriendsTab");
            Assert.True(Run(() => Host.HostConsole.Find("PopupFriendRequestItem(Clone)") != null, 10));
            Command("send PopupFriendRequestItem(Clone) OnClickProfile");
            Command("send PopupProfile(Clone) OnClickAddFriend");
            // Both changes are awaited together: the new friend in FriendsInfo and the request row
            // gone from the list.
            Assert.True(Run(() => FriendsInfo.Instance.FindTorbetiaFriend(other.Usn) != null && Host.HostConsole.Find("PopupFriendRequestItem(Clone)") == null, 10));
            Assert.Equal(other.Nickname, FriendsInfo.Instance.FindTorbetiaFriend(other.Usn).Data.Name);
            Assert.Empty(Server.State.Community.Requests);
            Assert.Contains(other.Usn, Server.State.ByUsn(Me).Friends);

            // The profile popup from the accept is still open, so its remove button is used
            // directly.
            Command("send PopupProfile(Clone) OnClickRemoveFriend");
            Assert.True(Run(() => FriendsInfo.Instance.FindTorbetiaFriend(other.Usn) == null, 10));
            // Removing also takes me off his list, not only him off mine.
            Assert.DoesNotContain(Me, Server.State.ByUsn(other.Usn).Friends);
        }

        [Fact]
        public void RejectingARequestTakesItOffTheList()
        {
            StartToLobby();
            Account other = Other();
            Server.State.Change(other, a => a.Friends.Add(Me));
            Server.State.Community.AddRequest(other.Usn, Me);
            Command("send LobbyUI OnClickMessageCenter");
            Command("send PopupMessageCenter(Clone) OnClickFriendsTab");
            Assert.True(Run(() => Host.HostConsole.Find("PopupFriendRequestItem(Clone)") != null, 10));
            Command("send PopupFriendRequestItem(Clone) OnClickReject");
            // Rejecting asks for a confirmation first; OK goes through with it.
            Command("send PopupConfirm OnClickOK");
            Assert.True(Run(() => Host.HostConsole.Find("PopupFriendRequestItem(Clone)") == null, 10));
            Assert.Empty(Server.State.Community.Requests);
            Assert.DoesNotContain(Me, Server.State.ByUsn(other.Usn).Friends);
            Assert.Null(FriendsInfo.Instance.FindTorbetiaFriend(other.Usn));
        }

        [Fact]
        public void ASentMessageShowsInTheListAndItsHistory()
        {
            StartToLobby();
            Account other = Other();
            Server.State.Change(other, a => a.Friends.Add(Me));
            // Both lists name the other, so he is a friend who appears in the address book.
            Server.State.Change(Server.State.ByUsn(Me), a => a.Friends.Add(other.Usn));
            // A new note from the message centre, its recipient ticked in the address book.
            Command("send LobbyUI OnClickMessageCenter");
            Command("send PopupP2pMessage OnClickNewMessage");
            Command("send PopupSendMessage(Clone) OnClickAddUser");
            Assert.True(Run(() => Host.HostConsole.Find("PopupSendUserItem(Clone)") != null, 10));
            // Ticks the only address row; the count check that follows shows that exactly one
            // recipient is selected.
            Command("send PopupSendUserItem(Clone) OnClick");
            Assert.True(Run(() => PopupSendMessage.Instance.SelectedCount == 1, 10));
            // The address book is closed so the send popup takes the typed text and the send.
            Command("send PopupAddress(Clone) OnClose");
            Command("type PopupSendMessage(Clone)/messageInput hello there");
            Command("send PopupSendMessage(Clone) OnClickSend");
            Assert.True(Run(() => !PopupSendMessage.IsVisible, 10));
            // Single also checks that exactly one note runs from me to him.
            Assert.Equal("hello there", Server.State.Community.Notes.Single(n => n.From == Me && n.To == other.Usn).Text);

            // The note tab shows the talk; deleting it empties my list only.
            Assert.True(Run(() => CommunityInfo.Instance.P2pMessageListData.ContainsKey(other.Usn), 10));
            Command("send LobbyUI OnClickMessageCenter");
            // The note tab has to be opened again after the send popup closed for the conversation
            // to be listed.
            Command("send PopupMessageCenter(Clone) OnClickNoteTab");
            Assert.True(Run(() => Host.HostConsole.Find("PopupMessageReadItem(Clone)/message")?.GetComponent<UILabel>().text == "hello there", 10));
            // The delete button belongs to the note tab inside the message centre, hence the full
            // path.
            Command("send PopupMessageCenter(Clone)/PopupP2pMessage OnClickDelete");
            Command("send PopupConfirm OnClickOK");
            Assert.True(Run(() => Host.HostConsole.Find("PopupMessageReadUserItem(Clone)") == null, 10));
            Assert.Equal(new[] { Me }, Server.State.Community.Notes.Single().DeletedBy);
        }

        [Fact]
        public void AReceivedMessageRaisesTheUnreadCount()
        {
            StartToLobby();
            Account other = Other();
            // Another player's note: the stand-in tells the open session (AddMsgCount SnsSend).
            Server.State.Community.Notes.Add(new P2pNote { From = other.Usn, To = Me, Text = "hi", Created = Handlers.TimeNumber(System.DateTime.Now) });
            Handlers.Tell(Server, Me, PresentType.SnsSend);
            Assert.True(Run(() => Host.HostConsole.Find("LobbyUI/unreadMsgCount")?.activeSelf == true, 10));
            // One unread note makes the badge read "1".
            Assert.Equal("1", Host.HostConsole.Find("LobbyUI/unreadMsgCount").GetComponent<UILabel>().text);

            // Read in the note tab: the badge goes, the note is read.
            Assert.True(Run(() => CommunityInfo.Instance.P2pMessageListData.ContainsKey(other.Usn), 10));
            Command("send LobbyUI OnClickMessageCenter");
            Command("send PopupMessageCenter(Clone) OnClickNoteTab");
            Assert.True(Run(() => Host.HostConsole.Find("PopupMessageReadItem(Clone)/message")?.GetComponent<UILabel>().text == "hi", 10));
            // Showing the note in the tab is enough to hide the lobby badge.
            Assert.False(Host.HostConsole.Find("LobbyUI/unreadMsgCount").activeSelf);
            Assert.True(Run(() => Server.State.Community.Notes.Single().Read, 10));
        }

        [Fact]
        public void TakingAGiftGrowsTheMoneyAndEmptiesTheInbox()
        {
            // Six reward gifts of the server's config, delivered at the start.
            Server.ExtraConfig["gifts"] = System.Text.Json.JsonDocument.Parse("[" + string.Join(",", Enumerable.Repeat("{\"chips\":1000,\"name\":\"Welcome\"}", 6)) + "]").RootElement;
            // The gifts are set in ExtraConfig before the start, because they are delivered when
            // the account begins.
            StartToLobby();
            // The starting money is read after the lobby is reached, so the welcome bonus claimed
            // on the way is already in it.
            long money = Server.State.ByUsn(Me).Money;
            // Only active rows count, so rows that were taken but whose objects remain in the
            // scene are left out.
            int Rows() => EngineLoop.AllObjects.Count(o => o.name == "PopupGiftItem(Clone)" && o.activeInHierarchy);
            Command("send LobbyUI OnClickMessageCenter");
            Assert.True(Run(() => Rows() == 6, 10));

            // Take one, then all.
            Command("send PopupGiftItem(Clone) OnClickAccept");
            Assert.True(Run(() => Rows() == 5, 10));
            // One taken gift adds its 1000 chips.
            Assert.Equal(money + 1000, Server.State.ByUsn(Me).Money);
            Command("send PopupMessageCenter(Clone)/PopupGift OnClickAllAccept");
            Assert.True(Run(() => Rows() == 0, 10));
            // All six gifts together: 6 × 1000 = 6000 over the starting money.
            Assert.Equal(money + 6000, Server.State.ByUsn(Me).Money);
            Assert.Empty(Server.State.Community.Gifts);
        }

        [Fact]
        public void WhoIsOnlineListsTheChannelsPlayers()
        {
            StartToLobby();
            // A second player in the lobby: a session of the stand-in.
            Account other = Other();
            using var link = new System.Net.Sockets.TcpClient(Server.GameServerHost, Server.GameServerPort);
            Assert.True(Run(() => Server.Tcp.Sessions.Any(s => s.Account == null), 10));
            Host.Server.Session session = Server.Tcp.Sessions.First(s => s.Account == null);
            (session.Account, session.Usn, session.InLobby) = (other, other.Usn, true);
            // He is made my friend so that the address book below lists him.
            Server.State.Change(Server.State.ByUsn(Me), a => a.Friends.Add(other.Usn));

            Command("send LobbyUI OnClickNowOn");
            // The who-is-online list shows the lobby session's nickname.
            Assert.True(Run(() => Host.HostConsole.Find("PopupNowOnUserItem(Clone)/userNickName/label")?.GetComponent<UILabel>().text == other.Nickname, 10));
            // The friend list (the note writer's address book) comes with where each friend is.
            Command("send PopupNowOn(Clone) OnClose");
            Command("send LobbyUI OnClickMessageCenter");
            Command("send PopupP2pMessage OnClickNewMessage");
            Command("send PopupSendMessage(Clone) OnClickAddUser");
            // The friend list fetched for the address book carries his location, and the test
            // waits until its Top is 0.
            Assert.True(Run(() => FriendsInfo.Instance.FindTorbetiaFriend(other.Usn)?.Location.Top == 0, 10));
        }

        [Fact]
        public void AnotherPlayersInvitationCodeMakesAFriend()
        {
            StartToLobby();
            // My own code, copied to share, and the bonus that the lobby tells.
            Assert.True(Run(() => CommunityInfo.Instance.FriendInviteInfoData != null, 10));
            Command("send LobbyUI OnClickInviteFriend");
            // My code is my user number as 12 uppercase hex digits, for example 255 becomes
            // 0000000000FF.
            Assert.True(Run(() => Host.HostConsole.Find("PopupCopyInviteCode(Clone)/inviteCode").GetComponent<UILabel>().text == Me.ToString("X12"), 10));
            // The lobby reports a total invite bonus of 50000.
            Assert.Equal(50000, CommunityInfo.Instance.FriendInviteInfoData.totalBonus);

            // The other player's code: friends, and a bonus gift in each inbox.
            Account other = Other();
            Command("send PopupCopyInviteCode(Clone) OnClose");
            // Entered while the message centre's friend requests are open, where the new friend has no request.
            Command("send LobbyUI OnClickMessageCenter");
            Command("send PopupMessageCenter(Clone) OnClickFriendsTab");
            Command("send LobbyUI OnClickEnterInvitationCode");
            // His code is given in the same 12-digit hex form.
            Command("type PopupEnterInvitationCode(Clone)/invitationCode " + other.Usn.ToString("X12"));
            Command("send PopupEnterInvitationCode(Clone) OnClickConfirm");
            Assert.True(Run(() => FriendsInfo.Instance.FindTorbetiaFriend(other.Usn) != null, 10));
            // Entering the code while the request list is open must log no engine errors.
            Assert.Empty(EngineLoop.Errors);
            // The one who enters the code gets a 20000-chip gift, and the owner of the code gets
            // 50000.
            Assert.Equal(20000, Server.State.Community.Gifts.Single(x => x.To == Me).Chips);
            Assert.Equal(50000, Server.State.Community.Gifts.Single(x => x.To == other.Usn).Chips);
            // My account records him as the inviter.
            Assert.Equal(other.Usn, Server.State.ByUsn(Me).InvitedBy);
        }

        [Fact]
        public void ChangingTheAvatarKeepsTheNewImage()
        {
            StartToLobby();
            Command("send LobbyUI OnClickMessageCenter");
            // A new guest's gift page shows its no-gift object.
            Assert.True(Run(() => PopupMessageCenter.IsVisible && PopupMessageCenter.Instance.transform.Find("PopupGift/noGift").gameObject.activeSelf, 10));
            Command("send PopupMessageCenter(Clone) OnClose");
            Command("send LobbyUI OnClickMyProfile");
            Command("send PopupProfile(Clone) OnClickAvatar");
            Assert.True(PopupAvatar.IsVisible);
            // The chosen sprite name is passed as the handler's argument.
            Command("send PopupAvatar(Clone) OnClickChangeAvatar chavatar-02");
            Assert.True(Run(() => MyInfo.Instance.ProfileImage == "chavatar-02", 10));
            Assert.Equal("chavatar-02", Server.State.Community.Image(Me));
        }

        [Fact]
        public void AnotherPlayersProfileShowsHisChangedAvatar()
        {
            StartToLobby();
            Account other = Other();
            // A request from him gives a row whose profile button opens his profile.
            Server.State.Community.AddRequest(other.Usn, Me);
            Server.State.Community.Images[other.Usn] = "chavatar-03";
            Command("send LobbyUI OnClickMessageCenter");
            Command("send PopupMessageCenter(Clone) OnClickFriendsTab");
            Assert.True(Run(() => Host.HostConsole.Find("PopupFriendRequestItem(Clone)") != null, 10));
            Command("send PopupFriendRequestItem(Clone) OnClickProfile");
            Assert.True(Run(() => Host.HostConsole.Find("PopupProfile(Clone)/nickName").GetComponent<UILabel>().text == other.Nickname, 10));
            Assert.Equal("chavatar-03", Host.HostConsole.Find("PopupProfile(Clone)/avatar/spriteAvatar").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void UnreadCountAtTheStartCountsGiftsRequestsAndNotes()
        {
            // Both senders exist before the program starts.
            Account other = Server.State.NewGuest();
            Account sender = Server.State.NewGuest();
            // The start registers a new guest; seed its inbox once the client has its number.
            Host.Program.LoadFirstScene();
            // Seeding needs my number, which exists only after the start has registered the guest.
            Assert.True(Run(() => Me != 0, 30));
            int usn = Me;
            Server.State.Community.AddGift(sender.Usn, usn, 100);
            Server.State.Community.AddRequest(other.Usn, usn);
            lock (Server.State.Community.Sync) Server.State.Community.Notes.Add(new P2pNote { From = other.Usn, To = usn, Text = "hi" });
            // The lobby badge is expected to read 3: one gift, one request and one note.
            ToLobby();
            // The lobby's message centre button shows the count.
            Assert.True(Run(() => Host.HostConsole.Find("LobbyUI/unreadMsgCount")?.GetComponent<UILabel>().text == "3", 10));
        }
    }
}
