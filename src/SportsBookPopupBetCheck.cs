/*
 * Passes the OK click on to the linked bet slip's place-bet confirmation, if a slip is set.
 */
using UnityEngine;

public class SportsBookPopupBetCheck : SportsBookPopup
{
    [SerializeField]
    private SportsBookBetSlip BetSlip;

    public void OnClickBetCheckOk()
    {
        if (BetSlip != null)
        {
            BetSlip.OnClickPlaceBetNowConfirm();
        }
    }
}
