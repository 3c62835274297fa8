// Stand-in of NGUI 2.x (panels, root, camera, scrolling): UIPanel, UIRoot, UICamera, UIDraggablePanel, UIDragPanelContents,
// UICenterOnChild, UIScrollBar, UISlider. Clipping and scrolling are kept as positions and clip rectangles.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    /// <summary>Clip rectangle in the panel's space: center x, y and size z, w (0 size = no clipping on that axis).</summary>
    public Vector4 clipRange = Vector4.zero;
    public Vector2 clipSoftness = new Vector2(40f, 40f);

    public Transform cachedTransform => transform;

    /// <summary>Offset that brings the rectangle min..max inside the clip area (or covers it when larger).</summary>
    public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = clipRange;
        if (cr.z <= 0f) { cr.x = 0f; cr.z = Screen.width; }
        if (cr.w <= 0f) { cr.y = 0f; cr.w = Screen.height; }
        Vector2 soft = new Vector2(Mathf.Min(clipSoftness.x, cr.z * 0.5f), Mathf.Min(clipSoftness.y, cr.w * 0.5f));
        Vector2 minArea = new Vector2(cr.x - cr.z * 0.5f + soft.x, cr.y - cr.w * 0.5f + soft.y);
        Vector2 maxArea = new Vector2(cr.x + cr.z * 0.5f - soft.x, cr.y + cr.w * 0.5f - soft.y);
        return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
    }

    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
        Vector3 offset = CalculateConstrainOffset(b.min, b.max);
        if (offset.magnitude <= 0f) return false;
        target.localPosition += offset;
        return true;
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();
    public int manualHeight = 720;

    /// <summary>
    /// This stub keeps no scaling style, and no Update scales the root's transform; NGUI's UIRoot
    /// rescales its transform from activeHeight every frame, so widgets keep their size on any
    /// screen.
    /// </summary>
    public int activeHeight => manualHeight > 0 ? manualHeight : Mathf.Max(2, Screen.height);
    public float pixelSizeAdjustment => activeHeight / (float)Mathf.Max(1, Screen.height);

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() => list.Remove(this);

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    public static void Broadcast(string funcName) => Broadcast(funcName, null);

    public static void Broadcast(string funcName, object param)
    {
        foreach (UIRoot root in list.ToArray())
            if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Input events reach objects through SendMessage from the host; this keeps the selection and the current touch.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos, delta;
        public GameObject current, pressed;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static GameObject hoveredObject;
    static UICamera mCurrent;
    static GameObject mSel;

    public KeyCode submitKey0 = KeyCode.Return;
    public KeyCode submitKey1 = KeyCode.KeypadEnter;

    public static UICamera current { get => mCurrent != null ? mCurrent : list.Count > 0 ? list[0] : null; set => mCurrent = value; }
    public static Camera currentCamera => current != null ? current.GetComponent<Camera>() : Camera.main;

    /// <summary>Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get => mSel;
        set
        {
            if (mSel == value) return;
            GameObject old = mSel;
            mSel = value;
            if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null && mSel == value) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static bool IsHighlighted(GameObject go) => go != null && hoveredObject == go;

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() => list.Remove(this);
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragFinished();
    public delegate void OnDragging(Vector3 offset);

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public float scrollWheelFactor = 0.25f;
    /// <summary>Axes that move (1) or not (0).</summary>
    public Vector3 scale = new Vector3(1f, 0f, 0f);
    public Vector2 relativePositionOnReset = Vector2.zero;
    public UIScrollBar horizontalScrollBar, verticalScrollBar;
    public OnDragFinished onDragFinished;
    /// <summary>Called with each drag step (project's customized copy).</summary>
    public OnDragging onDragging;

    protected Transform mTrans;
    protected UIPanel mPanel;
    bool mPressed, mIgnoreBars;

    public UIPanel panel => mPanel;
    /// <summary>
    /// In this stub the momentum is only stored and cleared, and nothing moves the content by it
    /// after release; NGUI's UIDraggablePanel carries the momentum on in its LateUpdate until it
    /// dies away.
    /// </summary>
    public Vector3 currentMomentum { get; set; }
    public Bounds bounds => NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);

    protected virtual void Awake()
    {
        mTrans = transform;
        mPanel = GetComponent<UIPanel>();
    }

    protected virtual void Start()
    {
        if (horizontalScrollBar != null) horizontalScrollBar.onChange += OnScrollBar;
        if (verticalScrollBar != null) verticalScrollBar.onChange += OnScrollBar;
        UpdateScrollbars(true);
    }

    void OnScrollBar(UIScrollBar sb)
    {
        if (mIgnoreBars) return;
        SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.scrollValue : 0f,
            verticalScrollBar != null ? verticalScrollBar.scrollValue : 0f, false);
    }

    /// <summary>
    /// In this stub recalculateBounds is ignored and the bounds are measured afresh on every call;
    /// NGUI caches the bounds and measures them again only when this argument asks for it.
    /// </summary>
    public virtual void UpdateScrollbars(bool recalculateBounds)
    {
        if (mPanel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
        Bounds b = bounds;
        Vector4 cr = mPanel.clipRange;
        mIgnoreBars = true;
        if (horizontalScrollBar != null)
            SetBar(horizontalScrollBar, cr.x - cr.z * 0.5f - b.min.x, b.size.x - cr.z, cr.z, b.size.x);
        if (verticalScrollBar != null)
            SetBar(verticalScrollBar, b.max.y - (cr.y + cr.w * 0.5f), b.size.y - cr.w, cr.w, b.size.y);
        mIgnoreBars = false;
    }

    static void SetBar(UIScrollBar sb, float offset, float range, float view, float content)
    {
        sb.barSize = content > 0f ? Mathf.Clamp01(view / content) : 1f;
        sb.scrollValue = range > 0f ? Mathf.Clamp01(offset / range) : 0f;
    }

    /// <summary>Shows the part of the content at x (0 left .. 1 right) and y (0 top .. 1 bottom).</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (mPanel == null) return;
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 cr = mPanel.clipRange;
        float ox = Mathf.Lerp(b.min.x + cr.z * 0.5f, b.max.x - cr.z * 0.5f, x);
        float oy = Mathf.Lerp(b.max.y - cr.w * 0.5f, b.min.y + cr.w * 0.5f, y);
        Vector3 rel = new Vector3(scale.x != 0f ? cr.x - ox : 0f, scale.y != 0f ? cr.y - oy : 0f, 0f);
        mTrans.localPosition += rel;
        cr.x -= rel.x;
        cr.y -= rel.y;
        mPanel.clipRange = cr;
        if (updateScrollbars) UpdateScrollbars(false);
    }

    public virtual void ResetPosition()
    {
        SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, false);
        SetDragAmount(relativePositionOnReset.x, relativePositionOnReset.y, true);
    }

    /// <summary>Moves the content by the offset; the clip area keeps its place on screen.</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        mTrans.localPosition += relative;
        Vector4 cr = mPanel.clipRange;
        cr.x -= relative.x;
        cr.y -= relative.y;
        mPanel.clipRange = cr;
        UpdateScrollbars(false);
    }

    public virtual void OnStartSpring(SpringPanel springPanel) { }

    public bool RestrictWithinBounds(bool instant)
    {
        if (mPanel == null) return false;
        Bounds b = bounds;
        Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
        if (constraint.magnitude <= 0.001f) return false;
        if (!instant && dragEffect == DragEffect.MomentumAndSpring) SpringPanel.Begin(mPanel.gameObject, mTrans.localPosition + constraint, 13f);
        else { MoveRelative(constraint); currentMomentum = Vector3.zero; }
        return true;
    }

    void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        mPressed = pressed;
        if (pressed) { currentMomentum = Vector3.zero; DisableSpring(); return; }
        if (restrictWithinPanel) RestrictWithinBounds(dragEffect != DragEffect.MomentumAndSpring);
        onDragFinished?.Invoke();
    }

    /// <summary>Moves by the current touch's delta along the panel's axes.</summary>
    public void Drag()
    {
        if (!enabled || !gameObject.activeInHierarchy || mPanel == null) return;
        Vector2 d = UICamera.currentTouch != null ? UICamera.currentTouch.delta : Vector2.zero;
        Vector3 offset = new Vector3(d.x * scale.x, d.y * scale.y, 0f);
        MoveRelative(offset);
        onDragging?.Invoke(offset);
        if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
    }

    /// <summary>A wheel step moves by delta * scrollWheelFactor of the clip size, against the wheel.</summary>
    public void Scroll(float delta)
    {
        if (!enabled || !gameObject.activeInHierarchy || mPanel == null || scrollWheelFactor == 0f) return;
        DisableSpring();
        Vector4 cr = mPanel.clipRange;
        float k = -delta * scrollWheelFactor;
        MoveRelative(new Vector3(scale.x * cr.z * k, scale.y * cr.w * k, 0f));
        if (restrictWithinPanel) RestrictWithinBounds(true);
    }
}

/// <summary>Forwards presses, drags and the wheel on its object to the draggable panel above it.</summary>
public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Start() { if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject); }

    void OnPress(bool pressed) { if (enabled && draggablePanel != null) draggablePanel.Press(pressed); }

    void OnDrag(Vector2 delta)
    {
        if (!enabled || draggablePanel == null) return;
        UICamera.currentTouch.delta = delta;
        draggablePanel.Drag();
    }

    void OnScroll(float delta) { if (enabled && draggablePanel != null) draggablePanel.Scroll(delta); }
}

/// <summary>Named by the code as a field type only.</summary>
public class UICenterOnChild : MonoBehaviour { }

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(UIScrollBar sb);
    public delegate void OnDragFinished();

    public float alpha = 1f;
    public float barSize = 1f;
    public OnScrollBarChange onChange;
    public OnDragFinished onDragFinished;
    float mValue;

    public float scrollValue
    {
        get => mValue;
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            onChange?.Invoke(this);
        }
    }
}

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    public static UISlider current;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public int numberOfSteps;
    public OnValueChange onValueChange;
    [SerializeField] float rawValue = 1f;
    float mStepValue = -1f;

    /// <summary>Setting it (0..1, snapped to the steps) calls onValueChange and sends functionName to eventReceiver when it changes.</summary>
    public float sliderValue
    {
        get => mStepValue < 0f ? Step(rawValue) : mStepValue;
        set => Set(value);
    }

    float Step(float v) => numberOfSteps > 1 ? Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1) : v;

    void Set(float v)
    {
        rawValue = Mathf.Clamp01(v);
        float step = Step(rawValue);
        if (mStepValue >= 0f && step == mStepValue) return;
        mStepValue = step;
        UISlider before = current;
        current = this;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, step, SendMessageOptions.DontRequireReceiver);
        onValueChange?.Invoke(step);
        current = before;
    }
}
