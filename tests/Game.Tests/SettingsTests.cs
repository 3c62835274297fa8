/*
 * Drives the running program through its lobby and settings screen with console commands, then
 * checks what the player sees and what survives Restart. Each test starts the program itself
 * (StartToLobby or Host.Program.LoadFirstScene), sends commands of the form "send <object>
 * <method> [argument]", and waits with Run until a condition holds or its seconds run out. Server
 * is the test server: tests change its ExtraConfig before start-up, or read its accounts and
 * Handlers.ClientLogs afterward. The last tests read the text files and enums directly to check
 * that the keys the code builds have a text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Host.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Settings kept over a restart, the settings screen, the language shown, the event log at the stand-in.</summary>
    public class SettingsTests : HostTest
    {
        [Fact]
        public void LanguageSelectionChangesShownTextsAndIsKept()
        {
            StartToLobby();
            // Before any choice the program starts in English, so the login text and the money
            // suffix are the English ones, and 1500000 formats with an M suffix.
            Assert.Equal("English", Localization.instance.currentLanguage);
            Assert.Equal("Sign in", SettingSystem.Instance.Localize("Popup.Login"));
            Assert.EndsWith("M", CommonTools.MoneyFormat(1500000).Trim());

            // The settings screen's language list: the player picks "Bahasa Melayu".
            Command("send LobbyUI OnClickSettings");
            // A condition that is never true makes Run just let the program run for 0.2 s, long
            // enough for the settings popup to open before GameObject.Find looks for its list.
            Run(() => false, 0.2);
            UIPopupList list = GameObject.Find("LanguageList").GetComponent<UIPopupList>();
            Assert.Equal(new[] { "English", "Bahasa Melayu" }, list.items);
            Assert.Equal("English", list.selection);
            // The argument after the method name is the item text, so the picked entry is the
            // list's display name, while the language the program records is Malay.
            Command("send LanguageList OnItemClick Bahasa Melayu");

            Assert.Equal("Malay", Localization.instance.currentLanguage);
            Assert.Equal("Log masuk", SettingSystem.Instance.Localize("Popup.Login"));
            // The same 1500000 now ends in J, so the short money format follows the language too.
            Assert.EndsWith("J", CommonTools.MoneyFormat(1500000).Trim());
            Assert.Equal("ms", MembershipUtil.GetLanguageUrlPrefix());   // web pages follow the language
            // SettingSystem hears the change (OnLocalize) and keeps it as its Localization setting.
            Assert.Equal("Malay", SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.Localization, out string lang));

            // Restart keeps the saved settings, so the program comes back in Malay without any new
            // choice.
            Restart();
            Assert.Equal("Malay", Localization.instance.currentLanguage);
            Assert.Equal("Log masuk", SettingSystem.Instance.Localize("Popup.Login"));

            // Back to English through SettingSystem.ChangeLocalization, as a console line.
            Command("send SettingSystem ChangeLocalization English");
            // A console line reaching SettingSystem directly switches the language back without
            // going through the settings screen.
            Assert.Equal("Sign in", SettingSystem.Instance.Localize("Popup.Login"));
        }

        [Fact]
        public void SettingsScreenTurnsTheLobbyMusicOffAndTheFrameRateDownForGood()
        {
            StartToLobby();
            Command("send LobbyUI OnClickSettings");
            Run(() => false, 0.2);
            // Lobby music starts unmuted; the LobbyBGM toggle then mutes it and Low sets the frame
            // rate.
            Assert.False(SoundObject.BGM.mute);
            Command("send LobbyBGM OnClick");
            Command("send Low OnClick");
            // Low and High belong to one group of checkboxes, so checking Low unchecks High.
            Assert.False(GameObject.Find("High").GetComponent<UICheckbox>().isChecked);   // one rate of the group
            Assert.True(SoundObject.BGM.mute);
            Restart();
            Assert.True(SoundObject.BGM.mute);
            // GetProfile returns the stored value as a string, so the mute setting reads "True".
            Assert.Equal("True", SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.LobbySound, out string sound));
            // The saved frame rate is applied again at start-up.
            Assert.Equal(GraphicFrameRate.LOW, Application.targetFrameRate);
            // In a game, from its top menu.
            Command("send VideoPoker MatchedRoom");
            // Waits up to 30 s for the video poker room's top menu to be created.
            Assert.True(Run(() => GameObject.Find("GameTopMenu(Clone)") != null, 30));
            Command("send GameTopMenu(Clone) OnClickSettings");
            // Popup layers are compared as local positions: the settings popup opened in a game
            // sits at the INGAME layer.
            Assert.Equal(PopupTools.Layer.INGAME, PopupSettings.Instance.transform.localPosition);
        }

        [Fact]
        public void PushSwitchIsKeptByTheStandIn()
        {
            StartToLobby();
            Command("send LobbyUI OnClickSettings");
            Run(() => false, 0.2);
            Command("send Push OnClick");
            // Push is turned off on the client first; the test server's account for this USN must
            // then hold N.
            Assert.True(Run(() => !PushServiceInfo.IsPushEnabled, 10));
            Assert.Equal("N", Server.State.ByUsn(DataPool.MyInfo.Instance.USN).Push);
        }

        [Fact]
        public void LogOutFromTheSettingsScreenReturnsToSignIn()
        {
            StartToLobby();
            Command("send LobbyUI OnClickSettings");
            // The logout is sent at once, without waiting for the popup's opening.
            Command("send PopupSettings(Clone) OnClickLogout");
            Assert.True(Run(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "login", 15));
            Assert.False(PopupSettings.IsVisible);
        }

        [Fact]
        public void CrossPromotionShowsTheStandInsPromotionAndOpensItsApp()
        {
            var log = new List<string>();
            // Captures every engine log line; the writer and the assertion both lock the list.
            EngineLoop.LogWriter = line => { lock (log) log.Add(line); };
            // Sets the IsVelrovoPlatform property by reflection before the first scene loads, so
            // start-up runs with it true.
            typeof(GalvelioEnvironment).GetProperty("IsVelrovoPlatform").SetValue(GalvelioEnvironment.Instance, true);
            Host.Program.LoadFirstScene();
            // Fetched at the start from the code's address (pointed at the stand-in), shown before the lobby.
            Assert.True(Run(() => PopupCrossPromotion.IsVisible, 15));
            // The lobby must not be active while the promotion popup is shown.
            Assert.False(LobbyUI.IsActive);
            Command("send PopupCrossPromotion(Clone) OnClickCrossPromotion");
            // Opening the promoted app shows up only as a logged startActivity line carrying its
            // store address.
            lock (log) Assert.Contains("[Android] startActivity https://play.google.com/store/apps/details?id=com.example.puzzle", log);
            // After the promotion, start-up continues to the lobby, where the daily bonus is the
            // next thing shown.
            Assert.True(Run(() => Sequence.Instance.ShowDailyBonus, 5));   // the lobby goes on: the welcome bonus first
        }

        [Fact]
        public void MalayHasATextForEveryEnglishKey()
        {
            // A key is the text before the first '=' on a line that has one and does not start
            // with //; a line such as Popup.Login = Sign in gives Popup.Login.
            string[] Keys(string file) => System.IO.File.ReadAllLines(System.IO.Path.Combine(EngineLoop.ResourcesPath, file))
                .Where(l => !l.StartsWith("//") && l.Contains('=')).Select(l => l.Split('=')[0].Trim()).ToArray();
            // English keys minus Malay keys must be empty, apart from Language.Enum, which the
            // Malay file may lack.
            Assert.Empty(Keys("English.txt").Except(Keys("Malay.txt")).Except(new[] { "Language.Enum" }));
        }

        /// <summary>The keys that the code builds from enum names and game numbers have an English text (a missing key
        /// shows the key itself): game names, winners' banners, the Facebook feed popup, sit-down and tournament errors.</summary>
        [Fact]
        public void KeysBuiltFromEnumsHaveEnglishTexts()
        {
            var keys = new List<string>();
            foreach (zalderen.GALVELIOGameSSN ssn in System.Enum.GetValues(typeof(zalderen.GALVELIOGameSSN)))
                if (ssn != zalderen.GALVELIOGameSSN.NGSSN_MAX) keys.Add(string.Format("Game.Name.SSN_{0:D3}", (uint)ssn));
            foreach (string n in System.Enum.GetNames(typeof(App.Models.GameType))) keys.AddRange(new[] { n + ".gameName", n + ".result" });
            // Skip(1) leaves the enum's first name without a key.
            foreach (string n in System.Enum.GetNames(typeof(PublishFacebook.Index)).Skip(1)) keys.Add("Popup.FacebookFeed." + n);
            foreach (string n in System.Enum.GetNames(typeof(App.Models.ResultCode)))
            {
                if (n.StartsWith("TNM_ERR")) keys.Add("SlotTNMT." + n);
                // Only sit-down errors get a Game. key, and GRC_ERR_SITDOWN_INVITERISPLAYING is
                // left out of the check.
                if (n.StartsWith("GRC_ERR_SITDOWN_") && n != "GRC_ERR_SITDOWN_INVITERISPLAYING") keys.Add("Game." + n);
            }
            // Any key returned unchanged fails the test and is listed by the assertion.
            Assert.DoesNotContain(keys, k => SettingSystem.Instance.Localize(k) == k);
        }

        [Fact]
        public void MaintenanceNoticePageLoadsAndItsCloseLinkQuits()
        {
            // Maintenance is configured with open false and a notice address whose {0} the code
            // fills with the language code, giving notice/en in English; Clone keeps the element
            // usable apart from the parsed document.
            Server.ExtraConfig["maintenance"] = JsonDocument.Parse("{\"open\":\"false\",\"noticeurl\":\"" + Server.MembershipUrl + "notice/{0}\"}").RootElement.Clone();
            Host.Program.LoadFirstScene();
            // PopupWebview (PopupTools.CreateWebPopup) loads the stand-in's page over HTTP and shows it.
            Assert.True(Run(() => PopupWebview.IsVisible && PopupWebview.Instance.masking != null && PopupWebview.Instance.masking.activeSelf, 30));
            Assert.Equal(Server.MembershipUrl + "notice/en", PopupWebview.Instance.webView.url);
            // Showing the notice alone must not request a quit.
            Assert.False(EngineLoop.QuitRequested);
            // The page's close link: MaintenanceInfo.OnClickMaintenanceNotice("/cancel") closes the notice and quits.
            Command("send webView TouchLink cancel");
            // 0.2 s lets the link handler close the popup and request the quit.
            Run(() => false, 0.2);
            Assert.False(PopupWebview.IsVisible);
            Assert.True(EngineLoop.QuitRequested);
        }

        [Fact]
        public void EventLogReachesStandInWithFields()
        {
            // Empties the shared queue so lines from earlier tests cannot satisfy the checks.
            while (Handlers.ClientLogs.TryDequeue(out _)) { }
            // The config's connectionlog.open makes the start report each connection attempt until one succeeds.
            Server.ExtraConfig["connectionlog"] = new Dictionary<string, object> { ["open"] = "true" };
            StartToLobby();
            Assert.True(Run(() => Handlers.ClientLogs.Any(l => l.Contains("TryCreateConnection")), 15), "no event log line");

            using JsonDocument doc = JsonDocument.Parse(Handlers.ClientLogs.First(l => l.Contains("TryCreateConnection")));
            JsonElement root = doc.RootElement;
            // The line is JSON with the player's USN and platform at the top and the connection
            // details under Param.
            Assert.Equal(DataPool.MyInfo.Instance.USN, root.GetProperty("USN").GetInt64());
            Assert.Equal(DataPool.ClientInfo.Instance.Platform.ToString(), root.GetProperty("Platform").GetString());
            JsonElement p = root.GetProperty("Param");
            Assert.Equal(Server.GameServerHost, p.GetProperty("host").GetString());
            Assert.Equal(Server.GameServerPort, p.GetProperty("port").GetInt32());
            Assert.Equal("TryCreateConnection", p.GetProperty("status").GetString());
            // The first attempt has no delay, and its message counts it as attempt 1 of a total.
            Assert.Equal(0, p.GetProperty("delay_time").GetInt32());
            Assert.True(p.TryGetProperty("network_type", out _) && p.TryGetProperty("network_id", out _));
            Assert.Contains("OnAuthorize - TryCreateConnection :(1/", p.GetProperty("msg").GetString());
        }
    }
}
