/*
 * Enables or disables this button and tints a set of widgets to match.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Image Button Color")]
public class UIImageButtonColor : MonoBehaviour
{
    public UIWidget[] widgets;

    public Color enableColor = Color.white;
    public Color disableColor = Color.gray;

    public void Enable(bool enabled)
    {
        UIImageButton imageButton = GetComponent<UIImageButton>();

        // An image button takes precedence; the collider is toggled only when there is no image
        // button on this object.
        if (imageButton != null)
            imageButton.isEnabled = enabled;
        else
            if (GetComponent<Collider>() != null)
                GetComponent<Collider>().enabled = enabled;

        if (enabled)
            SetWidgetsColor(enableColor);
        else
            SetWidgetsColor(disableColor);
    }

    void SetWidgetsColor(Color color)
    {
        // A null array or a null entry is skipped.
        if (widgets != null)
            for (var i = 0; i < widgets.Length; i++)
                if (widgets[i] != null)
                    widgets[i].color = color;
    }
}
