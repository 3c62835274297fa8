/*
 * Sets a UIPanel's clip center and size from one of four entries, picked by the value of
 * GetRatio(). Update reapplies the entry whenever the screen size changes or updateNow is set.
 * Unlike the softness-aware variant, clip softness is left as it is. The vertical clip center is
 * compensated for the panel's own local y position.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Ratio Panel Clipping Size")]
[ExecuteInEditMode]
public class UIRatioPanelClippingSize : MonoBehaviour 
{
	int screenWidth = 0;
	int screenHeight = 0;
	
	[SerializeField] bool updateNow = false;

	[SerializeField] UIPanel target = null;
	[SerializeField] GameObject eventListener = null;
	[SerializeField] string eventMethod = "OnChangeRatioPanelClippingSize";
	
	[SerializeField] PanelClippingSize panelClipping_16_9 = new PanelClippingSize();
	[SerializeField] PanelClippingSize panelClipping_5_3 = new PanelClippingSize();
	[SerializeField] PanelClippingSize panelClipping_3_2 = new PanelClippingSize();
	[SerializeField] PanelClippingSize panelClipping_4_3 = new PanelClippingSize();
	
	#region private class
	[System.Serializable]
	class PanelClippingSize
	{
		public Vector2 center = Vector2.zero;
		/// <summary>
		/// Size defaults to one, so an untouched entry never gives a zero-sized clip.
		/// </summary>
		public Vector2 size = Vector2.one;
	}
	#endregion
	
	#region Unity hook functions
	void Awake()
	{
		// Evaluates the screen size at Awake so the clip is set before the first rendered frame.
		Update();
	}
	// Use this for initialization
	void Start () 
	{
		updateNow = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(screenWidth != Screen.width || screenHeight != Screen.height)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			updateNow = true;
		}
		
		if(updateNow == true)
		{
			UpdatePanelClipping();
			updateNow = false;
		}
	}
	#endregion
	
	
	#region Update panel clipping (center, size)
	void UpdatePanelClipping()
	{
		PanelClippingSize pc = null;
		
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			pc = panelClipping_16_9;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			pc = panelClipping_5_3;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			pc = panelClipping_3_2;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			pc = panelClipping_4_3;
			break;
		default:
			// Ratios other than the four listed use the 3:2 entry.
			pc = panelClipping_3_2;
			break;
		}
		
		if(target != null)
		{
			Vector3 localPos = target.transform.localPosition;
			Vector4 v = target.clipRange;
			v.x = pc.center.x;
			// Subtracts the panel's local y. With localPosition.y = 100 and center.y = 20 the
			// stored y is -80, so the clip center sits at 20 relative to the panel's parent. The x
			// axis gets no such offset.
			v.y = -localPos.y + pc.center.y;
			v.z = pc.size.x;
			v.w = pc.size.y;
			
			target.clipRange = v;
		}
		
		if(eventListener != null)
		{
			// Notifies the listener with the chosen entry, whether or not a target panel is set.
			eventListener.SendMessage(eventMethod, pc, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
