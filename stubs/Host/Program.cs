// Stands in for the Unity player: the program's start. Starts the game-server stand-in, fills the scene table,
// loads scene 0 and runs frames (about 30 a second, paced in real time; none while the app is paused) until
// Application.Quit or `quit`, taking console commands (HostConsole) between frames. PlayerPrefs and the stand-in's
// accounts live in one data folder, so a second start finds the saved token. A second program started while the
// ports are taken (give it its own --data folder) plays on the stand-in of the first, so two players meet.
//   dotnet run --project stubs/Host [-- [--data <folder>] [--verbose]]   (default folder: ~/.local/share/casino-client)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Host.Server;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static string DefaultDataFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "casino-client");

        public static int Main(string[] args)
        {
            string data = DefaultDataFolder;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = Path.GetFullPath(args[++i]);
                else if (args[i] == "--verbose") GameServer.Verbose = true;
                else { Console.WriteLine("usage: Host [--data <folder>] [--verbose]   (folder: PlayerPrefs and the stand-in's accounts, default " + DefaultDataFolder + "; --verbose: the stand-in logs every request)"); return 2; }
            }

            EngineLoop.Reset(data);
            // A second program on this machine finds the settings' ports taken and uses the stand-in running there.
            GameServer server = StartServer(data);
            if (server == null) Console.WriteLine("[host] using the game-server stand-in already running on the settings' ports");
            LoadFirstScene();

            var lines = new ConcurrentQueue<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Enqueue(line);
                lines.Enqueue("quit");
            }) { IsBackground = true, Name = "console" }.Start();

            var console = new HostConsole();
            var clock = Stopwatch.StartNew();
            long frame = 0;
            while (!EngineLoop.QuitRequested && !console.QuitRequested)
            {
                while (!console.Waiting && !console.QuitRequested && lines.TryDequeue(out string line)) console.Execute(line);
                if (console.QuitRequested) break;
                // In the background the player runs no frame; after the resume the pace starts again from there.
                if (console.Paused) { Thread.Sleep(10); clock.Restart(); frame = 0; continue; }
                EngineLoop.Step();
                frame++;
                int ahead = (int)(frame * EngineLoop.FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
            EngineLoop.SendApplicationQuit();
            server?.Stop();
            return 0;
        }

        /// <summary>The cross promotion's server that the code names (CrossPromotion).</summary>
        public const string CrossPromotionHost = "promo.example";

        /// <summary>Starts the stand-in (ports from the client's settings file). Null when the ports are taken.</summary>
        public static GameServer StartServer(string dataFolder)
        {
            var server = new GameServer(EngineLoop.ResourcesPath, dataFolder);
            WWW.Hosts[CrossPromotionHost] = server.MembershipUrl;   // the promotion server: the stand-in (Handlers.Settings.cs)
            try { server.Start(); }
            catch (Exception e) when (e is System.Net.HttpListenerException || e is System.Net.Sockets.SocketException)
            {
                Console.WriteLine("[host] the game-server stand-in can't listen (" + server.MembershipUrl + ", " +
                                  server.GameServerHost + ":" + server.GameServerPort + "): " + e.Message);
                server.Stop();
                return null;
            }
            return server;
        }

        /// <summary>Fills the scene table and loads scene 0.</summary>
        public static void LoadFirstScene()
        {
            Scenes.Fill();
            SceneManager.LoadScene(0);
        }
    }
}
