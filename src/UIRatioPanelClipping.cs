/*
 * Sets a UIPanel's clip rectangle and softness from one of four PanelClipping entries, picked by
 * the value of GetRatio(). Update compares the screen size with the last seen one. On a change, or
 * while updateNow is set (Start sets it, and it can be ticked in the inspector),
 * UpdatePanelClipping runs once and the flag is cleared. After the panel is updated, an optional
 * listener receives the chosen entry.
 */
using UnityEngine;

/// <summary>
/// Ratio panel clipping.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Ratio Panel Clipping")]
[ExecuteInEditMode]
public class UIRatioPanelClipping : MonoBehaviour 
{
	int screenWidth = 0;
	int screenHeight = 0;
	
	[SerializeField] bool updateNow = false;

	[SerializeField] UIPanel target = null;
	[SerializeField] GameObject eventListener = null;
	[SerializeField] string eventMethod = "OnChangeRatioPanelClipping";
	
	[SerializeField] PanelClipping panelClipping_16_9 = new PanelClipping();
	[SerializeField] PanelClipping panelClipping_5_3 = new PanelClipping();
	[SerializeField] PanelClipping panelClipping_3_2 = new PanelClipping();
	[SerializeField] PanelClipping panelClipping_4_3 = new PanelClipping();
	
	#region private class
	[System.Serializable]
	class PanelClipping
	{
		public Vector2 center = Vector2.zero;
		/// <summary>
		/// Size and softness start at one rather than zero, so an entry left untouched still yields
		/// a non-empty clip area.
		/// </summary>
		public Vector2 size = Vector2.one;
		public Vector2 softness = Vector2.one;
	}
	#endregion
	
	#region Unity hook functions
	void Awake()
	{
		// Runs the check at Awake so the panel is clipped before its first frame.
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
	
	
	#region Update panel clipping (center, size, softness)
	void UpdatePanelClipping()
	{
		PanelClipping pc = null;
		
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
			// Unknown ratios fall back to the 3:2 entry.
			pc = panelClipping_3_2;
			break;
		}
		
		if(target != null)
		{
			// clipRange holds the center in x,y and the size in z,w. For example, center (0,50)
			// and size (480,320) give (0,50,480,320).
			Vector4 v = target.clipRange;
			v.x = pc.center.x;
			v.y = pc.center.y;
			v.z = pc.size.x;
			v.w = pc.size.y;
			
			target.clipRange = v;
			target.clipSoftness = pc.softness;
		}
		
		if(eventListener != null)
		{
			// Sends the PanelClipping object itself. No error is raised if the listener lacks the
			// method.
			eventListener.SendMessage(eventMethod, pc, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
