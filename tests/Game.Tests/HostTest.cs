using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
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
            ResetStatics();
            if (!File.Exists(Path.Combine(EngineLoop.ResourcesPath, "GalvelioEnvironment.json"))) EngineLoop.ResourcesPath = RepoResources();
            Server = Host.Program.StartServer(DataPath);
            Assert.NotNull(Server);
        }

        public override void Dispose()
        {
            // The program ends before its server: the dispatcher's OnDestroy lets go of the link's disconnect handler, so
            // the server's stop posts nothing from a socket thread into the next test's engine.
            EngineLoop.Reset(DataPath);
            Server?.Stop();
            base.Dispose();
        }

        static List<KeyValuePair<FieldInfo, object>> statics;

        /// <summary>The statics as they are when the test assembly loads, before any test has run the program.</summary>
        [ModuleInitializer]
        internal static void TakeStatics() => ResetStatics();

        /// <summary>Each test is a new start of the program: the static fields of the program's own classes (caches,
        /// flags, events) go back to what they held before the first start in this process.</summary>
        static void ResetStatics()
        {
            const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            if (statics == null)
            {
                statics = new List<KeyValuePair<FieldInfo, object>>();
                var types = new HashSet<Type>();
                foreach (Type t in typeof(Sequence).Assembly.GetTypes())
                    // with the generic bases that a class closes (the singletons' instance fields, e.g. ZalbeZa<MyInfo>)
                    for (Type b = t; b != null && b.Assembly == t.Assembly; b = b.BaseType)
                        if (!b.ContainsGenericParameters && types.Add(b))
                            foreach (FieldInfo f in b.GetFields(all))
                                if (!f.IsLiteral) statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
                return;
            }
            foreach (var kv in statics)
            {
                object now = kv.Key.GetValue(null);
                if (kv.Key.IsInitOnly)
                {
                    if (now is IList list && !(now is Array) && !list.IsReadOnly) { list.Clear(); foreach (object o in (IList)kv.Value) list.Add(o); }
                    else if (now is IDictionary map && !map.IsReadOnly) { map.Clear(); foreach (DictionaryEntry e in (IDictionary)kv.Value) map.Add(e.Key, e.Value); }
                }
                else kv.Key.SetValue(null, Copy(kv.Value));
            }
        }

        /// <summary>A collection's copy (so that what a start adds is not kept); other values as they are.</summary>
        static object Copy(object v)
        {
            if (v is Array a) return a.Clone();
            if (!(v is IEnumerable) || v is string) return v;
            try { return Activator.CreateInstance(v.GetType(), v); } catch (Exception) { return v; }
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

        /// <summary>Starts the program as a new guest and waits for the lobby (ToLobby).</summary>
        protected void StartToLobby()
        {
            Host.Program.LoadFirstScene();
            ToLobby();
        }

        /// <summary>Waits for the lobby screen: a new account's welcome bonus claimed and the first-purchase offer that
        /// follows it closed.</summary>
        protected static void ToLobby()
        {
            Assert.True(Run(() => InLobbyScene() && (Sequence.Instance.ShowDailyBonus || LobbyUI.IsActive)), "lobby scene not reached; errors: " + string.Join(" | ", EngineLoop.Errors));
            if (Sequence.Instance.ShowDailyBonus)
            {
                Command("send dailyBonusPopup OnClickClaim");
                if (Run(() => PopupFirstPurchase.IsVisible, 5)) Command("send PopupFirstPurchase(Clone) OnClose");
            }
            Run(() => false, 0.5);   // the lobby screen's Start
        }

        /// <summary>A second player at my table, played through the stand-in: his own link (its messages drained),
        /// in my room, seated (the seat asked for).</summary>
        protected Host.Server.Session SecondPlayer(int seat)
        {
            var link = new System.Net.Sockets.TcpClient(Server.GameServerHost, Server.GameServerPort);
            new System.Threading.Thread(() => { try { link.GetStream().CopyTo(System.IO.Stream.Null); } catch (System.Exception) { } }) { IsBackground = true }.Start();
            Host.Server.Session mine = System.Linq.Enumerable.Single(Server.Tcp.Sessions, x => x.Account != null), other = null;
            Assert.True(Run(() => (other = System.Linq.Enumerable.FirstOrDefault(Server.Tcp.Sessions, x => x.Account == null)) != null, 5));
            other.Account = Server.State.NewGuest();
            other.Usn = other.Account.Usn;
            typeof(Handlers).GetMethod("Enter", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { other, Handlers.RoomOf(mine) });
            Game(other, App.Models.GroupId.LNT_GALVELIO, (uint)App.Models.MSG_TYPE.MT_JOIN_ROOM, null);
            Game(other, App.Models.GroupId.LNT_GALVELIO, (uint)App.Models.MSG_TYPE.MT_SIT_DOWN, Handlers.Ints(seat));
            return other;
        }

        /// <summary>A game message from that player's client.</summary>
        protected static void Game(Host.Server.Session s, App.Models.GroupId group, uint tag, System.Action<System.IO.MemoryStream> write)
        {
            var body = new System.IO.MemoryStream();
            write?.Invoke(body);
            body.Position = 0;
            Handlers.GameMessages[(group, tag)](s, Handlers.RoomOf(s), body);
        }

        /// <summary>The program stops (its objects gone, its statics as at load) and starts again in the same data folder
        /// (PlayerPrefs and the stand-in's accounts kept), as a second `dotnet run --project stubs/Host` does; toLobby:
        /// it waits for the lobby, else the test goes on from the intro.</summary>
        protected void Restart(bool toLobby = true)
        {
            EngineLoop.Reset(DataPath);
            ResetStatics();
            if (toLobby) StartToLobby(); else Host.Program.LoadFirstScene();
        }

        /// <summary>One console line (`send`, `type`, `show`), as a user gives it to the running program.</summary>
        protected static void Command(string line) => new Host.HostConsole().Execute(line);
    }
}
