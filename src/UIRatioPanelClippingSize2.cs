/*
 * Resizes a UIPanel's clip width and height from the UI camera's pixel rectangle according to one
 * Style rule. When UIRoot's pixelSizeAdjustment is not one, the rectangle is first scaled into
 * UIRoot units. Start finds the camera and root, resets an attached UIDraggablePanel and runs
 * Update once. Update does nothing while this object's Animation plays, writes clipRange only when
 * the result differs, and may then re-restrict the drag panel. The clip center is never changed
 * here.
 */
using UnityEngine;

/// <summary>
/// UIPanel을 16:9, 4:3, 3:2, 5:3의 비율에 따라 다르게 만든다.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Ratio Panel Clipping Size2")]
[ExecuteInEditMode]
public class UIRatioPanelClippingSize2 : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
		BasedOnHeight,
		FillKeepingRatio,
		FitInternalKeepingRatio,
	}

	/// <summary>
	/// The camera used to draw this widget.
	/// </summary>
	public Camera uiCamera;
	
	/// <summary>
	/// Target panel.
	/// </summary>
	public UIPanel target;
	
	/// <summary>
	/// 배율 기준
	/// </summary>
	public Style style;
	
	/// <summary>
	/// When set, the component destroys itself in play mode after its first Update that passes the
	/// early returns with a style other than None.
	/// </summary>
	public bool runOnlyOnce;

	/// <summary>
	/// 배율에 따른 UIPanel clip size 변경시에 Panel의 Position이 다시 리셋
	/// </summary>
	public bool resetOnChangeClipRange;
	
	/// <summary>
	/// Fractions of the screen size used by the Horizontal, Vertical and Both styles. BasedOnHeight
	/// multiplies both of them by the height.
	/// </summary>
	public Vector2 relativeSize = Vector2.one;
	public Vector2 initialSize = Vector2.one;

	UIRoot mRoot = null;
				
	UIDraggablePanel dragPanel;
	/// <summary>
	/// Fetched lazily from the target panel. While none is found it stays null and is looked up
	/// again on each access.
	/// </summary>
	UIDraggablePanel DragPanel
	{
		get
		{
			if(dragPanel == null)
			{
				if(target != null)
				{
					dragPanel = target.GetComponent<UIDraggablePanel>();
				}
			}
			return dragPanel;
		}
	}
	
	Animation mAnim;
	UnityEngine.Rect mRect;

	void Awake () 
	{
		mAnim = GetComponent<Animation>();
		mRect = new Rect();
	}

	void Start ()
	{
		if(uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		
		if( DragPanel != null )
		{
			DragPanel.ResetPosition();
		}
		
		Update();
	}

	void Update ()
	{
		if(target == null) return;
		
		// Skips resizing while an animation plays, so the animation's changes to this object are
		// not fought each frame.
		if( mAnim != null && mAnim.isPlaying )
			return;
		
		if(style != Style.None)
		{
			float ps = 1f;
			
			if(uiCamera != null)
			{
				mRect = uiCamera.pixelRect;
				
				if(mRoot != null)
				{
					ps = mRoot.pixelSizeAdjustment;
				}
			}
			else
			{
				return;
			}

			float width = mRect.width;
			float height = mRect.height;
			
			// Converts pixels to UIRoot units. Example: activeHeight 640 with a 1280x960 rect
			// gives adjust 0.5 and a 640x480 size. The height check avoids dividing by zero.
			if(ps != 1f && height > 1f)
			{
				float adjust = mRoot.activeHeight / height;
				width *= adjust;
				height *= adjust;
			}

			Vector4 soft = target.clipRange;
			
			if(style == Style.BasedOnHeight)
			{
				soft.z = relativeSize.x * height;
				soft.w = relativeSize.y * height;
			}
			else if(style == Style.FillKeepingRatio)
			{
				float screenRatio = width / height;
				float panelRatio = initialSize.x / initialSize.y;

				// The screen is wider than the panel's aspect, so width is matched and height
				// overflows. For 480x320 on 1136x640, adjust ≈ 2.367 and the size is 1136x757.
				if(panelRatio < screenRatio)
				{
					float adjust = width / initialSize.x;
					soft.z = width;
					soft.w = initialSize.y * adjust;
				}
				else
				{
					float adjust = height / initialSize.y;
					soft.z = initialSize.x * adjust;
					soft.w = height;
				}
			}
			else if(style == Style.FitInternalKeepingRatio)
			{
				float screenRatio = width / height;
				float panelRatio = initialSize.x / initialSize.y;

				// The panel is wider than the screen, so width is matched and the whole panel
				// fits. For 1136x640 on 960x640, adjust ≈ 0.845 and the size is 960x541.
				if(panelRatio > screenRatio)
				{
					float adjust = width / initialSize.x;
					soft.z = width;
					soft.w = initialSize.y * adjust;
				}
				else
				{
					float adjust = height / initialSize.y;
					soft.z = initialSize.x * adjust;
					soft.w = height;
				}
			}
			else
			{
				// Horizontal and Vertical change one axis only and keep the other axis's current
				// clip value.
				if(style == Style.Both || style == Style.Horizontal)
				{
					soft.z = relativeSize.x * width;
				}
				if(style == Style.Both || style == Style.Vertical)
				{
					soft.w = relativeSize.y * height;
				}
			}
			

			// Comparing first avoids reassigning clipRange and calling RestrictWithinBounds on
			// every frame when nothing changed.
			if(target.clipRange != soft)
			{
				target.clipRange = soft;
				
				if(resetOnChangeClipRange == true)
				{
					if(DragPanel != null)
					{
						DragPanel.RestrictWithinBounds(true);
					}
				}
			}			
			
			if(runOnlyOnce == true)
			{
				// Guarded so edit-mode execution never removes the component.
				if(Application.isPlaying == true)
					Destroy(this);
			}			
		}
	}
}
