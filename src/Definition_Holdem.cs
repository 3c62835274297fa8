/*
 * Declares the room exit reasons, the game and player state codes, two shared login flags and the
 * money currency and type enums. GameState builds each play state from bit fields: 0x01000000
 * marks a play state, a family bit such as 0x00004000 (betting) or 0x00200000 (blackjack multi)
 * picks the group, and the low bits number the step. A state can therefore be tested against a
 * family with a bitwise AND. PlayerState applies the same idea with 0x0100 as its game-player bit.
 * LoginStatus holds the only state here: two static bool fields that start false and that any code
 * can read or change.
 */
using System;
using UnityEngine;

#region MSG_DEF
// 방종료 및 변경 이유
public enum MSG_DEF : int
{
	/// <summary>
	/// Values are implicit and count up from 0 with no gaps. The reserve reasons take 1 to 9 and
	/// RESERVE_MAX is 10, so reason &gt; RESERVE_NONE &amp;&amp; reason &lt; RESERVE_MAX picks out
	/// a reserve reason.
	/// </summary>
	RESERVE_NONE = 0,
	RESERVE_EXIT,               // 종료하기
	RESERVE_OBSERVE,            // 관전모드로
	RESERVE_CHANGEROOM,         // 방 바꾸기
	RESERVE_CREATE_ROOM,        // 방 만들고
	RESERVE_JOIN_OTHERROOM,     // 다른방 들어가기
	RESERVE_JOIN_FRIENDROOM,    // 친구방 들어가기
	RESERVE_JOIN_INVITEDROOM,   // 초대방
	RESERVE_TOURNAMENT_LOBBY,   // 토너먼트 로비로
	RESERVE_SLOTMACHINE_LOBBY,	// 슬롯머신 로비로
	RESERVE_MAX,

	/// <summary>
	/// The exit reasons continue past RESERVE_MAX, at 11 (EXIT_NORMAL) through 19
	/// (EXIT_MAINTENANCE), so adding a reserve reason before RESERVE_MAX renumbers every exit
	/// reason.
	/// </summary>
	EXIT_NORMAL,                // 게임 완전 종료
	EXIT_NOMONEY,               // 머니 부족 종료
	EXIT_NOTABLEMONEY,
	EXIT_MINLIMITMONEY,         // MIN MONEY 리미트
	EXIT_MAXLIMITMONEY,         // MAX MONEY 리미트
	EXIT_DISCONNECT_AUTOPLAY,   // 접속종료
	EXIT_KICK_PLAYER,           // 강퇴
	EXIT_FORCEEXIT,				// 잠수 포스트킬
	EXIT_MAINTENANCE,			// 서버 점검
}
#endregion

#region PlayerState
// Game State
public enum GameState : int
{
	/// <summary>
	/// The only negative state, and as -1 it has every bit set, so a bitwise AND with any family
	/// mask below is nonzero for it. No state is 0, so default(GameState) has no name.
	/// </summary>
	GS_INVALID = -1,

	#region _GAME_CASINO_KOREA_TABLE : 맞고
	// ***************************************
	// _GAME_CASINO_KOREA_TABLE : 맞고
	// ***************************************

	GS_CKBM_STANDUP                             = 0x04000000,   // 67108864

	// 대기
	GS_WAIT_CANNOTPLAY                          = 0x04000000 | 0x0001,  // 67108865
	/// <summary>
	/// The wait states carry 0x04000000 and lack the 0x01000000 play bit, so (state &amp;
	/// 0x01000000) separates play states from them; GS_PURGE_VOTE_RESULT is 0x04000006 = 67108870.
	/// </summary>
	GS_WAIT_CANPLAY                             = 0x04000000 | 0x0002,  // 67108866
	GS_WAIT_GAMECLEAR                           = 0x04000000 | 0x0003,  // 67108867
	GS_GAME_INTERMISSION                        = 0x04000000 | 0x0004,  // 67108868 게임 인터미션
	GS_PURGE_VOTE                               = 0x04000000 | 0x0005,
	GS_PURGE_VOTE_RESULT                        = 0x04000000 | 0x0006,

	// Play group - 게임방단위로 플레이될때 변화하는 states
	GS_CKBM_PLAY                                = 0x01000000,       // 16777216
	/// <summary>
	/// These play steps carry no family bit, only the play bit plus a step number, e.g.
	/// GS_SELECT_HLS is 0x01000000 | 0x000A = 16777226.
	/// </summary>
	GS_SHOW_HLS                                 = 0x01000000 | 0x0001,  // 16777217
	GS_RESULT_CARDOPEN                          = 0x01000000 | 0x0002,  // 16777218
	GS_RESULT                                   = 0x01000000 | 0x0003,  // 16777219
	GS_END                                      = 0x01000000 | 0x0004,  // 16777220
	GS_START                                    = 0x01000000 | 0x0005,  // 16777221
	GS_DECK_CHANGE								= 0x01000000 | 0x0006,	// 16777222 7장 다지기
	GS_SHUFFLE                                  = 0x01000000 | 0x0007,  // 16777223
	GS_GIRI                                     = 0x01000000 | 0x0008,  // 16777224
	GS_ANTE                                     = 0x01000000 | 0x0009,  // 16777225
	GS_SELECT_HLS                               = 0x01000000 | 0x000A,  // 16777226

	// GOSTOP Action - GOSTOP 전용 - GAMERULESET의 MASK_GS_BETPREACTION, MASK_GIFTPERSONACTION과 개수를 일치시켜야함
	GS_CKBM_GOSTOP                              = 0x00001000,       // 4096
	/// <summary>
	/// The GO-STOP steps combine the play bit with GS_CKBM_GOSTOP (0x1000) and run from step 0x0 to
	/// 0xF, so GS_DECIDE_SUN is the base 16781312 itself.
	/// </summary>
	GS_DECIDE_SUN        	                    = 0x01001000 | 0x0000,  // 16781312
	GS_NOTIFY_SUN                               = 0x01001000 | 0x0001,  // 16781313
	GS_DEALCARD_GOSTOP                          = 0x01001000 | 0x0002,  // 16781314
	GS_AFTER_DEALING                            = 0x01001000 | 0x0003,  // 16781315
	GS_CHONGTONG_NAGARI                         = 0x01001000 | 0x0004,  // 16781316
	GS_ASK_CHONGTONG                            = 0x01001000 | 0x0005,  // 16781317
	GS_SELECT_THROWPAE                          = 0x01001000 | 0x0006,  // 16781318
	GS_ASK_SHAKE                                = 0x01001000 | 0x0007,  // 16781319
	GS_THROW_UPSET                              = 0x01001000 | 0x0008,  // 16781320
	GS_ASK_CHOICE_OF_2                          = 0x01001000 | 0x0009,  // 16781321
	GS_TAKE_PAE                                 = 0x01001000 | 0x000A,  // 16781322
	GS_ASK_MOVABLE10                            = 0x01001000 | 0x000B,  // 16781323
	GS_ASK_GO                                   = 0x01001000 | 0x000C,  // 16781324
	GS_NOTIFY_GO                                = 0x01001000 | 0x000D,  // 16781325
	GS_MISSION_SHOW                             = 0x01001000 | 0x000E,  // 16781326 특정 역의 조건이 충족됬을때 상세한 상황 (고2 성공, 띠, 쓰리고 실패 등) 을 보여줌
	GS_NEXTTURN                                 = 0x01001000 | 0x000F,  // 16781327

	// Choice Select - 고도리/비주얼 베팅 - GAMERULESET의 MASK_GS_CHOICESELECTACTION과 개수 일치시켜야함
	GS_CKBM_CHOICESELECT                        = 0x00002000,       // 8192
	GS_CHOICE                                   = 0x01002000 | 0x0000,  // 16785408
	GS_SELECT                                   = 0x01002000 | 0x0001,  // 16785409
	GS_CHOICESELECT                             = 0x01002000 | 0x0002,  // 16785410
	GS_SELECT_OPEN_SUDDA                        = 0x01002000 | 0x0003,  // 16785411

	// Betting - 홀덤/드로우 - 홀덤의경우 3개로 확장할 가능성 있음 GAMERULESET의 MASK_GS_BETTINGACTION과 개수 일치시켜야함
	GS_CKBM_BETTING                             = 0x00004000,       // 16384
	GS_BETTING                                  = 0x01004000 | 0x0000,  // 16793600
	GS_BETTING_LAST				                = 0x01004000 | 0x0001,	// 16793601

	// Dealcard - 베팅끝나고 나서 한번에 카드 나누는 것들 - 포커류만 해당 - GAMERULESET의 MASK_GS_DEALCARDACTION과 개수 일치시켜야함
	GS_CKBM_DEALCARD                            = 0x00008000,       // 32768
	GS_CKBM_DEALCARD_HIDDEN                     = 0x00000010,       // 16
	/// <summary>
	/// Dealcard states stack the play bit, the 0x8000 dealcard bit, a sub-bit (0x10 hidden, 0x40
	/// open, 0x80 community) and a step, e.g. 0x01000000 + 0x8000 + 0x40 + 0x2 = 16810050 for
	/// GS_DEALCARD_OPEN_5. The sub-bits lie inside the range of step numbers, so test them only
	/// together with the 0x8000 bit.
	/// </summary>
	GS_DEALCARD_HIDDEN_FIRST                    = 0x01008000|GS_CKBM_DEALCARD_HIDDEN|0x0000, //16810000
	GS_DEALCARD_HIDDEN_LAST                     = 0x01008000|GS_CKBM_DEALCARD_HIDDEN|0x0001, //16810001
	GS_CKBM_DEALCARD_OPEN                       = 0x00000040,       // 64
	GS_DEALCARD_OPEN                            = 0x01008000|GS_CKBM_DEALCARD_OPEN|0x0000,   //16810048
	GS_DEALCARD_OPEN_4                          = 0x01008000|GS_CKBM_DEALCARD_OPEN|0x0001,   //16810049
	GS_DEALCARD_OPEN_5                          = 0x01008000|GS_CKBM_DEALCARD_OPEN|0x0002,   //16810050
	GS_DEALCARD_OPEN_6                          = 0x01008000|GS_CKBM_DEALCARD_OPEN|0x0003,   //16810051
	GS_CKBM_DEALCARD_COMMUNITY                  = 0x00000080,       // 128
	GS_DEALCARD_COMMUNITY_BOMB                  = 0x01008000|GS_CKBM_DEALCARD_COMMUNITY|0x0000,  //16810112
	GS_DEALCARD_COMMUNITY_JOKER                 = 0x01008000|GS_CKBM_DEALCARD_COMMUNITY|0x0001,  //16810113
	GS_DEALCARD_COMMUNITY_8CARD                 = 0x01008000|GS_CKBM_DEALCARD_COMMUNITY|0x0002,  //16810114

	// Sudda - 섯다류 - GAMERULESET의 MASK_GS_SUDDAACTION과 개수 일치시켜야함
	GS_CKBM_SUDDA                               = 0x00020000,           // 131072
	GS_SUDDA_ASK_JOIN_REMATCH                   = 0x01020000 | 0x0000,  // 16908288
	GS_SUDDA_REMATCH                            = 0x01020000 | 0x0001,  // 16908289
	GS_SUDDA_SELECT_RANK                        = 0x01020000 | 0x0002,  // 16908290

	// 바꾸기류 - GAMERULESET의 MASK_GS_CARDCHANGEACTION과 개수 일치시켜야함
	GS_CKBM_CARD_CHANGE                         = 0x00040000,           // 262144
	GS_CARD_CHANGE_1                            = 0x01040000 | 0x0000,  // 17039360
	GS_CARD_CHANGE_2                            = 0x01040000 | 0x0001,  // 17039361
	GS_CARD_CHANGE_3                            = 0x01040000 | 0x0002,  // 17039362

	// Break - 중도 퇴장시 - Lobby로 갈때도 확인 GAMERULESET의 MASK_GS_BREAKACTION과 개수 일치시켜야함
	GS_CKBM_BREAK                               = 0x00010000,           // 65536
	GS_BETTING_BREAK                            = 0x01010000 | 0x0000,  // 16842752
	GS_BETTING_READY                            = 0x01010000 | 0x0001,  // 16842753
	GS_CHOICE_BREAK                             = 0x01010000 | 0x0002,  // 16842754
	GS_CARD_CHANGE_BREAK                        = 0x01010000 | 0x0003,  // 16842755

	#endregion

	#region _GAME_CASINO_KOREA_TABLE2 : 바둑이, 비디오뽀커, 하이로우(Profile2 + Profile3)
	// ***************************************
	// _GAME_CASINO_KOREA_TABLE2 : 바둑이, 비디오뽀커, 하이로우(Profile2 + Profile3)
	// ***************************************

	// Chance Game - 하이로우(Profile2 + Profile3) - 찬스게임 - GAMERULESET의 MASK_GS_CHANCEGAMEACTION과 개수 일치시켜야함
	GS_CKBM_BACCARAT                            = 0x00100000,           // 1048576
	GS_CHANCE_GAME_SELECT_PB                    = 0x01100000 | 0x0000,  // 17825792

	// 하이로우 - GAMERULESET의 MASK_GS_HIGHLOWPOKERACTION과 개수 일치시켜야함
	GS_BETTING_0                                = 0x01104000 | 0x0000,  // 17842176
	GS_BETTING_0_RTT                            = 0x01104000 | 0x0001,  // 17842177
	GS_BETTING_1                                = 0x01104000 | 0x0002,  // 17842178
	GS_BETTING_1_RTT                            = 0x01104000 | 0x0003,  // 17842179
	/// <summary>
	/// These use the dealcard bit 0x8000 with steps 0x40 to 0x45, each of which includes 0x40, the
	/// same bit as GS_CKBM_DEALCARD_OPEN.
	/// </summary>
	GS_DEALCARD_START                           = 0x01108000 | 0x0040,  // 17858624
	GS_DEALCARD_BREAK                           = 0x01108000 | 0x0041,  // 17858625
	GS_DEALCARD_HIDDENS                         = 0x01108000 | 0x0042,  // 17858626
	GS_BCR_SETTLEMENT                           = 0x01108000 | 0x0043,  // 17858627
	GS_BCR_TABLESTUFF                           = 0x01108000 | 0x0044,  // 17858628
	GS_BETTING_ABORT                            = 0x01108000 | 0x0045,  // 17858629

	// Other names the baccarat code uses for the states above.
	GS_BCR_BETTING_0                            = GS_BETTING_0,
	GS_BCR_BETTING_0_RTT                        = GS_BETTING_0_RTT,
	GS_BCR_CHANCEGAME_SELECT_PB                 = GS_CHANCE_GAME_SELECT_PB,
	GS_BCR_RESULT_HAND                          = GS_DEALCARD_START,
	GS_PLAYRESULT                               = GS_RESULT,

	#endregion

	#region _GAME_CASINO_KOREA_TABLE3 : 블랙잭멀티, 슬롯머신
	// ***************************************
	// _GAME_CASINO_KOREA_TABLE3 : 블랙잭멀티, 슬롯머신
	// ***************************************

	GS_CKBM_BLACKJACKMULTI                      = 0x00200000,           // 2097152
	/// <summary>
	/// Blackjack multi states run from step 0x00 to 0x17. Steps 0x10 to 0x17 (GS_PLAYERHAND_HIT
	/// onward) carry the 0x10 bit that also forms GS_CKBM_DEALCARD_HIDDEN, so that bit alone does
	/// not identify a hidden deal.
	/// </summary>
	GS_BLACKJACKMULTI                           = 0x01200000 | 0x0000,  // 18874368
	GS_MISSION_GAME                             = 0x01200000 | 0x0001,  // 18874369
	GS_CARDSHOE_SHUFFLE                         = 0x01200000 | 0x0002,  // 18874370
	GS_BETTING_MAIN                             = 0x01200000 | 0x0003,  // 18874371
	GS_BETTING_MAIN_RTT                         = 0x01200000 | 0x0004,  // 18874372
	/// <summary>
	/// A second name for GS_BETTING_MAIN_RTT; the two compare equal.
	/// </summary>
	GS_BETTING_RTT_0                            = GS_BETTING_MAIN_RTT,
	GS_MISSION_GAME_REWARD                      = 0x01200000 | 0x0005,  // 18874373
	GS_DEALCARD_MAIN                            = 0x01200000 | 0x0006,  // 18874374
	GS_DEALERHAND                               = 0x01200000 | 0x0007,  // 18874375
	GS_DEALERHAND_ISACE                         = 0x01200000 | 0x0008,  // 18874376
	GS_SETTLEMENT_INSURANCE                     = 0x01200000 | 0x0009,  // 18874377
	GS_DEALERHAND_ISTEN                         = 0x01200000 | 0x000A,  // 18874378
	GS_PLAYERHAND                               = 0x01200000 | 0x000B,  // 18874379
	GS_PLAYERHAND_ABORT                         = 0x01200000 | 0x000C,  // 18874380
	GS_PLAYERHAND_2CARDS                        = 0x01200000 | 0x000D,  // 18874381
	GS_PLAYERHAND_ISDONE                        = 0x01200000 | 0x000E,  // 18874382
	GS_PLAYERHAND_CHOICE                        = 0x01200000 | 0x000F,  // 18874383
	GS_PLAYERHAND_HIT                           = 0x01200000 | 0x0010,  // 18874384
	GS_PLAYERHAND_STAND                         = 0x01200000 | 0x0011,  // 18874385
	GS_PLAYERHAND_DOUBLEDOWN                    = 0x01200000 | 0x0012,  // 18874386
	GS_PLAYERHAND_SPLIT                         = 0x01200000 | 0x0013,  // 18874387
	GS_PLAYERHAND_ILLEGAL                       = 0x01200000 | 0x0014,  // 18874388
	GS_PLAYERHAND_DONE                          = 0x01200000 | 0x0015,  // 18874389
	GS_SETTLEMENT                               = 0x01200000 | 0x0016,  // 18874390
	GS_TABLESTUFF                               = 0x01200000 | 0x0017,  // 18874391

	GS_CKBM_SLOTMACHINE                         = 0x00400000,           // 4194304
	/// <summary>
	/// Slot machine states use family bit 0x00400000 with steps 0 to 2.
	/// </summary>
	GS_SLOTMACHINE                              = 0x01400000 | 0x0000,  // 20971520
	GS_SPIN                                     = 0x01400000 | 0x0001,  // 20971521
	GS_FREESPIN                                 = 0x01400000 | 0x0002,  // 20971522
	#endregion
}
#endregion

#region _Sudda_CardProperty
/// <summary>
/// Declared at namespace level with no access modifier, so the type is internal, as is
/// _TZGIRI_KIND.
/// </summary>
enum _Sudda_CardProperty : int
{
	MAX_SUDDA_GROUP = 10,
}
#endregion

#region _TZGIRI_KIND
enum _TZGIRI_KIND : int
{
	/// <summary>
	/// Implicit values 0 to 3 in the listed order.
	/// </summary>
	TZGIRI_NONE = 0,
	TZGIRI_NORMAL,
	TZGIRI_TUNG,
	TZGIRI_COMPLEX
}
#endregion

#region PlayerState
public enum PlayerState : int
{
	/// <summary>
	/// PS_WAIT is 0 and so the default, while PS_GIVEUP (1) lacks the 0x0100 bit. So (state &amp;
	/// PS_CK_GAMEPLAYER) != 0 holds for PS_PLAYING through PS_ASK_GO (257 to 273), and also for
	/// PS_INVALID, whose -1 has every bit set.
	/// </summary>
	PS_INVALID = -1,

	PS_WAIT = 0,
	PS_GIVEUP = 1,

	PS_CK_GAMEPLAYER                            = 0x0100,           // 256
	PS_PLAYING                                  = 0x0100 | 0x0001,  // 257
	PS_RESULT                                   = 0x0100 | 0x0002,  // 258
	PS_DEALCARD_HIDDEN_FIRST                    = 0x0100 | 0x0003,  // 259
	PS_DEALCARD_OPEN_FIRST                      = 0x0100 | 0x0004,  // 260
	PS_SELECTING_OPEN                           = 0x0100 | 0x0005,  // 261
	PS_SELECTING_HLS                            = 0x0100 | 0x0006,  // 262
	PS_BETTING                                  = 0x0100 | 0x0007,  // 263
	PS_SELECTING_RANK                           = 0x0100 | 0x0008,  // 264
	PS_SELECT_CHANGECARDS                       = 0x0100 | 0x0009,  // 265
	PS_SHOW_CHANGECARDS                         = 0x0100 | 0x000A,  // 266
	PS_SELECT_SUNPAE                            = 0x0100 | 0x000B,  // 267
	PS_ASK_CHONGTONG                            = 0x0100 | 0x000C,  // 268
	PS_SELECT_THROWPAE                          = 0x0100 | 0x000D,  // 269
	PS_ASK_SHAKE                                = 0x0100 | 0x000E,  // 270
	PS_ASK_CHOICE_OF_2                          = 0x0100 | 0x000F,  // 271
	PS_ASK_MOVABLE10                            = 0x0100 | 0x0010,  // 272
	PS_ASK_GO                                   = 0x0100 | 0x0011,  // 273
}
#endregion

#region LoginStatus
/// <summary>
/// As a static class it holds one copy of each field, shared by all code that names LoginStatus.
/// </summary>
public static class LoginStatus
{
	/// <summary>
	/// Public and writable with no accessor, so any code may change it at any time.
	/// </summary>
	public static bool migrateTorbetia = false;
	public static bool loginTorbetia = false;
}
#endregion

#region MoneyCurrency
public enum MoneyCurrency : int
{
	/// <summary>
	/// Implicit values: None is 0, then Won to PokerMoney take 1 to 4 in listed order, so
	/// reordering the members changes the numbers they stand for.
	/// </summary>
	None = 0,
	Won,
	Dollar,
	Yen,
	PokerMoney
}
#endregion

#region MoneyType
public enum MoneyType : int
{
	/// <summary>
	/// OneUnit is 0, so a new MoneyType field defaults to OneUnit rather than to a none value.
	/// </summary>
	OneUnit = 0,
	Normal,
	FullMoney
}
#endregion
