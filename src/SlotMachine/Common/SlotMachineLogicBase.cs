namespace SlotMachine.Common
{
	using System.Collections.Generic;
	using UnityEngine;
	using App.Models;

	/// <summary>
	/// Tables of the A00, B00, D00, G00 and H00 machines (bets, win levels, reel strips, pay table)
	/// as the server sends them, and the evaluation of one spin: the server sends a reel-table index
	/// and one stop per reel, and the visible rows, line wins, scatters and bonus symbols are
	/// worked out here. Kinds 0..8 are plain symbols, 9 the wild (stands in for a plain symbol on
	/// a line), 10 the scatter and 11 the bonus symbol, as the cards and pay table read
	/// PayCount(10)/PayCount(11); a machine with other kinds overrides WildKind, ScatterKind and
	/// BonusKind. TLogic is the machine type's own SlotMachineLogic, which keeps
	/// the one instance and what ties the logic to its machine.
	/// </summary>
	public abstract class SlotMachineLogicBase<TLogic> : MonoBehaviour where TLogic : SlotMachineLogicBase<TLogic>
	{
		public enum WinTableIndex
		{
			BigWin = 0,
			SuperWin = 1,
			MegaWin = 2,
			Nothing = 3
		}

		public enum Rank
		{
			Nothing = 0,
			Line = 1,
			Scatter = 2,
			Bonus = 3
		}

		public enum CardKind
		{
			Wild = 9,
			Scatter = 10,
			Bonus = 11
		}

		/// <summary>
		/// One win of a spin: a line (line index, symbol kind, count from the first reel, whether
		/// a wild took part) or a scatter/bonus (count anywhere on the reels).
		/// </summary>
		public class RankInfo
		{
			public Rank rank;
			public int line;
			public int card;
			public int count;
			public bool wild;
			public long reward;
		}

		public class ReelInfo
		{
			public int[] kinds;
		}

		public class ReelTableInfo
		{
			public ReelInfo[] reels;
		}

		/// <summary>
		/// rewards[n - 1] is the multiple of the per-line bet paid for n symbols.
		/// </summary>
		public class PayInfo
		{
			public int[] rewards;
		}

		public delegate void InitPayTableHandler(PayInfo[] payTable);

		/// <summary>
		/// Raised when a new pay table arrives, so the pay-table popup can redraw.
		/// </summary>
		public event InitPayTableHandler InitPayTable;

		[SerializeField]
		int reelCount = 5;
		[SerializeField]
		int rowCount = 3;
		[SerializeField]
		int rowBuffer = 1;
		[SerializeField]
		int spinCount = 3;
		[SerializeField]
		float spinDelay = 0.2f;
		[SerializeField]
		float spinSpeed = 1.5f;
		[SerializeField]
		float freeSpinSpeed = 2f;
		[SerializeField]
		float introDelay = -0.7f;
		[SerializeField]
		float introCardDelay = 0.03f;

		/// <summary>
		/// Row used on each reel by each pay line, [line, reel]; row 0 is the top visible row.
		/// </summary>
		int[,] lineRule = new int[,] {
			{ 1, 1, 1, 1, 1 }, { 0, 0, 0, 0, 0 }, { 2, 2, 2, 2, 2 }, { 0, 1, 2, 1, 0 }, { 2, 1, 0, 1, 2 },
			{ 0, 0, 1, 0, 0 }, { 2, 2, 1, 2, 2 }, { 1, 2, 2, 2, 1 }, { 1, 0, 0, 0, 1 }, { 1, 0, 1, 0, 1 },
			{ 1, 2, 1, 2, 1 }, { 0, 1, 0, 1, 0 }, { 2, 1, 2, 1, 2 }, { 1, 1, 0, 1, 1 }, { 1, 1, 2, 1, 1 },
			{ 0, 1, 1, 1, 0 }, { 2, 1, 1, 1, 2 }, { 0, 2, 0, 2, 0 }, { 2, 0, 2, 0, 2 }, { 0, 2, 2, 2, 0 },
			{ 2, 0, 0, 0, 2 }, { 0, 0, 2, 0, 0 }, { 2, 2, 0, 2, 2 }, { 1, 0, 2, 0, 1 }, { 1, 2, 0, 2, 1 },
			{ 0, 1, 2, 2, 2 }, { 2, 1, 0, 0, 0 }, { 0, 0, 0, 1, 2 }, { 2, 2, 2, 1, 0 }, { 1, 0, 1, 2, 1 },
		};

		List<int> betMoneyTable = new List<int>();
		int maxBetLineCount = 1;
		List<TimedValue> winLevelTable = new List<TimedValue>();
		List<ReelTableInfo> reelTables = new List<ReelTableInfo>();
		int reelTableIndex = 0;
		PayInfo[] payTable = new PayInfo[0];
		int[,] resultTable = null;
		List<RankInfo> resultRank = new List<RankInfo>();

		static TLogic instance;

		public static TLogic Instance
		{
			get
			{
				if (instance == null)
				{
					instance = UnityEngine.Object.FindObjectOfType(typeof(TLogic)) as TLogic;
					if (instance == null)
					{
						instance = new GameObject("SlotMachineLogic").AddComponent<TLogic>();
					}
				}
				return instance;
			}
		}

		public static bool IsActive
		{
			get { return instance != null; }
		}

		protected void Awake()
		{
			if (instance == null) instance = (TLogic)this;
		}

		void OnDestroy()
		{
			if (instance == this) instance = null;
		}

		/// <summary>
		/// The machine of the logic (a SlotMachineTypeBase), if one is running.
		/// </summary>
		static ISlotMachineType Machine
		{
			get { return SlotMachineBase.Instance as ISlotMachineType; }
		}

		/// <summary>
		/// Whether the machine is in one of its free-spin states.
		/// </summary>
		protected virtual bool IsFreeSpin
		{
			get { return Machine != null && Machine.InFreeSpin; }
		}

		protected virtual int WildKind
		{
			get { return (int)CardKind.Wild; }
		}

		protected virtual int ScatterKind
		{
			get { return (int)CardKind.Scatter; }
		}

		protected virtual int BonusKind
		{
			get { return (int)CardKind.Bonus; }
		}

		/// <summary>
		/// Reward of a scatter rank; the scatter row gives the number of free spins, not money.
		/// </summary>
		protected virtual long ScatterReward(int count, int betLineCount)
		{
			return 0;
		}

		/// <summary>
		/// Drops the last result, so the machine starts again as on first entry.
		/// </summary>
		public virtual void ResetNow()
		{
			resultTable = null;
			resultRank.Clear();
		}

#region Bets
		public List<int> BetMoneyTable
		{
			get { return betMoneyTable; }
			set { betMoneyTable = value; }
		}

		public int MaxBetLineCount
		{
			get { return maxBetLineCount; }
			set { maxBetLineCount = value; }
		}

		public int MaxBetMoneyPerLine
		{
			get { return BetMoneyTable.Count > 0 ? BetMoneyTable[BetMoneyTable.Count - 1] : 0; }
		}

		public int MaxBetMoney
		{
			get { return MaxBetMoneyPerLine * MaxBetLineCount; }
		}

		/// <summary>
		/// Steps wrap around: past the last bet comes the first. An unknown bet gives the first.
		/// </summary>
		public int NextBetMoneyPerLine(int betMoney)
		{
			if (BetMoneyTable.Count == 0) return betMoney;
			int i = BetMoneyTable.IndexOf(betMoney);
			return (i < 0 || i + 1 >= BetMoneyTable.Count) ? BetMoneyTable[0] : BetMoneyTable[i + 1];
		}

		public int PrevBetMoneyPerLine(int betMoney)
		{
			if (BetMoneyTable.Count == 0) return betMoney;
			int i = BetMoneyTable.IndexOf(betMoney);
			return (i <= 0) ? BetMoneyTable[BetMoneyTable.Count - 1] : BetMoneyTable[i - 1];
		}

		/// <summary>
		/// Line counts run 1..MaxBetLineCount and wrap around like the bets.
		/// </summary>
		public int NextBetLineCount(int lineCount)
		{
			return (lineCount + 1 > MaxBetLineCount || lineCount < 1) ? 1 : lineCount + 1;
		}

		public int PrevBetLineCount(int lineCount)
		{
			return (lineCount - 1 < 1 || lineCount > MaxBetLineCount) ? MaxBetLineCount : lineCount - 1;
		}
#endregion

#region Win levels
		/// <summary>
		/// Entry i (WinTableIndex) holds Amount = multiple of the total bet and Ticks = least
		/// reward; both must be reached.
		/// </summary>
		public void UpdateWinLevelTable(List<TimedValue> table)
		{
			winLevelTable = table;
		}

		bool IsWin(WinTableIndex index, long totalBetMoney, long reward)
		{
			if (winLevelTable == null || winLevelTable.Count <= (int)index) return false;
			TimedValue level = winLevelTable[(int)index];
			return totalBetMoney * level.Amount <= reward && level.Ticks <= reward;
		}

		public bool IsBigWin(long totalBetMoney, long reward)
		{
			return IsWin(WinTableIndex.BigWin, totalBetMoney, reward);
		}

		public bool IsSuperWin(long totalBetMoney, long reward)
		{
			return IsWin(WinTableIndex.SuperWin, totalBetMoney, reward);
		}

		public bool IsMegaWin(long totalBetMoney, long reward)
		{
			return IsWin(WinTableIndex.MegaWin, totalBetMoney, reward);
		}
#endregion

#region Reels
		/// <summary>
		/// Each table is one list per reel of the symbol kinds on its strip.
		/// </summary>
		public void UpdateReelTables(List<TagListGroup> tables)
		{
			reelTables = new List<ReelTableInfo>();
			foreach (TagListGroup table in tables)
			{
				ReelTableInfo info = new ReelTableInfo();
				info.reels = new ReelInfo[table.Count];
				for (int i = 0; i < table.Count; i++)
				{
					info.reels[i] = new ReelInfo();
					info.reels[i].kinds = table[i].ToArray();
				}
				reelTables.Add(info);
			}
			if (reelTables.Count > 0 && reelTables[0].reels.Length > 0) reelCount = reelTables[0].reels.Length;
			if (reelTableIndex >= reelTables.Count) reelTableIndex = 0;
		}

		/// <summary>
		/// The table the last result was drawn from, table 0 before any result.
		/// </summary>
		public ReelTableInfo ReelTable
		{
			get { return reelTables[reelTableIndex]; }
		}

		/// <summary>
		/// Strip length of reel 0; the random fill assumes all reels of a table are as long.
		/// </summary>
		public int ReelTableCardCount
		{
			get { return ReelTable.reels[0].kinds.Length; }
		}

		public int ReelCount
		{
			get { return reelCount; }
		}

		public int RowCount
		{
			get { return rowCount; }
		}

		/// <summary>
		/// Hidden cards above (and below) the visible rows of a reel panel.
		/// </summary>
		public int RowBuffer
		{
			get { return rowBuffer; }
		}

		/// <summary>
		/// Pay lines of the machine's reel player.
		/// </summary>
		public virtual int LineCount
		{
			get { return Machine.LineCount; }
		}

		public int[,] LineRule
		{
			get { return lineRule; }
		}

		public int SpinCount
		{
			get { return spinCount; }
		}

		public float SpinDelay
		{
			get { return spinDelay; }
		}

		public float CurrentSpinSpeed
		{
			get { return IsFreeSpin ? freeSpinSpeed : spinSpeed; }
		}

		public float IntroDelay
		{
			get { return introDelay; }
		}

		public float IntroCardDelay
		{
			get { return introCardDelay; }
		}
#endregion

#region Pay table
		/// <summary>
		/// Entry k lists the multiples paid for 1, 2, 3... symbols of kind k (10 scatter, 11 bonus).
		/// </summary>
		public void UpdatePayTable(List<LevelList> table)
		{
			payTable = new PayInfo[table.Count];
			for (int i = 0; i < table.Count; i++)
			{
				payTable[i] = new PayInfo();
				payTable[i].rewards = table[i].ToArray();
			}
			if (InitPayTable != null) InitPayTable(payTable);
		}

		public PayInfo[] PayTable
		{
			get { return payTable; }
		}

		/// <summary>
		/// The fewest symbols of a kind that pay; int.MaxValue when the kind never pays.
		/// </summary>
		public int PayCount(int kind)
		{
			if (kind < 0 || kind >= payTable.Length) return int.MaxValue;
			int[] rewards = payTable[kind].rewards;
			for (int i = 0; i < rewards.Length; i++)
			{
				if (rewards[i] > 0) return i + 1;
			}
			return int.MaxValue;
		}

		protected int Pay(int kind, int count)
		{
			if (kind < 0 || kind >= payTable.Length || count <= 0) return 0;
			int[] rewards = payTable[kind].rewards;
			return count <= rewards.Length ? rewards[count - 1] : 0;
		}
#endregion

#region Result
		public int[,] ResultTable
		{
			get { return resultTable; }
		}

		public List<RankInfo> ResultRank
		{
			get { return resultRank; }
		}

		/// <summary>
		/// Lays out the visible rows from the stops (row r of reel i is strip position
		/// stops[i] + r, wrapping) and evaluates the first betLineCount lines, scatters and bonus
		/// symbols.
		/// </summary>
		public void UpdateResultTable(int tableIndex, List<int> stops, int betLineCount)
		{
			if (tableIndex < 0 || tableIndex >= reelTables.Count) return;
			reelTableIndex = tableIndex;
			resultTable = new int[RowCount, ReelCount];
			for (int reel = 0; reel < ReelCount; reel++)
			{
				int[] kinds = ReelTable.reels[reel].kinds;
				int stop = reel < stops.Count ? stops[reel] : 0;
				for (int row = 0; row < RowCount; row++)
				{
					resultTable[row, reel] = kinds[(stop + row) % kinds.Length];
				}
			}
			UpdateResultRank(betLineCount);
		}

		/// <summary>
		/// Takes the visible rows as a server sends them (row r: the kind on each reel) and
		/// evaluates them like the stops above.
		/// </summary>
		public void UpdateResultTable(IEnumerable<List<int>> rows, int betLineCount)
		{
			resultTable = new int[RowCount, ReelCount];
			int row = 0;
			foreach (List<int> kinds in rows)
			{
				for (int reel = 0; row < RowCount && reel < ReelCount && reel < kinds.Count; reel++) resultTable[row, reel] = kinds[reel];
				row++;
			}
			UpdateResultRank(betLineCount);
		}

		void UpdateResultRank(int betLineCount)
		{
			resultRank.Clear();
			int lines = Mathf.Min(betLineCount, lineRule.GetLength(0));
			for (int line = 0; line < lines; line++)
			{
				int kind = -1;
				int count = 0;
				bool wild = false;
				for (int reel = 0; reel < ReelCount; reel++)
				{
					int symbol = resultTable[lineRule[line, reel], reel];
					if (symbol == ScatterKind || symbol == BonusKind) break;
					if (symbol == WildKind)
					{
						wild = true;
					}
					else if (kind < 0)
					{
						kind = symbol;
					}
					else if (symbol != kind)
					{
						break;
					}
					count++;
				}
				// A run of wilds only pays as wilds.
				if (kind < 0) kind = WildKind;
				int pay = Pay(kind, count);
				if (pay <= 0) continue;
				RankInfo info = new RankInfo();
				info.rank = Rank.Line;
				info.line = line;
				info.card = kind;
				info.count = count;
				info.wild = wild;
				info.reward = pay;
				resultRank.Add(info);
			}

			int scatter = ScatterCount(ReelCount);
			if (scatter >= PayCount(ScatterKind))
			{
				RankInfo info = new RankInfo();
				info.rank = Rank.Scatter;
				info.card = ScatterKind;
				info.count = scatter;
				info.reward = ScatterReward(scatter, betLineCount);
				resultRank.Add(info);
			}

			int bonus = BonusCount(ReelCount);
			if (bonus >= PayCount(BonusKind))
			{
				RankInfo info = new RankInfo();
				info.rank = Rank.Bonus;
				info.card = BonusKind;
				info.count = bonus;
				info.reward = 0;
				resultRank.Add(info);
			}
		}

		int SymbolCount(int kind, int reelIndex)
		{
			if (resultTable == null) return 0;
			int count = 0;
			for (int reel = 0; reel < reelIndex && reel < ReelCount; reel++)
			{
				for (int row = 0; row < RowCount; row++)
				{
					if (resultTable[row, reel] == kind) count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Scatters on the reels before reelIndex; the reel at reelIndex is not counted.
		/// </summary>
		public int ScatterCount(int reelIndex)
		{
			return SymbolCount(ScatterKind, reelIndex);
		}

		public int BonusCount(int reelIndex)
		{
			return SymbolCount(BonusKind, reelIndex);
		}

		public int LineMadeCount()
		{
			int count = 0;
			for (int i = 0; i < resultRank.Count; i++)
			{
				if (resultRank[i].rank == Rank.Line) count++;
			}
			return count;
		}

		public bool IsMadeLine()
		{
			return LineMadeCount() > 0;
		}

		public bool IsMadeScatter()
		{
			return resultRank.Exists(r => r.rank == Rank.Scatter);
		}

		public bool IsMadeBonus()
		{
			return resultRank.Exists(r => r.rank == Rank.Bonus);
		}

		/// <summary>
		/// Picks of a bonus shot (B00, D00): the bonus row of the pay table for the bonus symbols
		/// of the last result.
		/// </summary>
		public long RewardBonusShot()
		{
			return Pay(BonusKind, BonusCount(ReelCount));
		}

		/// <summary>
		/// Sum of the line wins (and a paying scatter's) of the last result at this per-line bet.
		/// </summary>
		public long RewardLine(int betMoneyPerLine)
		{
			long reward = 0;
			for (int i = 0; i < resultRank.Count; i++)
			{
				reward += resultRank[i].reward * betMoneyPerLine;
			}
			return reward;
		}
#endregion
	}
}
