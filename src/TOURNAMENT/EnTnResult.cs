namespace TOURNAMENT
{
	/// <summary>
	/// How a player's tournament ended, as the room's eTnmt messages carry it (TimingInfo.Window.Count,
	/// Interval.Count). NONE: still playing.
	/// </summary>
	public enum EnTnResult
	{
		NONE = 0,
		NOCREDIT = 1,		// the tournament credit ran out
		TIMEOVER = 2,		// the tournament's time ran out
	}
}
