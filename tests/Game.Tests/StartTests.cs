using UnityEngine;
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
    }
}
