// Stand-in of the Unity engine: Time, Application, Debug, Resources, PlayerPrefs and SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset() { time = deltaTime = unscaledTime = 0; frameCount = 0; timeScale = 1f; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
    }

    public sealed class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        public static RuntimePlatform platform => EngineLoop.Platform;
        /// <summary>
        /// Always true here, whereas Unity reports false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// A fixed string here, whereas Unity returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// A folder under the system temp path, or the one given to SetPersistentDataPath, whereas
        /// Unity picks a per-platform folder for the company and product.
        /// </summary>
        public static string persistentDataPath => dataPath;
        /// <summary>
        /// Fixed here, whereas Unity reports the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Always English here, whereas Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static void Quit() { EngineLoop.QuitRequested = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the URL, whereas Unity opens it in the browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
        internal static void SetPersistentDataPath(string path) { Directory.CreateDirectory(path); dataPath = path; }
    }

    public sealed class Debug
    {
        static void Write(string line, bool error)
        {
            if (error) lock (EngineLoop.Errors) EngineLoop.Errors.Add(line);
            EngineLoop.LogWriter?.Invoke(line);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null", false);
        /// <summary>
        /// The context object is ignored here; Unity uses it to point at that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write("Warning: " + message, false);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write("Error: " + message, true);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write("Exception: " + exception, true);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", true); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assertion failed: " + message, true); }
        public static void Assert(bool condition, string message) { if (!condition) Write("Assertion failed: " + message, true); }
    }

    public sealed class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Finds only objects registered in EngineLoop.Prefabs or, for types that accept a
        /// TextAsset, a file with one of the listed extensions under EngineLoop.ResourcesPath,
        /// whereas Unity loads any asset kept in a Resources folder.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (EngineLoop.Prefabs.TryGetValue(path, out Object o) && o && systemTypeInstance.IsInstanceOfType(o)) return o;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(EngineLoop.ResourcesPath, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        /// <summary>
        /// Returns an operation that is already done and unloads nothing, whereas Unity frees
        /// unused assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath; every change is written at once.</summary>
    public sealed class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
        static Store store;
        static readonly object gate = new object();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload()
        {
            lock (gate)
            {
                store = new Store();
                try { if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store(); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + FilePath + ": " + e.Message); }
            }
        }
        static Store S { get { if (store == null) Reload(); return store; } }
        static void Set(string key, Action<Store> a) { lock (gate) { Store s = S; s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); a(s); Save(); } }

        public static void SetInt(string key, int value) => Set(key, s => s.ints[key] = value);
        public static void SetString(string key, string value) => Set(key, s => s.strings[key] = value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (gate) return S.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { lock (gate) return S.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static bool HasKey(string key) { lock (gate) return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
        public static void DeleteKey(string key) => Set(key, s => { });
        public static void Save()
        {
            lock (gate)
            {
                try { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(FilePath, JsonSerializer.Serialize(S)); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write " + FilePath + ": " + e.Message); }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public bool IsValid() => buildIndex >= 0;
    }

    public sealed class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active = new Scene("", -1);
        static int pending = -1;
        static List<AsyncOperation> waiting = new List<AsyncOperation>();

        public static Scene GetActiveScene() => active;

        /// <summary>Adds a scene to the table: each root component on its own GameObject named after the type.</summary>
        public static int AddScene(string name, params Type[] rootComponents) => AddScene(name, () =>
        {
            foreach (Type t in rootComponents) new GameObject(t.Name).AddComponent(t);
        });
        /// <summary>Adds a scene whose objects the action builds (Awake runs after it returns). Returns the build index.</summary>
        public static int AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); return scenes.Count - 1; }

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int i = scenes.FindIndex(s => s.Key == sceneName);
            if (i < 0) i = scenes.FindIndex(s => string.Equals(s.Key, sceneName, StringComparison.OrdinalIgnoreCase));
            if (i < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return null; }
            return LoadSceneAsync(i);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded"); return null; }
            pending = sceneBuildIndex;
            var op = new AsyncOperation();
            waiting.Add(op);
            return op;
        }

        internal static void Clear() { scenes.Clear(); active = new Scene("", -1); pending = -1; waiting = new List<AsyncOperation>(); }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            List<AsyncOperation> ops = waiting;
            waiting = new List<AsyncOperation>();
            foreach (GameObject g in EngineLoop.objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keepOnLoad) EngineLoop.DestroyNow(g);
            active = new Scene(scenes[index].Key, index);
            EngineLoop.BeginDefer();
            try { scenes[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally
            {
                int built = EngineLoop.DeferredCount;
                Serialization.budget = 20000;
                // The components that the scene's builder added (roots and the children it names): the scene's content.
                foreach (Component c in EngineLoop.Deferred.GetRange(0, built).FindAll(c => !c.destroyed))
                    Serialization.FillScene(c);
                EngineLoop.EndDefer(built);
            }
            EngineLoop.SendToAll("OnLevelWasLoaded", index);
            foreach (AsyncOperation op in ops) op.isDone = true;
        }
    }
}
