namespace SlotMachine.TYPE.H00
{
	using UnityEngine;
	using global::SlotMachine.Common;

	/// <summary>
	/// Tables and spin evaluation of the H00 machines: those of SlotMachineLogicBase, the same for
	/// A00, B00, D00 and H00.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineLogic")]
	public class SlotMachineLogic : SlotMachineLogicBase<SlotMachineLogic>
	{
	}
}
