/*
 * Enables or disables every UIButton and UIImageButton on this object. It also sets the object's
 * collider and tints the listed widgets with enableColor or disableColor to match.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Buttons Color")]
public class UIButtonsColor : MonoBehaviour {

	public UIWidget[] widgets;

	// 버튼이 Enable True 인 상태에서 보여질 색상
	public Color enableColor = Color.white;
	// 버튼이 Enable False 인 상태에서 보여질 색상
	public Color disableColor = Color.gray;

	// 버튼 상태 설정
	public void Enable(bool enabled)
	{
		UIButton[] 		buttons = null;
		UIImageButton 	conButton = null;
		if(null != (buttons = GetComponents<UIButton>()))
		{
			if(buttons.Length > 0)
			{
				for(int i = 0; i < buttons.Length; ++i)
				{
					UIButton button = buttons[i];
					if(null != GetComponent<Collider>())
					{
						// Later in this method the collider is set again to match enabled, and
						// that final assignment decides its state.
						GetComponent<Collider>().enabled = !enabled;
					}
					button.isEnabled = enabled;
				}
			}
		}
		if(null != (conButton = GetComponent<UIImageButton>()))	// UIImageButton
		{
			if(null != GetComponent<Collider>())
			{
				GetComponent<Collider>().enabled = !enabled;
			}
			conButton.isEnabled = enabled;
		}

		// 버튼의 collider 상태도 설정
		if(null != GetComponent<Collider>())
		{
			// This step runs after the per-button ones and leaves the collider enabled exactly
			// when enabled is true.
			GetComponent<Collider>().enabled = enabled;
		}

		if(enabled)
		{
			SetWidgetsColor(this.enableColor);
		}
		else
		{
			SetWidgetsColor(this.disableColor);
		}
	}

	private void SetWidgetsColor(Color color)
	{
		if(null != widgets)
		{
			for(int i = 0; i < widgets.Length; i++)
			{
				// Null entries in the array are skipped.
				if(null != widgets[i])
				{
					widgets[i].color = color;
				}
			}
		}
	}
}
