/*
 * Checks two pieces of UI built on outside libraries. One is the intro notice, which parses a JSON
 * notice stored in PlayerPrefs and hides it once its end date has passed. The other is UIInputEx
 * turning typed characters into a submit. Both tests set up their objects by hand and reach
 * private fields by reflection.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The project's callers of outside libraries (MiniJSON, NGUI input).</summary>
    public class OutsideLibraryTests : EngineTest
    {
        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null, and the
        /// call then throws.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>
        /// Receives the submit by its method name, which shows the submit reaches components as
        /// well as the onSubmit delegate.
        /// </summary>
        public class SubmitReceiver : MonoBehaviour
        {
            public string Got;
            void OnSubmit(string text) { Got = text; }
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(-1, false)]
        public void IntroNoticeShowsTheStoredJsonNoticeUntilItsEndDate(int days, bool shown)
        {
            // With an end date one day ahead the notice is shown, and with one day back it is
            // hidden; "o" writes the round-trip ISO 8601 form.
            string end = DateTime.UtcNow.AddDays(days).ToString("o");
            PlayerPrefs.SetString("intronotice", "{\"title\":\"Hello\",\"contents\":\"Line \\\"1\\\"\\n2\",\"image\":\"icon_event\",\"enddate\":\"" + end + "\"}");
            SceneManager.AddScene("intro", typeof(IntroNotice));
            SceneManager.LoadScene("intro");
            // A single step is enough for the notice to read the pref and fill its view.
            EngineLoop.Step();

            IntroNotice notice = Object.FindObjectOfType<IntroNotice>();
            Assert.Equal(shown, Field<GameObject>(notice, "noticeObj").activeSelf);
            if (shown)
            {
                Assert.Equal("Hello", Field<UILabel>(notice, "title").text);
                // The JSON escapes \" and \n come back as a quote and a real newline.
                Assert.Equal("Line \"1\"\n2", Field<UILabel>(notice, "contents").text);
                Assert.Equal("icon_event", Field<UISprite>(notice, "thumbnail").spriteName);
            }
        }

        [Fact]
        public void UIInputExTypedTextReachesItsSubmitHandlers()
        {
            GameObject camera = new GameObject("ui camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<UICamera>();
            GameObject field = new GameObject("input");
            UILabel label = new GameObject("label").AddComponent<UILabel>();
            label.transform.parent = field.transform;
            UIInputEx input = field.AddComponent<UIInputEx>();
            SubmitReceiver receiver = field.AddComponent<SubmitReceiver>();
            string submitted = null;
            input.onSubmit = text => submitted = text;

            input.selected = true;
            EngineLoop.Platform = RuntimePlatform.WindowsPlayer;   // a desktop keyboard (a phone's text comes from its touch keyboard)
            field.SendMessage("OnInput", "ab\bc\rz");   // backspace, then Return submits; the rest is dropped

            // The input "a", "b", backspace, "c" leaves "ac"; Return submits that and unselects
            // the field, so the trailing "z" never lands in the text.
            Assert.Equal("ac", submitted);
            Assert.Equal("ac", receiver.Got);
            Assert.Equal("ac", input.text);
            Assert.False(input.selected);
            Assert.Equal("ac", label.text);
        }
    }
}
