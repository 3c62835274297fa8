/*
 * Drop-down row for one league. SetData records the league id and sport name and shows the
 * matching sport icon, and AddTeam collects team data. OnClickItem flips the open state, and
 * SetMyTeam marks matching team rows under the row's grid as chosen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeagueListItem : MonoBehaviour {
	
    [SerializeField]
    private GameObject leagueListSubItemPrefab;
	
    [SerializeField]
    private UILabel LeagueLabel;
	
    [SerializeField]
    private GameObject Icons;
	
    [SerializeField]
    private GameObject Arrow_Down;
	
    [SerializeField]
    private GameObject Arrow_Up;
	
    [SerializeField]
    private GameObject paddingObject;
	
	public string itemId;
	
	public string gameName;
	
	public List<TeamInfoData> ListTeams;
	
	public bool uiDropdownState;
	
	/// <summary>
	/// The list is created here so AddTeam works before any other setup.
	/// </summary>
	public LeagueListItem() 
	{
		ListTeams = new List<TeamInfoData>();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Shows the league's name and, under Icons, the child named after its sport.
	/// </summary>
	public void SetData(LeagueItemData league)
	{
		itemId = league.LeagueId;
		gameName = league.GameName;

		if (LeagueLabel != null)
			LeagueLabel.text = league.LeagueName;

		if (Icons != null)
		{
			// Only the child whose name equals GameName stays active; with no match, every icon is
			// hidden.
			foreach (Transform icon in Icons.transform)
				icon.gameObject.SetActive(icon.name == league.GameName);
		}
	}

	public void AddTeam(TeamInfoData teamdata)
	{
		ListTeams.Add(teamdata);
	}
	
	/// <summary>
	/// Arrows and button are set from the state before the flip. When closed, Arrow_Up shows,
	/// Arrow_Down hides and the button is disabled; then the state becomes open.
	/// </summary>
	public void OnClickItem()
	{
		UIButton buton = this.GetComponentInChildren<UIButton>();
		
		Arrow_Down.SetActive(uiDropdownState);
		Arrow_Up.SetActive(!uiDropdownState);
		buton.enabled = uiDropdownState;
		
		uiDropdownState = !uiDropdownState;
		
		buton.UpdateColor(false, true);
	}
		
	public void onClickAddMyTeam(GameObject obj) 
	{
		
	}
	
	public void SetMyTeam(TeamInfoData team, string myteamid)
	{
		// Uses the first UIGrid found and searches its rows, inactive ones included in both steps.
		// Every row with the same TeamId gets the given id and is checked.
		UIGrid subListGrid = (UIGrid)this.GetComponentsInChildren<UIGrid>(true).GetValue(0);
		
		if(subListGrid != null)
		{
			LeagueListSubItem [] subItems = subListGrid.gameObject.GetComponentsInChildren<LeagueListSubItem>(true);
				
			foreach(LeagueListSubItem item in subItems)
			{
				if(item.teaminfo != null)
				{
					if(item.teaminfo.TeamId.Equals(team.TeamId))
					{
						item.myteamid = myteamid;
						item.setMyteam(true);
					}	
				}
			}
		}
	}
}
