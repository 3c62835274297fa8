// Stand-in of NGUI 2.x (tweens and springs): UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor, SpringPanel,
// ActiveAnimation. Tweens run on game time (Time.deltaTime) in Update and apply their end value when done.
using System;
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>Base of the tweens; not abstract, so a blank one (no target value) can stand in for scene content.</summary>
public class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public GameObject eventReceiver;
    public string callWhenFinished = "";

    readonly List<EventDelegate.Callback> mFinished = new List<EventDelegate.Callback>();
    bool mStarted;
    float mWait, mFactor, mDuration = -1f, mAmountPerDelta = 1f;

    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = (duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    public Direction direction => amountPerDelta < 0f ? Direction.Reverse : Direction.Forward;

    public void AddOnFinished(EventDelegate.Callback callback) { if (callback != null) mFinished.Add(callback); }

    void Update()
    {
        // Tweens advance on game time, so a Time.timeScale of zero halts them here; NGUI's
        // UITweener defaults to ignoreTimeScale on and keeps running on real time.
        float dt = Time.deltaTime;
        if (!mStarted) { mStarted = true; mWait = delay; }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
            dt = -mWait;
            mWait = 0f;
        }
        float step = amountPerDelta;
        mFactor += step * dt;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mAmountPerDelta = -step; }
            else if (mFactor < 0f) { mFactor = -mFactor; mAmountPerDelta = -step; }
            mFactor = Mathf.Clamp01(mFactor);
        }
        if (style == Style.Once && (duration <= 0f || mFactor >= 1f || mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else Sample(mFactor, false);
    }

    void Finish()
    {
        foreach (EventDelegate.Callback c in mFinished.ToArray()) c();
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The factor is only clamped before it reaches OnUpdate, so every tween here is linear in
    /// time. NGUI's UITweener first runs the factor through its easing method and animation curve.
    /// </summary>
    public void Sample(float factor, bool isFinished) => OnUpdate(Mathf.Clamp01(factor), isFinished);

    /// <summary>Applies the value at the factor (0 = from, 1 = to).</summary>
    protected virtual void OnUpdate(float factor, bool isFinished) { }

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta) * (forward ? 1f : -1f);
        enabled = true;
    }

    public void Toggle()
    {
        mAmountPerDelta = mFactor > 0f ? -Mathf.Abs(amountPerDelta) : Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    public void Reset()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool isFinished) => transform.localPosition = from * (1f - f) + to * f;
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool isFinished) => transform.localScale = from * (1f - f) + to * f;
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public float alpha
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : 1f;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) { w.alpha = value; return; }
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = value;
        }
    }

    protected override void OnUpdate(float f, bool isFinished) => alpha = Mathf.Lerp(from, to, f);

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float f, bool isFinished)
    {
        // Only a UIWidget is tinted here. NGUI's TweenColor also colours a renderer's material or
        // a Light when there is no widget.
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }
}

/// <summary>Eases a panel's position to a target, moving its clip range with it.</summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;
    /// <summary>Called after every step (project's customized copy).</summary>
    public OnFinished onUpdate;
    float mThreshold;

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        if (mThreshold == 0f) mThreshold = Mathf.Max((target - before).magnitude * 0.005f, 0.001f);
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = (after - target).magnitude <= mThreshold;
        if (done) { after = target; enabled = false; mThreshold = 0f; }
        t.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 cr = panel.clipRange;
            cr.x -= after.x - before.x;
            cr.y -= after.y - before.y;
            panel.clipRange = cr;
        }
        UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
        if (drag != null) drag.UpdateScrollbars(false);
        onUpdate?.Invoke();
        if (done) onFinished?.Invoke();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled) { sp.mThreshold = 0f; sp.enabled = true; }
        UIDraggablePanel drag = go.GetComponent<UIDraggablePanel>();
        if (drag != null) drag.OnStartSpring(sp);
        return sp;
    }
}

/// <summary>Plays an Animation's default clip forward or in reverse (state only).</summary>
public class ActiveAnimation : MonoBehaviour
{
    /// <summary>
    /// Only the clip's speed and start time are set. Nothing here watches for the clip to end or
    /// disables the component afterwards, which NGUI's ActiveAnimation does in its Update.
    /// </summary>
    public static ActiveAnimation Play(Animation anim, Direction playDirection)
    {
        if (anim == null) return null;
        ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
        if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
        AnimationState state = anim[anim.clip.name];
        float dir = playDirection == Direction.Toggle ? (state.speed > 0f ? -1f : 1f) : (float)(int)playDirection;
        anim.Play();
        state.speed = Mathf.Abs(state.speed) * dir;
        if (dir < 0f) state.time = state.length;
        aa.enabled = true;
        return aa;
    }
}
