/*
 * Lists every league with its teams from the module's "Leagues" and "LeagueTeams" data, and marks
 * the player's own teams when "MyTeam" data arrives. OnEnable builds the rows first and only then
 * watches "MyTeam" and requests it, so the rows exist by the time they can be marked. Each
 * LeagueListItem is handed its teams through AddTeam and gets one LeagueListSubItem row per team
 * in its first child grid.
 */
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;

/// <summary>
/// Every league with its teams ("Leagues", "LeagueTeams"), one LeagueListItem per league and a
/// LeagueListSubItem per team, where the player ticks his teams; the teams already his ("MyTeam")
/// come ticked.
/// </summary>
public class SportsBookPopupLeagueList : SportsBookPopup
{
    [SerializeField]
    private GameObject LeagueListItemPrefab;
    [SerializeField]
    private GameObject LeagueListSubItemPrefab;
    [SerializeField]
    private UIGrid grid;

    void OnEnable()
    {
        ShowLeagues();
        ZalbeZa<SportsBookModule>.Instance.AddWatch("MyTeam", gameObject);
        SportsBookAPI.RequestMyTeam();
    }

    void OnDisable()
    {
        ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MyTeam", gameObject);
    }

    void OnDataWatch(KeyValuePair<string, object> pair)
    {
        if (pair.Key != "MyTeam" || grid == null)
            return;

        Dictionary<string, TeamInfoData> myTeams = pair.Value as Dictionary<string, TeamInfoData>;
        if (myTeams == null)
            return;

        // The true argument includes inactive rows, so hidden rows are marked as well.
        LeagueListItem[] leagueItems = grid.GetComponentsInChildren<LeagueListItem>(true);
        foreach (KeyValuePair<string, TeamInfoData> kv in myTeams)
        {
            // Entries with no team or no TeamId are skipped.
            if (kv.Value == null || kv.Value.TeamId == null)
                continue;
            // Every league row is offered every team together with its key in the MyTeam table;
            // which row keeps it is left to SetMyTeam.
            foreach (LeagueListItem item in leagueItems)
                item.SetMyTeam(kv.Value, kv.Key);
        }
    }

    private void ShowLeagues()
    {
        if (grid == null)
            return;

        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = grid.transform.GetChild(i).gameObject;
            child.SetActive(false);
            Destroy(child);
        }

        Dictionary<string, LeagueItemData> leagues = ZalbeZa<SportsBookModule>.Instance.GetData("Leagues") as Dictionary<string, LeagueItemData>;
        Dictionary<string, List<TeamInfoData>> leagueTeams = ZalbeZa<SportsBookModule>.Instance.GetData("LeagueTeams") as Dictionary<string, List<TeamInfoData>>;
        // Without "LeagueTeams" the leagues are still listed, only without teams; without
        // "Leagues" the grid is left empty.
        if (leagues == null)
            return;

        // Sports in menu order, leagues by name within a sport.
        List<LeagueItemData> list = new List<LeagueItemData>(leagues.Values);
        list.Sort((a, b) => {
            // A sport missing from gameNames gets index -1 and sorts first. Example: with
            // gameNames Soccer then Basketball, "La Liga" and "Premier League" (Soccer, in ordinal
            // order) come before "NBA".
            int ga = SportsBookUI.gameNames.IndexOf(a.GameName), gb = SportsBookUI.gameNames.IndexOf(b.GameName);
            return ga != gb ? ga.CompareTo(gb) : string.CompareOrdinal(a.LeagueName, b.LeagueName);
        });

        for (int n = 0; n < list.Count; n++)
        {
            LeagueItemData league = list[n];
            GameObject o = (GameObject)Instantiate(LeagueListItemPrefab);
            // The zero-padded index keeps names in list order when compared as text: League_009
            // sorts before League_010.
            o.name = "League_" + n.ToString("D3");
            o.transform.parent = grid.transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;

            LeagueListItem item = o.GetComponent<LeagueListItem>();
            item.SetData(league);

            List<TeamInfoData> teams;
            // Teams are looked up by LeagueId, not by league name.
            if (leagueTeams == null || !leagueTeams.TryGetValue(league.LeagueId, out teams))
                continue;

            // With true, the search covers the row itself and its inactive children; only the
            // first grid found takes team rows.
            UIGrid[] subGrids = o.GetComponentsInChildren<UIGrid>(true);
            for (int t = 0; t < teams.Count; t++)
            {
                // AddTeam receives every team even when the row has no grid for team rows.
                item.AddTeam(teams[t]);
                if (subGrids.Length == 0)
                    continue;

                GameObject sub = (GameObject)Instantiate(LeagueListSubItemPrefab);
                sub.name = "Team_" + t.ToString("D3");
                sub.transform.parent = subGrids[0].transform;
                sub.transform.localPosition = Vector3.zero;
                sub.transform.localScale = Vector3.one;
                sub.GetComponent<LeagueListSubItem>().SetData(teams[t]);
            }
            if (subGrids.Length > 0)
                subGrids[0].Reposition();
        }

        // Each league's team grid is laid out before the main grid.
        grid.Reposition();
    }

    public override void OnClickClose()
    {
        // Closing goes through ParentUI.ShowPopupLeagueList(false) instead of deactivating the
        // object; without a parent nothing happens.
        SportsBookUI ui = ParentUI;
        if (ui != null)
            ui.ShowPopupLeagueList(false);
    }
}
