/// <summary>
/// EventAction Define 모음
/// </summary>
public class EventAction
{	
	/// <summary>
	/// Buy Chip 버튼 클릭
	/// </summary>
	public const string OnClickBuyChips = "Buy Chips 버튼";

	/// <summary>
	/// 소지 칩 영역(수)
	/// </summary>
	public const string OnClickMyChips = "소지 칩 영역";

	/// <summary>
	/// 상품 IAP 창이 떳을때(이미 구매요청이 들어간것)
	/// </summary>
	public const string OnClickProduct = "상품 영역 (도달)";

	// 인게임에서 Buy에 들어올때,
	public const string TryBuyChipsOnPlaying = "관전상태에서만 구매가능 Alert";
 
	/// <summary>
	/// 메세지 센터 버튼
	/// sender="MainLobby"
	/// </summary>
	public const string OnClickMessageCenter = "메세지함 버튼";

	/// <summary>
	/// 종료 버튼
	/// </summary>
	public const string OnClickExitGame = "게임 종료 버튼";

	public const string OnClickExitRoom = "게임방 나가기 버튼";

	public const string OnClickClose = "닫기 버튼";

	public const string OnClickObserveGame = "관전하기 버튼";	

	/// <summary>
	/// chat button clicked event
	/// </summary>
	public const string OnClickChat = "채팅 버튼";

	/// <summary>
	/// 채팅창 send 버튼
	/// </summary>
	public const string OnClickSendButton = "채팅의 Send 버튼";

	/// <summary>
	/// lobby에서 Other 버튼
	/// </summary>
	public const string OnClickOtherCategory = "현재 구간 제외한 타 구간 버튼";

	/// <summary>
	/// lobby에서 same 버튼
	/// </summary>
	public const string OnClickSameCategory = "현재 구간 버튼";

	/// <summary>
	/// 다른 세션 보기 버튼
	/// sender="MainLobby"
	/// </summary>
	public const string OnClickFindOtherRoom = "Others 버튼";

	/// <summary>
	/// 새 테이블 만들기 버튼
	/// sender="MainLobby"
	/// </summary>
	public const string OnClickCreateRoom = "New Table 버튼";
	
	/// <summary>
	/// 게임상에서 베팅 버튼
	/// </summary>
	public const string Bet = "BET 버튼";

	/// <summary>
	/// more product 버튼
	/// </summary>
	public const string OnClickMoreProducts = "More Products 버튼";

	/// <summary>
	/// random sit down
	/// </summary>
	public const string OnClickRandomSitDown = "랜덤 자리 앉기 버튼";

	/// <summary>
	/// sit down
	/// </summary>
	public const string OnClickSitDown = "자리 앉기 버튼";

	/// <summary>
	/// advice button
	/// </summary>
	public const string OnClickAdvice = "조언 버튼";

	/// <summary>
	/// score board
	/// </summary>
	public const string OnClickScoreBoard = "바카라 출목표 버튼";

	/// <summary>
	/// double bet
	/// </summary>
	public const string OnClickDoubleBet = "더블 배팅 버튼";

	/// <summary>
	/// 패스 (칩 부족)
	/// </summary>
	public const string OnClickPassBet = "패스 버튼";

	/// <summary>
	/// 자세한 프로필 창으로 진입
	/// </summary>
	public const string OnClickDetailProfile = "프로필 세부정보 버튼";

	/// <summary>
	/// channel up
	/// </summary>
	public const string OnClickChannelUp = "상위 채널로 이동 버튼";

	/// <summary>
	/// No Limit 구간으로 이동
	/// </summary>
	public const string OnClickNoLimitCategory = "NO LIMIT 구간 버튼";

	/// <summary>
	/// X2 Bet
	/// </summary>
	public const string OnClickMultipleBet = "X2 Bet 버튼";

	///MainLobby
	/// <summary>
	/// 로비에서 아바타 클릭한 케이스
	/// </summary>
	public const string OnClickMyProfile = "본인 프로필";

	/// <summary>
	/// Event 용 suffix
	/// </summary>
	public const string BeginGroupEvent = "_시작";

	/// <summary>
	/// Event 용 suffix
	/// </summary>
	public const string EndGroupEvent = "_끝";

    /// <summary>
    /// The Active/Inactive pairs share a button name and differ only in the state suffix, so
    /// reports can split clicks by the button's state. Keep both members of a pair in step when
    /// renaming.
    /// </summary>
    public const string UploadPictureActive = "Upload Picture 버튼 - 활성화상태";
    public const string UploadPictureInactive = "Upload Picture 버튼 - 비 활성화상태";
    public const string TourAllGamesActive = "Tour All Games 버튼 - 활성화상태";
    public const string TourAllGamesInactive = "Tour All Games 버튼 - 비 활성화상태";
    public const string LevelBonusActive = "LevelBonus 버튼 - 활성화상태";
    public const string LevelBonusInactive = "LevelBonus 버튼 - 비 활성화상태";
    public const string FollowersActive = "Followers 버튼 - 활성화상태";
    public const string FollowersInactive = "Followers 버튼 - 비 활성화상태";
    public const string ReceivedGiftsActive = "Received Gifts 버튼 - 활성화상태";
    public const string ReceivedGiftsInactive = "Received Gifts 버튼 - 비 활성화상태";
    public const string FBConnectActive = "FB 앱 버튼 - 활성화상태";
    public const string FBConnectInactive = "FB 앱 버튼 - 비 활성화상태";

    // Earn Free Chips 영역
    public const string OnClickEarnFreeChipsButton = "Earn Free Chips 버튼";
    /// <summary>
    /// These strings are the labels sent to analytics, so editing the text starts a new series and
    /// breaks continuity with labels already logged.
    /// </summary>
    public const string OnClickTapjoyButton = "Tapjoy 버튼";
    public const string OnClickFollowersButton = "Followers 버튼";
    public const string OnClickReceivedGiftsButton = "Received Gifts 버튼";
    /// <summary>
    /// This is the prefix on the next line with one messenger name already filled in.
    /// </summary>
    public const string OnMessengerClickFacebook = "메신저앱 버튼:Facebook";
    /// <summary>
    /// This value ends in a colon and is meant as a prefix. A messenger name is expected to be
    /// appended to it.
    /// </summary>
    public const string OnMessengerClick = "메신저앱 버튼:";
    public const string OnClickFBIcon = "FB 아이콘 클릭";
    public const string OnClickInviteFriendButton = "Invite Friend 버튼";
    public const string OnClickInviteFriendIcon = "친구 초대 아이콘";
    public const string OnClickRefreshIcon = "새로고침 아이콘";
    public const string OnClickOtherProfile = "상대방 프로필";
    public const string OnClickBroadcastingItem = "브로드캐스팅 영역";

    // FREE Chips 영역
    public const string OnClickFreeChipsActive = "FREE Chips 클릭 - 활성화상태";
    /// <summary>
    /// This is the inactive-state counterpart of the label above and uses the same wording apart
    /// from the suffix.
    /// </summary>
    public const string OnClickFreeChipsInactive = "FREE Chips 클릭 - 비 활성화상태";

    // 따라베팅 영역
    public const string OnClickFollowBetView = "따라베팅: View 버튼";
    public const string OnClickSportsBookMyBet = "스포츠북: My Bet 버튼";
    public const string OnClickMyBet = "My Bet 버튼";

    // 최신 머니구간 활성화 영역
    public const string OnClickActiveSection = "머니구간 활성화 영역";
    public const string OnClickInactiveSection = "머니구간 비 활성화 영역";

    /// <summary>
    /// The "n/10" is part of the literal text and is not formatted with a count.
    /// </summary>
    public const string OnClickInviteButton = "Invite(n/10)버튼";       // 친구찾기 - Friends Tab holdem
    // Top Friends Tab
    public const string OnClickLobbyTab = "Lobby Tab 선택";
    public const string OnClickFriendsTab = "Friends Tab 선택";

    /// <summary>
    /// These labels follow no shared naming scheme. Compare on the exact string, not on a pattern.
    /// </summary>
    public const string OnClickBroadcastingAlert = "브로드캐스팅 동동이 영역";
    public const string OnClickDealer = "딜러 영역 클릭";
    public const string OnClickUpdateGamePlay = "PLAY NOW! 버튼";
    public const string OnClickShopButton = "상점버튼 클릭";
    public const string OnClickSeasonTooltip = "상점버튼_Promo 모드: 툴팁 버튼";
    public const string OnClickContinue = "Continue 버튼";
    public const string OnClickCheck = "체크 박스";
    public const string OnClickGetNow = "GET NOW 버튼";
    public const string OnClickMachineSelector = "Slots▼ 버튼";
    public const string OnClickLuckyTournament = "Slot Tournament 버튼";
    public const string OnClickSlotMachineLobbyBannerItem = "신규 콘텐츠 배너 영역";
    public const string OnClickChattingInWelcom = "접속자 환영 연출의 채팅 효과";
    public const string OnClickInvteInMigratePopup = "Invite your FB friends & Get FREE chips 옵션 체크 영역";
    public const string OnClickLikeUs = "Like Us 버튼";

    // 다른 프로필 오픈
    public const string OnClickAddFriends = "친구 추가 버튼";
    public const string OnClickSendMessage = "쪽지 버튼";

    // FriendRoom
    public const string OnClickProfileFollowGame = "따라가기 버튼";
    /// <summary>
    /// The labels here are only the visible button text, so similar text in other groups can
    /// produce the same label.
    /// </summary>
    public const string OnClickGameRecord = "Record 탭";
    public const string OnClickCheckAll = "Select all 옵션 체크 영역";
    public const string OnClickFBInviteButton = "FB Invtie 버튼";
    public const string OnClickFBConnectButton = "FB Connect 버튼";
    public const string OnClickFollowButton = "Following 버튼";
    public const string OnClickFBWhosPlaying = "Who's Playing? 버튼";
    public const string OnClickSendGiftAll = "Group 버튼";
    public const string OnClickMoveTop = "Top 버튼";
    public const string OnClickMoneyGift = "선물 버튼";

    /// <summary>
    /// 키노 - 자동 구매 on/off
    /// </summary>
    public const string OnClickAutoBuyKeno = "";

    /// <summary>
    /// 키노 - 티켓 구매
    /// </summary>
    public const string OnClickBuyKeno = "Buy Ticket 버튼";
    
    /// <summary>
    /// 키노 - 배팅 -
    /// </summary>
    public const string OnClickKenoMinus = "Bet 버튼";

    /// <summary>
    /// 키노 - 배팅 +
    /// </summary>
    public const string OnClickKenoPlus = "Bet 버튼";

    /// <summary>
    /// 키노 - 오토 홀드
    /// </summary>
    public const string OnClickAutoHold = "Auto Hold 버튼";

    /// <summary>
    /// 키노 - 페이테이블
    /// </summary>
    public const string OnClickPayTable = "Paytable 버튼";
    
    /// <summary>
    /// 키노 - 맥스 베팅
    /// </summary>
    public const string OnClickMaxBet = "MaxBet 버튼";
    
    /// <summary>
    /// These labels are different strings from the keno "Bet 버튼" labels above.
    /// </summary>
    public const string OnClickBetPlus = "Bet 조정 +";
    public const string OnClickBetMinus = "Bet 조정 -";
	
    /// <summary>
    /// 로비에서 아바타 프로필 이미지 클릭
    /// </summary>
    public const string OnClickProfile = "아바타 클릭";
    /// <summary>
    /// This value ends with a space that is part of the logged label. Trimming it would create a
    /// different label.
    /// </summary>
    public const string OnClickAutoSpin = "자동 스핀 ";

    // 슬롯 로비 이벤트 로그
    public const string OnClickLobbyTapjoy = "FREE (Tapjoy) 아이콘_클릭함";
    public const string OnClickLobbyFBLike = "Like (Fan Page) 아이콘_클릭함";
    /// <summary>
    /// OnClickCoolTimeBonusMegaSpin holds this exact text, so these two actions cannot be told
    /// apart in the logs.
    /// </summary>
    public const string OnClickWheelTimer = "WHEEL 아이콘: 다음 무료 보너스 시간 카운트 상태_클릭함";
    

    // 슬롯 머니(무한대 Bet) 팝업
    public const string OnClickSpinStop = "스핀 Stop 버튼";
    /// <summary>
    /// The three rank labels differ only by their number. Add new ranks in the same form.
    /// </summary>
    public const string OnClickBuyMegaSpinItem = "유료 스핀 게임 구매 버튼";
    public const string OnClickRank1 = "유료 스핀 랭킹 1등 유저 클릭";
    public const string OnClickRank2 = "유료 스핀 랭킹 2등 유저 클릭";
    public const string OnClickRank3 = "유료 스핀 랭킹 3등 유저 클릭";

    // Slot Tournament popup
    public const string OnClickToTNMTLobby = "토너먼트 로비로 이동";
    /// <summary>
    /// This label is separate from the tournament-lobby label above it.
    /// </summary>
    public const string OnClickToMainLobby = "로비로 이동";
    public const string OnClickExitTNMT = "토너먼트 종료";
    public const string OnClickPlayNowUnlock = "Unlock 슬롯 플레이";
    public const string OnClickSkipUnlock = "Unlock 슬롯 스킵";

    // CouponAlertPopup
    public const string OnClickGoNoteTab = "쪽지 탭 영역 클릭";

    // 무료 코인 MegaSpin 코인
    public const string OnClickCoolTimeBonusMegaSpin = "WHEEL 아이콘: 다음 무료 보너스 시간 카운트 상태_클릭함";
  
    /// <summary>
    /// This value is a prefix ending in an underscore. An error code is expected to follow it.
    /// </summary>
    public const string ErrorCode = "에러코드_";
   }
