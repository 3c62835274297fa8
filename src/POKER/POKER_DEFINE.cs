/*
 * Internal poker codes: card indices 52 and 53 for hidden and joker cards, and betting-round codes
 * 0 to 5.
 */
namespace POKER
{
	internal enum CARD_INDEX
	{
		HIDDEN_INDEX = 52,
		JOKER_INDEX = 53
	}
	internal enum BETTING_TYPE
	{
		BETTING_ANTE,
		BETTING_4,
		BETTING_5,
		BETTING_6,
		BETTING_EXTRA,
		BETTING_7
	}
}
