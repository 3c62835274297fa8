/*
 * Raises a sprite's depth to targetDepth while the pointer hovers over it and restores the depth
 * recorded in Awake when the pointer leaves. The target defaults to the first child UISprite.
 */
using UnityEngine;

[AddComponentMenu("GALVELIO/NGUI Extension/Button Z-Order")]
[ExecuteInEditMode]
public class UIButtonZOrder : MonoBehaviour {

	public UISprite target;
	private int depth;

	public int targetDepth = 100;

	void Awake()
	{
		if(target == null)
		{
			target = GetComponentInChildren<UISprite>();
		}

		if(target != null )
		{
			// The recorded depth is what unhovering restores.
			depth = target.depth;
		}
	}

	void OnHover(bool isOver) 
	{
		if(enabled)
		{
			if(target != null)
			{
				if(isOver)
				{
					target.depth = this.targetDepth;
				}
				else
				{
					target.depth = this.depth;
				}
			}
		}
	}
}
