/// <summary>
/// The poker bet buttons. BettingButton indexes its buttons array with these values and loops
/// from Die up to Max, so they run from 0 without gaps; the order is that of _BettingMASK.
/// </summary>
public class BettingDefine
{
	public enum BettingKind
	{
		Die = 0,
		Check,
		Call,
		BBing,
		Quarter,
		Half,
		Full,
		Max
	}
}
