/*
 * Checks how GalvelioConfig flattens a JSON config into lookup keys, and how ClientInfo orders
 * game servers by the saved list of successful ones. ClearConfig runs first in each test because
 * the config is a shared singleton.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>GalvelioConfig reads its config through Procurios.Public.JSON.</summary>
    public class GalvelioConfigTests : EngineTest
    {
        [Fact]
        public void ParseConfigFlattensTheJsonIntoLowerCaseKeys()
        {
            GalvelioConfig config = GalvelioConfig.Instance;
            config.ClearConfig();

            // The nested JSON becomes dot paths, arrays get [n] indexes plus a .count key, and
            // lookups ignore case, so "GameServers[0].Host" finds host h1.
            Assert.True(config.ParseConfig(0, "{\"AppInfo\":{\"InstallUrl\":\"http://store/app\"},\"gameServers\":[{\"host\":\"h1\",\"port\":7001}],\"Event\":true}"));

            Assert.Equal("http://store/app", config.GetGameConfig("appinfo.installurl"));
            Assert.Equal(1, config.GetGameConfig("gameservers.count", 0));
            Assert.Equal("h1", config.GetGameConfig("GameServers[0].Host"));
            Assert.Equal(7001, config.GetGameConfig("gameservers[0].port", 0));
            Assert.True(config.GetGameConfig("event", false));
            // A missing key returns the given default.
            Assert.Equal("none", config.GetGameConfig(0, "missing", "none"));
        }

        [Fact]
        public void ClientInfoTriesTheSavedSuccessfulServersFirst()
        {
            GalvelioConfig config = GalvelioConfig.Instance;
            config.ClearConfig();
            Assert.True(config.ParseConfig(0, "{\"gameServers\":[{\"host\":\"h1\",\"port\":7001},{\"host\":\"h2\",\"port\":7002},{\"host\":\"h3\",\"port\":7003}]}"));
            // The saved value is host,port pairs run together: h3 7003, h9 7009, h2 7002. h9 is
            // not in the config.
            UnityEngine.PlayerPrefs.SetString("success_gameserver_hostport", "h3,7003,h9,7009,h2,7002");
            DataPool.ClientInfo info = DataPool.ClientInfo.Instance;
            info.ReadConnectionNSAP();

            var order = new System.Collections.Generic.List<string>();
            // indexConnectionNSAP chooses the entry that SetAppInfoNSAP copies into NSAPInfo, so
            // stepping from 0 to 2 reads out the whole try order.
            for (info.indexConnectionNSAP = 0; info.indexConnectionNSAP < 3; info.indexConnectionNSAP++)
            {
                info.SetAppInfoNSAP();
                order.Add(DataPool.NSAPInfo.Instance.host + ":" + DataPool.NSAPInfo.Instance.port);
            }
            // Saved pairs first in their saved order (an unknown one skipped), the rest after them.
            Assert.Equal(new[] { "h3:7003", "h2:7002", "h1:7001" }, order);
        }
    }
}
