namespace SlotMachine.TYPE.G00
{
	/// <summary>
	/// Tags of the G00 slot messages (group GameCaroIIMessage). The requests use the tags the GRC
	/// routes (1 game info, 3 betting, 4 spin, 6 bonus pick); the answers have their own tags.
	/// </summary>
	public enum SlotMessageID : uint
	{
		CLIENT_TO_SLOT_REQUEST_GAMEINFO = 1,
		CLIENT_TO_SLOT_REQUEST_BETTING = 3,
		CLIENT_TO_SLOT_REQUEST_SPIN = 4,
		CLIENT_TO_SLOT_REQUEST_BONUS = 6,

		SLOT_TO_CLIENT_RECONNECTION_GAMEINFO = 2,
		SLOT_TO_CLIENT_RESPONSE_BETTING = 13,
		SLOT_TO_CLIENT_RESPONSE_SPIN = 14,
		SLOT_TO_CLIENT_RESPONSE_BONUS = 16,
	}
}
