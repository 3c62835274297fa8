/*
 * Wraps a payload in a NetMessage whose message id is an ActionKind value cast to uint.
 */
namespace App.Models
{
	public class ActionPacket : NetMessage
	{
		public ActionPacket()
		{
		}

		/// <summary>
		/// The int-to-uint cast keeps each listed kind's number unchanged, because every member of
		/// ActionKind is non-negative.
		/// </summary>
		public ActionPacket(ActionKind kind, IBinaryPacket payload) : base((uint)kind, payload)
		{
		}

		public enum ActionKind : int
		{
			Variant0	= 0,
			Variant1	= 1,
			Variant2	= 2,
			Variant3	= 3,
			Variant4	= 4,
			Variant5	= 5,
			Variant6	= 6,
			Variant7	= 7,
			Variant8	= 8,
			Variant9	= 9,
			Variant10	= 10,
			Variant11	= 11,
			Variant12	= 12,
			Variant13	= 13,
			AddPlayerNtf	= 2200,
			CheckTNMTChoice	= 2201,
			GetBoard	= 2202,
			GetBoardDetail	= 2203,
			GetChannelList	= 2204,
			GetCollectionBonus	= 2205,
			GetJackpotMoney	= 2206,
			GetMoney	= 2207,
			PlayersList	= 2208,
			ServerLogNtf	= 2209,
			TNMTLobbyInfo	= 2210,
			UpdatePlayersNtf	= 2211,
		}
	}
}
