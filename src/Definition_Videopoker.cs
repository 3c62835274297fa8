using App.Models;

/// <summary>
/// Message kinds of video poker (group GroupId.GID_VIDEOPOKER) and of its keno side bet
/// (GroupId.GID_KENO). CS = client to server, SC = server to client. Besides these, the client
/// sends three plain tags in GID_VIDEOPOKER: 9 = hold a card (int slot, int 0/1), 12 = try the
/// double-up, 14 = double-up choice (int VideopokerLogic.RankDouble).
/// </summary>
public enum EVMessageKind : uint
{
	VMK_CS_RESET_REQ = 1,
	VMK_SC_RESET_ANS = 2,				// RoomStatusInfo {Index error, Level next VideopokerState, Timestamp chips}
	VMK_SC_DEAL_ANS = 5,				// BetRecord {Id error, Round next state, Codes 5 cards, Detail keno buy state}
	VMK_SC_CHANGE_ANS = 7,				// SeatList {Seat error, Slot next state, Values the cards for the unheld slots}
	VMK_SC_DTT_RESET_ANS = 11,			// int error, int next state
	VMK_SC_DTT_TRY_ANS = 13,			// int error, int next state, int left card
	VMK_SC_DTT_SELECT_ANS = 15,			// int error, int next state, int right card
	VMK_CS_SNAPSHOT_REQ = 16,
	VMK_SC_SNAPSHOT_ANS = 17,			// RoomState
	VMK_SC_PLAYERINFO_ON_RESULT = 18,	// FollowBetWrapper

	VMK_CS_KENO_BUY_REQ = 21,			// Selection {Items cards, Offset stake, Count repeats, Enabled reservation}
	VMK_SC_KENO_BUY_ANS = 22,			// int error
	VMK_SC_KENO_RESET_NTF = 23,
}

/// <summary>Requests of the video poker table (GroupId.GID_VIDEOPOKER).</summary>
public enum VP_PkCase : uint
{
	ResetReq = EVMessageKind.VMK_CS_RESET_REQ,
	BetReq = 3,				// TableInfo {Version chip money}
	DealReq = 4,
	DrawReq = 6,
	AutoSelectReq = 8,		// int auto hold 0/1, int applied to this hand 0/1
}

/// <summary>Requests of the room's common game group (GroupId.Game).</summary>
public enum CM_PkCase : uint
{
	UI_EVENT = 5,			// int NmEventUIType
}

public enum NmEventUIType
{
	ETYPE_CLOSE = 1,
}

/// <summary>Group of the game's own messages.</summary>
public static class ProGame
{
	public const GroupId GName = GroupId.GID_VIDEOPOKER;
}

/// <summary>Group of the room's common game messages.</summary>
public static class ProCommon
{
	public const GroupId GName = GroupId.Game;
}
