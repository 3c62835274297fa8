using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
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

        /// <summary>src/Resources beside this source file, for builds whose output lies outside the repository.</summary>
        static string RepoResources([CallerFilePath] string file = "") =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "..", "src", "Resources"));

        static bool InLobbyScene() => SceneManager.GetActiveScene().name == "lobby" && UnityEngine.Object.FindObjectOfType<LobbyMain>() != null;

        [Fact]
        public void GuestStartJoinsLobbyAndKeepsItsToken()
        {
            if (!File.Exists(Path.Combine(EngineLoop.ResourcesPath, "GalvelioEnvironment.json"))) EngineLoop.ResourcesPath = RepoResources();
            GameServer server = Host.Program.StartServer(DataPath);
            Assert.NotNull(server);
            try
            {
                Host.Program.LoadFirstScene();
                Assert.True(Run(InLobbyScene, 30), "lobby scene not reached; errors: " + string.Join(" | ", EngineLoop.Errors));
                Assert.Contains(server.Tcp.Sessions, s => s.InLobby);
                Assert.Equal(Sequence.ClientState.LobbyIn, Sequence.Instance.State);
                // One guest registered; the token saved in PlayerPrefs (what a second start signs in with) is its own.
                Assert.Equal(1, server.State.Count);
                Assert.Equal(MembershipInfo.MemberType.Guest, MembershipInfo.AccessTokenUserType);
                Assert.Equal(DataPool.MyInfo.Instance.USN, server.State.ByToken(MembershipInfo.AccessToken).Usn);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
