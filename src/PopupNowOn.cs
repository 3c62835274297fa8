/*
 * Fills a scrollable popup with users from a channel user-list request. Initialize hides the three
 * result views, sends the request and shows loading. The answer arrives in OnNowOn, which is
 * registered by name while the popup is enabled. OnNowOn then shows exactly one of the error,
 * alone or list views, or none.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PopupNowOn : PopupBaseItemList<PopupNowOn, PopupNowOnUserItem>
{
    const string LP = "[PopupNowOn.";
    /// <summary>
    /// Upper bound on rows added per answer. Extra qualifying records are skipped, not paged.
    /// </summary>
    const int maxUserListCount = 17;

    [SerializeField]
    GameObject nowOnView;

    [SerializeField]
    GameObject errorView;

    [SerializeField]
    GameObject aloneView;

    [SerializeField]
    GameObject inviteFriends;

    [SerializeField]
    GameObject inviteFriendsIOS;

    [SerializeField]
    GameObject inviteFriendsFB;

    protected override void OnEnable()
    {
        // The callback is bound by the string "OnNowOn", so renaming that method silently stops
        // answers from arriving.
        DrareVo.Common.ZalbeZa<COMMUNITY.ChannelUserList>.Instance.AddAnswerCallback(this, "OnNowOn");

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // The remove call is guarded by IsActive.
        if (DrareVo.Common.ZalbeZa<COMMUNITY.ChannelUserList>.IsActive)
        {
            DrareVo.Common.ZalbeZa<COMMUNITY.ChannelUserList>.Instance.RemoveAnswerCallback(this, "OnNowOn");
        }

        base.OnDisable();
    }
    protected override void Awake()
    {
        base.Awake();
        table = list.GetComponent<UITable>();
        // Of the three invite objects, only the generic one starts visible.
        inviteFriendsFB.SetActive(false);
        inviteFriends.SetActive(true);
        inviteFriendsIOS.SetActive(false);
    }
    protected override void Start()
    {
        base.Start();
    }
    public void Initialize()
    {
        nowOnView.SetActive(false);
        errorView.SetActive(false);
        aloneView.SetActive(false);

        int nRequestUserList = 2;
        DrareVo.Common.ZalbeZa<COMMUNITY.ChannelUserList>.Instance.Request(nRequestUserList);

        ShowLoading(true);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    private void OnNowOn(object message)
    {
        ShowLoading(false);
        
        // Any message that is not an Archive2 falls through as null and shows the error view.
        App.Models.Archive2 toCNS_RC_USR_LST = message as App.Models.Archive2;

        if (toCNS_RC_USR_LST == null)
        {
            errorView.SetActive(true);
            return;
        }

        // Old rows are cleared only after the null check, so on a null message the previous rows
        // stay in place.
        Clear();

        if (toCNS_RC_USR_LST.Records.Count <= 0)
        {
            errorView.SetActive(true);
            return;
        }
        else if( toCNS_RC_USR_LST.Records.Count == 1)
        {
            aloneView.SetActive(true);
            return;
        }

        // The list's first child is captured before rows are added and moved to the last sibling
        // afterwards, so it ends up below the new rows.
        Transform last = list.transform.GetChild(0);
        int index = 0;

        List<App.Models.Profile2> usnIt = toCNS_RC_USR_LST.Records.ToList();
        for(int i=0; i < usnIt.Count; ++i)
        {
            App.Models.Profile2 ro = usnIt[i];
            // Records whose Level equals the local USN are skipped. With 20 records and one such
            // match, 19 qualify, but index stops the adding at 17.
            if(ro.Level != DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.USN && index < maxUserListCount)
            {
                PopupNowOnUserItem item = AddItem();
                item.UserInfo = ro;
                ++index;
            }
        }
        last.SetAsLastSibling();

        // If every record was skipped, index stays 0 and no view is shown.
        if (index > 0)
        {
            nowOnView.SetActive(true);
        }

        if (table != null)
        {
            table.Reposition();
        }
    }

    /// <summary>
    /// Refreshing repeats the whole request cycle, then starts unloading unused assets without
    /// waiting.
    /// </summary>
    void OnClickRefresh()
    {
        Initialize();
        AsyncOperation unloadTask = Resources.UnloadUnusedAssets();

    }
    void OnClickInviteFriendsFB()
    {
        // This popup closes first, and the invite popup is created at its local position.
        OnClose();
        PopupTools.CreateInviteFriendsPopup(transform.localPosition);

    }
}
