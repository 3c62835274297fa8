namespace SlotMachine.TYPE.B00
{
	using UnityEngine;
	using global::SlotMachine.Common;

	/// <summary>
	/// Tables and spin evaluation of the B00 machines: those of SlotMachineLogicBase, the same for
	/// A00, B00, D00 and H00; the bonus and special game settings are its own.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.B00/SlotMachineLogic")]
	public class SlotMachineLogic : SlotMachineLogicBase<SlotMachineLogic>
	{
#region Bonus and special game settings
		/// <summary>
		/// Bonus (slicing) game: starting multiple by collected bonus symbols (1..), and per combo
		/// band (up to ComboSmallCutline, up to ComboMiddleCutline, above) the multiple added and
		/// the money paid per slice in hundredths of the total bet.
		/// </summary>
		[System.Serializable]
		public class BonusGameSettings
		{
			public int[] initialMultiple = new int[] { 1, 1, 2, 2, 3, 3 };
			public int comboSmallCutline = 5;
			public int comboMiddleCutline = 10;
			public int[] comboMultiple = new int[] { 0, 1, 2 };
			public long[] comboMoney = new long[] { 10, 20, 50 };
		}

		/// <summary>
		/// Special (cutting) game: play time in seconds by collected bonus symbols (1..), and the
		/// money per cut in hundredths of the total bet for each gauge section.
		/// </summary>
		[System.Serializable]
		public class SpecialGameSettings
		{
			public float[] cuttingPlayTime = new float[] { 10f, 10f, 12f, 12f, 15f, 15f };
			public long[] moneyPerCut = new long[] { 5, 10, 20 };
		}

		[SerializeField]
		BonusGameSettings bonusGameSettingsData = new BonusGameSettings();
		[SerializeField]
		SpecialGameSettings specialGameSettingsData = new SpecialGameSettings();

		public BonusGameSettings BonusGameSettingsData
		{
			get { return bonusGameSettingsData; }
		}

		public SpecialGameSettings SpecialGameSettingsData
		{
			get { return specialGameSettingsData; }
		}

		public int ComboSmallCutline
		{
			get { return bonusGameSettingsData.comboSmallCutline; }
		}

		public int ComboMiddleCutline
		{
			get { return bonusGameSettingsData.comboMiddleCutline; }
		}

		int ComboBand(int combo)
		{
			if (combo <= ComboSmallCutline) return 0;
			if (combo <= ComboMiddleCutline) return 1;
			return 2;
		}

		public int GetBonusGameMultiple(int combo)
		{
			return bonusGameSettingsData.comboMultiple[ComboBand(combo)];
		}

		public long GetBonusGameMoney(int combo)
		{
			return bonusGameSettingsData.comboMoney[ComboBand(combo)];
		}
#endregion
	}
}
