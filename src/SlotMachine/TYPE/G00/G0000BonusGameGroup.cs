/*
 * Drives the G0000 pick-bonus board. It draws tile names without repeats from pool copies that
 * Initialize resets, and it turns each result entry into the matching item animation. OnResult
 * shows the server's answer for one pick, Reveal shows the unpicked rest, and OnRestore rebuilds
 * the board after a reconnect from the stored results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Models;

namespace SlotMachine.TYPE.G00
{
	/// <summary>
	/// Pick board of the G0000 bonus game. The client decides what a picked tile holds, drawn from
	/// the A and B tile pools (C tiles only weigh the chance of a B), and the server confirms it
	/// with the result items.
	/// </summary>
	public class G0000BonusGameGroup : SlotMachineBonusGameGroup
	{
		/// <summary>
		/// These result entry categories get their own animation; any other category only shows its
		/// title.
		/// </summary>
		const int MONEY_SM = 2;
		const int HIKE_UP = 3;
		const int STRIKEOUT = 4;
		const int JACKPOT = 5;

		[SerializeField]
		List<string> tilesA = new List<string>();
		[SerializeField]
		List<string> tilesB = new List<string>();
		[SerializeField]
		List<string> tilesC = new List<string>();

		List<string> availableA = new List<string>();
		List<string> availableB = new List<string>();
		List<string> availableC = new List<string>();

		public int GetAvailableACount() { return availableA.Count; }
		public int GetAvailableBCount() { return availableB.Count; }
		public int GetAvailableCCount() { return availableC.Count; }

		public string PickTileA(int index) { return PickTile(availableA, index); }
		public string PickTileB(int index) { return PickTile(availableB, index); }

		string PickTile(List<string> pool, int index)
		{
			// The index is ignored: a random tile is drawn and removed, so the same tile cannot
			// come out twice until Initialize refills the pool, and an empty pool gives an empty
			// string.
			if (pool.Count == 0) return string.Empty;
			int pick = Random.Range(0, pool.Count);
			string tile = pool[pick];
			pool.RemoveAt(pick);
			return tile;
		}

		public override void Initialize()
		{
			// Copies keep the serialized lists intact, so each round starts with the full pools.
			availableA = new List<string>(tilesA);
			availableB = new List<string>(tilesB);
			availableC = new List<string>(tilesC);
			CurrentResultItems = null;
			EnableItems(true);
		}

		public override int GetPickableCount()
		{
			int count = 0;
			for (int i = 0; i < items.Count; i++)
			{
				if (!items[i].Selected) count++;
			}
			return count;
		}

		IEnumerator ShowItem(SlotMachineBonusGameGroupItem item, NamedEntry entry, bool show)
		{
			switch (entry.Category)
			{
				case MONEY_SM:
					return item.Payout(entry.Weight, show, show);
				case JACKPOT:
					return item.Jackpot(entry.Weight, show, show);
				case HIKE_UP:
					return item.Multiplier(entry.Weight, show, show);
				case STRIKEOUT:
					return item.Strike(show, show);
			}
			// Categories without an animation are revealed at once and return null, which callers
			// skip instead of starting a coroutine.
			item.Reveal(entry.Title);
			return null;
		}

		public override IEnumerator Reveal(bool jackpot)
		{
			if (CurrentResultItems == null) yield break;
			for (int i = 0; i < items.Count && i < CurrentResultItems.Count; i++)
			{
				// Picked items already show their result, so only the rest are revealed here,
				// passing false where a pick passes true.
				if (items[i].Selected) continue;
				IEnumerator show = ShowItem(items[i], CurrentResultItems[i], false);
				if (show != null) StartCoroutine(show);
			}
			yield return null;
		}

		public override IEnumerator OnResult(int index, int stage, List<NamedEntry> resultItems, long accLoot, int accMultiplier, int accStrikes)
		{
			// The state is stored before the index check, so an out-of-range index still updates
			// the stage and strikes but plays nothing.
			CurrentResultItems = resultItems;
			CurrentStage = stage;
			CurrentStrikes = accStrikes;
			if (index < 0 || index >= items.Count || index >= resultItems.Count) yield break;
			if (characterFx != null) characterFx.Play("BONUS.GAME.Character.Pick");
			IEnumerator show = ShowItem(items[index], resultItems[index], true);
			if (show != null) yield return StartCoroutine(show);
		}

		/// <summary>
		/// Items whose entry has a category were picked before the reconnect and are shown again.
		/// </summary>
		public override void OnRestore(int stage, List<NamedEntry> resultItems, long accLoot, int accMultiplier, int accStrikes)
		{
			// Initialize refills the pools and clears the results before the restored results are
			// set.
			Initialize();
			CurrentResultItems = resultItems;
			CurrentStage = stage;
			CurrentStrikes = accStrikes;
			Show(true);
			for (int i = 0; i < items.Count && i < resultItems.Count; i++)
			{
				if (resultItems[i].Category == 0) continue;
				IEnumerator show = ShowItem(items[i], resultItems[i], true);
				if (show != null) StartCoroutine(show);
			}
		}
	}
}
