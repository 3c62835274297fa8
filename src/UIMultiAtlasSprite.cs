using UnityEngine;

/// <summary>
/// A sprite whose art may sit in any of several atlases: setting the sprite name takes the first
/// of them that holds it.
/// </summary>
public class UIMultiAtlasSprite : UISprite
{
	[SerializeField]
	UIAtlas[] atlases = new UIAtlas[0];

	public new string spriteName
	{
		get { return base.spriteName; }
		set
		{
			foreach (UIAtlas a in atlases)
			{
				if (a != null && a.GetSprite(value) != null)
				{
					atlas = a;
					break;
				}
			}
			base.spriteName = value;
		}
	}
}
