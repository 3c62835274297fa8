using UnityEngine;

namespace TOURNAMENT
{
    /// <summary>
    /// Told when the poker money is below a channel's entry fee (TNMTLobbyMain.OnClickChannelItem).
    /// Its button opens the shop.
    /// </summary>
    public class PopupTNMTNotEnoughChips : PopupBase<PopupTNMTNotEnoughChips>
    {
        public void OnClickBuyChips()
        {
            OnClose();
            PopupTools.CreateShopPopup(PopupTools.Layer.NORMAL);
        }

        public void OnClickClose()
        {
            OnClose();
        }
    }
}
