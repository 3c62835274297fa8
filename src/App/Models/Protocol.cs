/*
 * Declares the integer codes shared by the app's models: connection states, tournament events,
 * slot symbols, seat sides, board zones, table roles and results. Several game enums give one
 * value more than one name, so a value can be reached through either name. The file also declares
 * a packet interface whose default methods pass the packet and a stream to MessageMarker.
 */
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
	/// <summary>
	/// Off/On and Player/Banker share the values 0 and 1, so turning a value back into a name may
	/// give the other pair's name.
	/// </summary>
	public enum ToggleState
	{
		Off,
		On,
		Player = 0,
		Banker = 1,
	}
	/// <summary>
	/// Two numberings over 0 to 5, size tiers and bet targets, plus uppercase aliases; a switch can
	/// hold only one case label for each value.
	/// </summary>
	public enum BonusKind
	{
		None,
		Default = 0,
		Small,
		Medium,
		Large,
		Jackpot,
		Special,
		Player = 0,
		PlayerPair = 1,
		Tie = 2,
		Banker = 3,
		BankerPair = 4,
		ALL = 5,
		PLAYERPAIR = PlayerPair,
		PLAYER = Player,
		TIE = Tie,
		BANKER = Banker,
		BANKERPAIR = BankerPair,
	}
	/// <summary>
	/// Waiting and Idle are both 0, Running is 1 and Finished is 2; the betting codes restart at
	/// 10, and Betting0 is an alias of BR_FIRST.
	/// </summary>
	public enum MatchPhase
	{
		Waiting,
		Idle = 0,
		Running,
		Finished,
		BR_FIRST = 10,
		Betting0 = BR_FIRST,
		Betting1 = 11,
		BR_DONE = 12,
		BR_MAX = 13,
	}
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
		Betting6,
		Pass = 0,
		Reset = 1,
		Deal = 2,
		Rebet = 3,
		RebetDouble = 4,
		Cancel = 5,
		BB_PASS = Pass,
		BB_RESET = Reset,
		BB_DEAL = Deal,
		BB_REBET = Rebet,
		BB_DOUBLE = RebetDouble,
		/// <summary>
		/// Each is Cancel plus a BonusKind value: PlayerPair gives 6, Tie 7, Banker 8 and
		/// BankerPair 9, while Player gives 5, the same value as Cancel and Betting1.
		/// </summary>
		BB_UNBET_PLAYERPAIR = Cancel + (int)BonusKind.PlayerPair,
		BB_UNBET_PLAYER = Cancel + (int)BonusKind.Player,
		BB_UNBET_TIE = Cancel + (int)BonusKind.Tie,
		BB_UNBET_BANKER = Cancel + (int)BonusKind.Banker,
		BB_UNBET_BANKERPAIR = Cancel + (int)BonusKind.BankerPair,
		BB_CHIPBET = 10,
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
		Zone8,
		NONE = 0,
		// Bet errors (BETERROR): BaccaratBettingZoneButton shows 7 as the zone's minimum, 8 as its maximum.
		MIN = Zone7,
		/// <summary>
		/// MAX is implicitly 8, the same value as Zone8; the codes after it run from 9 to 13.
		/// </summary>
		MAX,
		MINUS,
		NOMONEY,
		NOTBETTABLE,
		NOTCLICKABLE,
		DONE,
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
		/// <summary>
		/// Default interface bodies, reached only through an IBinaryPacket reference, hand this
		/// packet and the stream to MessageMarker unless an implementing type defines its own.
		/// </summary>
		void Deserialize(System.IO.MemoryStream ms) { MessageMarker.WritePacket(this, ms); }
		void Serialize(System.IO.MemoryStream ms) { MessageMarker.ReadPacket(this, ms); }
	}
}
