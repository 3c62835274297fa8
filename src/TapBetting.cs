/*
 * Shows one match bet, the recent finished fixtures of its two teams, and the bet-slip entries
 * placed on that bet. On enable it uses a bet item given through SetMatchBetItem, or else watches
 * the module key MatchBetItems plus the active game name, and OnDataWatch routes watched updates
 * by key. When a bet item arrives, its home and away team ids drive a WebAPI request whose answer
 * returns through OnDataWatchMatchesTeams2. Each arrival starts a coroutine that waits for end of
 * frame before touching the UI; the fixture refresh rebuilds up to five finished fixtures newest
 * first and then re-reads BetSlipItems from the module.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DrareVo.Common;

public partial class TapBetting : MonoBehaviour
{
	[SerializeField]
    private SportsBookUI sportsBookUI;

    [SerializeField]
    private GameObject ItemPrefab;

    [SerializeField]
    private MatchBetItem matchBetItem;

    [SerializeField]
    private GameObject DetailsNotLatestFixtures;

    [SerializeField]
    private GameObject DetailsLatestFixtures;

    /// <summary>
    /// Set from outside through SetMatchBetItem; when present, OnEnable uses it directly instead of
    /// watching the module.
    /// </summary>
    private MatchBetItemData matchbetItemData;

    // Use this for initialization
    void Start ()
    {

	}

	// Update is called once per frame
	void Update ()
    {

	}

	/// <summary>
	/// Key into the watched MatchBetItems dictionary; updates without an entry for this id are
	/// ignored.
	/// </summary>
	private string selectedBetId = ".";
	private string teamId1 = string.Empty;
	private string teamId2 = string.Empty;

	private string selectedGame = string.Empty;
	/// <summary>
	/// Also captures the UI's active game name, which forms the watch key; OnDisable builds the key
	/// from the stored name, so it matches the one OnEnable registered only if the name did not
	/// change in between.
	/// </summary>
	public void SetBetId(string betId)
	{
		selectedBetId = betId;

		if (sportsBookUI)
		{
			selectedGame = sportsBookUI.activeGameName;
		}
	}

    public void SetMatchBetItem(MatchBetItemData data)
    {
        matchbetItemData = data;
    }

    public MatchBetItemData GetMatchBetItem()
    {
        return matchbetItemData;
    }

    public void OnEnable()
    {
        // Resets the panels: the fixture list is visible and the no-fixtures notice stays hidden
        // until a reload finds no fixtures.
        DetailsLatestFixtures.SetActive(true);
        DetailsNotLatestFixtures.SetActive(false);

		ClearData();

		// 先清空資料以免重複
		if (sportsBookUI)
		{
			selectedGame = sportsBookUI.activeGameName;
		}

        if(matchbetItemData != null)
        {
            OnDataWatchMatchBet(matchbetItemData);
        }
        else
        {
            // Without a preset item, the view waits for the module to push the MatchBetItems
            // dictionary for this game, and OnDataWatch then picks the entry for selectedBetId.
            ZalbeZa<SportsBookModule>.Instance.AddWatch("MatchBetItems" + selectedGame, this.gameObject);
        }
    }
    public void OnDisable()
	{
        // The bet-item watch removal is skipped only when selectedBetId is null or empty; the team
        // watch is removed with the current team ids, which are empty if no bet item ever arrived.
        if(selectedBetId != null && selectedBetId != string.Empty)
    		ZalbeZa<SportsBookModule>.Instance.RemoveWatch ("MatchBetItems" + selectedGame, this.gameObject);

		ZalbeZa<SportsBookModule>.Instance.RemoveWatch ("Matches_Teams" + teamId1 + "_" + teamId2, this.gameObject);
	}

	private void OnDataWatch (KeyValuePair<string, object> pair)
    {
		// Keys are compared against the current team ids and game name, so an update for an older
		// team pair or game matches neither branch and is dropped.
		if (pair.Key == "Matches_Teams" + teamId1 + "_" + teamId2) {
			OnDataWatchMatchesTeams (pair.Value);
		} else if (pair.Key == "MatchBetItems" + selectedGame) {

            Dictionary<string, MatchBetItemData> MatchBetItems = pair.Value as Dictionary<string, MatchBetItemData>;

            if(MatchBetItems.ContainsKey(selectedBetId))
            {
                OnDataWatchMatchBet(MatchBetItems[selectedBetId]);
            }
		}
	}

    /// <summary>
    /// Team ids are stored before the request, so a later Matches_Teams watch update for the same
    /// pair matches in OnDataWatch; the callback is registered under the same name given to
    /// RequestMatchesTeams.
    /// </summary>
    private void OnDataWatchMatchBet(MatchBetItemData data)
    {
        MatchBetItemData matchbet = data;

        teamId1 = matchbet.TeamHomeId;
        teamId2 = matchbet.TeamAwayId;

        // 由 WebAPI 取得資料
        ZalbeZa < SportsBookModule >.Instance.AddAnswerCallback(this, "OnDataWatchMatchesTeams2");
        SportsBookAPI.RequestMatchesTeams("OnDataWatchMatchesTeams2", teamId1, teamId2);

        StartCoroutine(ReloadData(matchbet));
    }

    /// <summary>
    /// Unregisters itself on the first answer, then unwraps the "result" entry; a message that is
    /// not a dictionary changes nothing else.
    /// </summary>
    private void OnDataWatchMatchesTeams2(object message)
    {
        ZalbeZa<SportsBookModule>.Instance.RemoveAnswerCallback(this, "OnDataWatchMatchesTeams2");

        Dictionary<string, object> resultDict = message as Dictionary<string, object>;
        if (resultDict != null)
        {
            object result = resultDict["result"];
            OnDataWatchMatchesTeams(result);
        }
    }

    private void OnDataWatchMatchesTeams (object data)
    {
        // The result is expected as fixture items keyed by id; any other type becomes null here.
        Dictionary<string, TeamInfoFixtureItemData> FixtureItems = data as Dictionary<string, TeamInfoFixtureItemData>;

        Coroutine fixtureUpdate = StartCoroutine (ReloadData (FixtureItems));
    }

	/// <summary>
	/// Swaps the arguments, so sorting with this puts the newest start time first.
	/// </summary>
	public static int SortByStartAtReverse( TeamInfoFixtureItemData a, TeamInfoFixtureItemData b )
	{
		return SortByStartAt (b, a);
	}

	/// <summary>
	/// Sorts by start time ascending, and a null item counts as starting in year 2999 so it goes
	/// last; equal times fall back to string.CompareTo on the home team id, so an item at 10:00
	/// against one at 12:00 returns -1.
	/// </summary>
	public static int SortByStartAt( TeamInfoFixtureItemData a_data, TeamInfoFixtureItemData b_data )
	{

		DateTime startAtA = (a_data != null) ? a_data.startAt : new DateTime(2999, 1, 1);
		DateTime startAtB = (b_data != null) ? b_data.startAt : new DateTime(2999, 1, 1);
		if ( startAtA == startAtB )
		{
			string id1 = (a_data != null) ? a_data.TeamHomeId : string.Empty;
			string id2 = (b_data != null) ? b_data.TeamHomeId : string.Empty;

			return (id1.Equals( id2 ) ? 0 : id1.CompareTo(id2));
		}

		return ((startAtA > startAtB) ? 1 : -1 );
	}

	// 每隔一眨眼的時間重新讀取資料
	IEnumerator ReloadData (MatchBetItemData data)
	{
		// Defers the bet item update to the end of the current frame.
		yield return new WaitForEndOfFrame ();

        if (matchBetItem)
        {
            matchBetItem.SetData(data);
        }
    }

	// 每隔一眨眼的時間重新讀取資料
	IEnumerator ReloadData (Dictionary<string, TeamInfoFixtureItemData> FixtureItems)
	{
		yield return new WaitForEndOfFrame ();

		// An empty result only shows the no-fixtures notice and leaves any existing rows in the
		// grid untouched.
		if (FixtureItems.Count == 0)
		{
			DetailsNotLatestFixtures.SetActive(true);
		}
		else
		{
			DetailsNotLatestFixtures.SetActive(false);

			yield return new WaitForEndOfFrame ();

			// 壓進資料
			UIGridSportsBookBetSlip gridComponent = DetailsLatestFixtures.GetComponentInChildren <UIGridSportsBookBetSlip >();
			if (gridComponent != null)
			{
				// The grid component stays disabled while rows are replaced and is re-enabled
				// after Reposition.
				gridComponent.enabled = false;

				DateTime timeNow = DateTime.Now;
				List < string > idList = new List<string>();
				foreach (string id in FixtureItems.Keys)
				{
					TeamInfoFixtureItemData data = FixtureItems [id];
					// Keeps only fixtures that started before now and whose ScoreWinner is set and
					// not -2.
					if (data.startAt < timeNow)
					{
						if (data.ScoreWinner != null && data.ScoreWinner != -2)
						{
							idList.Add (id);
						}
					}
				}
				// The comparison passes b before a, so ids sort by start time descending: fixtures
				// starting on days 1, 3 and 2 end up ordered 3, 2, 1.
				Comparison < string > comparison = delegate (string a , string b)
				{
					return SortByStartAt ( FixtureItems [b], FixtureItems [ a ] );
				};
				idList.Sort( comparison );

				int count = idList.Count;
				if (count  > 5)
				{
					count = 5;
				}
				// Old rows are found by the name prefix they were given at creation and walked
				// backwards because detaching shifts child indices; detaching before Destroy keeps
				// them out of the grid, since Destroy takes effect only at end of frame.
				for (int i = gridComponent.transform.childCount - 1; i >= 0; --i)
				{
					Transform child = gridComponent.transform.GetChild(i);
					if (child.name.StartsWith("fixtureitemat"))
					{
						child.parent = null;
						Destroy(child.gameObject);
					}
				}
				for ( int index = 0 ; index < count ; ++index)
				{
					string id = idList[index];
					TeamInfoFixtureItemData data = FixtureItems [id];
					DateTime startAt = data.startAt;

					// Names carry the start time as yyyyMMddHHmmss, so a fixture at 18:30:00 ends
					// in 183000; two fixtures with the same start time share a name.
					string fixtureItemName = string.Format("fixtureitemat{0}", startAt.ToString("yyyyMMddHHmmss"));
					GameObject FixtureItemGameObject = Instantiate(ItemPrefab) as GameObject;
					FixtureItemGameObject.name = fixtureItemName;
					FixtureItemGameObject.GetComponent<TeamInfoFixtureItem>().SetData(data, selectedBetId);
					Transform xform = FixtureItemGameObject.transform;
					xform.parent = gridComponent.transform;
					// Each row starts at local y 2000, and its final place comes from the grid's
					// Reposition call below.
					xform.localPosition = new Vector3(0, 2000, 0);
					xform.localScale = Vector3.one;
				}

				gridComponent.Reposition(true, true);

				gridComponent.enabled = true;

			}
		}
        // 每次更新後底下的已下注項目
        UpdateForBetSlipItems();
	}

	// 顯示已下注的項目
	private void UpdateForBetSlipItems()
	{
        // 由 SportsBookModule 取得下注項目
        object rt = ZalbeZa<SportsBookModule>.Instance.GetData("BetSlipItems", null , -1);

        // Runs after every fixture reload, including the empty case, so bet-slip entries refresh
        // even when no fixtures are shown.
        OnDataWatchBetSlipItems (rt);
	}

	private void OnDataWatchBetSlipItems(object items)
	{
		if (items == null )
		{
			return;
		}

        // Groups every bet-slip entry by BetId and skips entries without one, so each bet maps to
        // the list of slips placed on it.
        Dictionary<string, BetslipItemData> betslipItems = items as Dictionary<string, BetslipItemData >;
        Dictionary<string, List<BetslipItemData>> dict = new Dictionary<string, List<BetslipItemData>>();
        foreach (BetslipItemData item in betslipItems.Values)
        {
            string id = item.BetId;
            if( id != null )
            {
                List < BetslipItemData> itemList;
                if (dict.TryGetValue(id, out itemList))
                {
                    itemList.Add(item);
                }
                else
                {
                    dict[id] = new List<BetslipItemData> { item };
                }
            }
        }
        if (matchBetItem == null)
        {
            return;
        }

        MatchBetItemData data = matchBetItem.GetData();
        List<BetslipItemData > lstItems = new List<BetslipItemData>();
        List<BetslipItemData> outList = lstItems;
        // TryGetValue sets outList to null on a miss, so the separate empty lstItems is what gets
        // passed then.
        if ( dict.TryGetValue(data.BetId, out outList))
        {
            matchBetItem.SetBetslipItems(outList);
        }
        else
        {
            matchBetItem.SetBetslipItems(lstItems);
        }
	}
}
