/*
 * One team row with a checkbox that adds the team to, or removes it from, the user's teams. A
 * click registers a watch on SportsBookModule and sends the add or delete request. OnDataWatch
 * then matches the answer to this row, stores or clears myteamid, sets the checkbox and drops the
 * watch.
 */
using UnityEngine;
using DrareVo.Common;
using System;
using System.Collections.Generic;

public class LeagueListSubItem : MonoBehaviour {
	
    [SerializeField]
    private UILabel TeamLabel;
	
    [SerializeField]
    private UICheckbox Checkmark;
	
	public TeamInfoData teaminfo;
	
	/// <summary>
	/// Holds "myteam" followed by the entry's server id, or is empty when the team is not chosen;
	/// deletes only match this exact form.
	/// </summary>
	public string myteamid = string.Empty;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetData(TeamInfoData teamdata)
	{
		teaminfo = teamdata;
		
        try
        {
			TeamLabel.text = teamdata.TeamName;
        }
        catch (UnityException)
        {
        }
	}
	
	public void setMyteam(bool selected = true)
	{
		Checkmark.isChecked = selected;
	}
	
	void OnCheckboxClick()
	{
		if(Checkmark.isChecked)
		{
			ZalbeZa<SportsBookModule>.Instance.AddWatch("MyTeam_Item_Add", gameObject);
			SportsBookAPI.RequestMyTeamItemAdd(this, teaminfo.TeamId);
		}
		else
		{
			ZalbeZa<SportsBookModule>.Instance.AddWatch("MyTeam_Item_Delete", gameObject);
			SportsBookAPI.RequestMyTeamItemDelete(this, teaminfo.TeamId);
		}
	}
	
	/// <summary>
	/// Several rows may watch the same key, so each row checks the answer against its own team or
	/// entry and otherwise keeps its watch.
	/// </summary>
	public void OnDataWatch(KeyValuePair<string, object> pair)
	{
		if(pair.Key == "MyTeam_Item_Add")
		{
			Dictionary<string, object> result = pair.Value as Dictionary<string, object>;
			// The answer carries the team itself ("_id", "name", "gameName"), as SportsBookMyBet reads it.
			string teamId = (result["team"] as Dictionary<string, object>)["_id"] as string;
			
			if(!teaminfo.TeamId.Equals(teamId))
			{
				return;
			}
			
			// For an answer whose _id is 42, this stores "myteam42".
			myteamid = "myteam" + result["_id"];
			setMyteam(true);
			
			ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MyTeam_Item_Add", gameObject);
		}
		else if(pair.Key == "MyTeam_Item_Delete")
		{
			Dictionary<string, object> result = pair.Value as Dictionary<string, object>;
			string deletedId = "myteam" + result["_id"];
			
			if(!myteamid.Equals(deletedId))
			{
				return;
			}
			
			myteamid = string.Empty;
			setMyteam(false);
			
			ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MyTeam_Item_Delete", gameObject);
		}
	}
}
