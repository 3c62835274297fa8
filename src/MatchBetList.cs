/*
 * Drives the sportsbook match list: it picks a game or the live-now view, requests match data
 * through SportsBookAPI, and rebuilds the grid of MatchBetItem rows from the results. OnEnable
 * registers watch keys with ZalbeZa<SportsBookModule> and OnDisable removes them. OnDataWatch
 * dispatches arriving values by the same keys, either to a list refresh or to a pending promise
 * from WaitDataPromise. Items are filtered by league and betting window, sorted by start time,
 * then built either by ReloadData (full rebuild with scroll reset) or UpdateData (incremental).
 * updateDataVersion lets a newer build cancel an older UpdateData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DrareVo.Common;
using System;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;
using Promises;

public partial class MatchBetList
	: MonoBehaviour {

	[SerializeField] // setted from SportsBookUI
	SportsBookUI sportsBookUI = null;

	[SerializeField]
	GameObject MatchBetItemPrefab;

	[SerializeField]
	GameObject Empty;

	[SerializeField]
	GameObject MatchBetListBase;

	[SerializeField]
	UIGridSportsBookMatchBet grid;

	[SerializeField]
	UIScrollBar ScrollBar;

	[SerializeField]
	UIPanel NotiScoreUpdatePeriod;

	/// <summary>
	/// True from OnEnable until ReloadData finishes, so the first display after enabling is a full
	/// rebuild and later ones go through UpdateData.
	/// </summary>
	bool reloading = true;
	/// <summary>
	/// Chosen in ChangeGameTo; true means the live-now feed is pulled instead of a per-game list.
	/// </summary>
	bool isLiveNow = true;
	/// <summary>
	/// Stays true until the first live-now data arrives, so an empty or null game name opens
	/// live-now until then and the first game afterwards.
	/// </summary>
	bool CheckLiveNow = true;
	bool isSelectedLiveNow = false;
	String gameNameSelected = String.Empty;

	/// <summary>
	/// Used both as the league filter for GetFilteredMatchBetItems and as the league name sent with
	/// pull requests.
	/// </summary>
	LeagueItemData selectedLeagueItemData; // null is 'ALL'

	/// <summary>
	/// Scroll offset from the previous drag end; OnDragFinished compares against it to tell scroll
	/// direction.
	/// </summary>
	double lastPos = 0;
	/// <summary>
	/// False in live-now mode; otherwise true only when the current game has more than one league.
	/// </summary>
	bool BtnLeagueEnabled = true;
	/// <summary>
	/// Incremented by every ReloadData and UpdateData; a running UpdateData stops once it sees a
	/// newer value.
	/// </summary>
	int updateDataVersion = 0;

	/// <summary>
	/// One deferred per data key awaited through WaitDataPromise; WaitDataResolve resolves it and
	/// drops the watch, but the entry stays in the dictionary.
	/// </summary>
	Dictionary<string, Deferred<object>> WaitDataList = new Dictionary<string, Deferred<object>>();

	public string GetLeagueName()
	{
		string selectedLeagueName = string.Empty;
		if (selectedLeagueItemData != null)
		{
			selectedLeagueName = selectedLeagueItemData.LeagueName;
		}
		return selectedLeagueName;
	}

	public void ResetLeagueName()
	{
		selectedLeagueItemData = null;
	}

	public string GetGameName(){
		return gameNameSelected;
	}

	void Start() {
		selectedLeagueItemData = null;
		gameNameSelected = string.Empty;
	}
	
	/// <summary>
	/// Deferred by one frame so the bet-slip watch is added after the rest of OnEnable has run.
	/// </summary>
	public IEnumerator WatchBetSlipItems() {
		yield return new WaitForEndOfFrame();
		ZalbeZa<SportsBookModule>.Instance.AddWatch("BetSlipItems", gameObject);
	}
	
	public void StopWatchBetSlipItems() {
		ZalbeZa<SportsBookModule>.Instance.RemoveWatch("BetSlipItems", gameObject);
	}

	/// <summary>
	/// Dragging content down (negative y) shows the main menu; upward drags only hide it past 0.01,
	/// so tiny jitter leaves it alone.
	/// </summary>
	private void OnDragging(Vector3 offset)
	{
		if (offset.y < 0)
		{
			sportsBookUI.ShowMainMenu(true);
		} else if (offset.y > 0.01f)
		{
			sportsBookUI.ShowMainMenu(false);
		}
	}

	private void OnDragFinished()
	{
		UIDraggablePanel panel = GetComponentInChildren<UIDraggablePanel>();
		Bounds panelBound = panel.bounds;

		Vector4 panelRange = panel.panel.clipRange;

		// Distance scrolled from the top. Example: bounds max.y 500, clip height w 800, clip
		// centre y -100 gives 500 - 400 + 100 = 200.
		var newPos = panelBound.max.y - panelRange.w * 0.5f - panelRange.y;

		if (newPos < 0)
			newPos = 0;

		// A position larger than last time means the user scrolled further down, so the league
		// button and menu are hidden; scrolling back up shows them.
		if (BtnLeagueEnabled)
		{
			if (newPos > lastPos)
			{
				sportsBookUI.ShowBtnLeague(false);
			}
			else
			{
				sportsBookUI.ShowBtnLeague(true);
			}
		}

		if (newPos > lastPos)
		{
			sportsBookUI.ShowMainMenu(false);
		}
		else
		{
			sportsBookUI.ShowMainMenu(true);
		}

		lastPos = newPos;
	}

	public void OnEnable() {
		sportsBookUI.ShowMainMenu(true);

		if (NotiScoreUpdatePeriod) 
			NotiScoreUpdatePeriod.gameObject.SetActive (false);
		
		// The grid stays hidden until ReloadData fills it, so stale rows are not shown while new
		// data loads.
		if (grid != null)
		{
			if (grid.gameObject.activeSelf)
			{
				grid.gameObject.SetActive(false);
			}
		}
		reloading = true;

		UIDraggablePanel slider = GetComponentInChildren<UIDraggablePanel>();
		if (slider)
		{
			slider.onDragFinished = OnDragFinished;
			slider.onDragging = OnDragging;

			if(slider.verticalScrollBar != null)
			{
				slider.verticalScrollBar.onDragFinished += OnDragFinished;
			}
		}

		// One watch per game key, matching the "MatchBetItems" + game name keys that OnDataWatch
		// checks against the selected game.
		List<string> gameNames = SportsBookUI.gameNames;

		for (int n = 0; n < gameNames.Count; ++n)
		{
			string gameName = gameNames[n];

			string propMatchBetItems = "MatchBetItems" + gameName;
			ZalbeZa<SportsBookModule>.Instance.AddWatch(propMatchBetItems, gameObject); 
		}

		var coroutine = StartCoroutine(WatchBetSlipItems());

		ZalbeZa<SportsBookModule>.Instance.AddWatch("MatchBetList_ActiveGame", gameObject); 

		ZalbeZa<SportsBookModule>.Instance.AddWatch("MatchBetLiveNowItems", gameObject); 
	}

	public void OnDisable() {
		PopupTools.ShowLoading(false);
		UIDraggablePanel slider = GetComponentInChildren<UIDraggablePanel>();
		if (slider)
		{
			slider.onDragFinished -= OnDragFinished;
			if (slider.verticalScrollBar != null)
			{
				slider.verticalScrollBar.onDragFinished -= OnDragFinished;
			}
		}

		List<string> gameNames = SportsBookUI.gameNames;
		for (int n = 0; n < gameNames.Count; ++n)
		{
			string gameName = gameNames[n];
			ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MatchBetItems" + gameName, gameObject);
		}

		ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MatchBetList_ActiveGame", gameObject); 

		ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MatchBetLiveNowItems", gameObject); 

		StopWatchBetSlipItems();
	}

	/// <summary>
	/// Live-now mode needs a null, empty or "LiveNow" name plus either CheckLiveNow still set or
	/// live-now being the chosen view. Example: after live-now data has arrived and "Soccer" was
	/// selected, ChangeGameTo("") yields isLiveNow false and pulls the list for the empty name.
	/// </summary>
	public void ChangeGameTo(string gameName, bool pullToRefresh = true)
	{
		if (gameName == null || gameName.Equals(string.Empty) || gameName.Equals("LiveNow"))
		{
			isSelectedLiveNow = (gameName != null && gameName.Equals("LiveNow"))
				|| (gameNameSelected != null && gameNameSelected.Equals("LiveNow"));
			if (CheckLiveNow || isSelectedLiveNow)
				isLiveNow = true;
			else isLiveNow = false;
		}
		else isLiveNow = false;

		if (NotiScoreUpdatePeriod) NotiScoreUpdatePeriod.gameObject.SetActive(false);

		// A null name keeps the current game and league; any other name also clears the league
		// filter.
		if (gameName == null)
		{
			gameName = this.gameNameSelected;
		}
		else
		{
			if (this.gameNameSelected != gameName)
			{
				this.gameNameSelected = gameName;
			}
			this.selectedLeagueItemData = null;
		}

		ClearData();

		//LiveNow
		if (isLiveNow)
		{
			BtnLeagueEnabled = false;
			sportsBookUI.ShowBtnLeague(BtnLeagueEnabled);
			string iname = "MatchBetLiveNowItems";
			// Cached data is removed before pulling, so the watch fires with fresh data rather
			// than the old value.
			ZalbeZa<SportsBookModule>.Instance.RemoveDataEx(iname);
			SportsBookAPI.PullMatchBetLiveNowItems(this);

		} else 
		{
			if (pullToRefresh)
			{
				string iname = "MatchBetItems" + gameName;
				ZalbeZa<SportsBookModule>.Instance.RemoveDataEx(iname);

				string selectedLeagueName = GetLeagueName();
				SportsBookAPI.PullMatchBetItems(this, gameName, selectedLeagueName);
			}

			// League availability is checked even when pullToRefresh is false, so the league
			// button always matches the chosen game.
			var promise = GetFilteredLeagueItems(gameName);
			promise.Done(leagueItems => {
			BtnLeagueEnabled = leagueItems.Count > 1;
			sportsBookUI.ShowBtnLeague(BtnLeagueEnabled);
			});
		}
	}

	/// <summary>
	/// Resolves at once when "Leagues" is cached; otherwise it waits for the first watch delivery
	/// of that key. A null game returns the whole league dictionary itself, not a filtered copy.
	/// </summary>
	private Promise<Dictionary<string, LeagueItemData>> GetFilteredLeagueItems(string game)
	{
		var deferred_result = new Deferred<Dictionary<string, LeagueItemData>>();

		var deferred = new Deferred<object>();
		Promise<object> promise = deferred.Promise();

		var leagues_data = ZalbeZa<SportsBookModule>.Instance.GetData("Leagues");
		if (leagues_data != null)
		{
			deferred.Resolve(leagues_data);
		}
		else
		{
			promise = WaitDataPromise("Leagues");
		}

		promise
		.Done(data => {
			var dictionary = data as Dictionary<string, LeagueItemData>;

			Dictionary<string, LeagueItemData> filteredLeagueItems = null;

			if (game == null)
			{
				filteredLeagueItems = dictionary;
			}
			else
			{
				filteredLeagueItems = new Dictionary<string, LeagueItemData>();
				foreach (var item in dictionary)
				{
					if (item.Value.GameName == game)
					{
						filteredLeagueItems[item.Key] = item.Value;		
					}
				}
			}

			var _ = deferred_result.Resolve(filteredLeagueItems);
		});

		return deferred_result.Promise();
	}

	/// <summary>
	/// A league id that GetLeagueItemData cannot resolve, including null, returns every cached item
	/// for the selected game; missing cache data gives an empty dictionary.
	/// </summary>
	private Dictionary<string, MatchBetItemData> GetFilteredMatchBetItems(string leagueId)
	{
		var league = SportsBookAPI.GetLeagueItemData(leagueId);

		var matchBetInfo = ZalbeZa<SportsBookModule>.Instance.GetData("MatchBetItems" + gameNameSelected);
		Dictionary<string, MatchBetItemData> matchBetItems = matchBetInfo as Dictionary<string, MatchBetItemData>;
		if (matchBetItems == null)
			matchBetItems = new Dictionary<string, MatchBetItemData>();
		
		Dictionary<string, MatchBetItemData> filteredMatchBetItems = null;

		if (league == null) // all left nav
		{
			filteredMatchBetItems = matchBetItems;
		}
		else
		{
			filteredMatchBetItems = new Dictionary<string, MatchBetItemData>();
			
			foreach (var item in matchBetItems)
			{
				if (item.Value.LeagueId == league.LeagueId)
				{
					filteredMatchBetItems[item.Key] = item.Value;		
				}
			}
		}

		return filteredMatchBetItems;
	}

	/// <summary>
	/// Changes are detected by league name, with null read as an empty name, so picking a different
	/// entry with the same name neither reports nor redraws.
	/// </summary>
	public void ChangeLeagueItemTo(LeagueItemData leagueItemData)
	{
		string oldLeagueName = GetLeagueName();

		selectedLeagueItemData = leagueItemData;

		string selectedLeagueName = GetLeagueName();

		if (oldLeagueName != selectedLeagueName)
		{
			SportsBookAPI.HiServer(this, gameNameSelected, "SportsBook.League", leagueItemData != null ? leagueItemData.LeagueName : string.Empty);
			ShowLeagueItems(oldLeagueName);
		}
	}
	
	static Dictionary<string, MatchBetItemData> FilterMatchBetItemsClosed(Dictionary<string, MatchBetItemData> items) {
		// Drops items whose start is at or after their bet close time, and items that started more
		// than the bound ago. Example: bound 10 at 12:00 gives endAt 11:50, so a match starting
		// 11:45 is dropped and one at 11:55 kept.
		DateTime endAt = DateTime.Now.AddMinutes(-1 * SportsBookUtil.MatchBetBettingBoundFromMinutes);
		Dictionary<string, MatchBetItemData> _list = new Dictionary<string, MatchBetItemData> ();
		foreach (var item in items) {
			if (item.Value.BetCloseAt != null &&
			    item.Value.startAt >= item.Value.BetCloseAt.Value)
				continue;

			if (item.Value.startAt <= endAt)
				continue;

			_list [item.Key] = item.Value;
		}

		return _list;
	}


	/// <summary>
	/// oldLeagueName is handed on to UpdateData and only matters on the incremental path.
	/// </summary>
	public void ShowLeagueItems(string oldLeagueName = null)
	{
		string leagueId = null;
		if (selectedLeagueItemData != null)
		{
			leagueId = selectedLeagueItemData.LeagueId;
		}

		var matchBetItems = GetFilteredMatchBetItems(leagueId);
		var filteredItems = FilterMatchBetItemsClosed(matchBetItems);

		if (filteredItems.Count > 0) {

			if (Empty != null) {
				Empty.SetActive(false);
			}
			if (MatchBetListBase != null) {
				MatchBetListBase.SetActive(true);
			}
			if (ScrollBar != null) {
				ScrollBar.gameObject.SetActive (true);
			}

			// The choice between ReloadData and UpdateData rests on reloading alone, so at most
			// the first call after enabling resets the scroll position.
			if (reloading) {
				StartCoroutine (ReloadData (filteredItems));
			} else {
				StartCoroutine (UpdateData (filteredItems, oldLeagueName));
			}
		}
		else 
		{
			if (Empty != null) {
				Empty.SetActive (true);
			}

			if (MatchBetListBase != null) {
				MatchBetListBase.SetActive (false);
			}
			if (ScrollBar != null) {
				ScrollBar.gameObject.SetActive (false);
			}
		}
	
	}

	public void ShowMatchBetLiveNowItems(Dictionary<string, MatchBetItemData> items)
	{
		if (items.Count > 0) {
			if (Empty != null) {
				Empty.SetActive (false);
			}
			if (MatchBetListBase != null) {
				MatchBetListBase.SetActive (true);
			}
			if (ScrollBar != null) {
				ScrollBar.gameObject.SetActive (true);
			}

			if (reloading) {
				StartCoroutine (ReloadData (items));
			} else {
				StartCoroutine (UpdateData (items));
			}
		} else 
		{
			if (Empty != null) {
				Empty.SetActive (true);
			}
			
			if (MatchBetListBase != null) {
				MatchBetListBase.SetActive (false);
			}
			if (ScrollBar != null) {
				ScrollBar.gameObject.SetActive (false);
			}

		}
	}

	/// <summary>
	/// Pulls the selected game and league every interval and only ends when the coroutine is
	/// stopped.
	/// </summary>
	IEnumerator Refresh(double interval) {
		while(true) {
			yield return new WaitForSeconds((float)interval);

			string selectedLeagueName = string.Empty;
			if (selectedLeagueItemData != null)
			{
				selectedLeagueName = this.selectedLeagueItemData.LeagueName;
			}
			SportsBookAPI.PullMatchBetItems(this, gameNameSelected, selectedLeagueName);
		}
	}

	/// <summary>
	/// Repeated calls for one key share one deferred and add the watch only once.
	/// </summary>
	Promise<object> WaitDataPromise(string key) {
		Deferred<object> deferred;
		if (!this.WaitDataList.TryGetValue(key, out deferred)) {
			deferred = new Deferred<object>();
			this.WaitDataList[key] = deferred;
			ZalbeZa<SportsBookModule>.Instance.AddWatch(key, gameObject);
		}
		return deferred.Promise();
	}

	void WaitDataResolve(string key, object data) {
		Deferred<object> deferred;
		if (this.WaitDataList.TryGetValue(key, out deferred)) {

			var _ = deferred.Resolve(data);

			ZalbeZa<SportsBookModule>.Instance.RemoveWatch(key, gameObject);
		}
	}

	/// <summary>
	/// Every key, matched or not, also goes through WaitDataResolve, so pending promises resolve on
	/// the same delivery.
	/// </summary>
	void OnDataWatch(KeyValuePair<string, object> pair) {
		if (pair.Key == "MatchBetList_ActiveGame")
		{
			// The active-game value is only applied while nothing is selected, and it passes false
			// so no extra pull is made.
			if (gameNameSelected.Equals(string.Empty))
			{
				var name = pair.Value as string;

				if (!string.IsNullOrEmpty(name))
				{
					if (gameNameSelected == null || gameNameSelected.Equals(string.Empty))
					{
						if (sportsBookUI != null)
						{
							sportsBookUI.ChangeGameTo(name, false);
						}	
					}
				}
			}
		}
		else if (pair.Key == "MatchBetLiveNowItems")
		{
			// With no game or live-now selected, the UI is switched to live-now before the items
			// are shown.
			if (sportsBookUI != null)
				if (gameNameSelected == null || gameNameSelected.Equals(string.Empty) || gameNameSelected.Equals("LiveNow"))
				{
					sportsBookUI.OnChangeGame("LiveNow");
				}

			OnDataWatchMatchBetLiveNowItems(pair.Value);	
		}
		else if (pair.Key == "MatchBetItems" + gameNameSelected)
		{
			OnDataWatchMatchBetItems(pair.Value);	
		}
		else  if (pair.Key == "BetSlipItems") {
			OnDataWatchBetSlipItems(pair.Value);	
		}
		WaitDataResolve(pair.Key, pair.Value);
	}

	void OnDataWatchMatchBetLiveNowItems(object data)
	{
		var items = data as Dictionary<string, MatchBetItemData>;
		CheckLiveNow = false;
		// Clearing CheckLiveNow first makes the ChangeGameTo call below take the per-game path
		// instead of pulling live-now again.
		if (items.Count <= 2 && !isSelectedLiveNow)
		{
			isSelectedLiveNow = false;
			ChangeGameTo(string.Empty); //LiveNow 가 없으면 첫번째 항목을 여는것으로 바뀐다.
		}else {
			isSelectedLiveNow = false;
			ShowMatchBetLiveNowItems(items);
		}
	}


	void OnDataWatchMatchBetItems(object data)
	{
		ShowLeagueItems();
	}

	/// <summary>
	/// Reads the cached bet slip directly, because new rows are created after the last bet-slip
	/// watch delivery.
	/// </summary>
	void UpdateForBetSlipItems() {
		var data = ZalbeZa<SportsBookModule>.Instance.GetData("BetSlipItems");
		OnDataWatchBetSlipItems(data);	
	}

	
	public static int SortByMatchStartAtReverse(MatchBetItemData a, MatchBetItemData b)
	{
		return SortByMatchStartAt(b, a);
	}
	
	/// <summary>
	/// Null items sort as if starting in year 2999, so they come after dated items; equal start
	/// times fall back to string.Compare of BetId.
	/// </summary>
	public static int SortByMatchStartAt(MatchBetItemData a_MatchBetItemData, MatchBetItemData b_MatchBetItemData)
	{
		DateTime a = (a_MatchBetItemData != null) ? a_MatchBetItemData.startAt : new DateTime(2999, 1, 1);
		DateTime b = (b_MatchBetItemData != null) ? b_MatchBetItemData.startAt : new DateTime(2999, 1, 1);
		if (a == b)
		{
			var a1 = (a_MatchBetItemData != null) ? a_MatchBetItemData.BetId : string.Empty;
			var b1 = (b_MatchBetItemData != null) ? b_MatchBetItemData.BetId : string.Empty;

			if (a1.Equals(b1)) 
				return 0;
			else
				return string.Compare(a1, b1);
		}
		if (a > b) return 1;
		return -1;
	}

	/// <summary>
	/// Null data skips the build but still waits a frame and clears reloading. This path bumps
	/// updateDataVersion, which stops any running UpdateData, but never checks the version itself.
	/// </summary>
	IEnumerator ReloadData(Dictionary<string, MatchBetItemData> data) {
		++updateDataVersion;
		
		sportsBookUI.ShowMainMenu(true);

		if (data == null)
		{
			yield return null;
			reloading = false;
			yield break;
		}

		var initialized = false;

		if (grid)
		{
			grid.gameObject.SetActive(false);

			grid.ClearItems(true);

			// One frame passes after ClearItems before new rows are added to the grid.
			yield return new WaitForEndOfFrame();

			List<string> keys = new List<string>();
			foreach (var item in data.Keys) {
				keys.Add (item);
			}

			keys.Sort ((a, b) => (SortByMatchStartAt (data [a], data [b])));

			int idx = 0;
			for (int n = 0, nn = keys.Count; n < nn; ++n) {
				var key = keys [n];
				MatchBetItemData item = data [key];
				GameObject o = (GameObject)Instantiate(MatchBetItemPrefab);

				// Row names use three-digit indexes in sorted order, e.g. index 7 gives
				// "MatchBetItem_007".
				var itemName = "MatchBetItem_" + idx.ToString("D3");
				o.name = itemName;
				o.GetComponent<MatchBetItem>().SetData(item);
				o.transform.parent = grid.transform;
				o.transform.localScale = Vector3.one;
				o.transform.localPosition = new Vector3 (0, 0, 0);
				o.GetComponent<MatchBetItem> ().sportsbookUI = sportsBookUI;
				++idx;

				// Set once any row has already started and is live; that row switches on the score
				// update notice below.
				if (!initialized) {
					var currentTime = DateTime.Now;
					initialized = (item.startAt < currentTime && item.isLive ());
				}
			}

			grid.gameObject.SetActive (true);

			// Reposition runs after the grid is active again, then the panel is scrolled back to
			// the top.
			grid.Reposition(false, false);

			var panel = grid.GetComponentInParent<UIDraggablePanel>();
			if (panel != null)
			{
				panel.ResetPosition();
			}
		}

		yield return new WaitForEndOfFrame();

		UpdateForBetSlipItems();

		if (initialized){
			if (NotiScoreUpdatePeriod) {
				NotiScoreUpdatePeriod.gameObject.SetActive(true);
				var noti = NotiScoreUpdatePeriod.transform.FindChild ("ani/Label").GetComponent<UILabel>();
				noti.text = "Score information udpated every "+getUpdateInfo (GetGameName())+"!";
				var ani = NotiScoreUpdatePeriod.transform.FindChild ("ani").GetComponent<Animation>();
				if(ani.isPlaying){
					ani.Stop();
				}
				var success = ani.Play ();
			}
		}

		reloading = false;
	}

	/// <summary>
	/// Reads the per-game update interval text from GalvelioConfig; any other game name shows
	/// "5mins".
	/// </summary>
	private string getUpdateInfo(string gameName){
		switch (gameName) {
		case "Soccer":
			return ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.UpdateInfo.Soccer");
		case "Football":
			return ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.UpdateInfo.Football");
		case "Basketball":
			return ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.UpdateInfo.Basketball");
		case "Baseball":
			return ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.UpdateInfo.Baseball");
		case "Ice Hockey":
			return ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("sportsbook.UpdateInfo.IceHockey");
		}

		return "5mins";
	}

	/// <summary>
	/// Children are destroyed one per frame, and after each frame the version is rechecked, so a
	/// newer ReloadData or UpdateData cancels this one partway. The list is not cleared first and
	/// the scroll position is kept.
	/// </summary>
	IEnumerator UpdateData(Dictionary<string, MatchBetItemData> data, string oldSelectedLeague = null)
	{
		int version = ++updateDataVersion;
		for (int i = grid.transform.childCount - 1; i >= 0; i--) {
			DestroyImmediate(grid.transform.GetChild(i).gameObject);
			yield return 0;
			if (version != updateDataVersion) yield break;
		}

		yield return new WaitForEndOfFrame();
		if (version != updateDataVersion) yield break;

		List<string> keys = new List<string>();
		foreach (var item in data.Keys) {
			keys.Add (item);
		}

		keys.Sort ((a, b) => (SortByMatchStartAt (data [a], data [b])));
		
		int idx = 0;
		for (int n = 0, nn = keys.Count; n < nn; ++n) {
			var key = keys [n];
			MatchBetItemData item = data [key];
			GameObject o = (GameObject)Instantiate(MatchBetItemPrefab);

			var itemName = "MatchBetItem_" + idx.ToString("D3");
			o.name = itemName;
			o.GetComponent<MatchBetItem>().SetData(item);
			o.transform.parent = grid.transform;
			o.transform.localScale = Vector3.one;
			o.transform.localPosition = new Vector3 (0, 0, 0);
			o.GetComponent<MatchBetItem> ().sportsbookUI = sportsBookUI;
			++idx;
		}

		grid.Reposition(false, false);
	}
}
