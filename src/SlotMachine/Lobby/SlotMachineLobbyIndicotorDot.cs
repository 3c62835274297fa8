/*
 * Page dot made of an inner and an outer sprite. Their base height is read from the inner atlas
 * sprite in Awake, and Size stretches only their width.
 */
using UnityEngine;

namespace SlotMachine.Lobby
{
public class SlotMachineLobbyIndicotorDot : MonoBehaviour
{
	[SerializeField] private UISprite outer;
	[SerializeField] private float outLine = 3.0f;

	[SerializeField] private UISprite inner;

	private float size = 0.0f;

	public float Size
	{
		set {
			// Height stays at the base size while width grows by value. The outer sprite is larger
			// by outLine in both directions, which forms the border.
			inner.transform.localScale = new Vector3(size + value, size, 1.0f);
			outer.transform.localScale = new Vector3(size + outLine + value, size + outLine, 1.0f);
		}
	}

	public Color Color
	{
		set {
			inner.color = value;
			// Only the alpha is taken for the outer sprite, so the border keeps its own tint while
			// fading along with the dot.
			outer.color = new Color(outer.color.r, outer.color.g, outer.color.b, value.a);
		}
	}

	void Awake()
	{
		if (inner == null)	return;

		UIAtlas.Sprite spr = inner.atlas.GetSprite(inner.spriteName);
		size = spr.outer.height;
	}
}

}
