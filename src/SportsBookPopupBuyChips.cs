/*
 * Relays the buy-chips popup's confirm and cancel to the linked bet slip and reports the outcome
 * to user tracking; closing counts as cancel.
 */
using UnityEngine;

public class SportsBookPopupBuyChips : SportsBookPopup
{
    [SerializeField]
    private SportsBookBetSlip BetSlip;

    public override void OnClickClose()
    {
        OnClickBuyChipsCancel();
    }
    
    public void OnClickBuyChipsConfirm()
    {
        if (BetSlip != null)
        {
            BetSlip.OnClickBuyChipsConfirm();
            DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("스포츠북 BetSlip 머니부족 팝업", "Buy Chips 버튼");
        }
        // The group event ends on both paths, even with no slip set. Only a confirm with a slip
        // logs the one-off event first.
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("스포츠북 BetSlip 머니부족 팝업", false);
    }
    
    public void OnClickBuyChipsCancel()
    {
        if (BetSlip != null)
        {
            BetSlip.OnClickBuyChipsCancel();
        }
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("스포츠북 BetSlip 머니부족 팝업", false);
    }
}
