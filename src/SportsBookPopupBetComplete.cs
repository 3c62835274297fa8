/*
 * Relays this popup's buttons to the linked bet slip. Closing counts as cancel, and each call is
 * skipped when no slip is assigned.
 */
using UnityEngine;

public class SportsBookPopupBetComplete : SportsBookPopup
{
    [SerializeField]
    private SportsBookBetSlip BetSlip;

    public override void OnClickClose()
    {
        OnClickPlaceBetNowCancel();
    }

    public void OnClickPlaceBetNowCancel()
    {
        if (BetSlip != null)
        {
            BetSlip.OnClickPlaceBetNowCancel();
        }
    }
    
    public void OnClickPlaceBetNowConfirm()
    {
        if (BetSlip != null)
        {
            BetSlip.OnClickPlaceBetNowConfirm();
        }
    }
}
