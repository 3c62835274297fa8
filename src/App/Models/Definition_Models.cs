/*
 * Int-backed enums for table seats, blackjack choices, dealer cues, bet and follow-bet errors,
 * message groups and tags, slot, bonus and video poker states, present and seat kinds, and server
 * result codes; the file has no methods and no shared state. Many enums give one value several
 * names (GroupId, BgmTrack, ProtocolKind, LogicalAddressType, SeatType, ResultCode and others).
 * Those names compare equal, and only one of them may label a case in a given switch. Every enum
 * has int as its underlying type, so casting any int succeeds even when no member carries that
 * number, and default(T) is 0 whether or not a member is named 0.
 */
namespace App.Models
{
	/// <summary>
	/// Eight seat values, 0 to 7, with SeatZero as the default.
	/// </summary>
	public enum TableStuffKind : int
	{
		SeatZero = 0,
		SeatOne = 1,
		SeatTwo = 2,
		SeatThree = 3,
		SeatFour = 4,
		SeatFive = 5,
		SeatSix = 6,
		SeatSeven = 7,
	}

	/// <summary>
	/// NONE is 0, so a new field or array element of this type reads as no choice; the four real
	/// choices run 1 to 4.
	/// </summary>
	public enum BlackjackChoice : int
	{
		BJM_CHOICE_NONE = 0,
		BJM_CHOICE_HIT = 1,
		BJM_CHOICE_STAND = 2,
		BJM_CHOICE_SPLIT = 3,
		BJM_CHOICE_DOUBLEDOWN = 4,
	}

	/// <summary>
	/// PayoutFirst and PayoutSecond both hold 5, so they compare equal and ToString on 5 may return
	/// either name. PayoutThird is 4, so declaration order is not ascending order, and no member is
	/// 0.
	/// </summary>
	public enum PayoutKind : int
	{
		PayoutFirst = 5,
		PayoutSecond = 5,
		PayoutThird = 4,
	}

	/// <summary>
	/// EventOne and EventOneAlt are both 1; the values run 1 to 5 with no member at 0, so
	/// default(TableEvent) has no name.
	/// </summary>
	public enum TableEvent : int
	{
		EventOne = 1,
		EventOneAlt = 1,
		EventTwo = 2,
		EventThree = 3,
		EventFour = 4,
		EventFive = 5,
	}

	public enum SpecialCardKind : int
	{
		/// <summary>
		/// The only member; default(SpecialCardKind) is 0 and has no name.
		/// </summary>
		SpecialCardFiftyTwo = 52,
	}

	/// <summary>
	/// NONE is 0, double-down guides take 1 to 4 and split guides take 5 to 8. So SPLIT_n equals
	/// DOUBLEDOWN_n plus 4, e.g. SPLIT_3 is 3 + 4 = 7, and value &gt;= DEALER_GUIDE_SPLIT_1 tells
	/// the two groups apart.
	/// </summary>
	public enum DealerGuideModel : int
	{
		DEALER_GUIDE_NONE = 0,
		DEALER_GUIDE_DOUBLEDOWN_1 = 1,
		DEALER_GUIDE_DOUBLEDOWN_2 = 2,
		DEALER_GUIDE_DOUBLEDOWN_3 = 3,
		DEALER_GUIDE_DOUBLEDOWN_4 = 4,
		DEALER_GUIDE_SPLIT_1 = 5,
		DEALER_GUIDE_SPLIT_2 = 6,
		DEALER_GUIDE_SPLIT_3 = 7,
		DEALER_GUIDE_SPLIT_4 = 8,
	}

	public enum DealerActionKind : int
	{
		/// <summary>
		/// Eleven values, 0 to 10 with no gaps; NONE is the default.
		/// </summary>
		DEALER_ACTION_NONE = 0,
		DEALER_ACTION_BET = 1,
		DEALER_ACTION_NOMOREBET = 2,
		DEALER_ACTION_HIDDEN = 3,
		DEALER_ACTION_SHUFFLE = 4,
		DEALER_ACTION_BLACKJACK = 5,
		DEALER_ACTION_TWENTYONE = 6,
		DEALER_ACTION_EXCELLENT_STAND = 7,
		DEALER_ACTION_UNFORTUNATE_STAND = 8,
		DEALER_ACTION_SUCCESSFUL_MISSION = 9,
		DEALER_ACTION_FAILED_MISSION = 10,
	}

	/// <summary>
	/// Holds the same numbers, 0 to 7, as TableStuffKind, but as a distinct type a value must be
	/// cast before it can be compared with a TableStuffKind.
	/// </summary>
	public enum TableStuff : int
	{
		SymbolZero = 0,
		SymbolOne = 1,
		SymbolTwo = 2,
		SymbolThree = 3,
		SymbolFour = 4,
		SymbolFive = 5,
		SymbolSix = 6,
		SymbolSeven = 7,
	}

	/// <summary>
	/// Two runs in one type: 0 to 3, then settlement results 10 to 12 and insurance results 13 to
	/// 14, with 4 to 9 unnamed. For example 12 is SETTLEMENT_RESULT_TIE, so a test for 10 &lt;=
	/// value &lt;= 12 picks out exactly the settlement results.
	/// </summary>
	public enum BonusKind2 : int
	{
		BonusZero = 0,
		BonusOne = 1,
		BonusTwo = 2,
		BonusThree = 3,
		SETTLEMENT_RESULT_WIN = 10,
		SETTLEMENT_RESULT_LOSE = 11,
		SETTLEMENT_RESULT_TIE = 12,
		INSURANCE_RESULT_WIN = 13,
		INSURANCE_RESULT_LOSE = 14,
	}

	public enum ViewMode : int
	{
		ViewZero = 0,
		ViewOne = 1,
		ViewTwo = 2,
		ViewThree = 3,
		ViewFour = 4,
		ViewFive = 5,
	}

	public enum ChipDenomination : int
	{
		ChipZero = 0,
		ChipOne = 1,
		ChipTwo = 2,
		ChipThree = 3,
		ChipFour = 4,
		ChipFive = 5,
	}

	public enum BetError : int
	{
		/// <summary>
		/// MIN (-1) and MAX (8) sit just outside the other codes, so every other member lies
		/// strictly between them, 0 to 7.
		/// </summary>
		BETERROR_MIN = -1,
		BETERROR_NONE = 0,
		BETERROR_MONEY = 1,
		BETERROR_PLACE = 2,
		BETERROR_BETMIN = 3,
		BETERROR_BETMAX = 4,
		BETERROR_STATE = 5,
		BETERROR_DONE = 6,
		BETERROR_BUTTON = 7,
		BETERROR_MAX = 8,
		/// <summary>
		/// A second name for 0, so success, no error and the default value are the same number.
		/// </summary>
		BETERROR_SUCCESS = BETERROR_NONE,
	}

	public enum Threshold : int
	{
		ThresholdFive = 5,
	}

	/// <summary>
	/// SUCCESS is the only positive value and every error is negative, -1 to -10, so result &lt; 0
	/// catches any failure; 0 has no name.
	/// </summary>
	public enum FollowBetResult : int
	{
		FOLLOWBET_SUCCESS = 1,
		FOLLOWBET_ERROR_MONEY = -1,
		FOLLOWBET_ERROR_ALREADY = -2,
		FOLLOWBET_ERROR_MAX_PLAYER = -3,
		FOLLOWBET_ERROR_MAX_FOLLOWER = -4,
		FOLLOWBET_ERROR_PLAYER_NOTFOUND = -5,
		FOLLOWBET_ERROR_FOLLOWER_NOTFOUND = -6,
		/// <summary>
		/// The four database codes take -7 to -10 in the order make query, execute query, set
		/// result, pop result.
		/// </summary>
		FOLLOWBET_ERROR_DB_MAKEQUERY = -7,
		FOLLOWBET_ERROR_DB_EXECUTEQUERY = -8,
		FOLLOWBET_ERROR_DB_DB_SETRESULT = -9,
		FOLLOWBET_ERROR_DB_DB_POPRESULT = -10,
	}

	public enum RetryLimit : int
	{
		RetryLimitTen = 10,
	}

	/// <summary>
	/// The names that different files give one in-room group share its value.
	/// </summary>
	public enum GroupId : int
	{
		/// <summary>
		/// The Step names cover 0 to 23, so every group number used below also has a Step name,
		/// e.g. GROUP_GAME (5) equals StepFive and GameCaroIIMessage (17) equals StepSeventeen; 0,
		/// 1 and 4 carry only Step names.
		/// </summary>
		StepZero = 0,
		StepOne = 1,
		StepTwo = 2,
		StepThree = 3,
		StepFour = 4,
		StepFive = 5,
		StepSix = 6,
		StepSeven = 7,
		StepEight = 8,
		StepNine = 9,
		StepTen = 10,
		StepEleven = 11,
		StepTwelve = 12,
		StepThirteen = 13,
		StepFourteen = 14,
		StepFifteen = 15,
		StepSixteen = 16,
		StepSeventeen = 17,
		StepEighteen = 18,
		StepNineteen = 19,
		StepTwenty = 20,
		StepTwentyOne = 21,
		StepTwentyTwo = 22,
		StepTwentyThree = 23,
		/// <summary>
		/// LNT_GALVELIO is 2, the same as StepTwo, and the nine names that follow all resolve to
		/// it, so only one of them may appear as a case label in a single switch.
		/// </summary>
		LNT_GALVELIO = 2,
		GameUser = LNT_GALVELIO,
		/// <summary>
		/// GroupId.Room is 2, while LogicalAddressType.Room is 3; the enum type decides which
		/// number the name means.
		/// </summary>
		Room = LNT_GALVELIO,
		COMMON = LNT_GALVELIO,
		GROUP_SERVER = LNT_GALVELIO,
		eSlotMachineBG = LNT_GALVELIO,
		GameLobbyServer = LNT_GALVELIO,
		User = LNT_GALVELIO,
		EPG_ANTISPAM = LNT_GALVELIO,
		SLO_02_NOMAL = LNT_GALVELIO,
		// The room's common game group (GameMain.OnRcvMsg): state change 1, next flow 2, chat 6,
		// refill 7, emoticon 8. GameModule keeps LNT_GALVELIO to itself, so it is a group of its own.
		Game = 3,
		GAME = Game,
		/// <summary>
		/// GROUP_GAME is 5, shared with BJM and IGA_C2S_REQ_BJM.
		/// </summary>
		GROUP_GAME = 5,
		BJM = GROUP_GAME,
		IGA_C2S_REQ_BJM = GROUP_GAME,
		GROUP_MANAGER = 6,
		/// <summary>
		/// GroupId.Baccarat is 7, while SeatType.Baccarat is 3; Advice, A_CSC_ADVICE_REQ, GF_SHORT
		/// and mpokergame also resolve to 7.
		/// </summary>
		Baccarat = 7,
		Advice = Baccarat,
		A_CSC_ADVICE_REQ = Baccarat,
		GF_SHORT = Baccarat,
		mpokergame = Baccarat,
		GID_VIDEOPOKER = 8,
		GAME_VIDEOPOKER = GID_VIDEOPOKER,
		GID_KENO = 9,
		eTnmt = 10,
		SEND_TX_ACTION = 11,
		eCommonFG = 12,
		/// <summary>
		/// Ten more names below share 17; 13 to 16 and 18 to 23 are reached only through Step
		/// names.
		/// </summary>
		GameCaroIIMessage = 17,
		eSlotMachineFG = GameCaroIIMessage,
		ReelPlayer = GameCaroIIMessage,
		SlotGame = GameCaroIIMessage,
		SLO_01_NOMAL = GameCaroIIMessage,
		EPG_SLOT = GameCaroIIMessage,
		SLOT = GameCaroIIMessage,
		Reel = GameCaroIIMessage,
		QBONUS = GameCaroIIMessage,
		/// <summary>
		/// GroupId.BONUS_SHOT is 17, while BackgroundMusic.BONUS_SHOT is 12.
		/// </summary>
		BONUS_SHOT = GameCaroIIMessage,
		bsc2gr_sl_11 = GameCaroIIMessage,
	}

	/// <summary>
	/// Tags of the room-common group (GroupId.LNT_GALVELIO) that GameModule reads.
	/// </summary>
	public enum MSG_TYPE : int
	{
		MT_JOIN_ROOM = 1,
		MT_ERROR_INFO = 2,
		MT_SIT_DOWN = 3,
		MT_SIT_DOWN_REJECT = 4,
		MT_LEAVE = 5,
		/// <summary>
		/// The unnumbered tags after MT_REGIST_EXIT count up from 10 by one, so
		/// MT_NTF_STAND_UP_RESERVE is 11 and MT_NTF_UPDATE_PLAYER_INFO is 27. The numbers 6 to 9
		/// have no name, and inserting a member inside this run renumbers every tag after it.
		/// </summary>
		MT_REGIST_EXIT = 10,
		MT_NTF_STAND_UP_RESERVE,
		MT_NTF_ROOMJOIN,
		MT_NTF_ROOMEXIT,
		MT_TIMEOUT_DISCONNECT,
		MT_RECONN_CHANGE_NORMAL,
		MT_REQ_BUY_INFO,
		MT_INFORM_AUTO_BUYIN,
		MT_NTF_FORCE_EXIT,
		MT_NTF_MISS_MATCH_VERSION,
		MT_NTF_UPDATE_JACKPOT_STATE,
		MT_NTF_UPDATE_JACKPOT_TOTAL_MONEY,
		MT_JACKPOT_BROADCAST,
		MT_CHG_MONEY_FROM_BILLING,
		MT_CHG_MONEY_FROM_CMS,
		MT_CHG_NICKNAME_NTF_FROM_CMS,
		MT_CHG_PROFILE_IMAGE_NTF_FROM_CMS,
		MT_NTF_UPDATE_PLAYER_INFO,
	}

	/// <summary>
	/// GameNetwork lets only GameSit through before the join, so it is the join tag.
	/// </summary>
	public enum GameUserMessage : int
	{
		/// <summary>
		/// Defined through a cast of MT_JOIN_ROOM, so it is 1 and follows that tag if the tag's
		/// number changes.
		/// </summary>
		GameSit = (int)MSG_TYPE.MT_JOIN_ROOM,
	}

	public enum MessageCode : int
	{
		MessageCodeMain = 1501281013,
	}

	public enum PollResult : int
	{
		/// <summary>
		/// Only negative codes, -1 to -3; 0 and every positive value have no name.
		/// </summary>
		PollErrorOne = -1,
		PollErrorTwo = -2,
		PollErrorThree = -3,
	}

	public enum GameCue : int
	{
		/// <summary>
		/// Values run 0 to 10 and match BgmTrack's numbers for Spin (4) through FreeSpinResult (7),
		/// but not beyond. SMA00S_BonusGameStart is 9 where BgmTrack.BonusGameStart is 8, so an int
		/// cast between the two enums lands on a different state from 8 up.
		/// </summary>
		SMA00S_Undefined = 0,
		SMA00S_Wait = 1,
		SMA00S_Reset = 2,
		SMA00S_Betting = 3,
		SMA00S_Spin = 4,
		SMA00S_FreeSpinStart = 5,
		SMA00S_FreeSpin = 6,
		SMA00S_FreeSpinResult = 7,
		SMA00S_FreeSpinBonusShotStart = 8,
		SMA00S_BonusGameStart = 9,
		SMA00S_BonusGameResult = 10,
	}

	public enum BackgroundMusic : int
	{
		GestureZero = 0,
		GestureOne = 1,
		GestureTwo = 2,
		GestureThree = 3,
		GestureFour = 4,
		GestureFive = 5,
		GestureSix = 6,
		GestureSeven = 7,
		GestureEight = 8,
		GestureNine = 9,
		GestureTen = 10,
		/// <summary>
		/// The named tracks follow the 0 to 10 Gesture run at 11 to 14, with OnPaused last at 14.
		/// </summary>
		BGM_SPECIAL = 11,
		BONUS_SHOT = 12,
		Ch1_BonusGame = 13,
		OnPaused = 14,
	}

	public enum Emotion : int
	{
		EmotionZero = 0,
		EmotionOne = 1,
		EmotionTwo = 2,
		EmotionThree = 3,
		EmotionFour = 4,
	}

	public enum ItemKind : int
	{
		ItemZero = 0,
		ItemOne = 1,
		ItemTwo = 2,
		ItemThree = 3,
		ItemFour = 4,
		ItemFive = 5,
		ItemSix = 6,
	}

	public enum AnimationState2 : int
	{
		AnimZero = 0,
		AnimOne = 1,
		AnimTwo = 2,
		AnimThree = 3,
		AnimFour = 4,
		AnimFive = 5,
		AnimSix = 6,
		AnimSeven = 7,
		AnimEight = 8,
		AnimNine = 9,
	}

	public enum ScoreTier : int
	{
		TierZero = 0,
		TierOne = 1,
		TierTwo = 2,
		TierThree = 3,
		TierFour = 4,
		TierFive = 5,
		TierSix = 6,
		TierSeven = 7,
		TierEight = 8,
		TierNine = 9,
	}

	public enum BgmTrack : int
	{
		PhaseZero = 0,
		PhaseOne = 1,
		PhaseTwo = 2,
		PhaseThree = 3,
		PhaseFour = 4,
		PhaseFive = 5,
		PhaseSix = 6,
		PhaseSeven = 7,
		PhaseEight = 8,
		PhaseNine = 9,
		/// <summary>
		/// Initialize to BonusGameResult reuse 0 to 9 one for one with PhaseZero to PhaseNine, e.g.
		/// Spin equals PhaseFour, so a value stored under one name reads back under the other.
		/// </summary>
		Initialize = 0,
		Entering = 1,
		Bet = 2,
		BetAnswer = 3,
		Spin = 4,
		FreeSpinStart = 5,
		FreeSpin = 6,
		FreeSpinResult = 7,
		BonusGameStart = 8,
		BonusGameResult = 9,
		// The G00 bonus game's and result views' names for the same states: the pick game runs in
		// BonusGameStart and its last pick answers BonusGameResult (Machine.OnResult pays it); the
		// basic track is Bet's (no loop), the reel track Spin's.
		BG = BonusGameStart,
		BG_FINAL = BonusGameResult,
		BONUS_TRANSITION = BonusGameStart,
		BONUS_RESULT = BonusGameResult,
		ReelPlay = Spin,
		BGM_Basic = Bet,
	}

	public enum SortOrder : int
	{
		SortZero = 0,
		SortOne = 1,
		SortTwo = 2,
	}

	public enum VideopokerState : int
	{
		/// <summary>
		/// Numbered 0 to 11 independently of GameCue: here VPS_Restart takes 2 and VPS_Reset 3,
		/// while GameCue.SMA00S_Reset is 2.
		/// </summary>
		VPS_Undefined = 0,
		VPS_Wait = 1,
		VPS_Restart = 2,
		VPS_Reset = 3,
		VPS_Betting = 4,
		VPS_Deal = 5,
		VPS_Hold = 6,
		VPS_ResultMain = 7,
		VPS_ResultDouble = 8,
		VPS_DoubleStart = 9,
		VPS_DoubleTry = 10,
		VPS_DoubleDeal = 11,
	}

	public enum Direction : int
	{
		DirectionZero = 0,
		DirectionOne = 1,
		DirectionTwo = 2,
		DirectionThree = 3,
	}

	public enum PresentInventoryType : int
	{
		/// <summary>
		/// Values start at 1, so default(PresentInventoryType) is an unnamed 0.
		/// </summary>
		PriorityLow = 1,
		PriorityMedium = 2,
		PriorityHigh = 3,
	}

	public enum Visibility : int
	{
		/// <summary>
		/// Values start at 1; 0, the default, has no name.
		/// </summary>
		VisibilityShown = 1,
		VisibilityHidden = 2,
	}

	/// <summary>
	/// The handlers' protocol names are one value, DIRECT, so every request carries src and dst.
	/// </summary>
	public enum ProtocolKind : int
	{
		ToggleOn = 1,
		ToggleOff = 2,
		/// <summary>
		/// The six names below all alias DIRECT's 3, so any of them matches the same value;
		/// ToggleOn and ToggleOff keep 1 and 2.
		/// </summary>
		DIRECT = 3,
		ZALDEREN = DIRECT,
		BINARY = DIRECT,
		DPNETWORK = DIRECT,
		ZALDEREN_COMMUNITY = DIRECT,
		ZALDEREN_ConnectionMgr = DIRECT,
		NCS = DIRECT,
	}

	public enum ServiceId : int
	{
		/// <summary>
		/// Ten levels, 1 to 10; 0, the default, has no name.
		/// </summary>
		LevelOne = 1,
		LevelTwo = 2,
		LevelThree = 3,
		LevelFour = 4,
		LevelFive = 5,
		LevelSix = 6,
		LevelSeven = 7,
		LevelEight = 8,
		LevelNine = 9,
		LevelTen = 10,
	}

	public enum LogicalAddressType : int
	{
		StanceZero = 0,
		StanceOne = 1,
		StanceTwo = 2,
		StanceThree = 3,
		StanceFour = 4,
		/// <summary>
		/// Lobby, Channel and Room reuse 1 to 3, so Lobby equals StanceOne and Room equals
		/// StanceThree; StanceZero and StanceFour have no second name.
		/// </summary>
		Lobby = 1,
		Channel = 2,
		Room = 3,
	}

	public enum Orientation : int
	{
		OrientationZero = 0,
		OrientationOne = 1,
		OrientationTwo = 2,
	}

	public enum PresentType : int
	{
		AmountOne = 1,
		AmountTwo = 2,
		AmountThree = 3,
		AmountFour = 4,
		AmountFive = 5,
		AmountSix = 6,
		AmountSeven = 7,
		AmountEight = 8,
		AmountNine = 9,
		AmountTen = 10,
		AmountEleven = 11,
		AmountTwelve = 12,
		AmountThirteen = 13,
		AmountFourteen = 14,
		AmountFifteen = 15,
		AmountSixteen = 16,
		AmountSeventeen = 17,
		AmountEighteen = 18,
		AmountNineteen = 19,
		AmountTwenty = 20,
		AmountTwentyOne = 21,
		AmountTwentyTwo = 22,
		AmountTwentyThree = 23,
		AmountTwentyFour = 24,
		AmountTwentyFive = 25,
		AmountTwentySix = 26,
		AmountTwentySeven = 27,
		AmountTwentyEight = 28,
		AmountTwentyNine = 29,
		AmountThirty = 30,
		AmountThirtyOne = 31,
		AmountThirtyTwo = 32,
		/// <summary>
		/// Past 32 the numbers jump to 47, 49, 51 and 90, and the two named kinds sit at 100 and
		/// 101, so a check for 1 to 32 does not cover every member.
		/// </summary>
		AmountFortySeven = 47,
		AmountFortyNine = 49,
		AmountFiftyOne = 51,
		AmountNinety = 90,
		FriendRequest = 100,
		SnsSend = 101,
	}

	public enum SeatType : int
	{
		DifficultyZero = 0,
		DifficultyOne = 1,
		DifficultyTwo = 2,
		DifficultyThree = 3,
		/// <summary>
		/// SEAT_ANY, SEAT_LEFT, SEAT_RIGHT and Baccarat alias DifficultyZero to DifficultyThree one
		/// for one, so SEAT_ANY is also the default value 0.
		/// </summary>
		SEAT_ANY = 0,
		SEAT_LEFT = 1,
		SEAT_RIGHT = 2,
		Baccarat = 3,
	}

	public enum GameType : int
	{
		/// <summary>
		/// Sixteen values, 0 to 15, with no gaps. The epic rank entries put rank n at n - 1 (RANK2
		/// is 1, RANK5 is 4), and the collection bonus entries put type n at n + 10 (TYPE_1 is 11,
		/// TYPE_5 is 15).
		/// </summary>
		BE_SLOT_MEGAWIN = 0,
		BE_SLOT_TOURNAMENT_LUCKYBOX_EPIC_RANK2 = 1,
		BE_SLOT_TOURNAMENT_LUCKYBOX_EPIC_RANK3 = 2,
		BE_SLOT_TOURNAMENT_LUCKYBOX_EPIC_RANK4 = 3,
		BE_SLOT_TOURNAMENT_LUCKYBOX_EPIC_RANK5 = 4,
		BE_VIDEOPOKER_GOLDKENO = 5,
		BE_VIDEOPOKER_ROYALFLUSHJOKER = 6,
		BE_VIDEOPOKER_FIVEOFKIND = 7,
		BE_VIDEOPOKER_ROYALFLUSH = 8,
		BE_BLACKJACKMULTI_MISSION_SUCCESS = 9,
		BE_BACCARAT_BIGWIN = 10,
		BE_SLOT_TOURNAMENT_COLLECTION_BONUS_TYPE_1 = 11,
		BE_SLOT_TOURNAMENT_COLLECTION_BONUS_TYPE_2 = 12,
		BE_SLOT_TOURNAMENT_COLLECTION_BONUS_TYPE_3 = 13,
		BE_SLOT_TOURNAMENT_COLLECTION_BONUS_TYPE_4 = 14,
		BE_SLOT_TOURNAMENT_COLLECTION_BONUS_TYPE_5 = 15,
	}

	/// <summary>
	/// Codes are grouped by thousands: each block base (LOB_ERR 1000, CHL_ERR 2000 and so on up to
	/// TNM_ERR 12000) is followed by its own codes from base + 1. So code / 1000 gives the block,
	/// e.g. 4013 / 1000 = 4 for GRC_ERR_ADDUSER_NOTENOUGHMONEY, and the server codes 0 to 10 fall
	/// in block 0.
	/// </summary>
	public enum ResultCode : int
	{
		SVR_SUCCESS = 0,
		SVR_ERR_SEND = 1,
		SVR_ERR_DB_QUERY = 2,
		SVR_ERR_DB_RESULT_COUNT = 3,
		SVR_ERR_INVALID_PARAM = 4,
		SVR_ERR_NOT_FOUND = 5,
		SVR_ERR_INVALID_PROTOCOL = 6,
		SVR_ERR_ZALDEREN_PARSE_FAIL = 7,
		SVR_ERR_INVALID_PLATFORMTYPE = 8,
		SVR_ERR_ODBGW = 9,
		SVR_ERR_GDBGW = 10,

		LOB_ERR = 1000,
		LOB_ERR_DUPLICATE = 1001,
		LOB_ERR_LOCATION_TIMEOUT = 1002,
		LOB_ERR_REFILLMONEY_PAID_FAIL = 1003,
		LOB_ERR_REFILLCOUNT = 1004,
		LOB_ERR_MONEY_PAID_FAIL = 1005,
		LOB_ERR_SOMETHING_CONFIRM_PAID_FAIL = 1006,
		LOB_ERR_SOMETHING_CONFIRM_MESSAGE = 1007,
		LOB_ERR_SOMETHING_REQUEST_DUPLICATE = 1008,
		LOB_ERR_SOMETHING_REQUEST_MONEY_DEDUCT_FAIL = 1009,
		LOB_ERR_UNNECESSARY_REGISTRATION_MSGCENTER = 1010,
		LOB_ERR_ADDFRIEND_DUPLICATE = 1011,
		LOB_ERR_MESSAGE_REJECTION = 1012,
		LOB_ERR_NICKNAME_DUPLICATE = 1013,

		CHL_ERR = 2000,
		CHL_ERR_DUPLICATE = 2001,
		CHL_ERR_CREATECHANNEL = 2002,
		CHL_ERR_KICKOUT_IN_CHANNEL = 2003,
		CHL_ERR_KICKOUT_IN_LOCATION = 2004,

		ROO_ERR = 3000,
		ROO_ERR_DUPLICATE = 3001,
		ROO_ERR_KICKOUT = 3002,
		ROO_ERR_ALLOC_FAIL = 3003,
		ROO_ERR_TIMEOUT = 3004,
		ROO_ERR_ALREADY = 3005,

		GRC_ERR = 4000,
		GRC_ERR_FORCE_EXIT_CATCH = 4001,
		GRC_ERR_CREATEROOM = 4002,
		GRC_ERR_CREATEROOM_SETROOMINFO = 4003,
		GRC_ERR_CREATEROOM_CREATEGAME = 4004,
		GRC_ERR_DESTROYROOM = 4005,
		GRC_ERR_DESTROYROOM_ROOMID_NOTMATCH = 4006,
		GRC_ERR_ADDUSER = 4007,
		GRC_ERR_ADDUSER_UBI_NOTMATCH = 4008,
		GRC_ERR_ADDUSER_JOINROOMINFO_INVALID = 4009,
		GRC_ERR_ADDUSER_ROOMSTATE_INVALID = 4010,
		GRC_ERR_ADDUSER_PURGEUSER = 4011,
		GRC_ERR_ADDUSER_USERMAN_ADDEMPTY_FAIL = 4012,
		GRC_ERR_ADDUSER_NOTENOUGHMONEY = 4013,
		GRC_ERR_ADDUSER_TOOMUCHMONEY = 4014,
		GRC_ERR_ADDUSER_UNDER_MAINTENANCE = 4015,
		GRC_ERR_REMOVEUSER_AUTOPLAY = 4016,
		GRC_ERR_DISCONNECT_ALREADY_DISCONNECTED = 4017,
		GRC_ERR_DB_MAKEQUERY = 4018,
		GRC_ERR_DB_EXECUTEQUERY = 4019,
		GRC_ERR_DB_SETRESULT = 4020,
		GRC_ERR_DB_POPRESULT = 4021,
		GRC_ERR_SITDOWN_NOTENOUGHMONEY = 4022,
		GRC_ERR_SITDOWN_TOOMUCHMONEY = 4023,
		GRC_ERR_SITDOWN_NOEMPTYSEAT = 4024,
		GRC_ERR_SITDOWN_ALREADY_SITDOWN = 4025,
		GRC_ERR_SITDOWN_FOLLOWING = 4026,
		GRC_ERR_SITDOWN_INVITERISPLAYING = 4027,
		GRC_ERR_RECVMSG_USER_NOTFOUND = 4028,

		CON_ERR = 5000,
		/// <summary>
		/// Despite its name this is 5001, not SVR_SUCCESS, so a test for == SVR_SUCCESS treats it
		/// as a non-success code.
		/// </summary>
		CON_ERR_CONNECT_SUCCESS = 5001,
		CON_ERR_CONNECT_RECONNECT = 5002,
		CON_ERR_CONNECT_ALREADY = 5003,
		CON_ERR_CONNECT_DUPLICATE = 5004,
		CON_ERR_CONNECT_AUTH_SHUTDOWN = 5005,
		CON_ERR_ZOMBIE = 5006,
		CON_ERR_CONNECT_SERVICE_DOWN = 5007,
		CON_ERR_INVALID_SESSION = 5008,
		CON_ERR_INVALID_RTP_DESTINATION = 5009,
		CON_ERR_NOT_SET_ADDRESS = 5010,
		CON_ERR_NOT_SET_ADDRESS_LOBBY = 5011,
		CON_ERR_NOT_SET_ADDRESS_CHANNEL = 5012,
		CON_ERR_NOT_SET_ADDRESS_ROOM = 5013,
		CON_ERR_SOCKET_CLOSE_CLIENT = 5014,
		CON_ERR_SOCKET_CLOSE_SERVER = 5015,
		CON_ERR_SPEED_HACK = 5016,

		LBS_ERR = 6000,
		LBS_JOIN_ROOM = 6001,
		LBS_CREATE_ROOM = 6002,

		LOC_ERR = 7000,
		LOC_ERR_DUPLICATE = 7001,
		LOC_ERR_NOTFOUND_USER = 7002,

		ATH_ERR = 8000,
		ATH_ERR_NOTFOUND_TOKEN = 8001,
		ATH_ERR_EXPIRED_TOKEN = 8002,
		ATH_ERR_TIMEOUT = 8003,

		BIL_ERR = 9000,

		JAC_ERR = 10000,

		CMS_ERR = 11000,
		CMS_ERR_P2P_MESSAGE_DENY = 11001,
		CMS_ERR_SOMETHING_REQUEST_DUPLICATE = 11002,
		CMS_ERR_SOMETHING_REQUEST_MONEY_DEDUCT_FAIL = 11003,
		CMS_ERR_REFILLCOUNT = 11004,
		CMS_ERR_REFILLMONEY_PAID_FAIL = 11005,
		CMS_ERR_SOMETHING_CONFIRM_MESSAGE = 11006,
		CMS_ERR_SOMETHING_CONFIRM_PAID_FAIL = 11007,
		CMS_ERR_UNNECESSARY_REGISTRATION_MSGCENTER = 11008,
		CMS_ERR_ADDFRIEND_DUPLICATE = 11009,
		CMS_ERR_NICKNAME_DUPLICATE = 11010,
		CMS_ERR_NICKNAME_INVALID_PATTERN = 11011,
		CMS_ERR_P2P_MESSAGE_ALL_FAIL = 11012,
		CMS_ERR_SOMETHING_REQUEST_USER_IN_GAME = 11013,
		CMS_ERR_ADDFRIEND_LIMIT_COUNT = 11014,
		CMS_ERR_SOMETHING_REQUEST_INVALID_TYPE = 11015,
		CMS_ERR_AUTHFRIENDINVITE_INVALIDKEY = 11016,
		CMS_ERR_AUTHFRIENDINVITE_ALREADY = 11017,
		CMS_ERR_AUTHFRIENDINVITE_NO_SERVICE = 11018,
		CMS_ERR_AUTHFRIENDINVITE_MY_CODE = 11019,
		CMS_ERR_COOLTIMEBONUS_TIMELIMIT = 11020,
		CMS_ERR_P2P_MESSAGE_DUPLICATE = 11021,
		CMS_ERR_NEW_P2P_MSG = 11022,
		CMS_ERR_COOLTIMEBONUS_LIMIT_COUNT = 11023,
		CMS_ERR_SOMETHING_CONFIRM_MISTERY_SENDFAIL = 11024,

		TNM_ERR = 12000,
		TNM_ERR_MONEY_PAID_FAIL = 12001,
		TNM_ERR_NOT_FOUND_CHANNEL = 12002,
		TNM_ERR_UPDATE_PLAYER_FAIL = 12003,
		TNM_ERR_UPDATE_MEMBER_LEVEL_FAIL = 12004,
		TNM_ERR_INVALID_SLOTTYPE = 12005,
		TNM_ERR_GETMONEY_ALREADY = 12006,
		TNM_ERR_GETMONEY_TIMEOVER = 12007,
		TNM_ERR_GETMONEY_INVALIDSTATE = 12008,
		TNM_ERR_GETMONEY_GIVEMONEY_FAILED = 12009,
		TNM_ERR_GETMONEY_INVALID_RANK = 12010,
		TNM_ERR_GETCOLLECTIONBONUS_INVALID_CNT = 12011,
		TNM_ERR_GETCOLLECTIONBONUS_GIVEMONEY_FAILED = 12012,
		/// <summary>
		/// OK, CMS_OK, SUCCESS, Success and CMS_ERR_SUCCESS all alias SVR_SUCCESS, so 0 means
		/// success under every one of these names and is also the default value.
		/// </summary>
		OK = SVR_SUCCESS,
		CMS_OK = SVR_SUCCESS,
		SUCCESS = SVR_SUCCESS,
		Success = SVR_SUCCESS,
		CMS_ERR_SUCCESS = SVR_SUCCESS,
	}

	public enum Availability : int
	{
		AvailableOne = 1,
		AvailableTwo = 2,
	}

	public enum Mode : int
	{
		ModeZero = 0,
		ModeOne = 1,
		ModeTwo = 2,
	}

	public enum TournamentPlayState : int
	{
		/// <summary>
		/// Four values, 0 to 3, with TNMT_PLAY_NONE as the default.
		/// </summary>
		TNMT_PLAY_NONE = 0,
		TNMT_PLAY_START = 1,
		TNMT_PLAYING = 2,
		TNMT_PLAY_END = 3,
	}
}
