using App.Models;

namespace TOURNAMENT
{
	/// <summary>
	/// A tournament player's play state in the players list (TagRecord2.Lives), the values of
	/// App.Models.TournamentPlayState.
	/// </summary>
	public enum EnPStatus
	{
		NONE = TournamentPlayState.TNMT_PLAY_NONE,
		START = TournamentPlayState.TNMT_PLAY_START,
		PLAYING = TournamentPlayState.TNMT_PLAYING,
		END = TournamentPlayState.TNMT_PLAY_END,
	}
}
