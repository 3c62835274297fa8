/// <summary>
/// Why a guest is asked to upgrade the account: BU = after buying chips (PopupShop, PopupSpecialOffer).
/// </summary>
public enum AccountWarningType
{
	BU
}
