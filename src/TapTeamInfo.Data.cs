using UnityEngine;

public partial class TapTeamInfo
{
	/// <summary>
	/// Empties the league labels and the fixture list of the team shown before.
	/// </summary>
	public void ClearData()
	{
		if (Label_League != null)
			Label_League.text = string.Empty;
		if (Label_LeagueRanking != null)
			Label_LeagueRanking.text = string.Empty;

		if (DetailsLatestFixtures == null)
			return;

		UIGridSportsBookBetSlip grid = DetailsLatestFixtures.GetComponentInChildren<UIGridSportsBookBetSlip>(true);
		if (grid == null)
			return;

		for (int i = grid.transform.childCount - 1; i >= 0; i--)
			Destroy(grid.transform.GetChild(i).gameObject);
	}
}
