// Stand-in of LeanTween (init, moveLocal, LTDescr.setEase/setOnComplete, LeanTweenType): the tween runs in game time
// on the hidden LibRunner, moving linearly (every ease type acts as linear) from the local position at its first
// frame to the end value, which is set when the time is up; then the completion callback runs with its parameter.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad }

public static class LeanTween
{
    public static void init(int maxSimultaneousTweens) { }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var d = new LTDescr();
        if (gameObject == null) return d;
        Transform tr = gameObject.transform;
        Vector3 from = Vector3.zero;
        var t = new LibTween { target = gameObject, kind = "lean", time = time };
        t.begin = () => from = tr.localPosition;
        t.apply = f => tr.localPosition = f >= 1f ? to : from + (to - from) * f;
        t.done = () => d.onComplete?.Invoke();
        LibRunner.Add(t);
        return d;
    }
}

public class LTDescr
{
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) => this;

    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
    {
        this.onComplete = () => onComplete?.Invoke(onCompleteParam);
        return this;
    }
}
