/*
 * Moves a Transform to one of four stored local positions, picked by the value of GetRatio(). The
 * Transform defaults to this object's own. Update reapplies the position when the screen size
 * changes or updateNow is set, then notifies an optional listener. GetCurrentRatioPos and
 * SetCurrentRatioPos read or overwrite the stored slot for the current ratio without moving
 * anything. A new value set that way reaches the transform only at the next screen change or
 * updateNow trigger.
 */
using UnityEngine;

/// <summary>
/// Ratio position.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Ratio Position")]
[ExecuteInEditMode]
public class UIRatioPosition : MonoBehaviour 
{
	int screenWidth = 0;
	int screenHeight = 0;

	[SerializeField] bool updateNow = false;

	[SerializeField] Transform target = null;
	[SerializeField] GameObject eventListener = null;
	[SerializeField] string eventMethod = "OnChangeRatioPosition";
	
	[SerializeField] Vector3 position_16_9 = Vector3.zero;
	[SerializeField] Vector3 position_5_3 = Vector3.zero;
	[SerializeField] Vector3 position_3_2 = Vector3.zero;
	[SerializeField] Vector3 position_4_3 = Vector3.zero;


	#region public properties
	
	/// <summary>
	/// Lets other code replace the listener at runtime. The next position update is sent to the new
	/// object.
	/// </summary>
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
			// With no target assigned, this object's own transform is moved.
			target = this.transform;
		}
		
		// Applies the position at Awake so the object starts in place. Start raises updateNow for
		// a second pass.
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
			UpdatePosition();
			updateNow = false;
		}
	}
	#endregion
	
	#region Update target position (local)

	void UpdatePosition()
	{
		Vector3 position = Vector3.zero;
		
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			position = position_16_9;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			position = position_5_3;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			position = position_3_2;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			position = position_4_3;
			break;
		default:
			// Ratios outside the four cases use the 3:2 slot.
			position = position_3_2;
			break;
		}
		
		if(target != null)
		{
			target.localPosition = position;
		}
		
		if(eventListener != null)
		{
			// The Vector3 is a struct and is passed by value, so a receiver changing it does not
			// alter the stored slot.
			eventListener.SendMessage(eventMethod, position, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	/// <summary>
	/// Uses the same selection as UpdatePosition, including the 3:2 fallback, but leaves the
	/// transform untouched.
	/// </summary>
	public Vector3 GetCurrentRatioPos()
	{
		Vector3 position = Vector3.zero;
		
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			position = position_16_9;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			position = position_5_3;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			position = position_3_2;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			position = position_4_3;
			break;
		default:
			position = position_3_2;
			break;
		}

		return position;
	}

	/// <summary>
	/// For unlisted ratios this writes the 3:2 slot, which is also where the getter and
	/// UpdatePosition read from.
	/// </summary>
	public void SetCurrentRatioPos(Vector3 position)
	{
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			position_16_9 = position;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			position_5_3 = position;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			position_3_2 = position;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			position_4_3 = position;
			break;
		default:
			position_3_2 = position;
			break;
		}
	}
}
