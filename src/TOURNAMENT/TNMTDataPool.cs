using DrareVo.Common;

namespace TOURNAMENT
{
	/// <summary>
	/// The data of the slot tournament being played. Credit is the tournament's own money, which
	/// slot play spends instead of poker money while a tournament runs (SlotMachineCommon.GameMoney).
	/// </summary>
	public class TNMTDataPool : ZalbeZa<TNMTDataPool>
	{
		public long Credit { get; set; }
	}
}
