namespace SlotMachine.TYPE.G00
{
	using UnityEngine;
	using global::SlotMachine.Common;

	/// <summary>
	/// Tables and spin evaluation of the G00 machines: those of SlotMachineLogicBase; here, what
	/// ties the logic to the G00 machine, its own symbol kinds (wild 10, scatter 11, bonus 12),
	/// scatters that pay money, the bonus strikeout count and the best-paying line.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.G00/SlotMachineLogic")]
	public class SlotMachineLogic : SlotMachineLogicBase<SlotMachineLogic>
	{
		/// <summary>
		/// Kinds 0..9 are plain symbols; a wild stands in for any of them on a line.
		/// </summary>
		public enum Symbol
		{
			Wild = 10,
			Scatter = 11,
			Bonus = 12
		}

		int bonusStrikeoutCount = 0;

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

		protected override int WildKind
		{
			get { return (int)Symbol.Wild; }
		}

		protected override int ScatterKind
		{
			get { return (int)Symbol.Scatter; }
		}

		protected override int BonusKind
		{
			get { return (int)Symbol.Bonus; }
		}

		/// <summary>
		/// Scatters pay on the whole bet: multiple × per-line bet × lines.
		/// </summary>
		protected override long ScatterReward(int count, int betLineCount)
		{
			return (long)Pay((int)Symbol.Scatter, count) * betLineCount;
		}

		public int BonusStrikeoutCount
		{
			get { return bonusStrikeoutCount; }
			set { bonusStrikeoutCount = value; }
		}

#region Result
		/// <summary>
		/// Index in ResultRank of the best-paying line, 0 when no line was made.
		/// </summary>
		public int MostRewardLine(int betMoneyPerLine)
		{
			int best = 0;
			long bestReward = -1;
			for (int i = 0; i < ResultRank.Count; i++)
			{
				if (ResultRank[i].rank != Rank.Line) continue;
				long reward = ResultRank[i].reward * betMoneyPerLine;
				if (reward > bestReward)
				{
					best = i;
					bestReward = reward;
				}
			}
			return best;
		}
#endregion
	}
}
