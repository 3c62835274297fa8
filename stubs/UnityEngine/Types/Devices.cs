// Stand-in of the Unity engine: input and device parts (Input, KeyCode, Screen, SystemInfo, Network, Handheld,
// TouchScreenKeyboard, GUI) and asset bundles/caching. No devices: keys are never down; the mouse button is down only
// while the host or a test holds it (Input.mouseHeld at mousePosition: the console's swipe).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum IMECompositionMode { Auto = 0, On = 1, Off = 2 }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        /// <summary>A held finger of the host's console (`swipe`) or a test: button 0 is down at mousePosition.</summary>
        public static bool mouseHeld;
        /// <summary>A touch of the host's console (`send`): the next frame sees the button go down.</summary>
        public static void Touch() => touchFrame = Time.frameCount + 1;
        static int touchFrame = -1;
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == touchFrame;
        public static Vector3 mousePosition { get; set; }
        public static int touchCount => 0;
        public static string inputString => "";
        public static string compositionString => "";
        public static Vector2 compositionCursorPos { get; set; }
        public static IMECompositionMode imeCompositionMode { get; set; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 and never follows a window, unlike Unity, which reports
        /// the real screen or window size.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        static string id;
        public static string deviceModel => "PC";
        /// <summary>Stable per machine and user.</summary>
        public static string deviceUniqueIdentifier => id ??= Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
        /// <summary>
        /// These are fixed values, unlike Unity, which reads them from the graphics hardware.
        /// </summary>
        public static int graphicsMemorySize => 1024;
        public static int graphicsShaderLevel => 50;
        public static int maxTextureSize => 16384;
        public static bool supportsComputeShaders => true;
        public static bool supportsImageEffects => true;
        public static bool supportsRenderTextures => true;
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// This is always the loopback address, unlike Unity, which reports the machine's network
        /// address.
        /// </summary>
        public string ipAddress => "127.0.0.1";
        public override string ToString() => "0";
    }

    public class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

    public class TouchScreenKeyboard
    {
        public static bool isSupported => false;
        public static bool hideInput { get; set; }
        public static bool visible => false;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false)
            => new TouchScreenKeyboard { text = text ?? "" };
        public string text { get; set; }
        public bool active { get; set; } = true;
        public bool done { get; set; }
    }

    public class GUI
    {
        /// <summary>Immediate-mode GUI is not drawn; a button is never clicked.</summary>
        public static bool Button(Rect position, string text) => false;
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get; set; }
        /// <summary>
        /// Only mainAsset is destroyed when unloading with true. Unity also destroys every other
        /// object loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects && mainAsset != null) Destroy(mainAsset); mainAsset = null; }
    }

    public static class Caching
    {
        public static bool ready => true;
        /// <summary>
        /// No version is ever reported as cached, unlike Unity, which checks its download cache.
        /// </summary>
        public static bool IsVersionCached(string url, int version) => false;
    }
}
