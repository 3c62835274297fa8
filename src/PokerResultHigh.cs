/*
 * Extends the result panel so Show also reveals exactly one hand-rank sprite, the one whose index
 * equals jokbo.
 */
using UnityEngine;

public class PokerResultHigh : PokerResult
{
	#region Field
	[SerializeField] GameObject jokboContainer;
	[SerializeField] UISprite[] jokboSprite;
	#endregion

	#region Methods
	public override void Show()
	{
		base.Show();

		CommonTools.SetActive(jokboContainer, true);
		// With jokbo at -1 or outside the array, every sprite is hidden.
		if (jokboSprite != null)
			for (int i = 0; i < jokboSprite.Length; ++i)
				if (i == jokbo)
					CommonTools.SetActive(jokboSprite[i], true);
				else
					CommonTools.SetActive(jokboSprite[i], false);
	}
	#endregion
}
