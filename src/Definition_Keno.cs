/// <summary>
/// Declares the keno show and buy callbacks, and KenoDefine's card, sprite, size, alarm and autobuy
/// constants.
/// </summary>
public interface IKeno
{
    void OnShowKeno();
    void OnBuyKeno();
}

public static class KenoDefine
{
    public const int CHOICE_COUNT = 3;

    public const int HIDDEN_CARDINDEX = 53;
    public const string HIDDEN_CARDNAME = "cards_53";

    public const int JOKER_CARDINDEX = 52;
    public const string JOKER_CARDNAME = "cards_52";

    public const string CARD_SPRITENAME = "cards_";
    /// <summary>
    /// Equals the length of "cards_", so a card's number starts at this offset in its sprite name;
    /// MINICARD_SPRITEINDEX (10) matches "minicards_" the same way.
    /// </summary>
    public const int CARD_SPRITEINDEX = 6;

    public const string MINICARD_SPRITENAME = "minicards_";
    public const int MINICARD_SPRITEINDEX = 10;

    public const float CARD_WIDTH = 164;
    public const float CARD_HEIGHT = 242;

    public const int ALARM_COUNTER = 30;

    public const int AUTOBUY_COUNT = 10;
}
