/*
 * List entry for one saved team: the delete handler sends a delete request for its team id, and
 * the info handler opens that team's details on the nearest parent SportsBookUI.
 */
using UnityEngine;

public partial class MyTeamItem : MonoBehaviour {
	[SerializeField] private UILabel TeamLabel;
	[SerializeField] private GameObject Icons;

	private TeamInfoData teaminfo;

	public MyTeamItem(TeamInfoData teamdata) 
	{
		SetData(teamdata);
	}

	public void onClickMyTeamDelete(GameObject obj)
	{
		SportsBookAPI.RequestMyTeamItemDelete(this, teaminfo.TeamId);
	}

    public void OnClickMyTeamInfo(GameObject obj)
	{
		SportsBookUI ui = this.GetComponentInParent<SportsBookUI>();

		if(ui)
		{
			ui.ShowTeamDetails(teaminfo.TeamId, null, null);
		}
	}	
}
