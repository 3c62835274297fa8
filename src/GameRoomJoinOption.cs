/// <summary>Who may join a room (the room rule JOINOPTION).</summary>
public class GameRoomJoinOption
{
	public enum Prority
	{
		ByPlayer,
	}
}
