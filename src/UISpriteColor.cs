/*
 * Keeps the UISprite on this object tinted with the color field. The color is applied at Start and
 * reapplied in any frame where the sprite's color differs.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("GALVELIO/NGUI Extension/Sprite Color")]
public class UISpriteColor : MonoBehaviour 
{
	private UISprite sprite;
	public Color color = Color.white;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<UISprite>();
		
		if(sprite != null)
		{
			sprite.color = color;
		}
	}
	
	void Update()
	{
		if(sprite != null)
		{
			if(sprite.color != color)
			{
				sprite.color = color;
			}
		}
	}
}
