// Stand-in of iTween (static use only): MoveTo, ScaleTo, RotateTo, RotateBy, FadeTo with Hash(...) tables, Stop,
// EaseType, LoopType. Tweens run in game time on the hidden LibRunner: start values are taken when the delay is over,
// the value moves linearly (every ease type acts as linear) and the end values are set when the time is up; then
// "oncomplete" is sent (SendMessage) to "oncompletetarget" (default: the tweened object) with "oncompleteparams".
// Keys are read case-insensitively: time (default 1), speed (units or degrees a second, wins over time), delay,
// isLocal, position/scale/rotation/amount (Vector3 or Transform), x/y/z, looptype (loop restarts from the start).
// A new tween of the same kind on an object replaces the running one. FadeTo changes nothing visible.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
    public enum EaseType { linear, easeOutCubic, easeInBack, easeOutBack, easeInOutBack }
    public enum LoopType { none, loop }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = Bool(args, "islocal");
        Run(target, args, "move", t => local ? t.localPosition : t.position,
            (t, v) => { if (local) t.localPosition = v; else t.position = v; },
            (from, a) => Axes(a, Vec(a["position"], local), from));
    }

    public static void ScaleTo(GameObject target, Hashtable args) =>
        Run(target, args, "scale", t => t.localScale, (t, v) => t.localScale = v,
            (from, a) => Axes(a, a["scale"] is Transform s ? s.localScale : a["scale"] as Vector3?, from));

    public static void RotateTo(GameObject target, Hashtable args)
    {
        bool local = Bool(args, "islocal");
        Run(target, args, "rotate", t => local ? t.localEulerAngles : t.eulerAngles,
            (t, v) => { if (local) t.localEulerAngles = v; else t.eulerAngles = v; },
            (from, a) =>
            {
                object r = a["rotation"];
                Vector3 to = Axes(a, r is Transform rt ? (local ? rt.localEulerAngles : rt.eulerAngles) : r as Vector3?, from);
                return new Vector3(from.x + Turn(to.x - from.x), from.y + Turn(to.y - from.y), from.z + Turn(to.z - from.z));
            });
    }

    /// <summary>Amounts are in full turns (x 360 degrees), added to the local rotation.</summary>
    public static void RotateBy(GameObject target, Hashtable args) =>
        Run(target, args, "rotate", t => t.localEulerAngles, (t, v) => t.localEulerAngles = v,
            (from, a) => from + Axes(a, a["amount"] as Vector3?, Vector3.zero) * 360f);

    public static void FadeTo(GameObject target, Hashtable args) => Run(target, args, "fade", null, null, null);

    /// <summary>Stops the object's tweens where they are; no completion callback.</summary>
    public static void Stop(GameObject target) => LibRunner.Stop(target, "itween:");

    static void Run(GameObject go, Hashtable args, string kind, Func<Transform, Vector3> get, Action<Transform, Vector3> set,
        Func<Vector3, Hashtable, Vector3> end)
    {
        if (go == null || args == null) return;
        var a = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) a[e.Key.ToString()] = e.Value;
        LibRunner.Stop(go, "itween:" + kind);
        Transform tr = go.transform;
        Vector3 from = Vector3.zero, to = Vector3.zero;
        var t = new LibTween { target = go, kind = "itween:" + kind, delay = Num(a, "delay", 0f), time = Num(a, "time", 1f) };
        t.loop = a["looptype"] is LoopType lt ? lt == LoopType.loop : string.Equals(a["looptype"] as string, "loop", StringComparison.OrdinalIgnoreCase);
        t.begin = () =>
        {
            if (get == null) return;
            from = get(tr);
            to = end(from, a);
            float speed = Num(a, "speed", 0f);
            if (speed > 0f) t.time = (to - from).magnitude / speed;
        };
        t.apply = f => { if (get != null) set(tr, f >= 1f ? to : from + (to - from) * f); };
        t.done = () =>
        {
            if (!(a["oncomplete"] is string method)) return;
            GameObject receiver = a["oncompletetarget"] as GameObject ?? go;
            if (receiver) receiver.SendMessage(method, a["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        };
        LibRunner.Add(t);
    }

    static Vector3? Vec(object v, bool local) => v is Transform t ? (local ? t.localPosition : t.position) : v as Vector3?;

    /// <summary>The whole vector if given, else the start with the x/y/z keys that are given.</summary>
    static Vector3 Axes(Hashtable a, Vector3? whole, Vector3 start) =>
        whole ?? new Vector3(Num(a, "x", start.x), Num(a, "y", start.y), Num(a, "z", start.z));

    static float Turn(float d) { d %= 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }

    static float Num(Hashtable a, string key, float fallback) => a[key] == null ? fallback : Convert.ToSingle(a[key]);

    static bool Bool(Hashtable a, string key)
    {
        if (a == null) return false;
        foreach (DictionaryEntry e in a) if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase)) return Convert.ToBoolean(e.Value);
        return false;
    }
}
