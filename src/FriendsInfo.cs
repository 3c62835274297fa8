/*
 * Keeps the server's friend list keyed by user id, plus a second, string-keyed list of
 * FacebookFriendInfo entries, and notifies listeners through the Action fields after each change.
 * Reading TorbetiaFriendsData asks SequenceCommunity for the full list when nothing has been
 * loaded yet or ten minutes have passed, and no request is pending. The result arrives back
 * through the property setter, which stamps the time, clears NowLoading, rebuilds two sorted
 * copies and raises OnAssignTorbetiaFriends. Adds, removes and updates re-sort so paging reads the
 * current data; location updates skip the re-sort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataPool;
using System.Linq;
using App.Models;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>鯖管理のフレンド情報。
/// FriendInfoのほうはFacebook等も含めた形で、
/// こちらはより公式っぽいデータを管理する。
/// 今はFacebookのほうのフレンド情報は残しておくが、
/// できれば将来的には鯖のフレンド情報に一本化していきたい。
/// </summary>
public class FriendsInfo : ZalbeZa<FriendsInfo>
{
    /// <summary>
    /// Minimum gap in minutes between automatic list requests; IsPosibbleUpdateList adds it to the
    /// last assignment time and compares the sum with the current UTC time.
    /// </summary>
    private const float updateDelayMinutes = 10;

#region callback
    /// <summary>
    /// Raised with the whole dictionary after a new list is assigned; the callbacks below fire
    /// after their matching change is applied, and a null field just skips notification.
    /// </summary>
    public Action<Dictionary<int, TorbetiaFriendInfo>> OnAssignTorbetiaFriends;
    public Action<TorbetiaFriendInfo> OnAddTorbetiaFriend;
    public Action<TorbetiaFriendInfo> OnUpdateTorbetiaFriend;
    public Action<TorbetiaFriendInfo> OnUpdateTorbetiaFriendLocation;
    public Action<int> OnRemoveTorbetiaFriend;
    public Action OnClearTorbetiaFriends;

    public Action<Dictionary<string, FacebookFriendInfo>> OnAssignNotAppFriends;
    public Action<string> OnRemoveNotAppFriends;
#endregion

#region Nazo
	/// <summary>
	/// true: riset
	/// false:notyet
	/// </summary>
	private bool isReqNotAppFriendsData = false;
	public bool IsReqNotAppFriendsData {
		get {
			return isReqNotAppFriendsData;
		}
		set {
			isReqNotAppFriendsData = value;
		}
	}
#endregion
#region 鯖のフレンド情報
    /// <summary>
    /// Copy of torbetiaFriendsData rebuilt by Sort in the chosen order; GetSortedFriendsInfo pages
    /// through it.
    /// </summary>
    private Dictionary<int, TorbetiaFriendInfo> sortedFriends = new Dictionary<int, TorbetiaFriendInfo>();
    /// <summary>
    /// Second copy rebuilt by Sort in favourite order (oum first, then oui), read by
    /// GetFavoritesFriendsInfo.
    /// </summary>
    private Dictionary<int, TorbetiaFriendInfo> sortedFavoritesFriends = new Dictionary<int, TorbetiaFriendInfo>();
    /// <summary>
    /// Master store keyed by Data.ouf; each mutator changes this first and then calls Sort to
    /// refresh both copies.
    /// </summary>
    private Dictionary<int, TorbetiaFriendInfo> torbetiaFriendsData = new Dictionary<int, TorbetiaFriendInfo>();
	
	private Dictionary<string, FacebookFriendInfo> notAppFriendsData = new Dictionary<string, FacebookFriendInfo>();
	/// <summary>
	/// The setter keeps a reordered copy rather than the given dictionary: entries are sorted
	/// ascending by Data.opi and rebuilt into a new dictionary, which listeners and later reads
	/// receive. The value must not be null because it is enumerated at once.
	/// </summary>
	public Dictionary<string, FacebookFriendInfo> NotAppFriendsData
	{
		get{
			return notAppFriendsData;
		}
		set{
			notAppFriendsData = value;
	        List<KeyValuePair<string, FacebookFriendInfo>> list = notAppFriendsData.ToList();
	        list.Sort((a, b) => (a.Value.Data.opi.CompareTo(b.Value.Data.opi)));
	        notAppFriendsData = list.ToDictionary(item => item.Key, item => item.Value);

			if (OnAssignNotAppFriends != null)
			{
				OnAssignNotAppFriends(notAppFriendsData);
			}
		}
	}
	
	/// <summary>
	/// Notifies only when an entry was actually present, so an unknown id raises nothing.
	/// </summary>
	public void RemoveNotAppFriends(string id)
	{
		if (notAppFriendsData.Remove(id))
		{
			if (OnRemoveNotAppFriends != null)
			{
				OnRemoveNotAppFriends(id);
			}
		}
	}
    
    /// <summary>
    /// throttle用の時間。
    /// </summary>
    private DateTime lastUpdateTime = DateTime.MinValue;

    public enum SortType
    {
        Default,
        NickName,   // ニックネーム順
        Money,      // 特技:金持ち順
    }

    /// <summary>
    /// Guards against duplicate list requests: set before GetAllFriends is called and cleared only
    /// when a result is assigned through TorbetiaFriendsData.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool NowLoading { get; set; }

    /// <summary>
    /// フレンド情報(鯖からの情報)を返します。
    /// </summary>
    /// <returns>フレンド情報(鯖からの情報)。</returns>
    public Dictionary<int, TorbetiaFriendInfo> TorbetiaFriendsData
    {
        // Reading can start a request as a side effect but returns the current contents at once;
        // the refreshed list replaces them later through the setter.
        get
        {
            if (IsPosibbleUpdateList())
            {
                if (!NowLoading){
                    NowLoading = true;
                    SequenceCommunity.Instance.GetAllFriends();
                }
            }
            return torbetiaFriendsData;
        }

        set
        {
            // Stamping the time restarts the ten-minute throttle, and clearing NowLoading lets the
            // next expiry send a new request.
            lastUpdateTime = DateTime.UtcNow;
            NowLoading = false;
            torbetiaFriendsData = value;
            // Sort with defaults (oui ascending) rebuilds both paged copies before listeners are
            // told.
            Sort();


            if(OnAssignTorbetiaFriends != null){
                OnAssignTorbetiaFriends(torbetiaFriendsData);
            }
        }
    }

    /// <summary>
    /// もう一度更新リクエストを送って良い時間かどうか
    /// </summary>
    /// <returns><c>true</c> if this instance is posible update list; otherwise, <c>false</c>.</returns>
    protected bool IsPosibbleUpdateList()
    {
        //一度も更新されていない
        if (lastUpdateTime == DateTime.MinValue)
        {
            return true;
        }

        //制限時間を過ぎている
        DateTime now = DateTime.UtcNow;
        // Example: after an assignment at time t this returns false until t plus ten minutes and
        // true from that exact moment on.
        if (lastUpdateTime.AddMinutes(updateDelayMinutes).CompareTo(now) <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// フレンドリストが未初期化かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsInitializeList()
    {
        // True only before the first assignment or after Clear reset the stamp; an expired
        // throttle does not count as uninitialised.
        if (lastUpdateTime == DateTime.MinValue)
        {
            //一度も更新されていない
            return true;
        }

        return false;
    }

    /// <summary>
    /// フレンドリストを取得できるなら取得する
    /// </summary>
    public void SetFriendsListIfPossible()
    {
        // Same guard as the TorbetiaFriendsData getter, for callers that want to start a fetch
        // without reading the data.
        if (IsPosibbleUpdateList())
        {
            if (!NowLoading){
                NowLoading = true;
                SequenceCommunity.Instance.GetAllFriends();
            }
        }
    }

    /// <summary>
    /// フレンド情報を消去する。
    /// </summary>
    public void Clear()
    {
        // Resetting to MinValue makes the next read of TorbetiaFriendsData request the list again
        // at once.
        lastUpdateTime = DateTime.MinValue;
        ClearTorbetiaFriends();
    	// The other friend-related singletons are emptied as well, so none of them keeps entries
    	// after this call.
    	InvitableFBFriendsInfo.Instance.Clear();
        FBAppFriendsInfo.Instance.ClearFBAppFriends();
        FBFriendPlayerInfo.Instance.ClearFBFriendPlayerInfo();
    }

    /// <summary>
    /// ソートをかける。
    /// </summary>
    /// <param name='sortType'>ソートタイプ。未指定時はDefault。</param>
    /// <param name='desc'>降順になるかどうか。未指定時はfalse。</param>
    public void Sort(SortType sortType = SortType.Default, bool desc = false)
    {
        // Works on a list snapshot because a dictionary cannot be sorted in place; results are
        // turned back into new dictionaries.
        List<KeyValuePair<int, TorbetiaFriendInfo>> list = torbetiaFriendsData.ToList();

        switch (sortType)
        {
            case SortType.NickName:
                list.Sort(
                    (KeyValuePair<int, TorbetiaFriendInfo> a, KeyValuePair<int, TorbetiaFriendInfo> b) =>
                    { 
                        return a.Value.Data.oui.CompareTo(b.Value.Data.oui);
                    });
                break;
            case SortType.Money:
                list.Sort(
                    (KeyValuePair<int, TorbetiaFriendInfo> a, KeyValuePair<int, TorbetiaFriendInfo> b) =>
                    {
                        long aMoney = a.Value.PokerMoney;
                        // Ascending by PokerMoney; passing desc puts the highest amounts first.
                        return aMoney.CompareTo(b.Value.PokerMoney);
                    });
                break;
            default:
                // Default uses the same key as NickName, Data.oui ascending.
                list.Sort((KeyValuePair<int, TorbetiaFriendInfo> a, KeyValuePair<int, TorbetiaFriendInfo> b) => { return a.Value.Data.oui.CompareTo(b.Value.Data.oui); });
                break;
        }
        
        if (desc)
        {
            // Reversal affects only sortedFriends; the favourites order below is recomputed by its
            // own comparator and ignores both sortType and desc.
            list.Reverse();
        }

        sortedFriends = list.ToDictionary(item => item.Key, item => item.Value);

        list.Sort(
            (KeyValuePair<int, TorbetiaFriendInfo> a, KeyValuePair<int, TorbetiaFriendInfo> b) =>
            {
                // A CompareTo result of -1 (a has the lower oum) places a after b, so higher oum
                // comes first; equal oum falls back to oui ascending. Example: oum 2 sorts before
                // oum 1, and two entries with oum 1 are ordered by oui.
                if(a.Value.Data.oum.CompareTo(b.Value.Data.oum) == 0){
                    return (a.Value.Data.oui.CompareTo(b.Value.Data.oui));
                } else if (a.Value.Data.oum.CompareTo(b.Value.Data.oum) == -1){
                    return 1;
                } else {
                    return -1;
                }
            }
        );
        sortedFavoritesFriends = list.ToDictionary(item => item.Key, item => item.Value);
    }

    /// <summary>
    /// Pages in the enumeration order of sortedFriends: skipSize 20 and takeSize 10 give entries 21
    /// to 30, fewer near the end, and an empty dictionary when skipSize reaches the count.
    /// </summary>
    public Dictionary<int, TorbetiaFriendInfo> GetSortedFriendsInfo(int skipSize, int takeSize)
    {
        if (sortedFriends == null)
        {
            return null;
        }

        return sortedFriends.Skip(skipSize)
            .Take(takeSize)
            .ToDictionary(item => item.Key, item => item.Value);
    }

    /// <summary>
    /// Same paging as GetSortedFriendsInfo, over the favourites order.
    /// </summary>
    public Dictionary<int, TorbetiaFriendInfo> GetFavoritesFriendsInfo(int skipSize, int takeSize)
    {
        if (sortedFavoritesFriends == null)
        {
            return null;
        }

        return sortedFavoritesFriends.Skip(skipSize)
            .Take(takeSize)
            .ToDictionary(item => item.Key, item => item.Value);
    }

    /// <summary>
    /// フレンド情報を消去する。
    /// </summary>
    public void ClearTorbetiaFriends()
    {
        torbetiaFriendsData.Clear();
        // Sorting the empty store also empties both paged copies, so paging returns nothing
        // afterwards.
        Sort();

        if(OnClearTorbetiaFriends != null){
            OnClearTorbetiaFriends();
        }
    }

    /// <summary>
    /// 鯖のフレンド情報を登録する。
    /// </summary>
    /// <param name='info'>鯖のフレンド情報。</param>
    public void AddTorbetiaFriend(TorbetiaFriendInfo info)
    {
        // Keyed by Data.ouf, so an entry with the same key is replaced rather than duplicated;
        // MyInfo's FriendCount is incremented as well.
        torbetiaFriendsData[info.Data.ouf] = info;
        Sort();

        MyInfo.Instance.FriendCount++;

        if(OnAddTorbetiaFriend != null){
            OnAddTorbetiaFriend(info);
        }
    }

    /// <summary>
    /// 鯖のフレンド情報を削除する。
    /// </summary>
    /// <param name='usn'>削除するフレンドのユーザID。</param>
    public void RemoveTorbetiaFriend(int usn)
    {
        TorbetiaFriendInfo info;
        // An unknown id changes nothing: no re-sort, no FriendCount decrement and no callback.
        if (torbetiaFriendsData.TryGetValue(usn, out info)){
            if (torbetiaFriendsData.Remove(usn))
            {
                Sort();
                MyInfo.Instance.FriendCount--;
                if(OnRemoveTorbetiaFriend != null){
                    OnRemoveTorbetiaFriend(usn);
                }
            }
        }
    }

    public void UpdateTorbetiaFriend(TorbetiaFriendInfo info){
        // Only stored friends are updated; an info whose Data.ouf is not present is ignored.
        if(torbetiaFriendsData.ContainsKey(info.Data.ouf)){
            torbetiaFriendsData[info.Data.ouf] = info;
            Sort();

            if(OnUpdateTorbetiaFriend != null){
                OnUpdateTorbetiaFriend(info);
            }
        }
    }

    /// <summary>
    /// 鯖のフレンド情報のロケーションを更新する。
    /// </summary>
    /// <param name='info'>鯖のロケーション。</param>
    public void UpdateTorbetiaFriendLocation(Frame info)
    {
        TorbetiaFriendInfo friendInfo;
        // Looks the friend up by the frame's Left value and stores it back under Data.ouf; no Sort
        // runs, so the paged copies are not rebuilt for a location change.
        if (torbetiaFriendsData.TryGetValue(info.Left, out friendInfo)){
            friendInfo.Location = info;
            torbetiaFriendsData[friendInfo.Data.ouf] = friendInfo;
            if(OnUpdateTorbetiaFriendLocation != null){
                OnUpdateTorbetiaFriendLocation(friendInfo);
            }
        }
    }

    /// <summary>
    /// フレンド情報を探す(鯖からの情報)。
    /// </summary>
    /// <returns>鯖のフレンド情報。</returns>
    /// <param name="usn">探そうとするユーザID</param>
    public TorbetiaFriendInfo FindTorbetiaFriend(int usn)
    {
        TorbetiaFriendInfo friendInfo;
        // A missing id leaves friendInfo at its default value, which is returned instead of
        // throwing.
        torbetiaFriendsData.TryGetValue(usn, out friendInfo);
        return friendInfo;
    }

    
    #endregion
}
