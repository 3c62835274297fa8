/*
 * Chooses one of four inspector-set center/size pairs by the value of
 * DrareVo.Util.NmDisplay.GetRatio(), applies it to a BoxCollider, and optionally notifies a
 * listener. Update polls Screen.width and Screen.height. A size change, or the updateNow flag (set
 * by Start or ticked in the inspector), triggers one UpdateBoxColliderSize call and then clears
 * the flag.
 */
using UnityEngine;

/// <summary>
/// Ratio box collider.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Ratio BoxCollider")]
[ExecuteInEditMode]
public class UIRatioBoxCollider : MonoBehaviour 
{
	/// <summary>
	/// Last seen screen size. Starting at zero makes the first Update treat the screen as resized.
	/// </summary>
	int screenWidth = 0;
	int screenHeight = 0;

	[SerializeField] bool updateNow = false;

	[SerializeField] BoxCollider target = null;
	[SerializeField] GameObject eventListener = null;
	[SerializeField] string eventMethod = "OnChangeRatioBoxCollider";
	
	[SerializeField] BoxColliderSize boxColliderSize_16_9 = new BoxColliderSize();
	[SerializeField] BoxColliderSize boxColliderSize_5_3 = new BoxColliderSize();
	[SerializeField] BoxColliderSize boxColliderSize_3_2 = new BoxColliderSize();
	[SerializeField] BoxColliderSize boxColliderSize_4_3 = new BoxColliderSize();
	
	#region private class
	[System.Serializable]
	class BoxColliderSize
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.zero;
	}
	#endregion
	
	#region Unity hook functions
	void Awake()
	{
		// Applies the collider already at Awake. Start then raises updateNow, so the next Update
		// applies it once more.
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
			UpdateBoxColliderSize();
			updateNow = false;
		}
	}
	#endregion
	
	
	#region Update box collider size (center, size)
	void UpdateBoxColliderSize()
	{
		BoxColliderSize bcs = null;
		
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			bcs = boxColliderSize_16_9;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			bcs = boxColliderSize_5_3;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			bcs = boxColliderSize_3_2;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			bcs = boxColliderSize_4_3;
			break;
		default:
			// Any ratio outside the four named cases reuses the 3:2 entry.
			bcs = boxColliderSize_3_2;
			break;
		}
		
		if(target != null)
		{
			target.center = bcs.center;
			target.size = bcs.size;
		}

		if(eventListener != null)
		{
			// Sends the chosen BoxColliderSize object itself. DontRequireReceiver keeps a listener
			// without the method from raising an error.
			eventListener.SendMessage(eventMethod, bcs, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
}
