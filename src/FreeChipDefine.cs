/// <summary>
/// Kinds of RequestSomething used by the free-chip buttons; the values are those
/// RewardMissionItemMessenger sends for the same messenger invite (kind 2, type 15).
/// </summary>
public enum eUserType
{
	FACEBOOK = 2
}

public enum eAloneMessageType
{
	BonusChip = 15
}
