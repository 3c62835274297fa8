/*
 * Shows a small level-up badge with the new level and replays its animation; Reset hides it again.
 */
using UnityEngine;

/// <summary>
/// Small level-up effect on a player's UI.
/// </summary>
public class GameLevelUpMini : MonoBehaviour
{
	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private Animation levelUpAni;

	public void Reset()
	{
		CommonTools.SetActive(gameObject, false);
	}

	public void SetLevelUp(int level)
	{
		if (levelLabel != null)
			levelLabel.text = level.ToString();

		CommonTools.SetActive(gameObject, true);
		if (levelUpAni != null)
		{
			// Rewind restarts the clip from its beginning if it is still playing.
			levelUpAni.Rewind();
			levelUpAni.Play();
		}
	}
}
