/*
 * Shows an in-game invitation popup on top of AlertGameInvite and blocks new invitations for a
 * short window after the player rejects one. The window starts when a rejection happens while
 * GameMain reports that the local player cannot stand up, or when the exit-confirm popup closes
 * with reason 7. Initialize then drops any invite that arrives within rejectGuranteeTime seconds.
 * When enabled, the popup broadcasts TopAreaNotifyClose before subscribing itself, so it closes
 * other listeners but not itself. A later broadcast rejects this invite.
 */
using UnityEngine;
using System.Collections;
using DrareVo.Common;
using App.Models;

public class AlertGameInviteInGame : AlertGameInvite
{
    /// <summary>
    /// Seconds after a recorded rejection during which Initialize ignores incoming invitations.
    /// </summary>
    [SerializeField] private float       rejectGuranteeTime    = 10.0f;
    /// <summary>
    /// MinValue means no active window, because Now minus MinValue is far larger than any guarantee
    /// time.
    /// </summary>
    private                  System.DateTime rejectTime            = System.DateTime.MinValue;

    private void Awake()
    {
        if(GameModule.GameMain != null)
        {
            if(GameModule.GameMain.ExitConfirmPopup != null)
            {
                GameModule.GameMain.ExitConfirmPopup.onClose += OnExitConfirmClose;
            }
        }
    }

    private void OnDestroy()
    {
        if(GameModule.GameMain != null)
        {
            if(GameModule.GameMain.ExitConfirmPopup != null)
            {
                GameModule.GameMain.ExitConfirmPopup.onClose -= OnExitConfirmClose;
            }
        }
    }

    private void OnEnable()
    {
        InteractionManager.Instance.Callback.RaiseCallback("TopAreaNotifyClose", null);
        InteractionManager.Instance.Callback.AddCallback("TopAreaNotifyClose", OnForceClose);
    }

    private void OnDisable()
    {
        InteractionManager.Instance.Callback.RemoveCallback("TopAreaNotifyClose", OnForceClose);
    }

    public override void Initialize(ContactInfo ubi, long money, Size3D roomID, SeatType inviteeSeatType)
    {
        // Example: with the default 10, an invite 4 seconds after the rejection gives 4 < 10 and
        // returns without calling the base.
        if((System.DateTime.Now - rejectTime).TotalSeconds < rejectGuranteeTime)
            return;
            
        base.Initialize(ubi, money, roomID, inviteeSeatType);

        msg.text = string.Format(SettingSystem.Instance.Localize("Game.InviteGame.Msg"), GetNickNameEllipsis(ubi.Email), CommonTools.GameName(((Size2D)roomID).Width), CommonTools.MoneyFormat(money, MoneyType.Normal));

        // Clears the window once an invite is actually shown.
        rejectTime 		= System.DateTime.MinValue;
    }

    public override void OnClickReject()
    {
        if(GameModule.GameMain != null)
        {
            // 플레이어가 Stand UP 불가 사태일때,
            if(GameModule.GameMain.IsEnablePlayerStandUp(GameDefine.MyUSN) == false)
            {
                rejectTime = System.DateTime.Now;
            }
        }

        base.OnClickReject();
    }

    // 게임 종료 다이얼로그 종료
    public void OnExitConfirmClose(Hashtable data)
    {
        if( data != null && (int)data["Reason"] == 7)
            rejectTime = System.DateTime.Now;
    }

    private void OnForceClose(object message)
    {
        OnClickReject();
    }
}
