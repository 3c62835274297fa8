using UnityEngine;

public partial class TapBetting
{
	/// <summary>
	/// Removes the fixtures of the match shown before, so they do not stay under a new one.
	/// </summary>
	public void ClearData()
	{
		if (DetailsLatestFixtures == null)
			return;

		UIGridSportsBookBetSlip grid = DetailsLatestFixtures.GetComponentInChildren<UIGridSportsBookBetSlip>(true);
		if (grid == null)
			return;

		for (int i = grid.transform.childCount - 1; i >= 0; i--)
			Destroy(grid.transform.GetChild(i).gameObject);
	}
}
