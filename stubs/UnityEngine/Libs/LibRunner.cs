// Stand-in support for the outside libraries (iTween, LeanTween, Facebook SDK, picker plug-in): one hidden,
// kept-on-load object whose Update runs their tweens and their deferred callbacks in game time (Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class LibTween
{
    internal GameObject target;
    internal string kind;               // "itween:move", "lean", ...: iTween.Stop and replacement match on it
    internal float delay, time, elapsed;
    internal bool loop, started;
    internal Action begin;              // at the start (after the delay): take the start values
    internal Action<float> apply;       // fraction of the time 0..1 (1 = the end values)
    internal Action done;               // completion callbacks
}

internal sealed class LibRunner : MonoBehaviour
{
    static LibRunner runner;
    static readonly List<LibTween> tweens = new List<LibTween>();
    static readonly List<Action> posted = new List<Action>();

    static void Ensure()
    {
        if (runner) return;
        var go = new GameObject("~OutsideLibraries");
        DontDestroyOnLoad(go);
        runner = go.AddComponent<LibRunner>();
    }

    /// <summary>Runs the action in the next frame's Update (SDK answers arrive later, never inside the call).</summary>
    internal static void Post(Action a) { Ensure(); posted.Add(a); }

    internal static void Add(LibTween t) { Ensure(); tweens.Add(t); }

    /// <summary>Removes the target's tweens whose kind starts with the prefix; no end values are applied.</summary>
    internal static void Stop(GameObject go, string kindPrefix) =>
        tweens.RemoveAll(t => ReferenceEquals(t.target, go) && t.kind.StartsWith(kindPrefix, StringComparison.Ordinal));

    void Update()
    {
        float dt = Time.deltaTime;
        if (posted.Count > 0)
        {
            Action[] now = posted.ToArray();
            posted.Clear();
            foreach (Action a in now) Guard(a);
        }
        foreach (LibTween t in tweens.ToArray())
        {
            if (!tweens.Contains(t)) continue;
            if (t.target == null) { tweens.Remove(t); continue; }
            float step = dt;
            if (t.delay > 0f)
            {
                t.delay -= step;
                if (t.delay > 0f) continue;
                step = -t.delay;
                t.delay = 0f;
            }
            if (!t.started) { t.started = true; Guard(t.begin); if (t.time <= 0f) t.loop = false; }
            t.elapsed += step;
            if (t.elapsed < t.time) { Guard(() => t.apply(t.elapsed / t.time)); continue; }
            if (t.loop) { t.elapsed %= t.time; Guard(() => t.apply(t.elapsed / t.time)); continue; }
            tweens.Remove(t);
            Guard(() => t.apply(1f));
            Guard(t.done);
        }
    }

    static void Guard(Action a)
    {
        if (a == null) return;
        try { a(); } catch (Exception e) { Debug.LogException(e); }
    }

    void OnDestroy()
    {
        if (!ReferenceEquals(runner, this)) return;
        tweens.Clear();
        posted.Clear();
        runner = null;
    }
}
