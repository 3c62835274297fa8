// Stands in for the game's servers (membership web server, contents web calls, connection manager, login, lobby,
// community) on 127.0.0.1, in the host's process. It does not rebuild them: it answers each request with what the
// client's code waits for. Its addresses come from the settings file that the client reads
// (Resources/GalvelioEnvironment.json: MembershipUrl for HTTP, GameServerHost/GameServerPort for TCP).
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.Json;

namespace Host.Server
{
    public class GameServer
    {
        /// <summary>Where the stand-in's own lines go (unhandled requests, failures).</summary>
        public static Action<string> Log = line => Console.WriteLine("[server] " + line);
        /// <summary>Also log every request (host option --verbose).</summary>
        public static bool Verbose;

        public readonly State State;
        public readonly Http Http = new Http();
        public readonly Tcp Tcp = new Tcp();
        public readonly string MembershipUrl;
        public readonly string GameServerHost;
        public readonly int GameServerPort;

        /// <summary>Base of the contents web calls (tunnelled over TCP, service 9) and of the event log (HTTP).</summary>
        public string ContentsServer => MembershipUrl.TrimEnd('/') + "/contents";

        /// <param name="resourcesPath">the client's Resources folder (GalvelioEnvironment.json)</param>
        /// <param name="dataFolder">where the accounts are kept; null: in memory only</param>
        public GameServer(string resourcesPath, string dataFolder)
        {
            using (JsonDocument env = JsonDocument.Parse(File.ReadAllText(Path.Combine(resourcesPath, "GalvelioEnvironment.json"))))
            {
                JsonElement e = env.RootElement;
                MembershipUrl = e.GetProperty("MembershipUrl").GetString();
                GameServerHost = e.GetProperty("GameServerHost").GetString();
                GameServerPort = e.GetProperty("GameServerPort").GetInt32();
            }
            State = new State(dataFolder);
            Handlers.Register(this);
            Handlers.ReadServerConfig(this, dataFolder);
        }

        public void Start()
        {
            Http.Start(MembershipUrl);
            Tcp.Start(GameServerHost, GameServerPort);
        }

        public void Stop()
        {
            Tcp.Stop();
            Http.Stop();
        }

        /// <summary>The config that sign-in hands out and the session answer repeats (its Caption replaces the
        /// client's config): the game server's address, the contents server and the sportsbook API's base (its calls
        /// are web calls under the contents server). Flattened by the client into lower-case keys (gameserver.address,
        /// gameserver.port, membership.contentsserver, membership.sportsbook_baseurl) and how often the sportsbook's scores are
        /// updated (sportsbook.updateinfo.<sport>); the free spin's rules (contents.*).</summary>
        public Dictionary<string, object> Config()
        {
            var config = new Dictionary<string, object>
            {
                ["gameServer"] = new Dictionary<string, object> { ["address"] = GameServerHost, ["port"] = GameServerPort },
                ["membership"] = new Dictionary<string, object> { ["contentsserver"] = ContentsServer, ["sportsbook_baseurl"] = ContentsServer + "/sportsbook/" },
                ["sportsbook"] = new Dictionary<string, object> { ["UpdateInfo"] = new[] { "Soccer", "Football", "Basketball", "Baseball", "IceHockey" }.ToDictionary(k => k, k => "5mins") },
                ["contents"] = new Dictionary<string, object> { ["cooltime_minutes"] = Handlers.CoolTimeMinutes, ["cooltime_dailymax"] = Handlers.CoolTimesADay },
            };
            foreach (var kv in ExtraConfig) config[kv.Key] = kv.Value;
            return config;
        }

        /// <summary>More config sections (top-level key -> value), e.g. "appinfo" {"minreq_version"} or "maintenance"
        /// {"open"}; also read from server-config.json in the data folder (Handlers.SignIn.cs).</summary>
        public readonly Dictionary<string, object> ExtraConfig = new Dictionary<string, object>();

        public string ConfigJson() => JsonSerializer.Serialize(Config());
    }
}
