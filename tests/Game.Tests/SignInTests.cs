/*
 * Drives the sign-in, sign-up, logout and session-notice flows end to end. Each test sends console
 * commands to the running program and steps its frames with Run until a condition holds, then
 * compares the client's membership state with the server's accounts. Flow tests start from the
 * guest lobby through StartToLobby, and those that need the sign-in screen log out first through
 * StartToLoginScreen. Switches on Handlers (expire, disconnect, shutdown) are set before the start
 * so the server acts on the new session. The last group calls the validation, version and flood
 * rules directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using DataPool;
using DrareVo.Common;
using Host.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The sign-in screens and the session's life, through the running program and the stand-in.</summary>
    public class SignInTests : HostTest
    {
        /// <summary>
        /// Holds every line the engine loop writes, so a test can wait for a popup's text; every
        /// access locks it, so an append from the writer never races a read in Logged.
        /// </summary>
        readonly List<string> log = new List<string>();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test installs its own writer and only
        /// its own lines land in its log.
        /// </summary>
        public SignInTests() { EngineLoop.LogWriter = line => { lock (log) log.Add(line); }; }

        /// <summary>
        /// Matches a substring in any line logged so far, including lines from earlier steps of the
        /// same test.
        /// </summary>
        bool Logged(string text) { lock (log) return log.Any(l => l.Contains(text)); }

        /// <summary>
        /// Compares the scene name without regard to case and also requires a live Login component,
        /// so it holds only once the screen's object exists, not merely when the scene is active.
        /// </summary>
        static bool OnLoginScreen() => SceneManager.GetActiveScene().name.ToLower() == "login" && Object.FindObjectOfType<Login>() != null;

        /// <summary>Starts as a guest, then logs out to the sign-in screen.</summary>
        void StartToLoginScreen()
        {
            StartToLobby();
            // Logging out of the lobby is the path to the sign-in screen; there is no direct
            // command for it.
            Command("send Sequence Logout");
            // The message names the step that stalled when the condition never holds.
            Assert.True(Run(OnLoginScreen), "login screen not reached");
            Run(() => false, 1); // the screen's Start (its first frame) shows the selection view; click after it
        }

        [Fact]
        public void EmailSignInJoinsLobby()
        {
            // The account must exist on the server before the program starts, because the sign-in
            // is checked against the server's state.
            Account member = Server.State.NewMember("me@example.com", "secret12");
            StartToLoginScreen();
            // The SS button opens the e-mail sign-in view; its fields are then addressed as
            // TorbetiaLogin/… paths.
            Command("send Login OnClickSSLogin");
            Run(() => false, 1); // the view's Start (its first frame) fills in the default e-mail; type after it
            Command("type TorbetiaLogin/email me@example.com");
            Command("type TorbetiaLogin/password secret12");
            Command("send TorbetiaLogin OnClickLogin");
            // Reaching the lobby alone would also pass for the guest, so the wait also requires
            // the member's USN, which proves the session switched accounts.
            Assert.True(Run(() => InLobbyScene() && MyInfo.Instance.USN == member.Usn), "member's lobby not reached");
            // Both the token's type and its value must be the ones the server issued to this
            // member.
            Assert.Equal(MembershipInfo.MemberType.Torbetia, MembershipInfo.AccessTokenUserType);
            Assert.Equal(member.Token, MembershipInfo.AccessToken);
        }

        [Fact]
        public void SignInAfterLogoutReachesTheLobbyAgain()
        {
            // The account is made here through sign-up rather than NewMember, so the second
            // sign-in follows a session that really ran and ended.
            StartToLoginScreen();
            Command("type SignUp/email me@example.com");
            Command("type SignUp/password secret12");
            Command("type SignUp/confirmPassword secret12");
            Command("send SignUp OnClickComplete");
            Assert.True(Run(InLobbyScene), "first lobby not reached");
            Command("send Sequence Logout");
            Assert.True(Run(OnLoginScreen));
            // A condition that never holds just lets the program run for the given limit, here one
            // frame, so the screen's Start runs before the click.
            Run(() => false, 1);
            Command("send Login OnClickSSLogin");
            Run(() => false, 1);
            Command("type TorbetiaLogin/email me@example.com");
            Command("type TorbetiaLogin/password secret12");
            Command("send TorbetiaLogin OnClickLogin");
            Assert.True(Run(InLobbyScene), "second lobby not reached");
        }

        [Fact]
        public void WrongPasswordAndUnknownEmailShowTheirErrors()
        {
            Server.State.NewMember("me@example.com", "secret12");
            StartToLoginScreen();
            Command("send Login OnClickSSLogin");
            Run(() => false, 1); // the view's Start (its first frame) fills in the default e-mail; type after it
            Command("type TorbetiaLogin/email me@example.com");
            // The e-mail is known to the server, so only the wrong password can cause the error.
            Command("type TorbetiaLogin/password wrong123");
            Command("send TorbetiaLogin OnClickLogin");
            // Errors surface as PopupMessage lines in the log, which is why the wait reads the log
            // rather than the scene.
            Assert.True(Run(() => Logged("[PopupMessage] The password is incorrect."), 15));
            // Only the e-mail field is retyped; the password field keeps its wrong value, and the
            // unknown-e-mail message is the one expected.
            Command("type TorbetiaLogin/email nobody@example.com");
            Command("send TorbetiaLogin OnClickLogin");
            Assert.True(Run(() => Logged("[PopupMessage] No account is registered with this e-mail."), 15));
            // Neither error leaves the sign-in screen.
            Assert.True(OnLoginScreen());
        }

        [Fact]
        public void SignUpMakesAnEmailAccountAndJoinsLobby()
        {
            StartToLoginScreen();
            Command("type SignUp/email new@example.com");
            Command("type SignUp/password secret12");
            Command("type SignUp/confirmPassword secret12");
            Command("send SignUp OnClickComplete");
            // The wait also needs the server's record for the new e-mail, because the USN check
            // below reads it.
            Assert.True(Run(() => InLobbyScene() && Server.State.ByEmail("new@example.com") != null));
            Assert.Equal(Server.State.ByEmail("new@example.com").Usn, MyInfo.Instance.USN);
            // The user type becomes "S" after an e-mail sign-up, which the upgrade test also
            // checks.
            Assert.Equal("S", MyInfo.Instance.UserType);
        }

        [Fact]
        public void SignUpWithAnExistingEmailOffersTheAlreadySignedUpPopup()
        {
            Server.State.NewMember("me@example.com", "secret12");
            StartToLoginScreen();
            Command("type SignUp/email me@example.com");
            Command("type SignUp/password secret12");
            Command("type SignUp/confirmPassword secret12");
            Command("send SignUp OnClickComplete");
            // A second sign-up with a known e-mail brings up this popup rather than a lobby or an
            // error message.
            Assert.True(Run(() => Object.FindObjectOfType<PopupAlreadySignedUp>() != null, 15), "no already-signed-up popup");
        }

        [Fact]
        public void GuestUpgradesToAnEmailAccountKeepingItsUsn()
        {
            StartToLobby();
            // Recorded before the upgrade, because the upgrade must keep both the USN and the
            // chips.
            int usn = MyInfo.Instance.USN;
            long money = MyInfo.Instance.PokerMoney;
            Assert.True(HostConsoleFind("upgradeButton").activeInHierarchy);
            // The upgrade button goes straight to the sign-in screen without logging out, which
            // leaves the guest's session to be upgraded.
            Command("send LobbyUI OnClickUpgrade");
            Assert.True(Run(OnLoginScreen));
            Command("type SignUp/email up@example.com");
            Command("type SignUp/password secret12");
            Command("type SignUp/confirmPassword secret12");
            Command("send SignUp OnClickComplete");
            Assert.True(Run(() => InLobbyScene() && MyInfo.Instance.UserType == "S"), "upgraded lobby not reached");
            // The same USN on the client and under the new e-mail on the server shows that the
            // guest account was converted, not replaced.
            Assert.Equal(usn, MyInfo.Instance.USN);
            Assert.Equal(usn, Server.State.ByEmail("up@example.com").Usn);
            Assert.Equal(money, MyInfo.Instance.PokerMoney);
            // Switching the session to the new account must not show the disconnected popup.
            Assert.Null(Object.FindObjectOfType<PopupDisconnected>());
            // The upgrade's welcome: its reward popup in the lobby, its bonus chips in the gift inbox.
            string reward = SettingSystem.Instance.Localize("Popup.Upgrade.Reward");
            // The reward popup is matched by its localized text, so the check holds in any
            // language.
            Assert.True(Run(() => Object.FindObjectsOfType<PopupMessage>().Any(p => p.Message == reward), 10), "no upgrade reward popup");
            // The bonus is sent as a gift to the same USN and waits in the inbox, not in
            // PokerMoney, which is why the money check above still holds.
            Assert.Contains(Server.State.Community.Gifts, g => g.To == usn && g.Chips == Handlers.UpgradeBonus);
        }

        [Fact]
        public void ForgotPasswordRecordsTheMailAndShowsTheAlert()
        {
            Server.State.NewMember("forgot@example.com", "secret12");
            StartToLoginScreen();
            Command("send Login OnClickForgotPW");
            Run(() => false, 1); // as above: the view's Start fills in the default e-mail
            Command("type ForgotPassword/email forgot@example.com");
            Command("send ForgotPassword OnClickIssueTempPW");
            // Handlers.PasswordMails records the e-mails the server was asked to send a temporary
            // password to.
            Assert.True(Run(() => Handlers.PasswordMails.Contains("forgot@example.com"), 15));
            Assert.True(Run(() => HostConsoleFind("ForgotPassword/alert").activeSelf, 5));
        }

        /// <summary>
        /// Finds objects by name or path through HostConsole, the same lookup the console commands
        /// use.
        /// </summary>
        static GameObject HostConsoleFind(string name) => Host.HostConsole.Find(name);

        [Fact]
        public void FacebookSignInFailsQuietlyAndTheScreenStaysUsable()
        {
            StartToLoginScreen();
            Command("send Login OnClickFBLogin");
            // Nothing can be awaited here, so the program runs a fixed three units for the attempt
            // to fail.
            Run(() => false, 3);
            Assert.True(OnLoginScreen());
            // A quiet failure means nothing reached the engine's error list.
            Assert.Empty(EngineLoop.Errors);
            // The screen still works: its e-mail view opens after the failed attempt.
            Command("send Login OnClickSSLogin");
            Assert.True(HostConsoleFind("TorbetiaLogin").activeInHierarchy);
        }

        [Fact]
        public void GuestLinkToFacebookFailsQuietlyInTheLobby()
        {
            StartToLobby();
            Command("send FBConnectButton OnClick");
            Run(() => false, 3);
            Assert.True(InLobbyScene());
            // The migrate flag must be cleared after the failure, or later link attempts could
            // find it still set.
            Assert.False(NmZalderenMonoSingletonMembership().doingMigrateToFacebook);
            Assert.Empty(EngineLoop.Errors);
            // The link dropped for the Facebook sign-in comes back: the lobby works again.
            Assert.True(Run(() => Sequence.Instance.State == Sequence.ClientState.LobbyIn && Server.Tcp.Sessions.Any(s => s.InLobby && s.Connected), 10));
        }

        /// <summary>
        /// Reaches the MembershipManager singleton that HaveLoginHistory and the migrate flag
        /// belong to.
        /// </summary>
        static MembershipManager NmZalderenMonoSingletonMembership() => DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.Instance;

        [Fact]
        public void LogoutEndsTheTokenAndShowsTheLoginScreen()
        {
            StartToLobby();
            // Read before logging out, because logout clears the client's copy.
            string token = MembershipInfo.AccessToken;
            Command("send Sequence Logout");
            Assert.True(Run(OnLoginScreen));
            // The server no longer resolves the old token, so logout ended it on the server as
            // well as on the client.
            Assert.Null(Server.State.ByToken(token));
            Assert.Equal(MembershipInfo.MemberType.Invalid, MembershipInfo.AccessTokenUserType);
        }

        [Fact]
        public void ExpiredTokenIsRenewedAndTheSessionStarts()
        {
            // Makes the server reject the next session start once as expired.
            Handlers.ExpireNextSession = true;
            StartToLobby();
            // The flag is cleared when it is used, so the test can tell that the expired path
            // really ran.
            Assert.False(Handlers.ExpireNextSession);
            // The client now holds the server's current token for this USN, which means the token
            // was renewed before the session started.
            Assert.Equal(Server.State.ByUsn(MyInfo.Instance.USN).Token, MembershipInfo.AccessToken);
            Assert.Contains(Server.Tcp.Sessions, s => s.InLobby);
        }

        [Fact]
        public void DuplicateSignInNoticeClosesTheSession()
        {
            StartToLobby();
            // The duplicate-connection notice goes to every open session, so the client's own
            // session always receives it.
            foreach (Session s in Server.Tcp.Sessions)
                s.Send(0, new App.Models.KindEntry(App.Models.KindEntry.KindCode.CONNECTION_DISCONNECT_NTF, new App.Models.RankRecord { Rank = (int)App.Models.ResultCode.CON_ERR_CONNECT_DUPLICATE }));
            Assert.True(Run(() => Sequence.Instance.State == Sequence.ClientState.SessionDuplicateClose, 10));
            Run(() => false, 3);   // the link reports its close twice: one popup
            // Two close reports from the link must still produce one popup.
            Assert.Single(Object.FindObjectsOfType<PopupMessage>());
        }

        [Fact]
        public void DisconnectNoticeShowsTheDisconnectedPopup()
        {
            // Has the server drop the session after this count.
            Handlers.DisconnectAfter = 3;   // server-config.json {"standin":{"disconnect_after":3}}
            StartToLobby();
            Assert.True(Run(() => Object.FindObjectOfType<PopupDisconnected>() != null, 10), "no disconnected popup");
            // A disconnect notice puts the client's sequence into ConnectFail, not into a
            // duplicate close.
            Assert.Equal(Sequence.ClientState.ConnectFail, Sequence.Instance.State);
        }

        [Fact]
        public void ShutdownNoticeClosesTheSessionWithTheDisconnectedPopup()
        {
            // Has the server send a shutdown notice after this count.
            Handlers.ShutdownAfter = 3;
            StartToLobby();
            bool shutdown = false;
            // The callback is registered on the sequence after reaching the lobby; the wait needs
            // both the callback and the popup.
            Sequence.Instance.Callback.AddCallback("OnServerShutdown", _ => shutdown = true);
            Assert.True(Run(() => shutdown && Object.FindObjectOfType<PopupDisconnected>() != null, 10), "no disconnected popup");
        }

        [Fact]
        public void IdleTimeOutInAGameShowsOneDisconnectedPopup()
        {
            StartToLobby();
            // Shortens the allowed idle time to 10 so the time-out comes within the wait.
            Sequence.Instance.SetLastUserActionDuration(10);
            // The time-out is checked inside a game room, here a matched video-poker room.
            Command("send VideoPoker MatchedRoom");
            Assert.True(Run(() => Object.FindObjectOfType<PopupDisconnected>() != null, 60), "no disconnected popup");
            Run(() => false, 5);
            // After five more units the time-out has still produced a single popup.
            Assert.Single(Object.FindObjectsOfType<PopupDisconnected>());
        }

        [Fact]
        public void KeepAliveAnswerFromTheServerReachesTheSequence()
        {
            StartToLobby();
            bool alive = false;
            Sequence.Instance.Callback.AddCallback("OnCheckAlive", _ => alive = true);
            // Only sessions that have an account get the answer, so the lobby session receives it.
            foreach (Session s in Server.Tcp.Sessions)
                if (s.Account != null) s.Send(0, new App.Models.KindEntry(App.Models.KindEntry.KindCode.CONNECTION_ALIVE_CHECK_ANS, new App.Models.MarkerRecord2()));
            Assert.True(Run(() => alive, 10));
        }

        [Fact]
        public void OldAppVersionGetsTheForcedUpdatePopup()
        {
            // Serves an appinfo entry whose minimum required version, 9.0.0, the test expects the
            // running app to be older than.
            Server.ExtraConfig["appinfo"] = JsonDocument.Parse("{\"minreq_version\":\"9.0.0\"}").RootElement.Clone();
            // Starts from the first scene directly instead of StartToLobby, because the version
            // check runs during start-up.
            Host.Program.LoadFirstScene();
            // The forced-update popup is recognized by its text in the log.
            Assert.True(Run(() => Logged("A new version is available"), 30));
            Run(() => false, 3);   // the sign-in stops at the popup: no lobby comes
            Assert.False(InLobbyScene());
        }

        // ---- the rules ----

        [Theory]
        [InlineData("me@example.com", true)]
        [InlineData("me@example", false)]
        [InlineData("me example.com", false)]
        public void EmailCheck(string email, bool valid) => Assert.Equal(valid, CommonTools.IsValidEmail(email));

        /// <summary>
        /// The cases show that eight characters with a digit pass, while five characters, a space
        /// or fifteen characters fail.
        /// </summary>
        [Theory]
        [InlineData("secret12", true)]
        [InlineData("short", false)]
        [InlineData("has space1", false)]
        [InlineData("fifteenletters1", false)]
        public void PasswordCheck(string password, bool valid) => Assert.Equal(valid, CommonTools.IsValidPassword(password));

        /// <summary>
        /// Version parts compare as numbers: "1.10" is not older than "1.9". A missing part counts
        /// as older ("1.2" against "1.2.1"). An empty or non-numeric read version gives false.
        /// </summary>
        [Theory]
        [InlineData("1.0.0", "1.0.1", true)]
        [InlineData("1.2", "1.2.1", true)]
        [InlineData("1.10", "1.9", false)]
        [InlineData("1.0.0", "1.0.0", false)]
        [InlineData("1.0.0", "", false)]
        [InlineData("1.a", "1.0", false)]
        public void VersionCompare(string mine, string read, bool old) => Assert.Equal(old, MarketAppInfo.IsMineIsOld(mine, read));

        /// <summary>
        /// FloodChecker(3, 30) lets three calls through, and the fourth within the window is a
        /// flood.
        /// </summary>
        [Fact]
        public void FloodCheckerAllowsThreeRenewalsInThirtySeconds()
        {
            var f = new FloodChecker(3, 30);
            Assert.False(f.IsFlood());
            Assert.False(f.IsFlood());
            Assert.False(f.IsFlood());
            Assert.True(f.IsFlood());
            // With 0 as the second argument, a fresh checker's first call is not a flood.
            Assert.False(new FloodChecker(3, 0).IsFlood());
        }

        [Fact]
        public void HistoryNeedsATokenAndAType()
        {
            // These tests set the static MembershipInfo fields directly; an empty token alone
            // means there is no history.
            MembershipInfo.AccessToken = "";
            Assert.False(NmZalderenMonoSingletonMembership().HaveLoginHistory());
            MembershipInfo.AccessToken = "abc";
            // A token with the Invalid type is not a history either.
            MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Invalid;
            Assert.False(NmZalderenMonoSingletonMembership().HaveLoginHistory());
            // Only a non-empty token with a real member type counts.
            MembershipInfo.AccessTokenUserType = MembershipInfo.MemberType.Torbetia;
            Assert.True(NmZalderenMonoSingletonMembership().HaveLoginHistory());
        }
    }
}
