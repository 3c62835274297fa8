using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 3: GalvelioConfig reads its config through Procurios.Public.JSON.</summary>
    public class GalvelioConfigTests : EngineTest
    {
        [Fact]
        public void ParseConfigFlattensTheJsonIntoLowerCaseKeys()
        {
            GalvelioConfig config = GalvelioConfig.Instance;
            config.ClearConfig();

            Assert.True(config.ParseConfig(0, "{\"AppInfo\":{\"InstallUrl\":\"http://store/app\"},\"gameServers\":[{\"host\":\"h1\",\"port\":7001}],\"Event\":true}"));

            Assert.Equal("http://store/app", config.GetGameConfig("appinfo.installurl"));
            Assert.Equal(1, config.GetGameConfig("gameservers.count", 0));
            Assert.Equal("h1", config.GetGameConfig("GameServers[0].Host"));
            Assert.Equal(7001, config.GetGameConfig("gameservers[0].port", 0));
            Assert.True(config.GetGameConfig("event", false));
            Assert.Equal("none", config.GetGameConfig(0, "missing", "none"));
        }
    }
}
