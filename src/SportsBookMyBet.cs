/*
 * Drives the sportsbook "my bets" popup, whose two tabs list the user's bets and followed teams in
 * one UIGrid. Enabling it registers this object with the SportsBookModule watcher for five data
 * keys. A tab click animates the chosen button, and when that tween ends it asks SportsBookAPI for
 * that tab's data. Data arrives through OnDataWatch, which routes each key to a handler; the
 * handler starts a coroutine that builds or merges grid items and then drops the key from the
 * module. The shared reloading flag picks a full rebuild for the first list to arrive and an
 * in-place merge after that, and the counts and empty markers follow each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SportsBookMyBet : SportsBookPopup {
    [SerializeField]
    private SportsBookUI	sportsBookUI = null;
    [SerializeField]
    private GameObject		MybetItemPrefab = null;
    [SerializeField]
    private GameObject		MyTeamItemPrefab = null;
    [SerializeField]
    private GameObject		MyBetBase = null;
    [SerializeField]
    private GameObject		TopMenu = null;
    [SerializeField]
    private GameObject		TabMenuGroup = null;
    [SerializeField]
    private GameObject		MyBetEmpty = null;
    [SerializeField]
    private GameObject		MyTeamEmpty = null;
	[SerializeField]
	private UILabel			MyBetLabelCountNum = null;
	[SerializeField]
	private UILabel			MyTeamLabelCountNum = null;
    [SerializeField] 
	private GameObject		goBackground = null;

    /// <summary>
    /// Guards the AddWatch block so the watches are added once while enabled; OnDisable clears it
    /// after removing them.
    /// </summary>
    private bool			datawatching = false;
    private	int				CurrentTabMenu = 0;

    /// <summary>
    /// Local copy of the followed teams, keyed by grid item name. The add and delete handlers edit
    /// it, and its Count drives the team total.
    /// </summary>
    public Dictionary<string, TeamInfoData>			MyTeams = new Dictionary<string, TeamInfoData>();
    private List<GameObject>						TabMenuButtonList = new List<GameObject>();

    /// <summary>
    /// True until the first ReloadData or ReloadDataMyTeam finishes. While it is true, an incoming
    /// list builds grid items from scratch; after that, lists are merged by UpdateData or
    /// UpdateDataMyTeam. One flag serves both tabs, so a reload on either tab switches both to
    /// merging.
    /// </summary>
    private bool			reloading = true;
    private bool			TopMenuVisibled = true;

    /// <summary>
    /// Shows or hides TopMenu, and keeps the last value even when TopMenu is unassigned.
    /// </summary>
    public bool TopMenuVisible
    {
        get { return TopMenuVisibled; }
        set {
            if (TopMenu) { TopMenu.SetActive(value); }
            TopMenuVisibled = value;
        }
    }

    /// <summary>
    /// Write-only: toggles the background object when it is assigned.
    /// </summary>
    public bool BackgroundVisible
    {
        set {
            if (goBackground) { goBackground.SetActive(value); }
        }
    }
    
    /// <summary>
    /// Maps a clicked button to its 1-based tab number by its position in TabMenuButtonList, which
    /// SetTabMenuList fills. A button that is not in the list does nothing. Example: the second
    /// listed button starts ShowContents(2).
    /// </summary>
    public void onTabMenuClick(GameObject button)
    {
        int index;
        for (index=0; index<TabMenuButtonList.Count; index++)
        {
            if (button == TabMenuButtonList[index])
            {
                StartCoroutine(ShowContents(index + 1));
                break;
            }
        }
    }

    /// <summary>
    /// Marks the tab whose button name ends in the digit indexMenu. That button's frame and sprite
    /// drop by a few units, and a new TweenScale shrinks it from 1.1 x 1.25 to 1; the tab's
    /// contents are requested only when that tween ends. Other buttons are reset to zero offsets,
    /// but only if they had been moved.
    /// </summary>
    IEnumerator ShowContents(int indexMenu = 1)
    {        
        int MenuIndex = indexMenu;
        UIButton[] buttons = TabMenuGroup.GetComponentsInChildren<UIButton>();
        foreach(UIButton b in buttons)
        {
            if (b) {
                // Button names must end in a single digit: a name like "Tab2" gives "2", and a
                // non-digit last character makes int.Parse throw.
                string tabIndex = b.name.Substring(b.name.Length - 1, 1);
                if (MenuIndex == int.Parse(tabIndex)) {
                    b.transform.Find("CenterFrame").localPosition = new Vector3(1f, -2f, 0f);
                    b.contentSprite.localPosition = new Vector3(1f, -3f, 0f);

                    TweenScale tweenScale = b.gameObject.AddComponent<TweenScale>();
                    tweenScale.duration = 0.3f;
                    tweenScale.style = UITweener.Style.Once;
                    tweenScale.delay = 0f;
                    tweenScale.from = new Vector3(1.1f, 1.25f, 0.25f);
                    tweenScale.to = new Vector3(1f, 1f, 0f);
                    // Captures MenuIndex, so the request fires after the 0.3-second tween with the
                    // tab that was chosen.
                    tweenScale.AddOnFinished(delegate {
                        ShowedUpContents(MenuIndex);
                    });
                }
                else {
                    if (b.transform.Find("CenterFrame").localPosition.y != 0f) {
                        b.transform.Find("CenterFrame").localPosition = new Vector3(0f, 0f, 0f);
                    }
                    if (b.contentSprite.localPosition.y != 0f) {
                        b.contentSprite.localPosition = new Vector3(0f, 0f, 0f);
                    }
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Tab 1 asks for bet items, passing this popup, and tab 2 asks for followed teams; other
    /// numbers request nothing. Results come back later through OnDataWatch.
    /// </summary>
    private void ShowedUpContents(int indexMenu)
    {
        switch (indexMenu)
        {
            case 1:
                SportsBookAPI.PullMybetItems2(this);
                break;
            case 2:
                SportsBookAPI.RequestMyTeam();
                break;
        }
    }



    /// <summary>
    /// Starts with zeroed counts: both totals are called without data, so each label shows 0 and
    /// the team empty marker is shown.
    /// </summary>
    void Start()
    {
        ClearData();
        UpdateTotal();
        UpdateTotalMyTeam();
    }
    
    /// <summary>
    /// Receives changes for the keys registered in OnEnable and routes each one to its handler by
    /// exact key; any other key is ignored.
    /// </summary>
    public void OnDataWatch(KeyValuePair<string, object> pair)
    {
        if (pair.Key == "MybetItems")
        {
            OnDataWatchMyBetItems(pair.Value);
        }
        else if (pair.Key == "MyTeam")
        {
            OnDataWatchMyTeamItems(pair.Value);
        }
        else if (pair.Key == "MyTeam_Item_Add")
        {
            OnDataWatchMyTeamItemAdd(pair.Value);
        }
        else if (pair.Key == "MyTeam_Item_Delete")
        {
            OnDataWatchMyTeamItemDelete(pair.Value);
        }
        else if (pair.Key == "MyTeam_Item_RemoveAll")
        {
            OnDataWatchMyTeamItemDeleteAll();
        }
    }
    
    /// <summary>
    /// A non-empty bet list hides the empty marker and is built or merged according to the
    /// reloading flag. An empty list shows the marker and leaves the grid and count as they are.
    /// The value is required to be a Dictionary&lt;string, MybetItemData&gt;, since null here would
    /// throw at Count.
    /// </summary>
    private void OnDataWatchMyBetItems(object data)
    {
		Dictionary<string, MybetItemData> dataItems = data as Dictionary<string, MybetItemData>;
        if (dataItems.Count > 0)
        {
            if (MyBetEmpty) { MyBetEmpty.gameObject.SetActive(false); }
            if (reloading == true)
            {
                StartCoroutine(ReloadData(dataItems));
            }
            else
            {
                StartCoroutine(UpdateData(dataItems));
            }
        }
        else
        {
            if (MyBetEmpty) { MyBetEmpty.gameObject.SetActive(true); }
        }
        
        // Drops the key from the module after handling, on both the empty and the non-empty path.
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveDataEx("MybetItems");
    }

    private void OnDataWatchMyTeamItems(object data)
    {
        Dictionary<string, TeamInfoData> dataItems = data as Dictionary<string, TeamInfoData>;
        // MyTeams gets its own copy, so later adds and deletes change it without touching the
        // dictionary the module handed over.
        MyTeams = new Dictionary<string, TeamInfoData>(dataItems);

        if (dataItems.Count > 0)
        {
            if (MyTeamEmpty) { MyTeamEmpty.gameObject.SetActive(false); }
            if (reloading == true)
            {
                StartCoroutine(ReloadDataMyTeam(dataItems));
            }
            else
            {
                StartCoroutine(UpdateDataMyTeam(dataItems));
            }
        }
        else
        {
            if (MyTeamEmpty) { MyTeamEmpty.gameObject.SetActive(true); }
        }
        
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveDataEx("MyTeam");
    }
    
    /// <summary>
    /// Expects a dictionary with "_id" and a nested "team" dictionary. An empty one adds nothing,
    /// but the key is dropped either way.
    /// </summary>
    private void OnDataWatchMyTeamItemAdd(object data)
    {
        Dictionary<string, object> dataItems = data as Dictionary<string, object>;
        
        if (dataItems.Count > 0)
        {
            StartCoroutine(AddeDataMyTeam(dataItems));
        }
        
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveDataEx("MyTeam_Item_Add");
    }

    private void OnDataWatchMyTeamItemDelete(object data)
    {
        Dictionary<string, object> dataItems = data as Dictionary<string, object>;
        // Grid items for teams are named "myteam" plus the server _id, so _id 42 gives "myteam42".
        // This matches the name AddeDataMyTeam gives new items.
        string myteamitemid = "myteam" + dataItems["_id"];
        if (myteamitemid != null)
        {
            StartCoroutine(DeleteDataMyTeam(myteamitemid));
        }

        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveDataEx("MyTeam_Item_Delete");
    }

    private void OnDataWatchMyTeamItemDeleteAll()
    {
        StartCoroutine(DeleteAllDataMyTeam());
    }
    
    /// <summary>
    /// Each enable rebuilds the tab list and starts on tab 1, so opening the popup requests the bet
    /// list first.
    /// </summary>
    void OnEnable()
    {
        SetTabMenuList();
        StartCoroutine(ShowContents());
        if (datawatching == false)
        {
            datawatching = true;
            DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.AddWatch("MybetItems", this.gameObject);
            DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.AddWatch("MyTeam", this.gameObject);
            DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.AddWatch("MyTeam_Item_Add", this.gameObject);
            DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.AddWatch("MyTeam_Item_Delete", this.gameObject);
            DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.AddWatch("MyTeam_Item_RemoveAll", this.gameObject);
        }
    }
    /// <summary>
    /// Hides the loading indicator, clears datawatching so the next OnEnable registers again, and
    /// unregisters all five keys.
    /// </summary>
    void OnDisable()
    {
        PopupTools.ShowLoading(false);
        datawatching = false;
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MybetItems", this.gameObject);
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MyTeam", this.gameObject);
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MyTeam_Item_Add", this.gameObject);
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MyTeam_Item_Delete", this.gameObject);
        DrareVo.Common.ZalbeZa<SportsBookModule>.Instance.RemoveWatch("MyTeam_Item_RemoveAll", this.gameObject);
    }

    /// <summary>
    /// Closing runs as a coroutine so the title can animate out before the popup hides.
    /// </summary>
    public override void OnClickClose()
    {
        StartCoroutine(CloseView());
    }
    
    public void onClickLeagueList()
    {
        if (sportsBookUI != null)
        {
            sportsBookUI.ShowPopupLeagueList(true);
        }
    }
    
    /// <summary>
    /// Only sends the request. The grid is cleared when the module later reports
    /// MyTeam_Item_RemoveAll.
    /// </summary>
    public void  OnClickMyTeamDeleteAll()
    {
        SportsBookAPI.RequestMyTeamItemRemoveAll(this);
    }

    /// <summary>
    /// Plays "MyBetTitle_Up" on the active TopMenu, queued only when nothing is already playing. It
    /// then polls each frame until the animation stops, deactivates this popup and tells the parent
    /// SportsBookUI to show the game again. If TopMenu is inactive or has no Animation, the popup
    /// stays open.
    /// </summary>
    IEnumerator CloseView()
    {
        Animation anim = null;
        if (TopMenu) {
            if (TopMenu.activeInHierarchy) {
                anim = TopMenu.GetComponent<Animation>();
            }
        }
        if (anim) {
            if (!anim.isPlaying) {
                AnimationState state = anim.PlayQueued("MyBetTitle_Up");
            }
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (anim.isPlaying);
            this.gameObject.SetActive(false);
            GetComponentInParent<SportsBookUI>().ShowGame(true);
        }
    }

    /// <summary>
    /// Builds one grid child per entry, named by its key so later merges can find it with
    /// FindChild. It then lays out the grid once, sets the count and clears reloading.
    /// </summary>
    IEnumerator ReloadData(Dictionary<string, MybetItemData> data)
    {
        UIGrid targetGrid = GetComponentInChildren<UIGrid>();
        
        while (targetGrid == null)
        {
            yield return new WaitForEndOfFrame();
        }
        
        if (data != null)
        {
            foreach (KeyValuePair<string, MybetItemData> item in data)
            {
                GameObject mybetitem = (GameObject)GameObject.Instantiate(MybetItemPrefab);
                mybetitem.name = item.Key;
                MybetItem mibItem = mybetitem.GetComponent<MybetItem>();
                mibItem.SetData(item.Value);
                       
                // Parenting to the grid and resetting position and scale to identity leaves
                // placement to Reposition.
                mybetitem.transform.parent = targetGrid.transform;
                mybetitem.transform.localPosition = Vector3.zero;
                mybetitem.transform.localScale = Vector3.one;
            }
            
            targetGrid.Reposition();
        }
        
        UpdateTotal(data);
        reloading = false;
    }

    /// <summary>
    /// Merges a later bet list into the existing grid. A key with no child of that name gets a new
    /// item; a key with one gets UpdateData in place. Children whose key is absent stay, but the
    /// count shows the new list's size. Reposition runs only when something was added: for example,
    /// 3 existing keys plus 1 new key adds one child and lays the grid out again.
    /// </summary>
    IEnumerator UpdateData(Dictionary<string, MybetItemData> data)
    {
        UIGrid targetGrid = GetComponentInChildren<UIGrid>();
        Transform targetgridTransform = targetGrid.transform;
        bool bUpdate = false;
        
        while (targetGrid == null)
        {
            yield return new WaitForEndOfFrame();
        }
        if (data != null)
        {
            List<string> listMyBetKeys = new List<string>();
            listMyBetKeys.Clear();
            IEnumerator itr_remove = ((Dictionary<string, MybetItemData>.KeyCollection)data.Keys).GetEnumerator();
            while (itr_remove.MoveNext())
            {
                string itemName = (string)itr_remove.Current;
                
                Transform itemtransform = targetgridTransform.FindChild(itemName);
                if (itemtransform == null)
                {
                    GameObject itemObj = (GameObject)GameObject.Instantiate(MybetItemPrefab);
                    itemObj.name = itemName;
                    MybetItem mitem = itemObj.GetComponent<MybetItem>();
                    MybetItemData itemdata = (MybetItemData)data[mitem.name];
                    mitem.SetData(itemdata);
                    
                    itemObj.transform.parent = targetgridTransform;
                    itemObj.transform.localPosition = Vector3.zero;
                    itemObj.transform.localScale = Vector3.one;
                    
                    bUpdate = true;
                }
                else
                {
                    MybetItemData itemdata = (MybetItemData)data[itemName];
                    itemtransform.GetComponent<MybetItem>().UpdateData(itemdata);
                }
            }
            
            if (bUpdate)
            {
                targetGrid.Reposition();
            }
            
            UpdateTotal(data);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Writes the bet count to its label, using 0 when data is null. A UnityException from the
    /// label is swallowed so a count update does not stop the caller.
    /// </summary>
    private void UpdateTotal(Dictionary<string, MybetItemData> data = null)
    {
        int total = 0;
        if (data != null) { total = data.Count; }
        
        try
        {
			if (MyBetLabelCountNum) { MyBetLabelCountNum.text = total.ToString(); }
        }
        catch (UnityEngine.UnityException) { }
    }
    
    /// <summary>
    /// Same full build as ReloadData but with team items, and it also clears reloading.
    /// </summary>
    IEnumerator ReloadDataMyTeam(Dictionary<string, TeamInfoData> data)
    {
        UIGrid targetdGrid = GetComponentInChildren<UIGrid>();
        
        while (targetdGrid == null)
        {
            yield return new WaitForEndOfFrame();
        }
        
        if (data != null)
        {
            foreach (KeyValuePair<string, TeamInfoData> item in data)
            {
                GameObject myteamitem = (GameObject)GameObject.Instantiate(MyTeamItemPrefab);
                myteamitem.name = item.Key;
                myteamitem.GetComponent<MyTeamItem>().SetData(item.Value);
                
                myteamitem.transform.parent = targetdGrid.transform;
                myteamitem.transform.localPosition = Vector3.zero;
                myteamitem.transform.localScale = Vector3.one;
            }
            
            targetdGrid.Reposition();
        }
        
        UpdateTotalMyTeam(data);
        reloading = false;
    }
    
    /// <summary>
    /// Team version of UpdateData: new keys get MyTeamItem children and existing ones are updated
    /// in place. The total follows the incoming list rather than MyTeams.
    /// </summary>
    IEnumerator UpdateDataMyTeam(Dictionary<string, TeamInfoData> data)
    {
        UIGrid targetdGrid = GetComponentInChildren<UIGrid>();
        Transform targetgridTransform = targetdGrid.transform;
        bool bUpdate = false;
        
        while (targetdGrid == null)
        {
            yield return new WaitForEndOfFrame();
        }
        
        if (data != null)
        {
            List<string> listMyTeamKeys = new List<string>();

            listMyTeamKeys.Clear();
            IEnumerator itr_remove = ((Dictionary<string, TeamInfoData>.KeyCollection)data.Keys).GetEnumerator();

            while (itr_remove.MoveNext())
            {
                string itemName = (string)itr_remove.Current;
                
                Transform itemtransform = targetgridTransform.FindChild(itemName);
                if (itemtransform == null)
                {
                    GameObject itemObj = (GameObject)GameObject.Instantiate(MyTeamItemPrefab);
                    itemObj.name = itemName;
                    MyTeamItem myteamitem = itemObj.GetComponent<MyTeamItem>();
                    TeamInfoData itemdata = (TeamInfoData)data[myteamitem.name];
                    myteamitem.SetData(itemdata);
                    
                    itemObj.transform.parent = targetgridTransform;
                    itemObj.transform.localPosition = Vector3.zero;
                    itemObj.transform.localScale = Vector3.one;
                    
                    bUpdate = true;
                }
                else
                {
                    TeamInfoData itemdata = (TeamInfoData)data[itemName];
                    itemtransform.GetComponent<MyTeamItem>().UpdateData(itemdata);
                }
            }
            
            if (bUpdate)
            {
                targetdGrid.Reposition();
            }
            
            UpdateTotalMyTeam(data);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Adds one followed team from a server item. The grid child is named "myteam" plus _id, its
    /// TeamInfoData is read from the nested team fields, and the entry goes into MyTeams before the
    /// count updates. MyTeams.Add throws if that name is already present.
    /// </summary>
    IEnumerator AddeDataMyTeam(Dictionary<string, object> item_data)
    {
        UIGrid targetdGrid = GetComponentInChildren<UIGrid>();

        while (targetdGrid == null)
        {
            yield return new WaitForEndOfFrame();
        }

        if (item_data != null)
        {
            string _id = "myteam" + item_data["_id"]; //_id
            // Team fields are read with "as string", so a value of another type becomes null,
            // while a missing key throws.
            Dictionary<string, object> team = item_data["team"] as Dictionary<string, object>;

            // TeamInfoData
            TeamInfoData itemdata = new TeamInfoData
            {
                TeamId = team["_id"] as string,
                TeamName = team["name"] as string,
                LeagueName = team["gameName"] as string,
            };

            // Add MyTeamItem
            GameObject obj = (GameObject)GameObject.Instantiate(MyTeamItemPrefab);
            obj.name = _id;
            // UI SetData
            obj.GetComponent<MyTeamItem>().SetData(itemdata);
            // UI Reposition
            obj.transform.parent = targetdGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            // Add Dictionary
            if(MyTeams != null)
                MyTeams.Add(_id, itemdata);
            targetdGrid.Reposition();
            UpdateTotalMyTeam(MyTeams);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Removes the grid child and its MyTeams entry, and shows the lowered count.
    /// </summary>
    IEnumerator DeleteDataMyTeam(string myteamitemid)
    {
        UIGrid targetGrid = GetComponentInChildren<UIGrid>();
        Transform targetgridTransform = targetGrid.transform;

        // GameObject Delete
        Transform itemtransform = targetgridTransform.FindChild(myteamitemid);
        if (itemtransform)
        {
            GameObject.Destroy(itemtransform.gameObject);
        }
        // Remove on a name that is not in MyTeams just returns false, so the count is still
        // refreshed.
        MyTeams.Remove(myteamitemid);
        UpdateTotalMyTeam(MyTeams);

        targetGrid.Reposition();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Calls ClearData and empties MyTeams, so the team count drops to 0 and the empty marker
    /// shows.
    /// </summary>
    IEnumerator DeleteAllDataMyTeam()
    {
        // Dictionary Delete All
        ClearData();
        MyTeams.Clear();

        // UI Text
        UpdateTotalMyTeam(MyTeams);

        yield return new WaitForEndOfFrame();
    }
    
    /// <summary>
    /// Sets the team count label, using 0 for null, and shows the empty marker only when the total
    /// is 0, for example after the last delete.
    /// </summary>
    private void UpdateTotalMyTeam(Dictionary<string, TeamInfoData> data = null)
    {
        int total = 0;
        if (data != null) { total = data.Count; }
        if (total > 0)
        {
            if (MyTeamEmpty) { MyTeamEmpty.gameObject.SetActive(false); }
        }
        else
        {
            if (MyTeamEmpty) { MyTeamEmpty.gameObject.SetActive(true); }
        }
        
        try
        {
            if (MyTeamLabelCountNum) { MyTeamLabelCountNum.text = total.ToString(); }
        }
        catch (UnityEngine.UnityException) { }
    }
}
