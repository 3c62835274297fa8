/// <summary>
/// Which shop-button offer a user sees, chosen from the shop's user class (ShopButton.OnShopInfo).
/// </summary>
public enum BuyUserType
{
	Normal,
	TimeSale_StarterPack,
	TimeSale_Discount30,
	TimeSale_Discount50,
	TimeSale_SeasonEvent
}
