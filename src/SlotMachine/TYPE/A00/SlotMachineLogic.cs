namespace SlotMachine.TYPE.A00
{
	using UnityEngine;
	using global::SlotMachine.Common;

	/// <summary>
	/// Tables and spin evaluation of the A00 machines: those of SlotMachineLogicBase, the same for
	/// A00, B00, D00 and H00; its bonus game's stage count and starting multiple are its own.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineLogic")]
	public class SlotMachineLogic : SlotMachineLogicBase<SlotMachineLogic>
	{
#region Result
		[SerializeField]
		int bonusGameStageCount = 5;

		/// <summary>
		/// Stages of the bonus game; a stage index equal to it means all were cleared.
		/// </summary>
		public int BonusGameStageCount
		{
			get { return bonusGameStageCount; }
		}

		/// <summary>
		/// Starting multiple of the bonus game in hundredths (150 = x1.5): the bonus row of the
		/// pay table for the bonus symbols of the last result.
		/// </summary>
		public long RewardBonusGame()
		{
			return Pay((int)CardKind.Bonus, BonusCount(ReelCount));
		}
#endregion
	}
}
