namespace App.Models
{
	/// <summary>
	/// State of the blackjack multi-function bet button (PlaybackState.Level2): deal, re-deal with
	/// the previous stakes doubled, or re-bet the previous stakes; INIT shows deal disabled.
	/// </summary>
	public enum BlackjackGameplayStatus : int
	{
		BJM_GAMEPLAY_STATUS_INIT = 0,
		BJM_GAMEPLAY_STATUS_DEAL = 1,
		BJM_GAMEPLAY_STATUS_REDEAL = 2,
		BJM_GAMEPLAY_STATUS_REBET = 3,
	}

	/// <summary>
	/// Blackjack bet buttons (BJM_TAG_CG_BETBUTTON GridPosition.Column), numbered like the bet
	/// control's events (BJM_BetControl.BET_EVENT).
	/// </summary>
	public enum BlackjackCommand : int
	{
		BJM_CMD_RESET_PLACE = 1,
		BJM_CMD_RESET = 2,
		BJM_CMD_BET = 3,
		BJM_CMD_BET_DOUBLEDOWN = 4,
	}

	/// <summary>
	/// Client tags of the blackjack group besides ExtendedRequest.ExtendedKind's BJM_TAG_CG_*.
	/// </summary>
	public enum BlackjackPacket : int
	{
		NTF_BJM_ADVICE_CHOICE = 140,
	}

	/// <summary>
	/// Tags of the room-common group that the games send.
	/// </summary>
	public enum CommonPacket : int
	{
		REQ_SEAT = (int)MSG_TYPE.MT_SIT_DOWN,
	}

	/// <summary>
	/// Bet error codes of the local blackjack bet control, the same numbers as BetError (they are
	/// reported as BetError): NG = a button the current state does not take, DONEING = betting
	/// already done.
	/// </summary>
	public enum ee : int
	{
		BETERROR_NONE = (int)BetError.BETERROR_NONE,
		BETERROR_MONEY = (int)BetError.BETERROR_MONEY,
		BETERROR_PLACE = (int)BetError.BETERROR_PLACE,
		BETERROR_BETMIN = (int)BetError.BETERROR_BETMIN,
		BETERROR_BETMAX = (int)BetError.BETERROR_BETMAX,
		BETERROR_DONEING = (int)BetError.BETERROR_DONE,
		BETERROR_NG = (int)BetError.BETERROR_BUTTON,
	}

	/// <summary>
	/// Multi-function button state of the bet control, the same numbers as BlackjackGameplayStatus.
	/// </summary>
	public enum ed : int
	{
		BMF_NONE = (int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_INIT,
		BMF_DEAL = (int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_DEAL,
		BMF_REDEAL = (int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REDEAL,
		BMF_REBET = (int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REBET,
	}

	/// <summary>
	/// Bet buttons of the bet control, the same numbers as BlackjackCommand.
	/// </summary>
	public enum ec : int
	{
		BBT_RESETPLACE = (int)BlackjackCommand.BJM_CMD_RESET_PLACE,
		BBT_RESET = (int)BlackjackCommand.BJM_CMD_RESET,
		BBT_DEAL = (int)BlackjackCommand.BJM_CMD_BET,
		BBT_X2 = (int)BlackjackCommand.BJM_CMD_BET_DOUBLEDOWN,
	}
}
