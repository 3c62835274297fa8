/*
 * Sets a UIRoot's manualHeight to one of four stored values, picked by the value of GetRatio().
 * When no root is assigned, it looks one up among this object's parents. Update reapplies the
 * height on a screen-size change or when updateNow is set, and then sends the chosen height to an
 * optional listener.
 */
using UnityEngine;

/// <summary>
/// Ratio root.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Ratio Root")]
[ExecuteInEditMode]
public class UIRatioRoot : MonoBehaviour 
{
	int screenWidth = 0;
	int screenHeight = 0;

	[SerializeField] bool updateNow = false;

	[SerializeField] UIRoot target = null;
	[SerializeField] GameObject eventListener = null;
	[SerializeField] string eventMethod = "OnChangeRatioRoot";
	
	[SerializeField] int manualHeight_16_9 = 640;
	[SerializeField] int manualHeight_5_3 = 640;
	[SerializeField] int manualHeight_3_2 = 640;
	/// <summary>
	/// 4:3 defaults to 720, while the other three ratios default to 640.
	/// </summary>
	[SerializeField] int manualHeight_4_3 = 720;
	

	#region public properties
	
	public GameObject EventListener
	{
		get
		{
			return eventListener;
		}
		set
		{
			eventListener = value;
		}
	}
	#endregion
	
	
	#region Unity hook functions
	void Awake()
	{
		if(target == null)
		{
			// If no UIRoot is found, target stays null and updates only notify the listener.
			target = NGUITools.FindInParents<UIRoot>(gameObject);
		}
		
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
			UpdateRootManualHeight();
			updateNow = false;
		}
	}
	#endregion
	
	#region Update Root manual height

	void UpdateRootManualHeight()
	{
		// This 640 is always replaced, since every branch, including the default, assigns a field.
		int manualHeight = 640;
		
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			manualHeight = manualHeight_16_9;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			manualHeight = manualHeight_5_3;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			manualHeight = manualHeight_3_2;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			manualHeight = manualHeight_4_3;
			break;
		default:
			manualHeight = manualHeight_3_2;
			break;
		}
		
		if(target != null)
		{
			target.manualHeight = manualHeight;
		}
		
		if(eventListener != null)
		{
			// The int is sent by value. No error is raised if the listener lacks the method.
			eventListener.SendMessage(eventMethod, manualHeight, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
