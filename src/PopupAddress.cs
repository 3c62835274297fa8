/*
 * Lets the user tick friends as message recipients, mirroring each tick into the PopupSendMessage
 * singleton, which holds the actual selection; this popup only enforces the cap and refreshes its
 * counter label and selected button from that singleton's count. Friend-list events from
 * FriendsInfo are subscribed in Awake and released in OnDestroy. OnEnable reloads the friend data
 * and refreshes the counter each time the popup is shown. Cancelling asks PopupSendMessage to
 * restore the recipients it saved before this popup opened.
 */
using UnityEngine;
using DrareVo.Common;

public partial class PopupAddress : PopupBaseItemList<PopupAddress, PopupSendUserItem>
{
    //---------------------------------------------------------------------------
    // Serialized Private Members
    //---------------------------------------------------------------------------

    [SerializeField]
    private UILabel		        select;

    [SerializeField]
    private UIButton	        selectedButton;

    /// <summary>
    /// Recipient cap: with 20, a tick made while 20 are already selected is reverted instead of
    /// added.
    /// </summary>
    private int                 maxSelect = 20;

    //---------------------------------------------------------------------------
    // MonoBehaviour
    //---------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // These subscriptions stay in place while the popup is disabled, so friend changes still
        // reach the list; only OnDestroy removes them.
        FriendsInfo.Instance.OnAssignTorbetiaFriends += OnAssignFriends;
        FriendsInfo.Instance.OnAddTorbetiaFriend += OnAddFriend;
        FriendsInfo.Instance.OnRemoveTorbetiaFriend += OnRemoveFriend;
        FriendsInfo.Instance.OnClearTorbetiaFriends += OnClearFriends;

         if (grid == null)
            grid = list.GetComponent<UIGrid>();

        CommonTools.SetButtonEnable(selectedButton, false);

        select.text = string.Format(SettingSystem.Instance.Localize("Popup.Selected"), 0, maxSelect);
    }

    protected override void OnDestroy()
    {
        if (FriendsInfo.IsActive)
        {
            FriendsInfo.Instance.OnAssignTorbetiaFriends -= OnAssignFriends;
            FriendsInfo.Instance.OnAddTorbetiaFriend -= OnAddFriend;
            FriendsInfo.Instance.OnRemoveTorbetiaFriend -= OnRemoveFriend;
            FriendsInfo.Instance.OnClearTorbetiaFriends -= OnClearFriends;
        }

        base.OnDestroy();
    }

    protected override void OnEnable()
    {
        OnAssignFriends(FriendsInfo.Instance.TorbetiaFriendsData);

        UpdateSelect();

        base.OnEnable();
    }

    void OnAddFriend(TorbetiaFriendInfo info)
    {
        OnAssignFriends(FriendsInfo.Instance.TorbetiaFriendsData);
    }

    void OnRemoveFriend(int usn)
    {
        var item = FindItem(usn);
        if (item == null)
            return;

        RemoveItem(item);

        // The info text shows again only once the last item has been removed.
        infoText.gameObject.SetActive(itemList.Count == 0);
        grid.Reposition();
    }

    void OnClearFriends()
    {
        Clear();
        infoText.gameObject.SetActive(true);
    }

    public void SelectItem(bool select, PopupSendUserItem item)
    { 
        if(select) {

            // At the cap the checkbox is unticked again, so the tick is not kept when nothing was
            // added.
            if (PopupSendMessage.Instance.SelectedCount < maxSelect)
            {
                PopupSendMessage.Instance.AddUser(item.ItemKey, item.NickName);
            }
            else
            {
                item.Check = false;
            }
        }
        else 
        {
            // Unticking removes the user from PopupSendMessage; RemoveUser returns early for a key
            // it does not hold.
            PopupSendMessage.Instance.RemoveUser(item.ItemKey);            
        }

        UpdateSelect();
    }

    void UpdateSelect()
    {
        // The button is enabled only with at least one recipient; the label gets the count and
        // cap, e.g. 3 and 20, in the localized format.
        CommonTools.SetButtonEnable(selectedButton, PopupSendMessage.Instance.SelectedCount > 0);
        select.text = string.Format(SettingSystem.Instance.Localize("Popup.Selected"), PopupSendMessage.Instance.SelectedCount, maxSelect);
    }

    void OnClickCancel()
    {
        PopupSendMessage.Instance.UnDoList();
        OnClose();
    }

}
