/*
 * Shows a first-purchase offer popup filled with products from a comma-separated game-config list,
 * and closes itself once a purchase is verified. Awake registers OnPurchaseVerify with the in-app
 * purchase singleton before the base popup setup. Start then fills each product slot from the
 * shop's sale list and opens a tracking group. OnClose ends that group, clears the tracking name
 * shared by product items and lets the lobby run its continuous-popup check.
 */
using UnityEngine;

public class PopupFirstPurchase : PopupBase<PopupFirstPurchase>
{
    [SerializeField]
    private PopupProductItem[] productItems = null;

    protected override void Awake()
    {
        // Registered in Awake, before Start fills the slots, so a verification result is received
        // even if the products are still loading; OnDestroy removes it by the same key.
        DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);

        base.Awake();
    }

    protected override void Start()
    {
        string[] iapIds = null;
        // The config value is split on commas into iapIds, and slot i shows product iapIds[i], so
        // the config order decides the slot order.
        DrareVo.Common.ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("productlist.NBU", ref iapIds, ',');
        // With no configured list there is nothing to offer, so the popup closes at once and skips
        // tracking.
        if (iapIds == null)
        {
            OnClose();
            return;
        }
        for (int i = 0; i < productItems.Length; ++i)
        {
            ProductInfo info = null;
            if (DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.saleList.TryGetValue(iapIds[i], out info))
            {
                productItems[i].Set(info);
            }
            else
            {
                // A product id that is not in the sale list closes the popup and stops filling, so
                // later slots stay unset.
                OnClose();
                break;
            }
        }

        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("첫구매 유도팝업");
        // The static tracking name is read by every PopupProductItem, so OnClose must clear it or
        // other popups would log under this name.
        PopupProductItem.TrackEventName = "첫구매 유도팝업";

        base.Start();
    }

    protected override void OnDestroy()
    {
        // IsActive is checked first so removal does not touch a purchase singleton that is no
        // longer active.
        if (DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.IsActive == true)
            DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);

        base.OnDestroy();
    }

    protected override void OnDisable()
    {
        if (DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.IsActive == true)
            DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.Instance.OnPurchaseResultStart(null);

        base.OnDisable();
    }

    private void OnClickMoreProducts()
    {
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("첫구매 유도팝업", "More Products 버튼");

        OnClose();
        PopupShop popup = PopupTools.CreateShopPopup(PopupTools.Layer.NORMAL);
    }

    public void OnPurchaseVerify(object message)
    {
        // A verified purchase hides the loading indicator and closes the popup.
        PopupTools.ShowLoading(false);
        
        OnClose();
    }

    public override void OnClose()
    {
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("첫구매 유도팝업");
        PopupProductItem.TrackEventName = string.Empty;

        // The lobby check runs only while the lobby UI exists, before the base close.
        if (LobbyUI.IsActive == true)
            LobbyUI.Instance.CheckLobbyContinuousPopup();

        base.OnClose();
    }
}
