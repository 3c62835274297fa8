namespace SlotMachine.TYPE.D00
{
	using UnityEngine;
	using global::SlotMachine.Common;

	/// <summary>
	/// Tables and spin evaluation of the D00 machines: those of SlotMachineLogicBase, the same for
	/// A00, B00, D00 and H00 (its bonus shot's picks: RewardBonusShot).
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineLogic")]
	public class SlotMachineLogic : SlotMachineLogicBase<SlotMachineLogic>
	{
	}
}
