/// <summary>Constants shared by the client's screens.</summary>
public static class CommonDefine
{
	/// <summary>Words that CommonTools.ForbiddenCheck rejects in a text.</summary>
	public static readonly string[] forbidden = new string[0];

	/// <summary>Seconds the loading overlay waits for a server answer before it gives up.</summary>
	public const float ServerAnswerTimeOut = 10f;

	/// <summary>Most friends a player can have; friend requests are refused beyond it.</summary>
	public const int MaxFriendsCount = 50;

	/// <summary>Chips below which the free refill button is offered (one refill gives 10,000).</summary>
	public const long RefillPokerMoney = 10000L;
}
