/*
 * Page button for a draggable panel. Clicking an unchecked pager checks it and springs the panel
 * so its page view lands on the clip point. With checkParentGroup set, pagers under the same
 * parent act as a radio group. Each state change updates the check sprite, calls the OnStateChange
 * delegate, sends functionName to the event receiver and plays the check animation. The static
 * IsMoving flag is true from the start of a page spring until it finishes.
 */
using System;
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Drag Panel Pager")]
public class UIDragPanelPager : MonoBehaviour
{
    [SerializeField] UIDraggablePanel dragPanel;
    [SerializeField] GameObject pageView;
    [SerializeField] UISprite checkSprite;
    [SerializeField] bool startsChecked = false;
    [SerializeField] Animation checkAnimation;
    [SerializeField] bool checkParentGroup = false;
    [SerializeField] GameObject eventReceiver;

    [SerializeField] float springStrength = 8f;
    [SerializeField] bool instantCheckTween = true;
    [SerializeField] string functionName = "OnStateChange";

    private bool started = false;
    private bool checkState = false;
    private Transform parentGroup = null;

    public Action<UIDragPanelPager> OnStateChange;

    public bool CheckState
    {
        get { return checkState; }
        set { Set(value); }
    }

    public void Move()
    {
        // A pager that is already checked ignores the call, so the page spring runs only when the
        // state changes.
        if (!CheckState)
        {
            CheckState = true;
            MovePage();
        }
    }

	[System.ComponentModel.DefaultValue(false)]
    public static bool IsMoving { get; set; }

    void Awake()
    {
        if (checkSprite != null)
            checkSprite.alpha = startsChecked ? 1f : 0f;

        if (checkParentGroup)
            parentGroup = transform.parent;
    }

    void Start()
    {
        if (eventReceiver == null)
            eventReceiver = gameObject;

        started = true;
        // Storing the opposite value makes the Set call below see a change, so the initial state
        // runs the group, event and animation steps once.
        checkState = !startsChecked;
        Set(startsChecked);
    }

    void Set(bool state)
    {
        if (!started)
        {
            checkState = state;
            startsChecked = state;
            if (checkSprite != null)
                checkSprite.alpha = state ? 1f : 0f;
        }
        else if (checkState != state)
        {
            if (parentGroup != null && state)
            {
                // Inactive children are included. Calling Set(false) on this pager does nothing,
                // because its state is still false at this point.
                UIDragPanelPager[] btns = parentGroup.GetComponentsInChildren<UIDragPanelPager>(true);

                foreach (UIDragPanelPager cb in btns)
                    if (cb.parentGroup == parentGroup)
                        cb.Set(false);
            }

            checkState = state;
            if (checkSprite != null)
            {
                if (instantCheckTween)
                {
                    checkSprite.alpha = checkState ? 1f : 0f;
                }
                else
                {
                    TweenAlpha tweenAlpha = TweenAlpha.Begin(checkSprite.gameObject, 0.15f, (checkState ? 1f : 0f));
                }
            }

            if (OnStateChange != null)
                OnStateChange(this);

            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);

            if (checkAnimation != null)
                ActiveAnimation.Play(checkAnimation, state ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse);
        }
    }

    void OnClick()
    {
        if (enabled)
            Move();
    }

    void MovePage()
    {
        if (dragPanel == null)
            dragPanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

        // With no panel found, the pager disables itself, and OnClick then ignores later clicks.
        if (dragPanel == null) { enabled = false; return; }
        if (dragPanel.panel == null) { return; }
        if (pageView == null) { return; }

        Vector4 clipRange = dragPanel.panel.clipRange;
        Transform t = dragPanel.panel.cachedTransform;
        Vector3 clipPt = t.localPosition;
        clipPt.x += clipRange.x;
        clipPt.y += clipRange.y;
        clipPt = t.parent.TransformPoint(clipPt);

        dragPanel.currentMomentum = Vector3.zero;

        Vector3 ppos = t.InverseTransformPoint(pageView.transform.position);
        Vector3 corner = t.InverseTransformPoint(clipPt);
        // Offset is the page's position minus the clip point, both in the panel's local space.
        // Example: a page 300 units right of the clip point moves the panel 300 units left.
        Vector3 offset = ppos - corner;

        // Axes that the panel does not drag along are left unchanged.
        if (dragPanel.scale.x == 0f) offset.x = 0f;
        if (dragPanel.scale.y == 0f) offset.y = 0f;
        if (dragPanel.scale.z == 0f) offset.z = 0f;

        IsMoving = true;
        SpringPanel.Begin(dragPanel.gameObject, t.localPosition - offset, springStrength).onFinished = OnMoveFinished;
    }

    public void OnMoveFinished()
    {
        IsMoving = false;
    }
}
