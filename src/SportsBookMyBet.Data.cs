using UnityEngine;
using System.Collections.Generic;

public partial class SportsBookMyBet
{
	/// <summary>
	/// Lists the tab buttons in tab order (the digit their name ends with), so list position + 1 is
	/// the tab number onTabMenuClick opens.
	/// </summary>
	private void SetTabMenuList()
	{
		TabMenuButtonList.Clear();
		if (TabMenuGroup == null)
			return;

		List<UIButton> buttons = new List<UIButton>(TabMenuGroup.GetComponentsInChildren<UIButton>(true));
		buttons.Sort((a, b) => a.name.Substring(a.name.Length - 1).CompareTo(b.name.Substring(b.name.Length - 1)));
		foreach (UIButton b in buttons)
			TabMenuButtonList.Add(b.gameObject);
	}

	/// <summary>
	/// Removes my teams' rows from the list that they share with my bets' rows (those stay, with their count).
	/// </summary>
	private void ClearData()
	{
		UIGrid targetGrid = GetComponentInChildren<UIGrid>();
		if (targetGrid != null)
		{
			foreach (MyTeamItem row in targetGrid.GetComponentsInChildren<MyTeamItem>(true))
				Destroy(row.gameObject);
		}
	}
}
