/*
 * Forwards press, drag and scroll events from this object to a draggable panel. If none is set in
 * the inspector, Start looks for one among the parents. Drags pass through only while a press is
 * recorded, CancelDrag ends that press, and nothing is forwarded while the component is disabled
 * or its object inactive.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Drag Panel Contents Extended")]
[ExecuteInEditMode]
public class UIDragPanelContentsEx : MonoBehaviour
{
    [SerializeField] private UIDraggablePanel draggablePanel;
    UIPanel panel;
    /// <summary>
    /// Last press state; OnDrag checks it, so drags after a release or after CancelDrag are
    /// ignored.
    /// </summary>
    bool pressed = false;

    void Awake()
    {
        if (panel != null)
        {
            if (draggablePanel == null)
            {
                draggablePanel = panel.GetComponent<UIDraggablePanel>();
                if (draggablePanel == null)
                    draggablePanel = panel.gameObject.AddComponent<UIDraggablePanel>();
            }

            panel = null;
        }
    }

    void Start()
    {
        if (draggablePanel == null)
            draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }

    public void CancelDrag()
    {
        // Releases the panel as if the press had ended.
        OnPress(false);
    }

    void OnPress(bool pressed)
    {
        // The state is recorded before the enabled check, so it stays current even while
        // forwarding is off.
        this.pressed = pressed;

        if (enabled && NGUITools.GetActive(gameObject))
            if (draggablePanel != null)
                draggablePanel.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject))
            if (draggablePanel != null && pressed)
                draggablePanel.Drag();
    }

    void OnScroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject))
            if (draggablePanel != null)
                draggablePanel.Scroll(delta);
    }
}
