/*
 * Internal Sudda codes: hidden card index 53, and three betting rounds numbered 0 to 2.
 */
namespace SUDDA
{
	internal enum CARD_INDEX
	{
		HIDDEN_INDEX = 53
	}
	internal enum BETTING_TYPE
	{
		BETTING_ANTE,
		BETTING_FIRST,
		BETTING_SECOND
	}
}
