/*
 * Lists invitable Facebook friends as checkable rows and sends an app request to the checked ones,
 * beside a reward box whose state follows the invite goal. The InvitableFBFriendsInfo instance
 * drives it: OnEnable subscribes to its assign, add, remove and aux-info events and replays its
 * current data, and OnDisable unsubscribes and calls Pop. Row changes set repositionOnUpdate so
 * Update repositions the grid, and each change ends in AdjustButtons, which derives the invite and
 * select-all controls from the row checkboxes. CheckTimer reschedules itself every second to show
 * the time left in the server day.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using DrareVo.Common;
using DrareVo.Network;

public class PopupFBInvitableFriend : PopupBaseItemList<PopupFBInvitableFriend, FacebookFriendItem, int>
{
    #region SeriIailzeField

    [SerializeField]
    protected GameObject buttonEnable;
    [SerializeField]
    protected GameObject buttonDisable;
    [SerializeField]
    protected UICheckbox checkAll;
    [SerializeField]
    protected GameObject box;
    [SerializeField]
    protected GameObject rewardMoney;
    [SerializeField]
    protected GameObject remainTime;
    [SerializeField]
    protected GameObject windowPerson;

    [SerializeField]
    protected UICheckbox allCheck;

    [SerializeField]
    protected Animation fx;

    [SerializeField]
    protected GameObject noFriendObj;

    #endregion


    #region Field

    /// <summary>
    /// Set by AddUsers and OnRemoveInvitableFBFriends; Update repositions the grid once and clears
    /// it, so many changes in one frame cost one reposition.
    /// </summary>
    private bool repositionOnUpdate = false;

    #endregion


    #region MonoBehavior Method

    protected override void Start()
    {
        base.Start();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    protected override void OnEnable()
    {
        // Resetting to NONE first means a goal already reached when the popup opens shows
        // TOMORROW, since JUST_DONE is chosen only from EXPECTING.
        SetState(RewardState.NONE);

        // Drops the selection stored by an earlier OnClickFollow.
        ZalbeZa<InvitableFBFriendsInfo>.Instance.InvitingList = null;

        ZalbeZa<InvitableFBFriendsInfo>.Instance.OnAssignInvitableFBFriends += OnAssignInvitableFBFriends;
        ZalbeZa<InvitableFBFriendsInfo>.Instance.OnAssignInvitableFBAuxInfo += OnAssignInvitableFBAuxInfo;
        ZalbeZa<InvitableFBFriendsInfo>.Instance.OnRemoveInvitableFBFriends += OnRemoveInvitableFBFriends;
        ZalbeZa<InvitableFBFriendsInfo>.Instance.OnAddInvitableFBFriends += OnAddInvitableFBFriends;

        NmZalderenMonoSingleton<SequenceContents>.Instance.Callback.AddCallback("OnNotAppFBFriendInviteResult", OnNotAppFBFriendInviteResult);

        CommonTools.SetActive(buttonEnable, true);
        CommonTools.SetActive(buttonDisable, false);

        // Replays the data already held, so the list and reward box are filled even if the assign
        // events fired before this subscription.
        OnAssignInvitableFBFriends(ZalbeZa<InvitableFBFriendsInfo>.Instance.Data);
        OnAssignInvitableFBAuxInfo(ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo);

        // Starts the one-second loop that OnDisable stops with CancelInvoke.
        CheckTimer();

        if (allCheck != null)
        {
            allCheck.isChecked = true;
        }

        // Runs after the rows exist so the invite buttons and select-all checkbox match the row
        // checkboxes.
        AdjustButtons();

        ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("친구 초대 팝업: FB계정 대상");

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // Stops the loop CheckTimer keeps rescheduling.
        CancelInvoke("CheckTimer");

        ClearAll();

        // Guarded by IsActive so teardown goes through Instance only while it is active.
        if (ZalbeZa<InvitableFBFriendsInfo>.IsActive)
        {
            ZalbeZa<InvitableFBFriendsInfo>.Instance.OnAssignInvitableFBFriends -= OnAssignInvitableFBFriends;
            ZalbeZa<InvitableFBFriendsInfo>.Instance.OnAssignInvitableFBAuxInfo -= OnAssignInvitableFBAuxInfo;
            ZalbeZa<InvitableFBFriendsInfo>.Instance.OnRemoveInvitableFBFriends -= OnRemoveInvitableFBFriends;
            ZalbeZa<InvitableFBFriendsInfo>.Instance.OnAddInvitableFBFriends -= OnAddInvitableFBFriends;

            ZalbeZa<InvitableFBFriendsInfo>.Instance.Pop();
        }

        if (NmZalderenMonoSingleton<SequenceContents>.IsActive)
        {
            NmZalderenMonoSingleton<SequenceContents>.Instance.Callback.RemoveCallback("OnNotAppFBFriendInviteResult", OnNotAppFBFriendInviteResult);
        }

        if (ZalbeZaMono<UserTracking>.Instance)
        {
            ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("친구 초대 팝업: FB계정 대상", false);
        }

        base.OnDisable();
    }

    /// <summary>
    /// Destroys each row's GameObject, skipping null entries, then empties itemList; does nothing
    /// when itemList is null.
    /// </summary>
    private void ClearAll()
    {
        for (int i = 0; itemList != null && i < itemList.Count; i++)
        {
            if (itemList[i] == null)
                continue;

            NGUITools.Destroy(itemList[i].gameObject);
        }
        if (itemList != null)
        {
            itemList.Clear();
        }
    }
    #endregion


    #region UI Event Handlers

    /// <summary>
    /// Copies the select-all state onto every row checkbox and shows the matching invite button;
    /// the tracking event is sent even when checkAll is missing.
    /// </summary>
    private void OnClickCheckAll()
    {
        if (checkAll != null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i] == null)
                    continue;
                UICheckbox checkbox = itemList[i].GetComponent<UICheckbox>();
                if (checkbox != null)
                {
                    checkbox.isChecked = checkAll.isChecked;
                }
            }

            CommonTools.SetActive(buttonEnable, checkAll.isChecked);
            CommonTools.SetActive(buttonDisable, !checkAll.isChecked);
        }
        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("친구 초대 팝업: FB계정 대상", "Select all 옵션 체크 영역");
    }

    /// <summary>
    /// Collects the ID of each row whose UICheckbox is checked, in list order; rows without a
    /// checkbox are never selected.
    /// </summary>
    private List<string> GetSelectedIDList()
    {
        List<string> selectedList = new List<string>();
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i] == null)
                continue;
            UICheckbox checkbox = itemList[i].GetComponent<UICheckbox>();
            if (checkbox != null)
            {
                if (checkbox.isChecked)
                {
                    selectedList.Add(itemList[i].ID);
                }
            }
        }
        return selectedList;
    }

    /// <summary>
    /// With nothing checked, shows a message instead of sending; otherwise stores the IDs in
    /// InvitingList and sends one Facebook app request with them as recipients, whose result goes
    /// to SequenceContents.CallbackInvitableFriends. The tracking event is sent in both cases.
    /// </summary>
    private void OnClickFollow()
    {
        List<string> selectIdList = GetSelectedIDList();
        if (selectIdList.Count == 0)
        {
            PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.FBInvitableFriend.NoSelect"), 5.0f, null);
        }
        else
        {
            ZalbeZa<InvitableFBFriendsInfo>.Instance.InvitingList = selectIdList;

            FB.AppRequest(SettingSystem.Instance.Localize("Popup.FBInvitableFriend.InviteMessage"),
                null, null,
                selectIdList.ToArray(), string.Empty, SettingSystem.Instance.Localize("Popup.FBInvitableFriend.InviteTitle"),
                NmZalderenMonoSingleton<SequenceContents>.Instance.CallbackInvitableFriends);
        }
        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("친구 초대 팝업: FB계정 대상", "FB Invtie 버튼");
    }

    /// <summary>
    /// Only recomputes the button and select-all state from the current row checkboxes.
    /// </summary>
    private void OnClickAvatar()
    {
        AdjustButtons();
    }

    /// <summary>
    /// Invite is enabled when any row is checked, and select-all is checked when every row is: 2 of
    /// 3 checked enables invite and clears select-all, while no rows leaves select-all checked. The
    /// colliders of select-all and the disabled button are off while there are no rows or data is
    /// loading.
    /// </summary>
    private void AdjustButtons()
    {
        bool inviteBtnEnabled = false;
        bool checkAllBtnSelected = true;

        if (itemList != null)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i] == null)
                    continue;
                UICheckbox checkbox = itemList[i].GetComponent<UICheckbox>();
                if (checkbox != null)
                {
                    inviteBtnEnabled = inviteBtnEnabled || checkbox.isChecked;
                    checkAllBtnSelected = checkAllBtnSelected && checkbox.isChecked;
                }
            }
        }

        CommonTools.SetActive(buttonEnable, inviteBtnEnabled);
        CommonTools.SetActive(buttonDisable, !inviteBtnEnabled);

        bool isNotFriendsExist = itemList == null || itemList.Count == 0;

        if (checkAll != null)
        {
            if (checkAll.gameObject != null)
            {
                if (checkAll.gameObject.GetComponent<Collider>())
                {
                    checkAll.gameObject.GetComponent<Collider>().enabled = (!isNotFriendsExist) && (!ZalbeZa<InvitableFBFriendsInfo>.Instance.NowLoading);
                }
            }
            checkAll.isChecked = checkAllBtnSelected;
        }

        if (buttonDisable != null)
        {
            if (buttonDisable.gameObject != null)
            {
                if (buttonDisable.gameObject.GetComponent<Collider>())
                {
                    buttonDisable.gameObject.GetComponent<Collider>().enabled = (!isNotFriendsExist) && (!ZalbeZa<InvitableFBFriendsInfo>.Instance.NowLoading);
                }
            }
        }
    }

    #endregion


    #region Implement

    /// <summary>
    /// Replaces all rows with the given list. The empty-list notice is updated only once loading
    /// has finished, so a blank list during loading does not show it.
    /// </summary>
    private void OnAssignInvitableFBFriends(List<InvitableFBFriend> items)
    {
        ClearAll();

        AddUsers(items);

        ShowLoading(ZalbeZa<InvitableFBFriendsInfo>.Instance.NowLoading);

        if (!ZalbeZa<InvitableFBFriendsInfo>.Instance.NowLoading)
        {
            bool noFriends = items == null || items.Count == 0;
            CommonTools.SetActive(noFriendObj, noFriends);
        }

        AdjustButtons();
    }

    /// <summary>
    /// A reached goal gives JUST_DONE when the popup was waiting on it (EXPECTING), otherwise
    /// TOMORROW; an unmet goal with count below goal_count gives EXPECTING, and any other case or a
    /// null argument leaves the state unchanged.
    /// </summary>
    private void OnAssignInvitableFBAuxInfo(InvitableFBAuxInfo auxinfo)
    {
        if (auxinfo == null)
            return;

        if (auxinfo.is_goal)
        {
            if (state == RewardState.EXPECTING)
            {
                SetState(RewardState.JUST_DONE);
            }
            else
            {
                SetState(RewardState.TOMORROW);
            }
        }
        else
        {
            if (auxinfo.count < auxinfo.goal_count)
            {
                SetState(RewardState.EXPECTING);
            }
        }
    }

    private void OnNotAppFBFriendInviteResult(object message)
    {
    }

    /// <summary>
    /// For each hashed ID, destroys the first row with that ID, then schedules a reposition and
    /// refreshes the notice and buttons.
    /// </summary>
    private void OnRemoveInvitableFBFriends(List<string> hashed_idList)
    {
        if (hashed_idList == null || itemList == null)
            return;

        for (int i = 0; i < hashed_idList.Count; i++)
        {
            for (int j = 0; j < itemList.Count; j++)
            {
                if (itemList[j] != null)
                {
                    if (itemList[j].ID == hashed_idList[i])
                    {
                        NGUITools.Destroy(itemList[j].gameObject);
                        break;
                    }
                }
            }
        }

        repositionOnUpdate = true;

        bool isNotFriendsExist = itemList == null || itemList.Count == 0;

        CommonTools.SetActive(noFriendObj, isNotFriendsExist);

        AdjustButtons();
    }

    /// <summary>
    /// Appends rows without clearing existing ones, unlike OnAssignInvitableFBFriends.
    /// </summary>
    private void OnAddInvitableFBFriends(List<InvitableFBFriend> items)
    {
        AddUsers(items);

        AdjustButtons();
    }

    /// <summary>
    /// Creates one row per friend through AddItem, filling avatar URL, name and hashed ID; the ID
    /// is what GetSelectedIDList and OnRemoveInvitableFBFriends match on.
    /// </summary>
    private void AddUsers(List<InvitableFBFriend> items)
    {
        if (items != null)
        {
            foreach (InvitableFBFriend item in items)
            {
                FacebookFriendItem friend = AddItem();
                friend.Avatar = item.imageurl;
                friend.NickName = item.name;
                friend.ID = item.hashed_fbid;


                UIButtonMessage message = friend.GetComponent<UIButtonMessage>();
                if (message != null)
                {
                    // Points the row's button message at this popup so its click reaches this
                    // popup's handlers.
                    message.target = this.gameObject;
                }
            }
        }

        repositionOnUpdate = true;
    }

    #endregion


    #region Reward

    /// <summary>
    /// NONE hides the reward box, EXPECTING shows the progress label, JUST_DONE the reward money
    /// and TOMORROW the countdown.
    /// </summary>
    public enum RewardState
    {
        NONE,
        EXPECTING,
        JUST_DONE,
        TOMORROW,
    }

    [SerializeField]
    protected RewardState state = RewardState.NONE;

    /// <summary>
    /// Shows the box parts for the target state and plays its effect. The EXPECTING, JUST_DONE and
    /// TOMORROW effects run only when the state actually changes, so repeated aux updates do not
    /// restart them, while NONE always resets the clip.
    /// </summary>
    private void SetState(RewardState tobe)
    {
        switch (tobe)
        {
            case RewardState.NONE:
                CommonTools.SetActive(this.box, false);
                CommonTools.SetActive(this.rewardMoney, false);
                CommonTools.SetActive(this.remainTime, false);
                ShowPerson(false);
                if (this.fx != null)
                {
                    // Play, Sample, then Stop applies the clip's pose once without leaving it
                    // running.
                    this.fx.Play("FB_Box");
                    this.fx.Sample();
                    this.fx.Stop();
                }
                break;

            case RewardState.EXPECTING:
                CommonTools.SetActive(this.box, true);
                CommonTools.SetActive(this.rewardMoney, false);
                CommonTools.SetActive(this.remainTime, false);
                ShowPerson(true);
                if (tobe != this.state && this.fx != null)
                {
                    this.fx.Play("FB_Box");
                }
                break;

            case RewardState.JUST_DONE:
                CommonTools.SetActive(this.box, true);
                CommonTools.SetActive(this.rewardMoney, true);
                CommonTools.SetActive(this.remainTime, false);
                ShowPerson(false);
                if (tobe != this.state && this.fx != null)
                {
                    this.fx.Play("FB_Box1");
                }
                break;

            case RewardState.TOMORROW:
                CommonTools.SetActive(this.box, true);
                CommonTools.SetActive(this.rewardMoney, false);
                CommonTools.SetActive(this.remainTime, true);
                ShowPerson(false);
                if (tobe != this.state)
                {
                    if (this.fx != null)
                    {
                        this.fx.Play("FB_Box");
                        this.fx.Sample();
                        this.fx.Stop();
                    }
                }
                break;

            default:
                break;
        }
        // Stored last, so the comparisons above see the previous state.
        this.state = tobe;
    }

    /// <summary>
    /// Fills the progress label from AuxInfo count and goal_count, e.g. 3 and 5 go into the
    /// localized format; when AuxInfo is null the label keeps its old text.
    /// </summary>
    private void ShowPerson(bool show)
    {
        CommonTools.SetActive(this.windowPerson, show);
        if (show && this.windowPerson != null)
        {
            UILabel label = this.windowPerson.GetComponent<UILabel>();
            if (label != null)
            {
                if (ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo != null)
                    label.text = string.Format(SettingSystem.Instance.Localize("Popup.FBInvitableFriend.Person"),
                        ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo.count, ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo.goal_count);
            }
        }
    }
    #endregion


    #region Logic

    private void CheckTimer()
    {
        // Rescheduled first, so the loop keeps running through the early returns below.
        Invoke("CheckTimer", 1.0f);

        if (ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo != null)
        {
            // While the held data is not valid, asks for fresh data each tick and shows zero time
            // instead of a countdown.
            if (!ZalbeZa<InvitableFBFriendsInfo>.Instance.HaveValidData())
            {
                ZalbeZa<InvitableFBFriendsInfo>.Instance.RequestData();
                if (this.remainTime == null)
                    return;
                UILabel label = this.remainTime.GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = "00:00:00";
                }
                return;
            }
        }

        if (this.remainTime != null)
        {
            if (this.remainTime.activeSelf)
            {
                UILabel label = this.remainTime.GetComponent<UILabel>();
                if (label != null)
                {
                    if (ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo != null)
                    {
                        // Time left in the server's day is server time of day plus the time passed
                        // since localtime: server 22:30:00 with 10 minutes passed gives 22:40:00,
                        // so 01:20:00 is shown.
                        System.TimeSpan oneDay = new System.TimeSpan(24, 0, 0);
                        System.TimeSpan curTime = ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo.servertime.TimeOfDay;

                        System.TimeSpan timeCorrection = System.DateTime.UtcNow - ZalbeZa<InvitableFBFriendsInfo>.Instance.AuxInfo.localtime;
                        curTime = curTime + timeCorrection;

                        System.TimeSpan remainTime = oneDay - curTime;
                        remainTime = new System.TimeSpan(remainTime.Hours % 24, remainTime.Minutes, remainTime.Seconds);

                        // Once the server day has passed, the span is negative and each part is
                        // clamped, so 5 seconds over shows 00:00:00.
                        int h = System.Math.Max(0, remainTime.Hours);
                        int m = System.Math.Max(0, remainTime.Minutes);
                        int s = System.Math.Max(0, remainTime.Seconds);
                        label.text = string.Format("{0}:{1}:{2}", h.ToString("D2"), m.ToString("D2"), s.ToString("D2"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Performs at most one grid reposition per frame after rows are added or removed.
    /// </summary>
    private void Update()
    {
        if (this.repositionOnUpdate)
        {
            this.repositionOnUpdate = false;
            if (list != null)
            {
                UIGrid grid = list.GetComponent<UIGrid>();
                if (grid != null)
                {
                    grid.Reposition();
                }
            }
        }
    }
    #endregion
}
