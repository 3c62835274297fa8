// Stand-in of the Unity engine: the player loop (lifecycle messages, coroutines, Invoke, Destroy, scene loads).
//
// Driver for the host and the tests (namespace UnityEngine, all static, main thread only):
//   EngineLoop.Reset(string persistentDataPath)  destroy every object (OnDisable/OnDestroy run), clear the scene
//                                                table, time 0, PlayerPrefs reloaded from that folder (null keeps it)
//   EngineLoop.Step()                            one frame of FrameTime: pending scene load, Start, FixedUpdate,
//                                                Update, coroutines, Invokes, LateUpdate, WaitForEndOfFrame, Destroy
//   EngineLoop.FrameTime = 1/30f;  EngineLoop.QuitRequested (set by Application.Quit)
//   EngineLoop.ResourcesPath   folder read by Resources.Load (default: src/Resources found upward from the program
//                              folder or the current folder; the GAME_RESOURCES variable overrides it);  EngineLoop.Prefabs[path] = object  (Resources.Load
//                              returns it for that path; no file prefabs exist)
//   EngineLoop.AllObjects      the live GameObjects, active or not, in creation order
//   EngineLoop.SendApplicationPause(bool) / SendApplicationQuit()   the two messages to active components
//   EngineLoop.LogWriter (Action<string>, default Console.WriteLine) gets every Debug line; EngineLoop.Errors
//                              keeps LogError/LogException/Assert texts (cleared by Reset)
//   Scene table: SceneManager.AddScene(string name, params Type[] rootComponents) and
//                SceneManager.AddScene(string name, Action build) -> build index (order added).
//   While a scene is built (and while Instantiate copies), AddComponent defers Awake/OnEnable until the whole
//   scene exists, so a builder may set fields after AddComponent. Then the builder's components get their
//   unassigned component/GameObject references filled with blank children (Serialization.FillScene).
// Lifecycle messages go to every Component type that declares them (MonoBehaviours and the stand-in components).
// SendMessage reaches the object's components even when it is inactive; BroadcastMessage only active objects.
// Invokes fire while the object is inactive; coroutines stop when it is deactivated or destroyed.
// Time.realtimeSinceStartup is the unscaled game time, so runs are repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every live object, component, coroutine, Invoke and pending Destroy in static lists
    /// that Step walks in one fixed order each frame, so a frame here is a single step of
    /// FrameTime, unlike Unity's player loop, whose frame time follows the real clock.
    /// </summary>
    public static class EngineLoop
    {
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Application.platform: Android (the app is a phone app); Reset sets it back.</summary>
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static Action<string> LogWriter = Console.WriteLine;
        public static readonly List<string> Errors = new List<string>();
        public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
        static string resourcesPath;
        public static string ResourcesPath { get => resourcesPath ??= FindResources(); set => resourcesPath = value; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> assets = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Component> deferred = new List<Component>();
        static int deferDepth;
        static readonly List<Action> posted = new List<Action>();
        /// <summary>Runs the action in the next frame, after the Invokes (a plug-in's answer to the player).</summary>
        internal static void Post(Action a) => posted.Add(a);
        class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; public bool dead; }

        public static IReadOnlyList<GameObject> AllObjects => objects.FindAll(g => !g.destroyed);

        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parentT == null) DestroyNow(g);
            objects.Clear(); components.Clear(); assets.Clear(); routines.Clear(); invokes.Clear();
            destroyQueue.Clear(); startQueue.Clear(); deferred.Clear(); deferDepth = 0; posted.Clear();
            Prefabs.Clear();
            SceneManager.Clear();
            Time.Reset();
            QuitRequested = false;
            Platform = RuntimePlatform.Android;
            Errors.Clear();
            if (persistentDataPath != null) Application.SetPersistentDataPath(persistentDataPath);
            PlayerPrefs.Reload();
        }

        public static void Step()
        {
            SceneManager.LoadPending();
            Time.Advance(FrameTime);
            RunStarts();
            // FixedUpdate runs exactly once per Step, after Start and before Update, whatever
            // FrameTime is; Unity instead runs it zero or more times per frame at its own fixed
            // timestep.
            ForEach("FixedUpdate");
            ForEach("Update");
            RunRoutines(false);
            RunInvokes();
            foreach (Action a in posted.ToArray()) { posted.Remove(a); a(); }
            ForEach("LateUpdate");
            RunRoutines(true);
            ProcessDestroys();
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        public static void SendApplicationPause(bool paused) => ForEach("OnApplicationPause", paused);
        public static void SendApplicationQuit() => ForEach("OnApplicationQuit");

        // ---- components and lifecycle ----
        internal static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;
        static bool Live(Component c) => !c.destroyed && c.gameObject != null && c.gameObject.activeInHierarchy;

        internal static Component CreateComponent(GameObject go, Type type)
        {
            GameObject prev = Component.owner;
            Component.owner = go;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.Attach(go);
                go.comps.Add(c);
                components.Add(c);
                return c;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            finally { Component.owner = prev; }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!go || type == null) return null;
            if (type == typeof(Transform)) return go.transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: " + type + " is not a concrete component type");
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && t != type && !t.IsAbstract && go.GetComponent(t) == null) AddComponent(go, t);
            Component c = CreateComponent(go, type);
            if (c == null) return null;
            Serialization.FillBasic(c, 0);
            Enlist(c);
            return c;
        }

        internal static void Enlist(Component c)
        {
            if (deferDepth > 0) { c.deferred = true; deferred.Add(c); }
            else if (Live(c)) Activate(c);
        }

        internal static void BeginDefer() => deferDepth++;
        internal static void EndDefer(int childrenFirstFrom = -1)
        {
            if (--deferDepth > 0) return;
            var list = new List<Component>(deferred);
            if (childrenFirstFrom >= 0)
            {
                list = deferred.GetRange(childrenFirstFrom, deferred.Count - childrenFirstFrom);
                list.AddRange(deferred.GetRange(0, childrenFirstFrom));
            }
            deferred.Clear();
            foreach (Component c in list) c.deferred = false;
            foreach (Component c in list) if (Live(c)) Activate(c);
        }
        internal static int DeferredCount => deferred.Count;
        internal static List<Component> Deferred => deferred;

        static void Activate(Component c)
        {
            if (c.destroyed || c.deferred) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!Live(c)) return;
            if (IsEnabled(c) && !c.onEnabled) { c.onEnabled = true; Call(c, "OnEnable"); }
            if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
        }

        static void Deactivate(Component c)
        {
            if (c.onEnabled) { c.onEnabled = false; Call(c, "OnDisable"); }
            if (c is MonoBehaviour mb) StopRoutines(mb, co => true);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (go.activeInHierarchy != nowActive) return;
                if (nowActive) Activate(c); else Deactivate(c);
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.selfActive) ActiveChanged(ch.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || b.deferred || !Live(b)) return;
            if (b.enabled && !b.onEnabled) { Activate(b); }
            else if (!b.enabled && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10 && startQueue.Count > 0; pass++)
            {
                bool any = false;
                foreach (Component c in startQueue.ToArray())
                {
                    if (c.destroyed) { startQueue.Remove(c); continue; }
                    if (!Live(c) || !IsEnabled(c) || c.deferred) continue;
                    startQueue.Remove(c);
                    c.started = true; any = true;
                    if (Call(c, "Start") is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e, "Start");
                }
                if (!any) break;
            }
        }

        static void ForEach(string message, params object[] args)
        {
            foreach (Component c in components.ToArray())
                if (c.started && IsEnabled(c) && Live(c)) Call(c, message, args);
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (Component c in components.ToArray()) if (c.awoken && Live(c)) Call(c, message, args);
        }

        // ---- reflection ----
        static readonly Dictionary<(Type, string, int), MethodInfo> lifecycle = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> named = new Dictionary<(Type, string), List<MethodInfo>>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static List<MethodInfo> Named(Type type, string name)
        {
            if (named.TryGetValue((type, name), out var list)) return list;
            list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) list.Add(m);
            return named[(type, name)] = list;
        }

        static MethodInfo Lifecycle(Type type, string name, int argCount)
        {
            if (lifecycle.TryGetValue((type, name, argCount), out var m)) return m;
            m = Named(type, name).Find(x => x.GetParameters().Length == argCount);
            return lifecycle[(type, name, argCount)] = m;
        }

        /// <summary>The method that SendMessage/StartCoroutine(string) call: one parameter that takes the value, else none.</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            List<MethodInfo> list = Named(type, name);
            MethodInfo none = list.Find(m => m.GetParameters().Length == 0);
            MethodInfo one = list.Find(m => m.GetParameters().Length == 1 &&
                (value == null ? !m.GetParameters()[0].ParameterType.IsByRef : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
            return value == null ? none ?? one : one ?? none;
        }

        internal static object Call(Object target, string name, params object[] args)
        {
            MethodInfo m = Lifecycle(target.GetType(), name, args.Length);
            return m == null ? null : Invoke(m, target, args);
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool found = false;
            if (!go) return false;
            foreach (Component c in go.comps.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                MethodInfo m = FindMethod(c.GetType(), name, value);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                object arg = ps.Length == 0 ? null : value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
                // A message to a coroutine method starts it, as Unity does.
                if (Invoke(m, c, ps.Length == 0 ? new object[0] : new[] { arg }) is IEnumerator routine && c is MonoBehaviour mb) StartRoutine(mb, routine, null);
            }
            return found;
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++) foreach (Transform ch in list[i].transform.children) list.Add(ch.gameObject);
            return list;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool activeOnly)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
                foreach (GameObject g in objects.ToArray()) if (!g.destroyed && (!activeOnly || g.activeInHierarchy)) yield return g;
            if (type != typeof(GameObject))
                foreach (Component c in components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c) && (!activeOnly || c.gameObject.activeInHierarchy)) yield return c;
            foreach (Object a in assets.ToArray()) if (!a.destroyed && type.IsInstanceOfType(a)) yield return a;
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.frame = Time.frameCount;
            co.wait = y;
            if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (y is IEnumerator e) co.wait = StartRoutine(co.owner, e, null);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= co.frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until - 1e-4f;
                case Coroutine c: return c.done;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            routines.RemoveAll(co => co.done);
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in routines) if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes) if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.dead = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Exists(e => !e.dead && ReferenceEquals(e.owner, owner) && (method == null || e.method == method));

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.dead) continue;
                if (!e.owner) { e.dead = true; continue; }
                if (Time.time < e.at - 1e-4f) continue;
                if (e.rate > 0) e.at += e.rate; else e.dead = true;
                MethodInfo m = Lifecycle(e.owner.GetType(), e.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Invoke(m, e.owner, new object[0]);
            }
            invokes.RemoveAll(e => e.dead);
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj != null && !obj.destroyed) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = destroyQueue.FindAll(p => p.Value <= Time.time + 1e-4f);
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(p => p.Value <= Time.time + 1e-4f);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g) DestroyTree(g);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                Deactivate(c);
                if (c.awoken) Call(c, "OnDestroy");
                Kill(c);
                c.gameObject?.comps.Remove(c);
            }
            else { o.destroyed = true; assets.Remove(o); }
        }

        static void DestroyTree(GameObject g)
        {
            List<GameObject> all = Subtree(g);
            foreach (GameObject x in all) foreach (Component c in x.comps.ToArray()) Deactivate(c);
            foreach (GameObject x in all) foreach (Component c in x.comps.ToArray()) if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
            g.transform.parentT?.children.Remove(g.transform);
            foreach (GameObject x in all) { foreach (Component c in x.comps) Kill(c); x.destroyed = true; }
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { StopRoutines(mb, co => true); CancelInvokes(mb, null); }
        }

        static string FindResources()
        {
            // GAME_RESOURCES names another copy of the folder (e.g. one whose settings give the stand-in other ports).
            string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "src", "Resources");
                    if (Directory.Exists(p)) return p;
                }
            return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
        }
    }
}
