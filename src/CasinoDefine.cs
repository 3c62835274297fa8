/// <summary>
/// Currency used to format chip amounts, set to poker money.
/// </summary>
public static class CasinoDefine
{
	public static MoneyCurrency MONEY_CURRENCY = MoneyCurrency.PokerMoney;
}
