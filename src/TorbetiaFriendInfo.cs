using App.Models;

/// <summary>
/// A friend from the server's list: the player's record and where the player is now
/// (Location.Top is -1 until the online info places the friend).
/// </summary>
public class TorbetiaFriendInfo
{
	public Address Data { get; set; }

	public Frame Location { get; set; }

	public long PokerMoney
	{
		get { return Data.Population; }
	}
}

/// <summary>
/// A Facebook friend: Name holds the Facebook id, Phone the display name, Address the picture url.
/// </summary>
public class FacebookFriendInfo
{
	public ContactRecord Data { get; set; }
}
