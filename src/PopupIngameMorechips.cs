/*
 * Shows in-game recommended products taken from a config list chosen by shop event state, user
 * class and category. Awake registers for purchase verification and shop info updates. Initialize
 * sets the category, fills the slots and opens a tracking group. Each shop info update refills the
 * slots with the same key rules, and OnClose ends the group and clears the shared tracking name.
 */
using UnityEngine;

//인게임 상품 추천 팝업
public class PopupIngameMorechips : PopupBase<PopupIngameMorechips>
{
    [SerializeField]
    private PopupProductItem[] productItems = null;
    /// <summary>
    /// Set only in Initialize; RefreshList reads it on every shop info update.
    /// </summary>
    private uint category;

    protected override void Awake()
    {
        DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);

        // Subscribed in Awake and removed in OnDestroy, so slots refresh whenever new shop data
        // arrives while the popup exists.
        DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.OnShopInfo += OnShopInfo;

        base.Awake();
    }

    protected override void OnDestroy()
    {
        if (DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.IsActive == true)
            DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);

        if (DrareVo.Common.ZalbeZa<ContentsInfo>.IsActive == true)
            DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.OnShopInfo -= OnShopInfo;

        base.OnDestroy();
    }

    protected override void OnDisable()
    {
        if (DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.IsActive == true)
            DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.Instance.OnPurchaseResultStart(null);

        base.OnDisable();
    }

    public void Initialize(uint ssn, uint category)
    {
        // Example: ssn 512 forces category 1 whatever was passed; ssn 600 keeps the passed
        // category.
        if (500 <= ssn && ssn < 600) //SSN_MONOPOLY(500) ~ SSN_PATTERN_POKER(600)   모노시리즈 게임(무료게임방 제외)
            this.category = 1;
        else
            this.category = category; //1: 추천상품, 2: MostPopular, 3: BestValue, 4: SpecialPackage

        RefreshList();

        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("인게임 상품추천 팝업");
        PopupProductItem.TrackEventName = "인게임 상품추천 팝업";
    }

    private void OnShopInfo(ShopInfo shopInfoData)
    {
        RefreshList();
    }

    private void RefreshList()
    {
        string key = string.Empty;
        // Example: event active and user class "3", category 2 gives "productlist.event.2"; event
        // inactive, or class "1", gives "productlist.class.1.2" for class 1, category 2.
        if (DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.shopEventInfo.isActive == true &&
            DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass != "1")
            key = string.Format("productlist.event.{0}", category);
        else
            key = string.Format("productlist.class.{0}.{1}", DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass, category);

        string[] iapIds = null;
        DrareVo.Common.ZalbeZa<GalvelioConfig>.Instance.GetGameConfig(key, ref iapIds, ',');

        // A null list leaves every slot as it was; an id missing from the sale list skips only
        // that slot, so slot i always matches position i in the config list.
        for (int i = 0; iapIds != null && i < iapIds.Length; ++i)
        {
            ProductInfo info = null;
            if (DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.saleList.TryGetValue(iapIds[i], out info))
            {
                productItems[i].Set(info);
            }
        }
    }

    public void OnPurchaseVerify(object message)
    {
    }

    public override void OnClose()
    {
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("인게임 상품추천 팝업");
        PopupProductItem.TrackEventName = string.Empty;

        base.OnClose();
    }
}
