/// <summary>Room categories, as GameDataMan.GetRoomCategory gives them.</summary>
public static class RoomCategory
{
	/// <summary>The free room, where chips can be refilled (VideopokerDefine.REFILL_CATEGORY_LIST).</summary>
	public const uint FREE = 1;
}

public enum eROOM_KIND : uint
{
	FREE = RoomCategory.FREE,
}
