using UnityEngine;

/// <summary>
/// Tells that the odds of picks in the bet slip have changed; confirming takes the new odds.
/// </summary>
public class SportsBookPopupUpdate : SportsBookPopup
{
    [SerializeField]
    private SportsBookBetSlip BetSlip;

    public void OnClickUpdateConfirm()
    {
        if (BetSlip != null)
            BetSlip.OnClickUpdateConfirm();
    }

    public override void OnClickClose()
    {
        SportsBookUI ui = ParentUI;
        if (ui != null)
            ui.ShowPopupUpdate(false);
    }
}
