/*
 * Covers the program's start against the hosted server: a guest start that reaches the lobby and
 * keeps its token, a restart after a long pause, and a server-sent intro notice shown at the next
 * start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : HostTest
    {
        [Fact]
        public void GuestStartJoinsLobbyAndKeepsItsToken()
        {
            StartToLobby();
            Assert.Contains(Server.Tcp.Sessions, s => s.InLobby);
            Assert.Equal(Sequence.ClientState.LobbyIn, Sequence.Instance.State);
            // One guest registered; the token saved in PlayerPrefs (what a second start signs in with) is its own.
            Assert.Equal(1, Server.State.Count);
            Assert.Equal(MembershipInfo.MemberType.Guest, MembershipInfo.AccessTokenUserType);
            Assert.Equal(DataPool.MyInfo.Instance.USN, Server.State.ByToken(MembershipInfo.AccessToken).Usn);
        }

        [Fact]
        public void APauseOfHalfAnHourStartsAgainAtTheIntroAndReachesTheLobby()
        {
            StartToLobby();
            Command("pause");
            // Pushing the saved pause time back 30 minutes between pause and resume makes the
            // pause look half an hour long without waiting.
            PlayerPrefs.SetInt("PauseTime", PlayerPrefs.GetInt("PauseTime") - 30 * 60);
            Command("resume");
            // Build index 0 is the scene the start begins from; the limit of 5 bounds the wait.
            Assert.True(Run(() => SceneManager.GetActiveScene().buildIndex == 0, 5), "the intro not loaded again");
            ToLobby();
            Assert.Equal(Sequence.ClientState.LobbyIn, Sequence.Instance.State);
        }

        [Fact]
        public void TheServersIntroNoticeShowsAtTheNextStart()
        {
            // The end date lies a day ahead and is written in round-trip "o" format, so the notice
            // is still current when it is read.
            Server.ExtraConfig["intronotice"] = new Dictionary<string, object> { ["title"] = "Winter", ["contents"] = "Double chips", ["image"] = "icon_event", ["enddate"] = DateTime.UtcNow.AddDays(1).ToString("o") };
            StartToLobby();
            // Restarting without going to the lobby leaves the program on its start screen, where
            // the notice is shown.
            Restart(toLobby: false);
            Assert.True(Run(() => Host.HostConsole.Find("noticeObj")?.activeSelf == true && Host.HostConsole.Find("IntroNotice/contents").GetComponent<UILabel>().text == "Double chips", 5));
        }
    }
}
