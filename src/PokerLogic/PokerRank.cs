/*
 * Builds the localized text that names a poker hand from a rank number and the hand's card values.
 * RankText casts each int to PokerCard, and the rank selects a localization key. The format uses
 * the names of the cards at fixed positions.
 */
using System.Collections.Generic;

namespace PokerLogic
{
	/// <summary>
	/// poker 족보 정보
	/// </summary>
	public static class PokerRank
	{
		#region Methods
		public static string RankText(int rank, List<int> cards)
		{
			string	text	= string.Empty;
			// The cards are cast, not validated; for ranks 0–4 and 7–10 at least one card is
			// needed, and index errors are thrown otherwise.
			PokerCard[]	pkc	= new PokerCard[cards.Count];
			for (int i = 0; i < cards.Count; i++)
				pkc[i] = (PokerCard)cards[i];

			switch (rank)
			{
				case 0:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.Top"), pkc[0].Name());							break;
				case 1:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.OnePair"), pkc[0].Name());					break;
				// Reads the first and third cards, so the list must hold the first pair at
				// positions 0–1 and the second pair at 2–3; for example K,K,5,5,x names K and 5.
				case 2:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.TwoPair"), pkc[0].Name(), pkc[2].Name());	break;
				case 3:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.ThreeOfAKind"), pkc[0].Name());			break;
				case 4:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.Straight"), pkc[0].Name());					break;
				case 5:		text = SettingSystem.Instance.Localize("Poker.RankText.BackStraight");												break;
				case 6:		text = SettingSystem.Instance.Localize("Poker.RankText.Mountain");													break;
				case 7:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.Flush"), pkc[0].Name());					break;
				// Reads the first and fourth cards; for example Q,Q,Q,7,7 names Q and 7, so the
				// triple must come first.
				case 8:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.FullHouse"), pkc[0].Name(), pkc[3].Name());	break;
				case 9:		text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.FourOfAKind"), pkc[0].Name());				break;
				case 10:	text = string.Format(SettingSystem.Instance.Localize("Poker.RankText.StraightFlush"), pkc[0].Name());				break;
				case 11:	text = SettingSystem.Instance.Localize("Poker.RankText.RoyalStraightFlush");										break;
			}

			// A rank outside 0–11 matches no case and returns an empty string.
			return text;
		}
		#endregion
	}
}
