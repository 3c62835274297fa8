/// <summary>
/// The places, besides a game, that a purchase is recorded for: the lobbies' service numbers.
/// </summary>
public enum GSSN
{
	TOURNAMENT = zalderen.GALVELIOGameSSN.NGSSN_TOURNAMENT_LOBBY,
	SLOT_MACHINE = zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_LOBBY,
}
