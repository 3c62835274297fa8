namespace App.Models
{
	public enum ConnectionState
	{
		Disconnected,
		Connecting,
		Connected,
		Authenticating,
		Ready,
		Playing,
		Paused,
		Closed
	}
	public enum TournamentEvent
	{
		TNMT_EVENT_NONE,
		TNMT_SLOT_FREE_SPIN,
		TNMT_SLOT_BONUS_GAME,
		TNMT_SLOT_BIG_WIN,
		TNMT_SLOT_SUPER_WIN,
		TNMT_SLOT_MEGA_WIN
	}
	public enum SlotSymbol
	{
		Cherry,
		Lemon,
		Orange,
		Plum,
		Bell,
		Bar,
		Seven,
		Star,
		Wild
	}
	public enum LegacyCode
	{
		Unused = 7
	}
	public enum ToggleState
	{
		Off,
		On
	}
	/// <summary>
	/// None and Default both equal 0, so they compare equal and ToString may return either name;
	/// Small is 1.
	/// </summary>
	public enum BonusKind
	{
		None,
		Default = 0,
		Small,
		Medium,
		Large,
		Jackpot,
		Special
	}
	/// <summary>
	/// Waiting and Idle share the value 0; Running is 1.
	/// </summary>
	public enum MatchPhase
	{
		Waiting,
		Idle = 0,
		Running,
		Finished
	}
	/// <summary>
	/// Preflop and Start share 0, so Flop is 1.
	/// </summary>
	public enum HandStage
	{
		Preflop,
		Start = 0,
		Flop,
		Turn,
		River,
		Showdown,
		Betting1,
		Betting2,
		Betting3,
		Betting4,
		Betting5,
		Betting6
	}
	public enum SeatSide
	{
		Left,
		Right
	}
	public enum BoardZone
	{
		Zone0,
		Zone1,
		Zone2,
		Zone3,
		Zone4,
		Zone5,
		Zone6,
		Zone7,
		Zone8
	}
	public enum TableRole
	{
		Host,
		Dealer,
		Player,
		Observer,
		Spectator
	}
	public enum ResultKind
	{
		Win,
		Loss,
		Draw
	}
	public interface IBinaryPacket
	{
		void Deserialize(System.IO.MemoryStream ms);
		void Serialize(System.IO.MemoryStream ms);
	}
}
