using UnityEngine;

public partial class MatchBetItem
{
	/// <summary>
	/// Shows the flag group with only the child named after the league.
	/// </summary>
	void ShowFlag(GameObject flags, string leagueName)
	{
		if (flags == null)
			return;

		flags.SetActive(true);
		foreach (Transform flag in flags.transform)
			flag.gameObject.SetActive(flag.name == leagueName);
	}
}
