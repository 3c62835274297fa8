namespace SlotMachine.TYPE.A00
{
	/// <summary>
	/// Kinds of a bonus-game item (Metrics2.Width of the items the server sends; Depth is the
	/// value in hundredths): money (of the total bet), multiple, or a hurdle (0 = failed).
	/// </summary>
	public static class BonusGameItemInfo
	{
		public const int Money = 0;
		public const int Multiple = 1;
		public const int Hurdle = 2;
	}
}
