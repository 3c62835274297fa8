/*
 * Checkbox switch that can be slid. A horizontal drag past one unit checks it to the right or
 * unchecks it to the left. On each state change the background tween is reset and played toward
 * the new state. A change caused by a drag also sends the UIButtonMessage function to its target.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
[AddComponentMenu("GALVELIO/NGUI Extension/Push Checkbox")]
public class UICheckboxPush : MonoBehaviour {

	private UICheckbox checkbox;
	private UIButtonMessage message;	// 슬라이드한 방향으로 체크됐는지 확인하기 위함

	public UITweener background;		// 토글 스위치 움직이는 효과
	
	void Awake () {
		checkbox = GetComponent<UICheckbox>();
		message = GetComponent<UIButtonMessage>();
		if(checkbox != null)
			checkbox.onStateChange += OnStateChange;
	}

	void OnStateChange(bool state)
	{
		if(background != null)
		{
			// Resetting first makes the tween start from its beginning before it plays forward for
			// checked or backward for unchecked.
			background.Reset();
			background.Play(state);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if(enabled)
		{
			bool isChecked = checkbox.isChecked;
			if(delta.x > 1f )	//마우스 오른쪽 이동
			{	
				checkbox.isChecked = true;
			}
			else if( delta.x < -1f )	 //마우스 왼쪽 이동
			{
				checkbox.isChecked = false;
			}

			// The message is sent only when the drag actually changed the state, with this object
			// as the argument.
			if(checkbox.isChecked != isChecked)	//다잘됌
			{
				if(message != null )
				{
					message.target.SendMessage(message.functionName, gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
