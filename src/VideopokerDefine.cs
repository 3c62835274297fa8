using UnityEngine;

/// <summary>
/// Constants for the whole game. Card numbers 0 to 51 are normal cards, 52 is the joker and 53 is
/// the card back. Sprite names are CARD_SPRITENAME followed by the number, for example "cards_53".
/// </summary>
public static class VideopokerDefine
{
	// 딜링 숫자
	public const int DEALING_COUNT = 5;

	// 셔플 숫자
	public const int SHUFFLE_COUNT = 10;

	// 카드 숫자
	public const int CARD_COUNT = 53;

	// 덱 숫자
	public const int DECK_COUNT = 1;

	// 뒷면 카드 넘버
	public const int HIDDEN_CARDINDEX = 53;

	// 뒷면 카드 스프라이트 이름
	public const string HIDDEN_CARDNAME = "cards_53";

	// 조커 카드 넘버
	public const int JOKER_CARDINDEX = 52;

	// 조커 카드 스프라이트 이름
	public const string JOKER_CARDNAME = "cards_52";

	// 카드 스프라이트 이름
	public const string CARD_SPRITENAME = "cards_";

    // 칩 스프라이트 인덱스
    public const int CHIP_SPRITEINDEX = 7;

    // 칩 스프라이트 이름
    public const string CHIP_SPRITENAME = "bigchip_";

    // 칩 prefab 이름
    public const string CHIP_PREFABNAME = "betting_";

    // 칩 너비
    public const float CHIP_WIDTH = 82.0f;
    // 칩 높이
    public const float CHIP_HEIGHT = 86.0f;

    // 카드 너비
    public const float CARD_WIDTH = 164.0f;
    // 카드 높이
    public const float CARD_HEIGHT = 242.0f;

    // 더블 턴 회수
	public const int MAX_TRY_DOUBLE = 3;

	// QuickBoard 옵션 : Pref의 String Key
	public const string PREFS_AUTOHOLD = "Videopoker.AutoHold";

    // z 순서
	public const float TOPMOST_Z	     = -10.0f;
    /// <summary>
    /// Lower z values are drawn nearer the viewer, so in order from front to back: topmost, top,
    /// chips, cards.
    /// </summary>
    public const float TOP_Z             = -5.0f;
    public const float CHIP_Z            = -4.0f;
    public const float CARD_Z            = -3.0f;

    // 랜덤 feature
    public const float RANDOM_CARDPOS     = 0.01f;
    public const float RANDOM_CARDROT     = 1.0f;

    // 게임 딜레이
    public const float SHOWING_DELAY				= 0.6f;
	public const float HELP_DELAY					= 3.0f;
	public const float RESULT_DELAY					= 0.3f;
	public const float RESTART_DELAY				= 1.5f;
	public const float DOUBLEGAME_DELAY				= 0.2f;
	public const float JACKPOT_DELAY				= 6.0f;

    // 칩을 치우는 시간
	public const float CHIPCLEAR_TIME = 0.7f;
    public const string CHIPCLEAR_EASETYPE1 = "easeOutQuart";
    public const string CHIPCLEAR_EASETYPE2 = "easeInQuart";

    // 칩 카테고리
    public static int BETTING_KIND = 4;

    // 칩 카테고리
    public static int[] CHIP_CATEGORY_LIST = {1, 4, 4};

    // 리필 카테고리
    public static uint[] REFILL_CATEGORY_LIST = {1};
}
