/*
 * Swaps a UISprite's spriteName among four stored names, picked by the value of GetRatio(). The
 * sprite defaults to the UISprite on this object. Unlike Awake in similar components, Awake here
 * only resolves the sprite, so the first name is applied on the first Update. That works because
 * the zeroed screen-size fields always differ then.
 */
using UnityEngine;

/// <summary>
/// Ratio sprite.
/// </summary>
[AddComponentMenu("GALVELIO/NGUI Extension/Ratio Sprite")]
[ExecuteInEditMode]
public class UIRatioSprite : MonoBehaviour 
{
	int screenWidth = 0;
	int screenHeight = 0;
	
	[SerializeField] bool updateNow = false;

	[SerializeField] UISprite targetSprite = null;
	[SerializeField] GameObject eventListener = null;
	[SerializeField] string eventMethod = "OnChangeRatioSprite";
	
	[SerializeField] string sprite_16_9 = string.Empty;
	[SerializeField] string sprite_5_3 = string.Empty;
	[SerializeField] string sprite_3_2 = string.Empty;
	[SerializeField] string sprite_4_3 = string.Empty;
	
	#region Unity hook functions
	void Awake()
	{
		if(targetSprite == null)
		{
			// Falls back to a UISprite on this object. If there is none, updates change nothing
			// and send no message.
			targetSprite = GetComponent<UISprite>();
		}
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
			UpdateTargetSprite();
			updateNow = false;
		}
	}
	#endregion
	
	#region Update target sprite name
	void UpdateTargetSprite()
	{
		string spriteName = string.Empty;
		
		switch(DrareVo.Util.NmDisplay.GetRatio())
		{
		case DrareVo.Util.NmDisplayRatio.Ratio_16_9:
			spriteName = sprite_16_9;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_5_3:
			spriteName = sprite_5_3;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_3_2:
			spriteName = sprite_3_2;
			break;
		case DrareVo.Util.NmDisplayRatio.Ratio_4_3:
			spriteName = sprite_4_3;
			break;
		default:
			// Unlisted ratios use the 3:2 sprite name.
			spriteName = sprite_3_2;
			break;
		}
		
		if(targetSprite != null)
		{
			targetSprite.spriteName = spriteName;

			if(eventListener != null)
			{
				// Sent only when a sprite was updated. This call uses Unity's default options, so
				// a listener without the method produces an error.
				eventListener.SendMessage(eventMethod, spriteName);
			}
		}
	}
	#endregion
}
