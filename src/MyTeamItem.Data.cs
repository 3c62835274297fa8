using UnityEngine;

public partial class MyTeamItem
{
	/// <summary>The engine builds the component through this one (the other takes a team).</summary>
	public MyTeamItem()
	{
	}

	/// <summary>
	/// Shows the team name and, under Icons, the child named after the team's game.
	/// </summary>
	public void SetData(TeamInfoData teamdata)
	{
		teaminfo = teamdata;
		if (teamdata == null)
			return;

		if (TeamLabel != null)
			TeamLabel.text = teamdata.TeamName;

		if (Icons != null)
		{
			foreach (Transform icon in Icons.transform)
				icon.gameObject.SetActive(icon.name == teamdata.LeagueName);
		}
	}

	public void UpdateData(TeamInfoData teamdata)
	{
		SetData(teamdata);
	}
}
