namespace SlotMachine.TYPE.D00
{
	using UnityEngine;
	using global::SlotMachine.Common;

	/// <summary>
	/// Tables and spin evaluation of the D00 machines: those of SlotMachineLogicBase, the same for
	/// A00, B00, D00 and H00; here, what ties the logic to the D00 machine;
	/// its bonus shot's picks are its own.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineLogic")]
	public class SlotMachineLogic : SlotMachineLogicBase<SlotMachineLogic>
	{
		SlotMachine Machine
		{
			get { return SlotMachineBase.Instance as SlotMachine; }
		}

		public override int LineCount
		{
			get { return Machine.ReelPlayer.Lines.Length; }
		}

		protected override bool IsFreeSpin
		{
			get { return Machine != null && Machine.FreeSpinState(Machine.State); }
		}

#region Result
		/// <summary>
		/// Picks of the bonus shot: the bonus row of the pay table for the bonus symbols of the
		/// last result.
		/// </summary>
		public long RewardBonusShot()
		{
			return Pay((int)CardKind.Bonus, BonusCount(ReelCount));
		}
#endregion
	}
}
