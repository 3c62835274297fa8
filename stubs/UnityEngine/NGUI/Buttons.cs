// Stand-in of NGUI 2.x (buttons and event senders): UIButton, UIImageButton, UIButtonScale, UIButtonMessage, UIButtonTween,
// UICheckbox, UIEventTrigger, EventDelegate. Touches arrive as SendMessage("OnClick") etc. on the object.
using System;
using System.Collections.Generic;
using System.Reflection;
using AnimationOrTween;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 0.78f, 0.6f, 1f);
    public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
    public Color disabledColor = Color.grey;
    /// <summary>The button's content (project's customized copy).</summary>
    public Transform contentSprite;

    bool mInit, mEnabled = true;
    Color mColor = Color.white;

    void Init()
    {
        if (mInit) return;
        mInit = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) mColor = w.color;
    }

    public Color defaultColor { get { Init(); return mColor; } set { Init(); mColor = value; } }

    /// <summary>Follows the collider when there is one, else its own flag.</summary>
    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return c != null ? c.enabled : mEnabled; }
        set
        {
            mEnabled = value;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            UpdateColor(value, false);
        }
    }

    /// <summary>
    /// The immediate argument is ignored: the color is set at once, whereas NGUI tweens it unless
    /// immediate is true.
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate = false) => SetColor(shouldBeEnabled ? defaultColor : disabledColor);

    void SetColor(Color c)
    {
        Init();
        UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (w != null) w.color = c;
    }

    /// <summary>
    /// There is no hover handler, so the hover color is never shown, whereas NGUI switches to it
    /// while the pointer is over the button.
    /// </summary>
    public void OnPress(bool isPressed) { if (isEnabled) SetColor(isPressed ? pressed : defaultColor); }
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite = "", hoverSprite = "", pressedSprite = "", disabledSprite = "";

    /// <summary>
    /// Sprites change only through isEnabled here, whereas NGUI also shows hoverSprite and
    /// pressedSprite on hover and press.
    /// </summary>
    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            if (target != null) target.spriteName = value ? normalSprite : disabledSprite;
        }
    }
}

/// <summary>
/// Holds the settings only and never scales tweenTarget, whereas NGUI scales it on hover and press
/// over duration.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
}

/// <summary>On a click (or the chosen trigger) sends functionName, with this object as argument, to target or itself.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName = "";
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;
    bool mSending;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
    void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
    void OnHover(bool isOver) { if (enabled && trigger == (isOver ? Trigger.OnMouseOver : Trigger.OnMouseOut)) Send(); }
    void OnPress(bool isPressed) { if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName) || mSending) return;
        mSending = true;
        try
        {
            GameObject go = target != null ? target : gameObject;
            if (!includeChildren) go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            else foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        finally { mSending = false; }
    }
}

/// <summary>On a click plays the tweens of tweenTarget (group tweenGroup) in playDirection.</summary>
public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay;
    public bool includeChildren;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public GameObject eventReceiver;
    public string callWhenFinished = "";

    UITweener[] mTweens;

    void OnClick() { if (enabled) Play(true); }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }
        mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        int dir = (int)playDirection * (forward ? 1 : -1);
        foreach (UITweener tw in mTweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (playDirection == Direction.Toggle) tw.Toggle();
            else { tw.Play(dir > 0); if (resetOnPlay) tw.Reset(); }
        }
    }

    void Update()
    {
        if (mTweens == null) return;
        UITweener last = null;
        foreach (UITweener tw in mTweens)
        {
            if (tw == null || tw.tweenGroup != tweenGroup) continue;
            if (tw.enabled) return;
            last = tw;
        }
        mTweens = null;
        if (last == null) return;
        if (disableWhenFinished != DisableCondition.DoNotDisable && (int)last.direction == (int)disableWhenFinished)
            NGUITools.SetActive(tweenTarget != null ? tweenTarget : gameObject, false);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>A click toggles it; in a radio group (radioButtonRoot) checking one unchecks the others.</summary>
public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public static UICheckbox current;
    public UISprite checkSprite;
    public Animation checkAnimation;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public bool startsChecked;
    // Empty unless a group is set: a scene leaves it so, so the scene fill gives it no blank child.
    [System.NonSerialized] public Transform radioButtonRoot;
    public bool optionCanBeNone;
    public OnStateChange onStateChange;

    bool mChecked, mStarted;

    public bool isChecked
    {
        get => mChecked;
        set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick() { if (enabled) isChecked = !isChecked; }

    void Set(bool state)
    {
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
        if (!mStarted) { mChecked = startsChecked = state; return; }
        if (mChecked == state) return;
        if (radioButtonRoot != null && state)
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.mChecked) cb.Set(false);
        mChecked = state;
        UICheckbox before = current;
        current = this;
        onStateChange?.Invoke(state);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
        current = before;
        if (checkAnimation != null) ActiveAnimation.Play(checkAnimation, state ? Direction.Forward : Direction.Reverse);
    }
}

/// <summary>Runs its onClick delegates when clicked.</summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

/// <summary>A call by name to a method of a target; its parameters can read a field of another object.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field = "";

        public object value
        {
            get
            {
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo fi = obj.GetType().GetField(this.field, F);
                if (fi != null) return fi.GetValue(obj);
                PropertyInfo pi = obj.GetType().GetProperty(this.field, F);
                return pi?.GetValue(obj);
            }
        }
    }

    public MonoBehaviour target;
    public string methodName = "";
    Parameter[] mParams;

    MethodInfo Method => target == null || string.IsNullOrEmpty(methodName) ? null
        : target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>One slot for each parameter of the target's method.</summary>
    public Parameter[] parameters
    {
        get
        {
            MethodInfo m = Method;
            int n = m != null ? m.GetParameters().Length : 0;
            if (mParams == null || mParams.Length != n)
            {
                Parameter[] p = new Parameter[n];
                for (int i = 0; i < n; i++) p[i] = mParams != null && i < mParams.Length ? mParams[i] : new Parameter();
                mParams = p;
            }
            return mParams;
        }
    }

    public bool Execute()
    {
        MethodInfo m = Method;
        if (m == null) return false;
        Parameter[] ps = parameters;
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++) args[i] = ps[i]?.value;
        m.Invoke(target, args);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d?.Execute();
    }
}
