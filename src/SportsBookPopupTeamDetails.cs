/*
 * Switches a team popup between a betting tab and a team info tab, passing ids and match data on
 * to those tabs. SetBetId has to come before the popup is enabled, since OnEnable reads betId to
 * decide whether the betting tab button exists and which tab opens first.
 */
using UnityEngine;

/// <summary>
/// A team's details in two tabs: the match it was opened from (TapBetting, only with a bet id)
/// and the team's standing and fixtures (TapTeamInfo).
/// </summary>
public class SportsBookPopupTeamDetails : SportsBookPopup
{
    [SerializeField]
    private TapBetting tapBetting;
    [SerializeField]
    private TapTeamInfo tapTeamInfo;
    [SerializeField]
    private GameObject TabBetting;

    /// <summary>
    /// Nothing here clears it, so a bet id set for one opening still applies to later openings
    /// until SetBetId is called again.
    /// </summary>
    private string betId = null;

    public void SetTeamId(string teamId)
    {
        if (tapTeamInfo != null)
            tapTeamInfo.SetTeamId(teamId);
    }

    public void SetBetId(string id)
    {
        betId = id;
        if (tapBetting != null)
            tapBetting.SetBetId(id);
    }

    public void SetMatchbetItem(MatchBetItemData data)
    {
        if (tapBetting != null)
            tapBetting.SetMatchBetItem(data);
    }

    void OnEnable()
    {
        // With a null or empty bet id the betting tab button is hidden and the team info tab
        // opens.
        if (TabBetting != null)
            TabBetting.SetActive(!string.IsNullOrEmpty(betId));

        if (string.IsNullOrEmpty(betId))
            OnClickTabTeamInfo();
        else
            OnClickTabBetting();
    }

    public void OnClickTabBetting()
    {
        if (tapTeamInfo != null) tapTeamInfo.gameObject.SetActive(false);
        if (tapBetting != null) tapBetting.gameObject.SetActive(true);
    }

    public void OnClickTabTeamInfo()
    {
        if (tapBetting != null) tapBetting.gameObject.SetActive(false);
        if (tapTeamInfo != null) tapTeamInfo.gameObject.SetActive(true);
    }

    public override void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
