/*
 * Holds a slot machine's bet table, reel strips, payout tables and timing settings, and works out
 * the payout of a spin result, as a singleton component created on first use. Outside code fills
 * the tables through the setters and assigns SpinResult. PayoutLine then matches a spin's stops
 * against winningCombinationPayout; in the base game it also sets the free spin count and draws
 * three collection symbols, which PayoutCollection pays on the last entry of Spins. Many getters
 * ask the machine's free-spin state on every call to choose between base-game and free-spin data.
 * The spin-result getters read the last entry of SpinResult.Spins when there is one, else
 * SpinResult.Spin.
 */
namespace SlotMachine.TYPE.C00
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using App.Models;
	using global::SlotMachine.Common;

	[ExecuteInEditMode]
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineLogic")]
	public class SlotMachineLogic : MonoBehaviour
	{
		private List<int> betMoneyTable;

		/// <summary>
		/// One chance list per bet-table index, chosen through BetMoneyIndex in ChanceValues;
		/// reelTableFreespinChance is the free-spin counterpart.
		/// </summary>
		private List<List<int>> reelTableChance;
		
		private List<List<int>> reelTableFreespinChance;
		
		private List<List<int>> reelTableBuyChance;

		public List<IntListGroup> reelTables;
		
		public List<IntListGroup> freeReelTables;

		private List<ScoreState> winLevelTable;

		private int cardCount = 8;

		private int reelCount = 3;
		
		private int maxBetLineCount = 1;
		
		/// <summary>
		/// Keys are lists of stops in ascending order, compared by content in PayoutLine because
		/// List&lt;int&gt; keys only hash by reference. Values hold the rule id, the multiplier per
		/// line bet and the free spin count, in that order.
		/// </summary>
		public Dictionary<List<int>, List<int>> winningCombinationPayout = new Dictionary<List<int>, List<int>>();
		
		/// <summary>
		/// Maps a collection symbol to its multiplier per line bet, used by PayoutCollection.
		/// </summary>
		private Dictionary<int, int> collectionSymbolPayout = new Dictionary<int, int>();
		
		private List<int> collectionSymbols;
		
		private PaylineState spinResult;

		private List<int> displayPayTable = new List<int>();
		
		public Action<List<int>> InitPayTable;
		
		[SerializeField]
		List<int> spinCount = new List<int> { 2, 3, 4 };

        [SerializeField]
        int feverAddSpinCount = 2;

        [SerializeField]
		float spinSpeed  = 1.5f;
		
		[SerializeField]
		float spinStopSpeed = 1.5f;
		
		[SerializeField]
		List<int> freeSpinCount = new List<int> { 1, 2, 3 };
		
		[SerializeField]
		float freeSpinSpeed = 0.8f;
		
		[SerializeField]
		float freeSpinStopSpeed = 1.5f;
		
		[SerializeField]
        float collectSymbolShowEffectTime = 2;
		
		[SerializeField]
        List<int> collectSymbolSpinCount = new List<int> { 1, 2, 3 };
		
		[SerializeField]
        float collectSymbolSpinSpeed = 1f;
		
		[SerializeField]
        float collectSymbolSpinStopSpeed = 1.5f;
		
		[SerializeField]
        float collectSymbolSpinDelay = 0f;
		
		[SerializeField]
		float spinDelay = 0.2f;
		
		[SerializeField]
		float introDelay = -0.7f;
		
		[SerializeField]
		float introCardDelay = 0.03f;
		
		[SerializeField]
		int rowCount = 1;
		
		[SerializeField]
		List<int> winDelayForDisplay;
		
		[SerializeField]
		int lineMadeEffectRepeat = 6;
		
		[SerializeField]
		int scatterMadeEffectRepeat = 3;
		
		private static SlotMachineLogic instance;
		
		[HideInInspector]
		public bool GRCLogic = false;

		/// <summary>
		/// Ids of the winning rules (LineRule, the first value of a winning-combination payout)
		/// whose cards the reel player highlights; the server's pay table uses the same ids.
		/// </summary>
		public static class cb
		{
			public const long df = 1;
			public const long dg = 2;
			public const long dh = 3;
			public const long di = 4;
			public const long dk = 5;
		}

		public enum KindOfCard
		{
			Scatter = 0,
			Wild = 1,
			Seven = 2,
			Bar3 = 3,
			Bar2 = 4,
			Bar1 = 5,
			Cherry = 6,
			None = 7,
			Bonus = 8
		}

		public enum WinTableIndex
		{
			BigWin = 0,
			SuperWin = 1,
			MegaWin = 2,
			Max = 3
		}

		/// <summary>
		/// Only the first instance claims the singleton; a later one leaves the field alone.
		/// </summary>
		protected void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
		}

		private SlotMachine Machine
		{
			get
			{
				return SlotMachineBase.Instance as SlotMachine;
			}
		}

		private bool IsFreeSpinState
		{
			get
			{
				return Machine.IsFreeSpinState();
			}
		}
			
		public static SlotMachineLogic Instance
		{
			get
			{
				if (instance == null)
				{
					// The field is empty before any Awake has run, so the getter searches the
					// scene and, if nothing is found, adds the component to a new GameObject.
					instance = UnityEngine.Object.FindObjectOfType(typeof(SlotMachineLogic)) as SlotMachineLogic;
					if (instance == null)
					{
						GameObject newGameObj = new GameObject("SlotMachineLogic");
						instance = newGameObj.AddComponent<SlotMachineLogic>();
					}
				}
				return instance;
			}
		}
		
		public static bool IsActive
		{
			get
			{
				// Reads the field without going through Instance, so callers can check for the
				// singleton without creating one.
				return SlotMachineLogic.instance != null;
			}
		}
		
		private void OnDestroy()
		{
			// Only the registered instance clears the field, so destroying an extra copy does not
			// drop the live singleton.
			if (instance == this)
			{
				instance = null;
			}
		}
		
		public void Clear()
		{
			// Clears the lists in place; betMoneyTable and winLevelTable must already have been
			// assigned, since they start out null.
			betMoneyTable.Clear();
			reelTables.Clear();
            freeReelTables.Clear();
			winLevelTable.Clear();
		}

		public int MaxBetLineCount 
		{
			set {
				maxBetLineCount = value;
			}
			get {
				return maxBetLineCount;
			}
		}

		public int ReelCount
		{
			set {
				reelCount = value;
			}
			get {
				return reelCount;
			}
		}
		
		public int ReelTableCount
		{
			get {
				return ReelTables.Count;
			}
		}

		public List<IntListGroup> ReelTables
		{
			get {
				// The getter and the setter both follow the current free-spin state, so tables
				// must be assigned while the machine is in the state they belong to.
				return IsFreeSpinState ? freeReelTables : reelTables;
			}
			set {
				if(IsFreeSpinState == true)
				{
					freeReelTables = value;
				}
				else
				{
					reelTables = value;
				}
			}
		}

		public List<int> BetMoneyTable
		{
			get
			{
				return betMoneyTable;
			}
			set
			{
				betMoneyTable = value;
			}
		}
		
		public int BetMoneyIndex(int betMoney)
		{
			// In a tournament every bet maps to index 0, and a bet missing from the table also
			// falls back to 0.
			if (SlotMachineCommon.IsTournament())
			{
				return 0;
			}
			for (int i = 0; i < BetMoneyTable.Count; ++i)
			{
				if (BetMoneyTable[i] == betMoney)
				{
					return i;
				}
			}
			return 0;
		}

		public List<ScoreState> WinLevelTable
		{
			set
			{
				winLevelTable = value;
			}
			get
			{
				return winLevelTable;
			}
		}
		
		public Dictionary<int,int> CollectionSymbolPayout
		{
			set
			{
                collectionSymbolPayout = value;
			}
			get
			{
                return collectionSymbolPayout;
			}
		}
		
		public List<int> DisplayPayTable
		{
			set
			{
				displayPayTable = value;
				if (InitPayTable != null)
				{
					InitPayTable(value);
				}
			}
			get
			{
				return displayPayTable;
			}
		}

		public int ReelTableCardCount(int table)
		{
			// Takes the first reel's length as the card count of the whole table.
			return ReelTables[table][0].Count;
		}

		public bool IsBigWin(long totalBetMoney, long reward)
		{
			// Both limits must be reached. Example: bet 100, Points 10, Bonus 500; a reward of
			// 1000 qualifies, 800 does not. Entries 0 to 2 follow the order of WinTableIndex.
			return totalBetMoney * WinLevelTable[0].Points <= reward && WinLevelTable[0].Bonus <= reward;
		}

		public bool IsSuperWin(long totalBetMoney, long reward)
		{
			return totalBetMoney * WinLevelTable[1].Points <= reward && WinLevelTable[1].Bonus <= reward;
		}

		public bool IsMegaWin(long totalBetMoney, long reward)
		{
			return totalBetMoney * WinLevelTable[2].Points <= reward && WinLevelTable[2].Bonus <= reward;
		}

		public List<int> ChanceValues(int betMoney)
		{
			bool isFreeSpin = IsFreeSpinState;
			int betMoneyIndex = BetMoneyIndex(betMoney);
			if(isFreeSpin == false)
			{
				return reelTableChance[betMoneyIndex];
			}
			else
			{
				return reelTableFreespinChance[betMoneyIndex];
			}
		}
		
		public List<int> CollectionSymbols
		{
			set
			{
				collectionSymbols = value;
			}
			get
			{
				return collectionSymbols;
			}
		}

		public PaylineState SpinResult
		{
			set
			{
				spinResult = value;
			}
			get
			{
				return spinResult;
			}
		}

		public int SpinResultReelTableIndex
		{
			get
			{
				// Spins holds the free-spin results; when it is empty the single base-game Spin is
				// used.
				if (SpinResult.Spins.Count > 0)
				{
					return SpinResult.Spins.Last().Index;
				}
				else
				{
					return SpinResult.Spin.Index;
				}
			}
		}

		public List<int> SpinResultReelIndices
		{
			get
			{
				if (SpinResult.Spins.Count > 0)
				{
					// ScatterCount and WildCount use these values as positions into each reel's
					// strip.
					return SpinResult.Spins.Last().Symbols;
				}
				else
				{
					return SpinResult.Spin.Symbols;
				}
			}
		}

		public List<int> SpinResultReelSymbols
		{
			get
			{
				if (SpinResult.Spins.Count > 0)
				{
					return SpinResult.Spins.Last().Stops;
				}
				else
				{
					return SpinResult.Spin.Stops;
				}
			}
		}
		
		public long PayoutLine(ReelSpin spin)
		{
			// Sorted so the order of the reels does not matter. Example: stops {3,1,1} become
			// {1,1,3} and match a key stored as {1,1,3}.
			List<int> of = (from x in spin.Stops orderby x select x).ToList();
			var dic = winningCombinationPayout;
			List<int> winningCombination = null;
            
			foreach (var combination in dic.Keys)
            {
                if (combination.SequenceEqual(of))
                {
                    winningCombination = combination;
                    break;
                }
            }
			// With no match spin.Count, spin.Time and spinResult.Mode keep their previous values,
			// and the existing Time is returned.
			if (winningCombination != null)
			{
				spin.Count = dic[winningCombination][0];
				// Example: payout entry {4, 20, 0} with a line bet of 100 gives Count 4 and Time
				// 2000.
				spin.Time = dic[winningCombination][1] * Machine.BetMoneyPerLine;
				if (!IsFreeSpinState)
				{
					int count = dic[winningCombination][2];
					// The free spin count is set only outside free spins; TotalFreeSpinCount and
					// IsMadeScatter read it back.
					spinResult.Mode = count;
					if(count != 0)
					{
						var list = new List<int>(CollectionSymbols);
						// A uniform Fisher-Yates shuffle of a copy, so the CollectionSymbols list
						// itself keeps its order.
						for (int i = list.Count - 1; i > 0; --i)
						{
							int j = UnityEngine.Random.Range(0, i + 1);
							int tmp = list[i];
							list[i] = list[j];
							list[j] = tmp;
						}
						// Requires at least three collection symbols; the first three shuffled
						// entries become the symbols that pay in PayoutCollection.
						spinResult.Indices = list.GetRange(0, 3);
					}
				}
			}
			return spin.Time;
		}

		public long PayoutCollection()
		{
			// Needs a non-empty Spins list, and Indices set by a base-game PayoutLine with a
			// nonzero free spin count.
			var spin = spinResult.Spins.Last();
			var dic = collectionSymbolPayout;
			var of = spinResult.Indices;
			
			// Flags gets one entry per stop in order. A stop is true only when it is a collection
			// symbol and one of the three drawn ones. Example: stops {5,9,2}, payout {5:10, 9:4},
			// Indices {5,7,8}, line bet 100 give flags true, false, false and add 1000 to Seed.
			foreach (int symbol in spin.Stops)
			{
                if (dic.ContainsKey(symbol))
				{
                    bool isAttached = of.Contains(symbol);
                    spin.Flags.Add(isAttached);
                    if (isAttached)
	    			{
	    				spin.Seed += dic[symbol] * Machine.BetMoneyPerLine;
	    			}
	    			else
	    			{
	    				continue;
	    			}
				}
				else
				{
					spin.Flags.Add(false);
				}
			}
			return spin.Seed;
		}

		public long LineReward
		{
			get
			{
				if (SpinResult.Spins.Count > 0)
				{
					return SpinResult.Spins.Last().Time;
				}
				else
				{
					return SpinResult.Spin.Time;
				}
			}
		}

		public long CollectionReward
		{
			get
			{
				if (SpinResult.Spins.Count > 0)
				{
					return SpinResult.Spins.Last().Seed;
				}
				else
				{
					// Collection rewards exist only on free-spin entries, so the base-game result
					// has none.
					return 0;
				}
			}
		}

		public long LineRule
		{
			get
			{
				if (SpinResult.Spins.Count > 0)
				{
					return SpinResult.Spins.Last().Count;
				}
				else
				{
					return SpinResult.Spin.Count;
				}
			}
		}

		public int TotalFreeSpinCount
		{
			get
			{
				return SpinResult.Mode;
			}
		}

		public long FreeSpinsLineReward
		{
			get
			{
				long totalReward = 0;
				// Sums every free spin's line reward; with no free spins the total is 0.
				for (int i = 0; i < SpinResult.Spins.Count; i++)
				{
					totalReward += SpinResult.Spins[i].Time;
				}
				return totalReward;
			}
		}

		public long FreeSpinsCollectionReward
		{
			get
			{
				long totalReward = 0;
				for (int i = 0; i < SpinResult.Spins.Count; i++)
				{
					totalReward += SpinResult.Spins[i].Seed;
				}
				return totalReward;
			}
		}

		public long FreeSpinsTotalReward
		{
			get
			{
				return FreeSpinsLineReward + FreeSpinsCollectionReward;
			}
		}

		public bool IsMadeLine()
		{
			return LineReward > 0;
		}

		public bool IsMadeScatter()
		{
			if (IsFreeSpinState == true)
			{
				// During free spins this becomes true once the number of spin results reaches the
				// free spin count.
				return SpinResult.Spins.Count == SpinResult.Mode;
			}
			return false;
		}
		
		public int ScatterCount(int reelIndex)
		{
			int scatterCount = 0;
			// Counts only the reels before reelIndex. Example: reelIndex 2 checks reels 0 and 1
			// for the Scatter card (0); WildCount does the same for Wild (1).
			for (int i = 0; i < reelIndex; ++i)
			{
				var ps = ReelTables[SpinResultReelTableIndex];
				if (ps[i][SpinResultReelIndices[i]] == 0)
				{
					scatterCount = scatterCount + 1;
				}
			}
			return scatterCount;
		}

		public int WildCount(int reelIndex)
		{
			int wildCount = 0;
			for (int i = 0; i < reelIndex; ++i)
			{
				var ps = ReelTables[SpinResultReelTableIndex];
				if (ps[i][SpinResultReelIndices[i]] == 1)
				{
					wildCount = wildCount + 1;
				}
			}
			return wildCount;
		}

		public int SymbolCount(KindOfCard kind)
		{
			if (IsFreeSpinState == true)
			{
				// Last throws when no free spin result has been added yet.
				return SpinResult.Spins.Last().Stops.Count(x => x == (int)kind);
			}
			return SpinResult.Spin.Stops.Count(x => x == (int)kind);
		}
		
		public int NextBetMoneyPerLine(int betMoney)
		{
			for (int i = 0; i < BetMoneyTable.Count; ++i)
			{
				if (BetMoneyTable[i] == betMoney)
				{
					// Wraps around the table. Example: with {10, 50, 100}, the next of 100 is 10
					// and the previous of 10 is 100. A bet not in the table gives 0.
					return (i + 1 >= BetMoneyTable.Count) ? BetMoneyTable[0] : BetMoneyTable[i+1];
				}
			}
			return 0;
		}
		
		public int PrevBetMoneyPerLine(int betMoney)
		{
			for (int i = 0; i < BetMoneyTable.Count; ++i)
			{
				if (BetMoneyTable[i] == betMoney)
				{
					return (i - 1 < 0) ? BetMoneyTable[BetMoneyTable.Count - 1] : BetMoneyTable[i - 1];
				}
			}
			return 0;
		}
		
		public int WinDelayForDisplay(WinTableIndex index)
		{
			// Needs one entry for each of BigWin, SuperWin and MegaWin.
			return winDelayForDisplay[(int)index];
		}
		
		public int RowCount
		{
			get
			{
				return rowCount;
			}
			set
			{
				rowCount = value;
			}
		}

		public float CurrentSpinSpeed
		{
			get
			{
				if (IsFreeSpinState)
				{ 
					return freeSpinSpeed;
				}
				else
				{
					return spinSpeed;
				}
			}
		}

		public float CurrentSpinStopSpeed
		{
			get
			{
				if (IsFreeSpinState)
				{
					return freeSpinStopSpeed;
				}
				else
				{
					return spinStopSpeed;
				}
			}
		}

		public List<int> CurrentSpinCount
		{
			get
			{
				if (IsFreeSpinState)
				{
					return freeSpinCount;
				}
				else
				{
                    return spinCount;
				}
			}
		}

        public int FeverAddSpinCount
        {
            get
            {
                return feverAddSpinCount;
            }
        }

		public float CollectSymbolShowEffectTime
        {
            get
            {
                return collectSymbolShowEffectTime;
            }
        }

        public List<int> CollectSymbolSpinCount
        {
            get
            {
                return collectSymbolSpinCount;
            }
        }

        public float CollectSymbolSpinSpeed
        {
            get
            {
                return collectSymbolSpinSpeed;
            }
        }

		public float CollectSymbolSpinStopSpeed
		{
			get
			{
				return collectSymbolSpinStopSpeed;
			}
		}

        public float CollectSymbolSpinDelay
        {
            get
            {
                return collectSymbolSpinDelay;
            }
        }

		public float SpinDelay
		{
			get
			{
				return spinDelay;
			}
			set
			{
				spinDelay = value;
			}
		}
        
        public int LineMadeEffectRepeat
        {
            get
            {
                return lineMadeEffectRepeat;
            }
            set
            {
                lineMadeEffectRepeat = value;
            }
        }
        
        public int ScatterMadeEffectRepeat
        {
            get
            {
                return scatterMadeEffectRepeat;
            }
            set
            {
                scatterMadeEffectRepeat = value;
            }
        }
        
		public float IntroDelay
		{
			get
			{
				return introDelay;
			}
			set
			{
				introDelay = value;
			}
		}
		
		public float IntroCardDelay
		{
			get
			{
				return introCardDelay;
			}
			set
			{
				introCardDelay = value;
			}
		}

		public int LineCount
		{
			get
			{
				return Machine.ReelPlayer.Lines.Length;
			}
		}

		public int CardCount
		{
			set
			{
				cardCount = value;
			}
			get
			{
				return cardCount;
			}
		}

		public int MaxBetMoneyPerLine
		{
			get
			{
				// Takes the last entry as the largest bet, so the table must be in ascending
				// order. Example: last entry 100 with MaxBetLineCount 1 gives a MaxBetMoney of
				// 100.
				return BetMoneyTable[BetMoneyTable.Count - 1];
			}
		}
		
		public int MaxBetMoney
		{
			get
			{
				return MaxBetMoneyPerLine * MaxBetLineCount;
			}
		}
	}
}
