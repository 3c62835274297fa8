/*
 * Sets a Transform's localScale to one of four stored vectors, picked by the value of GetRatio().
 * The Transform defaults to this object's own. Update applies the scale when the screen size
 * changes or updateNow is set, then clears the flag and notifies an optional listener with the
 * chosen scale.
 */
using UnityEngine;

/// <summary>
/// Ratio scale.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Ratio Scale")]
[ExecuteInEditMode]
public class UIRatioScale : MonoBehaviour 
{
	int screenWidth = 0;
	int screenHeight = 0;

	[SerializeField] bool updateNow = false;

	[SerializeField] Transform target = null;
	[SerializeField] GameObject eventListener = null;
	[SerializeField] string eventMethod = "OnChangeRatioScale";
	
	/// <summary>
	/// Defaults of one mean an unconfigured ratio leaves the target at unit scale.
	/// </summary>
	[SerializeField] Vector3 scale_16_9 = Vector3.one;
	[SerializeField] Vector3 scale_5_3 = Vector3.one;
	[SerializeField] Vector3 scale_3_2 = Vector3.one;
	[SerializeField] Vector3 scale_4_3 = Vector3.one;

	#region Unity hook functions
	void Awake()
	{
		if(target == null)
		{
			// Without an explicit target, this object's own transform is scaled.
			target = transform;
		}
		
		// Applies the scale at Awake. Start then forces one more pass.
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
			UpdateScale();
			updateNow = false;
		}
	}
	#endregion
	
	#region Update target scale (local)
	void UpdateScale()
	{
		Vector3 scale = Vector3.one;
		
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			scale = scale_16_9;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			scale = scale_5_3;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			scale = scale_3_2;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			scale = scale_4_3;
			break;
		default:
			// Ratios other than the four listed take the 3:2 scale.
			scale = scale_3_2;
			break;
		}
		
		if(target != null)
		{
			target.localScale = scale;
		}
		
		if(eventListener != null)
		{
			eventListener.SendMessage(eventMethod, scale, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
