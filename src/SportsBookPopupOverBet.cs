using UnityEngine;

/// <summary>
/// Tells that today's bet count is used up (SportsBookUI fills the message).
/// </summary>
public class SportsBookPopupOverBet : SportsBookPopup
{
    public override void OnClickClose()
    {
        SportsBookUI ui = ParentUI;
        if (ui != null)
            ui.ShowPopupOverBet(false);
    }
}
