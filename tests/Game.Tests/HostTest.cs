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
    /// <summary>The program as `dotnet run --project stubs/Host` runs it: the host's scene table and the game-server
    /// stand-in in this process, frames paced loosely in real time (the answers come from the stand-in's threads).</summary>
    public abstract class HostTest : EngineTest
    {
        protected GameServer Server;

        protected HostTest()
        {
            if (!File.Exists(Path.Combine(EngineLoop.ResourcesPath, "GalvelioEnvironment.json"))) EngineLoop.ResourcesPath = RepoResources();
            Server = Host.Program.StartServer(DataPath);
            Assert.NotNull(Server);
        }

        public override void Dispose()
        {
            Server?.Stop();
            base.Dispose();
        }

        /// <summary>src/Resources beside this source file, for builds whose output lies outside the repository.</summary>
        static string RepoResources([CallerFilePath] string file = "") =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "..", "src", "Resources"));

        /// <summary>Runs frames until done() or the time is up.</summary>
        protected static bool Run(Func<bool> done, double seconds = 30)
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

        protected static bool InLobbyScene() => SceneManager.GetActiveScene().name == "lobby" && UnityEngine.Object.FindObjectOfType<LobbyMain>() != null;

        /// <summary>Starts the program as a new guest and waits for the lobby.</summary>
        protected void StartToLobby()
        {
            Host.Program.LoadFirstScene();
            Assert.True(Run(InLobbyScene), "lobby scene not reached; errors: " + string.Join(" | ", EngineLoop.Errors));
        }

        /// <summary>One console line (`send`, `type`, `show`), as a user gives it to the running program.</summary>
        protected static void Command(string line) => new Host.HostConsole().Execute(line);
    }
}
