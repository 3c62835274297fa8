using UnityEngine;
using System.Collections.Generic;

public partial class MatchBetList
{
	/// <summary>
	/// Empties the list before new data is pulled; the next show rebuilds it from scratch.
	/// </summary>
	public void ClearData()
	{
		reloading = true;
		lastPos = 0;

		if (grid != null)
			grid.ClearItems(true);
	}

	/// <summary>
	/// Ticks, on every listed match, the outcomes already in the bet slip (grouped by BetId).
	/// </summary>
	void OnDataWatchBetSlipItems(object items)
	{
		Dictionary<string, BetslipItemData> betslipItems = items as Dictionary<string, BetslipItemData>;
		if (betslipItems == null || grid == null)
			return;

		Dictionary<string, List<BetslipItemData>> byBetId = new Dictionary<string, List<BetslipItemData>>();
		foreach (BetslipItemData item in betslipItems.Values)
		{
			if (item.BetId == null)
				continue;
			List<BetslipItemData> list;
			if (!byBetId.TryGetValue(item.BetId, out list))
				byBetId[item.BetId] = list = new List<BetslipItemData>();
			list.Add(item);
		}

		foreach (MatchBetItem row in grid.GetComponentsInChildren<MatchBetItem>(true))
		{
			MatchBetItemData data = row.GetData();
			if (data == null)
				continue;
			List<BetslipItemData> list;
			row.SetBetslipItems(byBetId.TryGetValue(data.BetId, out list) ? list : new List<BetslipItemData>());
		}
	}
}
