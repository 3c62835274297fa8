namespace SlotMachine.TYPE.H00
{
	using UnityEngine;
	using global::SlotMachine.Common;

	/// <summary>
	/// Tables and spin evaluation of the H00 machines: those of SlotMachineLogicBase, the same for
	/// A00, B00, D00 and H00; here, what ties the logic to the H00 machine.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineLogic")]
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
	}
}
