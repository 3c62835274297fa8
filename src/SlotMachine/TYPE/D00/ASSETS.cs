namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// Names of the D00 sound assets the machine plays by name (SlotMachine.PlayBGM).
	/// </summary>
	public static class ASSETS
	{
		public enum SND
		{
			Snd_01_Basic_BonusShot,
		}
	}
}
