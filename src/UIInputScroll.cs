/*
 * Keeps a UIDraggablePanel following a UIInputEx on the same object. OnInputChanged, sent by the
 * input, sets a flag that LateUpdate consumes once a scroll bar exists. While the field is
 * selected, holding Up or Down scrolls by scrollAmount at once, then again each time the held time
 * passes scrollTime.
 */
using UnityEngine;

/// <summary>
/// Keeps a draggable panel scrolled to follow the text of an extended input field.
/// </summary>

[AddComponentMenu("GALVELIO/NGUI Extension/Input Scroll")]
[RequireComponent(typeof(UIInputEx))]
public class UIInputScroll : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
	public float scrollAmount = 0.2f;
	public float scrollTime = 0.1f;
	private float scrollRepeatTime;
	
	private UIScrollBar scrollBar;
	private bool inputChanged;
	private UIInputEx input;
	
	void Awake() 
	{
		input = GetComponent<UIInputEx>();
		
	 	if(draggablePanel != null)
		{
			scrollBar = draggablePanel.verticalScrollBar;
		}
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if(inputChanged)
		{
			if(scrollBar != null)
			{
				inputChanged = false;
				
				draggablePanel.ResetPosition();
				draggablePanel.UpdateScrollbars(true);
			   	
				// A visible scroll bar means the content overflows, so it is moved to the end;
				// otherwise it is moved to the start.
				if(scrollBar.alpha > 0)
				{
					scrollBar.scrollValue = 1;
				}
				else
				{
					scrollBar.scrollValue = 0;
				}
			}
		}
	}
	void OnInputChanged(UIInputEx input)
	{
		inputChanged = true;
	}
	protected void Update()
    {
		if (input != null)
		{
			if (input.selected)
			{
				if (scrollRepeatTime > scrollTime)
				{
					scrollRepeatTime = 0.0f;	
				}

					if (Input.GetKey(KeyCode.UpArrow))
					{
						if (scrollRepeatTime == 0.0f)
						{
							draggablePanel.Scroll(scrollAmount);
						}
						scrollRepeatTime += Time.deltaTime;
					}
					else if (Input.GetKey(KeyCode.DownArrow))
					{
						if (scrollRepeatTime == 0.0f)
						{
							draggablePanel.Scroll(scrollAmount * -1.0f);
						}
						scrollRepeatTime += Time.deltaTime;
					}
					else
					{
						scrollRepeatTime = 0.0f;	
					}
			}
		}
	}
}
