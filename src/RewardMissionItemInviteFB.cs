/*
 * Drives a Facebook friend-invite button in a reward mission popup. A click disables the collider,
 * shows loading and asks MembershipManager to invite; the callback then either records a pending
 * lobby-join job or starts the feed publish and shows a check mark. The pause and joinLobby flags
 * block clicks while the app is backgrounded for the messenger invite, and the lobby-join and
 * feed-publish callbacks clear that block. Lobby and contents callbacks are added in OnEnable and
 * removed in both OnDisable and OnDestroy.
 */
using UnityEngine;
using DrareVo.Network;
using DrareVo.Common;

public class RewardMissionItemInviteFB : MonoBehaviour
{
    [SerializeField] GameObject check;
    [SerializeField] GameObject maskDisable;
    [SerializeField] float uncheckWaitTime;

    bool pause;
    bool invite;
    /// <summary>
    /// Starts true so the first click passes the guard in InviteFBFriend; a pause clears it until
    /// OnJoinLobby or OnFacebookFeedPublish sets it again.
    /// </summary>
    bool joinLobby = true;

    void Awake()
    {
        ContentsInfo.Instance.OnInviteDisable += OnInviteDisable;
    }

    void OnDestroy()
    {
        if (ContentsInfo.IsActive) ContentsInfo.Instance.OnInviteDisable -= OnInviteDisable;

        if (SequenceLobby.IsActive) SequenceLobby.Instance.Callback.RemoveCallback("OnJoinLobby", OnJoinLobby);
        if (SequenceContents.IsActive) SequenceContents.Instance.Callback.RemoveCallback("OnFacebookFeedPublish", OnFacebookFeedPublish);
    }

    void Start()
    {
        // Both pending-job flags are reset on Start, so an earlier invite's jobs are not carried
        // into this button's lifetime.
        RewardHandlerInviteFB.Instance.haveJoinLobbyJob = false;
        RewardHandlerInviteFB.Instance.haveFeedPublishJob = false;

        OnInviteDisable(ContentsInfo.Instance.InviteDisable);
    }

    void OnInviteDisable(bool disable)
    {
        CommonTools.SetActive(maskDisable, disable);
    }

    void OnJoinLobby(object ans)
    {
        joinLobby = true;

        // invite is set only when the invite result came back while paused or before rejoining, so
        // the check mark and uncheck timer are deferred to here.
        if (invite)
        {
            invite = false;

            if (check != null) check.SetActive(true);

            if (uncheckWaitTime > 0f) Invoke("UnCheck", uncheckWaitTime);
        }
    }

    void UnCheck()
    {
        // Cancelling first stops an already scheduled UnCheck from running a second time when this
        // is called directly, as OnEnable does.
        if (uncheckWaitTime > 0f) CancelInvoke("UnCheck");

        gameObject.GetComponent<Collider>().enabled = true;
        if (check != null) check.SetActive(false);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        pause = pauseStatus;

        if (pauseStatus)
        {
            // 타이밍을 미리 관련 처리를 하고 앱이 Pause됨.
            // (메신저를 통해 초대)
            joinLobby = false;
        }
    }

    void OnEnable()
    {
        SequenceLobby.Instance.Callback.AddCallback("OnJoinLobby", OnJoinLobby);
        SequenceContents.Instance.Callback.AddCallback("OnFacebookFeedPublish", OnFacebookFeedPublish);

        // Resets the button on each enable: collider back on and check mark hidden.
        UnCheck();

        OnInviteDisable(ContentsInfo.Instance.InviteDisable); // 혹시 모르니 체크 한번 해보시죵~
    }

    void OnDisable()
    {
        PopupTools.ShowLoading(false);

        if (SequenceLobby.IsActive) SequenceLobby.Instance.Callback.RemoveCallback("OnJoinLobby", OnJoinLobby);
        if (SequenceContents.IsActive) SequenceContents.Instance.Callback.RemoveCallback("OnFacebookFeedPublish", OnFacebookFeedPublish);

        CancelInvoke("UnCheck");
    }

    void OnFacebookFeedPublish(object message)
    {
        PopupTools.ShowLoading(false);
        joinLobby = true; // 메신저 통해 초청한거니까 열어두기
        // Only a null message re-enables the collider here; otherwise it stays disabled until
        // UnCheck runs.
        if (message == null)
        {
            gameObject.GetComponent<Collider>().enabled = true;
        }
    }

    void OnClick()
    {
        InviteFBFriend();
        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("무료 칩 모으기 팝업", "메신저앱 버튼:Facebook");
    }

    void InviteFBFriend()
    {
        // While paused or waiting to rejoin the lobby, clicks do nothing and the collider stays
        // enabled.
        if (pause || !joinLobby) return;

        gameObject.GetComponent<Collider>().enabled = false;
        PopupTools.ShowLoading(true);
        MembershipManager.Instance.InviteFBFriend(InviteFBFriendCallBack);
    }

    void InviteFBFriendCallBack(bool login, string msg)
    {
        if (login)
        {
            PopupTools.ShowLoading(true);

            if (pause || !joinLobby) // 초청했으니까 로비 끊겼을 수 있고, 아직 조인을 못했으니까 팝업이 떠있는 상황은 로딩만 붙여서(백키에서 로비는 안가도록) 상태를 기억하고 체크해서 팝업을 뿌려주고
            {
                invite = true;
                RewardHandlerInviteFB.Instance.haveJoinLobbyJob = true;
            }
            else
            {
                RewardHandlerInviteFB.Instance.haveFeedPublishJob = true;
                SequenceContents.Instance.InviteFBFriend();

                if (check != null) check.SetActive(true);

                // With uncheckWaitTime at zero or below, the check mark and disabled collider stay
                // until the object is enabled again.
                if (uncheckWaitTime > 0f) Invoke("UnCheck", uncheckWaitTime);
            }
        }
        else
        {
            // A failed login undoes the click's effects before showing msg.
            gameObject.GetComponent<Collider>().enabled = true;
            PopupTools.ShowLoading(false);

            PopupTools.CreateMessagePopup(msg, 5.0f);
        }
    }
}
