/*
 * Shows the Facebook connect button only while MyInfo.UserType is "G", and listens for the
 * "OnCreateSession" callback while enabled. When a session is created and the user type is no
 * longer "G", it removes its callback and hides itself. A click hides the lobby tutorial guide,
 * starts the Facebook migration without a result callback and logs two tracking events.
 */
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

using UnityEngine;

public class FBConnectButton : MonoBehaviour
{
    private void OnEnable()
    {
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnCreateSession", new System.Action<object>(this.OnCreateSession));
        // Visibility is decided as soon as the button is enabled, not only when a session event
        // arrives.
        CommonTools.SetActive(this.gameObject, ZalbeZa<MyInfo>.Instance.UserType == "G");
    }

    private void OnDisable()
    {
        // Skips removal when the Sequence singleton has already been torn down.
        if (!NmZalderenMonoSingleton<Sequence>.IsActive)
            return;
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCreateSession", new System.Action<object>(this.OnCreateSession));
    }

    private void OnCreateSession(object message)
    {
        if (ZalbeZa<MyInfo>.Instance.UserType == "G")
            CommonTools.SetActive(this.gameObject, true);
        else
        {
            // Removes the callback before hiding. The resulting OnDisable still attempts a second
            // removal.
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCreateSession", new System.Action<object>(this.OnCreateSession));
            CommonTools.SetActive(this.gameObject, false);
        }
    }

    private void OnClick()
    {
        LobbyUI.Instance.SetTutorGuideActive(false);
        NmZalderenMonoSingleton<MembershipManager>.Instance.MigrateToFacebook((System.Action<bool>)null);
        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("로비", "FB 아이콘 클릭");
        ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("첫 접속자 환영 연출", "FB 아이콘 클릭");
    }
}
