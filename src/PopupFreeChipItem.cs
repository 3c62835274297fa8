/*
 * Drives one free-chip reward button whose serialized type picks its action: store review,
 * fan-page like, account migration to Facebook, Facebook friend invite or messenger invite. Awake
 * and OnDestroy add and remove the matching ContentsInfo disable event, and OnEnable pulls the
 * current disable state so the overlay is right each time the button is shown. The Facebook invite
 * tracks app pause and lobby rejoin: a login that returns while paused, or before the lobby is
 * rejoined, is held in invite and shown later by OnJoinLobby. A shown check mark is cleared after
 * uncheckWaitTime by an Invoke of UnCheck, which also re-enables the collider.
 */
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;
using COMMUNITY;

public class PopupFreeChipItem : MonoBehaviour
{
    /// <summary>
    /// The type decides which ContentsInfo event Awake subscribes to, what OnEnable refreshes and
    /// which action OnClick runs.
    /// </summary>
    private enum FreeChipType
    {
        Review,
        FBLike,
        FBConnect,
        InviteFBFriend,
        Messenger
    }

    [SerializeField]
    private FreeChipType type;
    [SerializeField]
    private GameObject check;

    [SerializeField]
    private GameObject disable;

    /// <summary>
    /// Static, so every instance logs invite clicks under the same tracking group.
    /// </summary>
    public static string TrackEventCategory = string.Empty;
    [SerializeField]
    private GameObject done;
    [SerializeField]
    private float uncheckWaitTime;

    /// <summary>
    /// Mirrors the latest OnApplicationPause value; invite clicks are ignored while it is true.
    /// </summary>
    private bool pause;
    /// <summary>
    /// Set when an invite login finished while waiting for the lobby, so OnJoinLobby knows to show
    /// the check.
    /// </summary>
    private bool invite;
    /// <summary>
    /// Starts true; any app pause sets it false until OnJoinLobby or OnFacebookFeedPublish sets it
    /// again.
    /// </summary>
    private bool joinLobby = true;

    void Awake()
    {
        switch (type)
        {
            case FreeChipType.Review:
                ContentsInfo.Instance.OnReviewDisable += this.OnActiveDisableObj;
                break;
            case FreeChipType.FBLike:
                ContentsInfo.Instance.OnFbLikeDisable += this.OnActiveDisableObj;
                break;
            // Both invite types share one disable event and one disable flag.
            case FreeChipType.InviteFBFriend:
            case FreeChipType.Messenger:
                ContentsInfo.Instance.OnInviteDisable += this.OnActiveDisableObj;
                break;
            default:
                break;
        }
    }

    void OnDestroy()
    {
        switch (type)
        {
            case FreeChipType.Review:
                // IsActive guards against unsubscribing from a ContentsInfo that is no longer
                // active.
                if (ContentsInfo.IsActive == true)
                    ContentsInfo.Instance.OnReviewDisable -= this.OnActiveDisableObj;
                break;
            case FreeChipType.FBLike:
                if (ContentsInfo.IsActive == true)
                    ContentsInfo.Instance.OnFbLikeDisable -= this.OnActiveDisableObj;
                break;
            case FreeChipType.InviteFBFriend:
            case FreeChipType.Messenger:
                if (ContentsInfo.IsActive == true)
                    ContentsInfo.Instance.OnInviteDisable -= this.OnActiveDisableObj;
                break;
            default:
                break;
        }
    }

    void OnEnable()
    {
        switch (type)
        {
            case FreeChipType.Review:
                this.OnActiveDisableObj(ContentsInfo.Instance.ReviewDisable);
                break;
            case FreeChipType.FBLike:
                this.OnActiveDisableObj(ContentsInfo.Instance.FBLikeDisable);
                break;

            case FreeChipType.InviteFBFriend:
                {
                    // Pending-job flags on the reward handler are reset on every showing, then
                    // lobby-join and feed-publish results are subscribed; OnDisable removes both
                    // callbacks.
                    RewardHandlerInviteFB.Instance.haveJoinLobbyJob = false;
                    RewardHandlerInviteFB.Instance.haveFeedPublishJob = false;

                    (SequenceLobby.Instance).Callback.AddCallback("OnJoinLobby", this.OnJoinLobby);
                    (SequenceContents.Instance).Callback.AddCallback("OnFacebookFeedPublish", this.OnFacebookFeedPublish);

                    // Clears any check mark and disabled collider left from an earlier showing.
                    this.UnCheck();
                    this.OnActiveDisableObj(ContentsInfo.Instance.InviteDisable);

                    break;
                }
            case FreeChipType.Messenger:
                this.OnActiveDisableObj(ContentsInfo.Instance.InviteDisable);
                break;
            case FreeChipType.FBConnect:
                // FBConnect is disabled while in a game, while the sports book plays or for any
                // non-guest account; only a Facebook account outside both also gets the done mark.
                // Example: a Facebook user in the lobby gets disable and done on, the same user in
                // GameIn gets disable only. A guest outside both leaves the overlay as it was.
                if (Sequence.Instance.State == Sequence.ClientState.GameIn || CommonTools.IsSportsBookPlaying() == true || MembershipInfo.AccessTokenUserType != MembershipInfo.MemberType.Guest)
                {
                    this.OnActiveDisableObj(true);

                    CommonTools.SetActive(this.done, MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook &&
                        Sequence.Instance.State != Sequence.ClientState.GameIn && CommonTools.IsSportsBookPlaying() == false);
                }
                break;
        }
    }

    void OnDisable()
    {

        switch (type)
        {
            case FreeChipType.InviteFBFriend:
                {
                    PopupTools.ShowLoading(false);
                    if (SequenceLobby.IsActive == true)
                        SequenceLobby.Instance.Callback.RemoveCallback("OnJoinLobby", this.OnJoinLobby);
                    if (SequenceContents.IsActive == true)
                        SequenceContents.Instance.Callback.RemoveCallback("OnFacebookFeedPublish", this.OnFacebookFeedPublish);

                    // Cancels a pending UnCheck so it does not fire after the button is turned
                    // off.
                    this.CancelInvoke("UnCheck");

                    break;
                }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Any pause marks the lobby as needing a rejoin, so invites wait until OnJoinLobby reports
        // back.
        this.pause = pauseStatus;
        if (pauseStatus == true)
            this.joinLobby = false;
    }

    private void OnJoinLobby(object ans)
    {
        this.joinLobby = true;
        // Only an invite held back in InviteFBFriendCallBack shows the check here; a plain lobby
        // join just ends the wait.
        if (this.invite)
        {
            this.invite = false;
            if (this.check != null)
            {
                this.check.SetActive(true);
            }
            if (this.uncheckWaitTime > 0f)
            {
                this.Invoke("UnCheck", this.uncheckWaitTime);
            }
        }
    }

    public void OnActiveDisableObj(bool disable)
    {
        CommonTools.SetActive(this.disable, disable);
    }

    private void OnClick()
    {
        switch (this.type)
        {
            case FreeChipType.Review:
                Review();
                break;
            case FreeChipType.FBLike:
                FBLike();
                break;
            case FreeChipType.FBConnect:
                FBConnect();
                break;
            case FreeChipType.InviteFBFriend:
                this.InviteFBFriend();
                break;
            case FreeChipType.Messenger:
                this.InviteMessagerFriends();
                break;
        }
    }

    private void Review()
    {
        // The button is disabled at once and free chip info is requested right after opening the
        // store page.
        Application.OpenURL("market://details?id=com.example.game");

        OnActiveDisableObj(true);
        SequenceContents.Instance.GetFreeChipInfo();
    }

    private void FBLike()
    {
        // A player pref records the click before the fan page opens.
        PlayerPrefs.SetString("ClickFBLike", "true");
        Application.OpenURL(MembershipUtil.GetFanPageUrl());
    }

    private void FBConnect()
    {
        // Migrate ignores its success flag, so the button is disabled whether or not migration
        // succeeds.
        MembershipManager.Instance.MigrateToFacebook(Migrate);
    }

    void Migrate(bool success)
    {
        OnActiveDisableObj(true);
    }

    void InviteFBFriend()
    {
        // Clicks are ignored while paused or before the lobby is rejoined.
        if (this.pause == true || this.joinLobby == false)
        {
            return;
        }

        // The collider stays off until UnCheck, a failed login or a null feed-publish result turns
        // it back on.
        this.gameObject.GetComponent<Collider>().enabled = false;
        PopupTools.ShowLoading(true);
        MembershipManager.Instance.InviteFBFriend(InviteFBFriendCallBack);
        UserTracking.Instance.OneGroupEvent(TrackEventCategory, "메신저앱 버튼:Facebook");
    }

    private void InviteFBFriendCallBack(bool login, string msg)
    {
        if (login == true)
        {
            PopupTools.ShowLoading(true);
            // Login finished while paused or away from the lobby: loading stays shown, the invite
            // is remembered and a join-lobby job is flagged instead of sending now.
            if (this.pause || this.joinLobby == false)
            {
                this.invite = true;
                RewardHandlerInviteFB.Instance.haveJoinLobbyJob = true;
                return;
            }
            // Normal path: flags a feed-publish job, sends the invite and shows the check, with
            // UnCheck scheduled when a wait time is set.
            RewardHandlerInviteFB.Instance.haveFeedPublishJob = true;
            SequenceContents.Instance.InviteFBFriend();
            if (this.check != null)
            {
                this.check.SetActive(true);
            }
            if (this.uncheckWaitTime > 0f)
            {
                this.Invoke("UnCheck", this.uncheckWaitTime);
            }
            return;
        }
        // A failed login restores the button, hides loading and shows msg in a message popup.
        this.gameObject.GetComponent<Collider>().enabled = true;
        PopupTools.ShowLoading(false);
        PopupTools.CreateMessagePopup(msg, 5f, null);
    }

    private void OnFacebookFeedPublish(object message)
    {
        PopupTools.ShowLoading(false);
        this.joinLobby = true;

        // A null result re-enables the button; otherwise the collider waits for UnCheck.
        if (message == null)
        {
            this.gameObject.GetComponent<Collider>().enabled = true;
            return;
        }
        Dictionary<string, object> dic = message as Dictionary<string, object>;

        if (dic.ContainsKey("id"))
        {
            // 피드 포스팅 성공   
        }
    }

    private void UnCheck()
    {
        if (this.uncheckWaitTime > 0f)
        {
            // Cancels any other scheduled UnCheck, so a call from OnEnable is not followed by a
            // leftover one.
            this.CancelInvoke("UnCheck");
        }
        this.gameObject.GetComponent<Collider>().enabled = true;
        if (this.check != null)
        {
            this.check.SetActive(false);
        }
    }


    private void InviteMessagerFriends()
    {
        // The bonus chip request is sent only when the messenger invite for this object's name
        // returns true; the tracking event is logged either way, labelled with that name.
        if(Messengers.Instance.InviteFriend(name))
        {
            RequestBonusChip((int)eAloneMessageType.BonusChip); // 보너스칩 요청
        }

        UserTracking.Instance.OneGroupEvent(TrackEventCategory, "메신저앱 버튼:" + name);
    }

    private void RequestBonusChip(int lMsgType) // 보너스칩 요청
    {
        // Builds the request from the FACEBOOK receiver type, the player's own nickname, profile
        // image and USN, and the given message type.
        int Receiver = (int)eUserType.FACEBOOK;
        string myNickname = MyInfo.Instance.NickName;
        string myProfileURL = MyInfo.Instance.ProfileImage;
        string rvNickname = MyInfo.Instance.NickName;
        string rvProfileURL = MyInfo.Instance.ProfileImage;
        int idx = MyInfo.Instance.USN;
        RequestSomething.Instance.Request(Receiver, myNickname, myProfileURL, rvNickname, rvProfileURL, idx, lMsgType);
    }
}
