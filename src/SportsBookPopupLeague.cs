/*
 * Builds the league rows for the sport set through OnGameChange from the module's "Leagues" data
 * and reports the player's pick back to SportsBookUI. The list is rebuilt from scratch whenever
 * the popup is enabled or, while it is active, the sport changes. Each row's Normal and Check
 * children mark whether that league is UI.activeLeagueName.
 */
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;

/// <summary>
/// The leagues of the sport shown ("Leagues"), one LeagueItem each (the chosen one checked);
/// picking one, or "all", filters the match list.
/// </summary>
public class SportsBookPopupLeague : SportsBookPopup
{
    [SerializeField]
    private SportsBookUI sportsBookUI;
    [SerializeField]
    private GameObject LeagueItemPrefab;
    [SerializeField]
    private UIGridSportsBookLeague grid;

    /// <summary>
    /// Starts empty, so until OnGameChange is called only leagues whose GameName is empty are
    /// listed.
    /// </summary>
    private string gameName = string.Empty;

    private SportsBookUI UI
    {
        get { return sportsBookUI != null ? sportsBookUI : ParentUI; }
    }

    void OnEnable()
    {
        ShowLeagues();
    }

    public void OnGameChange(string name)
    {
        gameName = name;
        // While inactive, the rows are left as they are; OnEnable rebuilds them on the next
        // opening.
        if (gameObject.activeInHierarchy)
            ShowLeagues();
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
        if (leagues == null)
            return;

        string selected = UI != null ? UI.activeLeagueName : string.Empty;
        foreach (LeagueItemData league in leagues.Values)
        {
            if (league.GameName != gameName)
                continue;

            GameObject o = (GameObject)Instantiate(LeagueItemPrefab);
            o.name = league.LeagueName;
            o.transform.parent = grid.transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;
            o.GetComponent<LeagueItem>().SetData(league);

            // The check compares names, so every listed league that has the active name is
            // checked.
            bool check = league.LeagueName == selected;
            Transform normal = o.transform.Find("Normal");
            Transform checkState = o.transform.Find("Check");
            if (normal != null) normal.gameObject.SetActive(!check);
            if (checkState != null) checkState.gameObject.SetActive(check);
        }

        grid.Reposition(false, false);
    }

    public void OnLeagueItemClick(LeagueItem item)
    {
        // UI is read before the popup closes itself, then the chosen league's data is handed over.
        SportsBookUI ui = UI;
        OnClickClose();
        if (ui != null)
            ui.ChangeLeagueItemTo(item.leagueItemData);
    }

    public void OnClickAll()
    {
        SportsBookUI ui = UI;
        OnClickClose();
        // A null league is how "all" is chosen.
        if (ui != null)
            ui.ChangeLeagueItemTo(null);
    }

    public override void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
