using UnityEngine;

public partial class LeagueItem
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

	/// <summary>
	/// A tap picks this league in the league popup.
	/// </summary>
	public void OnClickItem()
	{
		SportsBookPopupLeague popup = GetComponentInParent<SportsBookPopupLeague>();
		if (popup != null)
			popup.OnLeagueItemClick(this);
	}
}
