/*
 * Drives a tab button from a checkbox on the same object. Awake caches the checkbox, the button
 * and any button tweens, and subscribes to the checkbox's state change. Each change shows or hides
 * the target page, toggles the background sprite, recolours the label and icon, and plays the
 * tweens forward or in reverse. The enabled state is read from the button, and setting isEnabled
 * runs the same refresh so the colours follow it.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Checkbox Tab Button")]
public class UICheckboxTab : MonoBehaviour
{
    public GameObject target;

    public UISprite background;
    public UISprite icon;
    public UILabel text;

    /// <summary>
    /// Every button tween on this object; all of them play together on each state change.
    /// </summary>
    private UIButtonTween[] tweenTab;
    private UICheckbox checkbox;
    private UIButton buttonbox;

    public Color checkColor = Color.white;
    public Color uncheckColor = Color.gray;
    public Color disableColor = Color.gray;

    void Awake()
    {
        tweenTab = GetComponents<UIButtonTween>();

        checkbox = GetComponent<UICheckbox>();

        if (checkbox != null)
            checkbox.onStateChange += OnStateChange;
        
        buttonbox = GetComponent<UIButton>();
    }

	public bool isChecked
	{
		get
		{
			// With no checkbox the tab reads as unchecked, so the refresh treats it as an
			// unchecked tab.
			if (checkbox != null)
                return checkbox.isChecked;
            else
                return false;
		}
		set
		{
			if (checkbox != null)
                checkbox.isChecked = value;
		}
	}

	public bool isEnabled
	{
		get
		{
            if (buttonbox != null)
                return buttonbox.isEnabled;
            else
                return false;
		}
		set
		{
            if (buttonbox != null)
                buttonbox.isEnabled = value;

            // Reapplies the current checked state so the label and icon switch to disableColor, or
            // back to the check or uncheck colour.
            OnStateChange(isChecked);
		}
	}

    void OnDestroy()
    {
        if (checkbox != null)
            checkbox.onStateChange -= OnStateChange;
    }

    void OnStateChange(bool state)
    {
        if (state)
        {
            if (background != null)
                background.enabled = false;

            if (text != null)
                text.color = isEnabled ? checkColor : disableColor;

            if (icon != null)
                icon.color = isEnabled ? checkColor : disableColor;

            if (target != null)
                target.SetActive(true);

            if (tweenTab != null)
                for (int idx = 0; idx < tweenTab.Length; idx++)
                    tweenTab[idx].Play(true);
        }
        else
        {
            // Unchecked mirrors the checked branch: background shown, page hidden and tweens
            // reversed.
            if (background != null)
                background.enabled = true;
            
            if (text != null)
                text.color = isEnabled ? uncheckColor : disableColor;

            if (icon != null)
                icon.color = isEnabled ? uncheckColor : disableColor;

            if (target != null)
                target.SetActive(false);

            if (tweenTab != null)
                for (int idx = 0; idx < tweenTab.Length; idx++)
                    tweenTab[idx].Play(false);
        }
    }
}
