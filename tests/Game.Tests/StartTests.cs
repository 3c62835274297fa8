using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Host.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start as `dotnet run --project stubs/Host` runs it: host scene table and game-server stand-in in
    /// this process, frames paced loosely in real time (the answers come from the stand-in's threads).</summary>
    public class StartTests : EngineTest
    {
        static bool Run(Func<bool> done, double seconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (done()) return true;
                EngineLoop.Step();
                Thread.Sleep(2);
            }
            return done();
        }

        static bool InLobbyScene() => SceneManager.GetActiveScene().name == "lobby" && UnityEngine.Object.FindObjectOfType<LobbyMain>() != null;

        [Fact]
        public void GuestStartJoinsLobbyAndSecondStartSignsInWithSavedToken()
        {
            GameServer server = Host.Program.StartServer(DataPath);
            Assert.NotNull(server);
            try
            {
                Host.Program.LoadFirstScene();
                Assert.True(Run(InLobbyScene, 30), "lobby scene not reached; errors: " + string.Join(" | ", EngineLoop.Errors));
                Assert.Contains(server.Tcp.Sessions, s => s.InLobby);
                Assert.Equal(Sequence.ClientState.LobbyIn, Sequence.Instance.State);
                Assert.Equal(1, server.State.Count);
                int usn = DataPool.MyInfo.Instance.USN;

                // Second start with the same PlayerPrefs folder: sign-in by the saved token, no new guest.
                EngineLoop.Reset(DataPath);
                Host.Program.LoadFirstScene();
                Assert.True(Run(InLobbyScene, 30), "second start: lobby scene not reached; errors: " + string.Join(" | ", EngineLoop.Errors));
                Assert.Equal(1, server.State.Count);
                Assert.Equal(usn, DataPool.MyInfo.Instance.USN);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
