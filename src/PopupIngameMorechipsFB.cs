/*
 * Shows one in-game recommended product, with a button that starts account migration to Facebook.
 * Awake registers for purchase verification and shop info updates. Initialize stores the product
 * position and category, then fills the single product item; each shop info update refills it with
 * the same key rules. OnFBConnect logs a tracking event and starts migration, and the migration
 * callback closes the popup, which ends the tracking group begun in Initialize.
 */
using UnityEngine;

//인게임 상품 추천 FB 팝업
public class PopupIngameMorechipsFB : PopupBase<PopupIngameMorechipsFB>
{
    [SerializeField]
    private PopupProductItem productItems = null;
    private uint category;
    /// <summary>
    /// Position in the config list whose product should end up shown; RefreshList stops there.
    /// </summary>
    private uint productNo;

    protected override void Awake()
    {
        DrareVo.Network.NmZalderenMonoSingleton<InAppBuy>.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);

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

    public void Initialize(uint ssn, uint category, uint product_no = 0)
    {
        productNo = product_no;
        // Series from 500 up to 599 always use category 1; other series keep the passed category.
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
        // Uses the event list while the shop event is active for a user class other than "1",
        // otherwise the list for the user's class and category.
        if (DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.shopEventInfo.isActive == true &&
            DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass != "1")
            key = string.Format("productlist.event.{0}", category);
        else
            key = string.Format("productlist.class.{0}.{1}", DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass, category);

        string[] iapIds = null;
        DrareVo.Common.ZalbeZa<GalvelioConfig>.Instance.GetGameConfig(key, ref iapIds, ',');

        for (int i = 0; iapIds != null && i < iapIds.Length; ++i)
        {
            ProductInfo info = null;
            if (DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.ShopInfoData.saleList.TryGetValue(iapIds[i], out info))
            {
                productItems.Set(info);
                // Every matched id overwrites the single item, and the loop stops once the matched
                // index equals productNo. Example: ids A,B,C all on sale with productNo 1 gives
                // Set(A), Set(B) and stops, showing B. If that position is missing from the sale
                // list, the last later match stays shown.
                if (productNo == i)
                    break;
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

    /// <summary>
    /// Matches the migration callback signature and closes whatever the success flag is.
    /// </summary>
    void Close(bool close)
    {
        this.OnClose();
    }

    public void OnFBConnect()
    {
        // The tracking event is logged before migration starts.
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("인게임 상품추천 팝업", "FB 아이콘 클릭");
        DrareVo.Network.NmZalderenMonoSingleton<MembershipManager>.Instance.MigrateToFacebook(Close);
    }
}
