/*
 * Hand ranks numbered from 0 upward; Max, at 12, equals the number of ranks before it.
 */
namespace PokerLogic
{
	public enum Rank
	{
		Top,
		OnePair,
		TwoPair,
		ThreeOfAKind,
		Straight,
		BackStraight,
		Mountain,
		Flush,
		FullHouse,
		FourOfAKind,
		StraightFlush,
		RoyalStraightFlush,
		Max
	}
}
