/*
 * Loads one team's league standing and latest finished fixtures into a panel. SetTeamId or
 * OnEnable registers OnDataWatchTeamInfo2 as an answer callback and sends a request for
 * selectedTeamId. A reply is accepted only if its teamId still matches; the callback is then
 * removed and the result goes to the ReloadData coroutine. ReloadData fills the labels,
 * instantiates up to five fixture rows under the bet-slip grid and asks the grid to animate them
 * into place. A non-null watchingTeamId marks a registered callback; both registering paths check
 * it so the callback is added only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DrareVo.Common;

public partial class TapTeamInfo : MonoBehaviour {

	/// <summary>
	/// Each instance of this prefab must carry a TeamInfoFixtureItem, because ReloadData calls
	/// SetData on it without a null check.
	/// </summary>
	[SerializeField] private GameObject	ItemPrefab;
	[SerializeField] private UILabel		Label_League;
	[SerializeField] private UILabel		Label_LeagueRanking;
	/// <summary>
	/// Exactly one of these two panels is active: this one when the team has no fixture items,
	/// DetailsLatestFixtures otherwise and on enable.
	/// </summary>
	[SerializeField] private GameObject	DetailsNotLatestFixtures;
	[SerializeField] private GameObject 	DetailsLatestFixtures;


	/// <summary>
	/// Non-null only while the answer callback is registered; OnDisable and a matching reply reset
	/// it to null.
	/// </summary>
	private string watchingTeamId = null;
	/// <summary>
	/// Starts as "." so the first SetTeamId call with a real id passes the no-change check.
	/// </summary>
	private string selectedTeamId = ".";

	// Use this for initialization
	void	Start () {
	}
	
	// Update is called once per frame
	void	Update () {
	}

	/// <summary>
	/// While the object is inactive this only stores the id; OnEnable sends the request later.
	/// While active, a request goes out immediately, and a reply for an earlier id is ignored
	/// because it no longer matches selectedTeamId.
	/// </summary>
	public void	SetTeamId( string teamId )
	{
		if( teamId == selectedTeamId )
		{
			// no change
			return;
		}

		selectedTeamId = teamId;
		ClearData();

		if( ! gameObject.activeInHierarchy )
		{
			return;
		}

		// Registering only when nothing is being watched keeps a second SetTeamId before the reply
		// from adding the callback twice.
		if( watchingTeamId == null )
		{
			ZalbeZa<SportsBookModule>.Instance.AddAnswerCallback( this, "OnDataWatchTeamInfo2" );
		}

		watchingTeamId = selectedTeamId;
		SportsBookAPI.SportsBookRequestTeamInfoFixtureItems.Request( "OnDataWatchTeamInfo2", selectedTeamId );	
	}

	/// <summary>
	/// Each enable resets to the fixtures view and requests again, even if selectedTeamId is still
	/// the initial ".".
	/// </summary>
	public void  OnEnable()
	{
		DetailsLatestFixtures.SetActive( true );
		DetailsNotLatestFixtures.SetActive( false );

		ClearData();

		if( watchingTeamId == null )
		{
			watchingTeamId = selectedTeamId;
			ZalbeZa<SportsBookModule>.Instance.AddAnswerCallback( this, "OnDataWatchTeamInfo2" );
		}

		SportsBookAPI.SportsBookRequestTeamInfoFixtureItems.Request( "OnDataWatchTeamInfo2", selectedTeamId );
	}

	public void	OnDisable()
	{
		if( watchingTeamId != null )
		{
			ZalbeZa<SportsBookModule>.Instance.RemoveAnswerCallback( this, "OnDataWatchTeamInfo2" );
			watchingTeamId = null;
		}
	}

	/// <summary>
	/// Accepts only entries keyed "TeamInfo" followed by the selected id, e.g. "TeamInfo42" when
	/// selectedTeamId is "42".
	/// </summary>
	void	OnDataWatch( KeyValuePair<string, object> pair )
	{
		if( pair.Key == "TeamInfo" + selectedTeamId )
		{
			OnDataWatchTeamInfo( pair.Value );
		}
	}

	void	OnDataWatchTeamInfo2( object message )
	{
		Dictionary<string, object> content = message as Dictionary<string, object>;
		if( content != null )
		{
			Dictionary<string, object> args 	= content["args"] as Dictionary<string, object> ;
			if( args != null )
			{
				string				teamId 	= args["teamId"] as string;
				// The callback stays registered through replies for other ids and is removed after
				// the first matching one.
				if( teamId == selectedTeamId )
				{
					ZalbeZa<SportsBookModule>.Instance.RemoveAnswerCallback( this, "OnDataWatchTeamInfo2" );
					watchingTeamId = null;
					
					object			result 	= content["result"];
					ClearData();
					OnDataWatchTeamInfo( result );
				}
			}
		}
	}

	/// <summary>
	/// A result that is not TeamInfoData becomes null, and ReloadData then leaves the panel
	/// unchanged.
	/// </summary>
	void	OnDataWatchTeamInfo( object data )
	{
		TeamInfoData teamInfoData = data as TeamInfoData;
		
		Coroutine cor = StartCoroutine (this.ReloadData (teamInfoData));
	}

	/// <summary>
	/// Swapping the arguments turns ascending start order into descending.
	/// </summary>
	static public int	SortByStartAtReverse( TeamInfoFixtureItemData a, TeamInfoFixtureItemData b)
	{
		return SortByStartAt(b, a);
	}

	/// <summary>
	/// A null item takes a start far in the future, so it sorts after any dated item. Items with
	/// equal starts are ordered by TeamHomeId as a tie-break.
	/// </summary>
	static public int	SortByStartAt( TeamInfoFixtureItemData a_data, TeamInfoFixtureItemData b_data)
	{
		System.DateTime a = (null != a_data) ? a_data.startAt : (new System.DateTime( 2999, 1, 1));
		System.DateTime b = (null != b_data) ? b_data.startAt : (new System.DateTime( 2999, 1, 1));

		if (a == b)
		{
			string tId_a = null != a_data ? a_data.TeamHomeId : string.Empty;
			string tId_b = null != b_data ? b_data.TeamHomeId : string.Empty;
			int result = tId_a.Equals(tId_b) ? 0 : tId_a.CompareTo(tId_b);
			return result;
		}
		
		if (a > b)
		{
			return 1;
		}
		
		return -1;
	}

	/// <summary>
	/// Waits for the end of the frame before touching the UI and again after switching panels, so
	/// the panel activation is applied before rows are built.
	/// </summary>
	IEnumerator ReloadData (TeamInfoData teamInfoData)
	{
		if (null != teamInfoData)
		{
			yield return new WaitForEndOfFrame();

			Label_League.text = teamInfoData.LeagueName;
			// The localized pattern receives rank, wins, draws and losses as arguments 0 to 3.
			Label_LeagueRanking.text = string.Format( SettingSystem.Instance.Localize("SportsBook.TeamDetails.TeamInfo.LeagueRankingValue"),
			                                         teamInfoData.Rank, teamInfoData.Win, teamInfoData.Draw, teamInfoData.Loss );

			if( teamInfoData.FixtureItems.Count == 0 )
			{
				DetailsNotLatestFixtures.SetActive( true );
				DetailsLatestFixtures.SetActive( false );
			}
			else
			{
				DetailsLatestFixtures.SetActive( true );
				DetailsNotLatestFixtures.SetActive( false );

				yield return new WaitForEndOfFrame();
				
				Dictionary<string, TeamInfoFixtureItemData>	fixtureItems 	= teamInfoData.FixtureItems;
				UIGridSportsBookBetSlip				betSlipGrid			= DetailsLatestFixtures.GetComponentInChildren<UIGridSportsBookBetSlip>();
				
				if( null != betSlipGrid )
				{
					// The grid is disabled while rows are added and enabled again after
					// Reposition.
					betSlipGrid.enabled = false;
					
					System.DateTime					now				= System.DateTime.Now;
					List<string>					latestMatchKeys = new List<string>();
					
					//筛选出已经开赛的已经有结果的比赛
					foreach( string currentKey in fixtureItems.Keys )
					{
						TeamInfoFixtureItemData currentItem = fixtureItems[currentKey];
						
						// Only fixtures that have already started, have a ScoreWinner value and
						// whose ScoreWinner is not -2 are kept.
						if( currentItem.startAt >= now )
							continue;
						
						if( ! currentItem.ScoreWinner.HasValue )
							continue;
						
						if( currentItem.ScoreWinner == -2 )
							continue;
						
						latestMatchKeys.Add( currentKey );
					}
					
					// Passing b before a sorts the keys newest first; with starts 1, 3 and 10 days
					// ago the order is 1, 3, 10, and the cap below keeps the first five.
					latestMatchKeys.Sort(delegate(string a, string b) { return SortByStartAt( fixtureItems[b], fixtureItems[a] ); } );
					
					int shownCount = latestMatchKeys.Count;
					if( shownCount > 5 )
						shownCount = 5;
					
					for( int index = 0; index < shownCount; ++index )
					{
						string						itemKey 		= latestMatchKeys[index];
						TeamInfoFixtureItemData 	item 		= fixtureItems[itemKey];
						var 						itemStartAt 	= item.startAt;
						// The name embeds the start time, so the grid's descending name sort also
						// puts later fixtures first. The leading 'f' places these rows in the
						// grid's middle group.
						string						itemObjectName 		= "fixtureitemat" + itemStartAt.ToString("yyyyMMddHHmmss");
						GameObject					itemObject			= GameObject.Instantiate( ItemPrefab) as GameObject;
						itemObject.name 	= itemObjectName;
						
						itemObject.GetComponent<TeamInfoFixtureItem>().SetData( item, selectedTeamId );
						
						Transform				itemTransform 			= itemObject.transform;
						itemTransform.parent = betSlipGrid.transform;
						// Rows are parked well above the grid; Reposition with fromOutside moves
						// tweened rows to their cell minus 1000 before they slide in.
						itemTransform.localPosition = new Vector3( 0.0f, 2000.0f, 0.0f );
						itemTransform.localScale = Vector3.one;
					}
					
					betSlipGrid.Reposition(true,true);
					
					betSlipGrid.enabled = true;
				}
			}
		}
	}
}
