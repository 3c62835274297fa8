/*
 * Declares the high/low/swing choice and the betting flags; BET_RAISE_MASK (0x0FF8) covers
 * BET_BBing (8) through BET_Allin (1024), while RAISE_TOONG to CALL_SIDEMONEY reuse 1 to 3.
 */
using UnityEngine;

#region _HighLowPoker_HLS
enum _HighLowPoker_HLS : int
{
	HLS_NONE = 0,
	HLS_HIGH,
	HLS_LOW,
	HLS_SWING
}
#endregion

#region _BettingMASK
//----------------------------------------
// CKMessage : 베팅값
//----------------------------------------
public enum _BettingMASK : int
{
	// 단순 마스킹
	BET_Die = 1,
	BET_Check = 2,
	BET_Call = 4,
	BET_BBing = 8,


	BET_DDaDang = 16,
	BET_Quarter = 32,
	BET_Half = 64,
	BET_Full = 128,


	BET_BigRaise = 256,
	BET_SmallRaise = 512,
	BET_Allin = 1024,
	BET_RAISE_MASK = 0x0FF8,

	// 추가속성 마스킹
	RAISE_TOONG = 1,
	RAISE_ALLIN = 2,
	CALL_SIDEMONEY = 3,
}
#endregion
