/*
 * Shows the invite code popup with its label filled from the current clipboard text, before base
 * popup setup runs.
 */
using System.Diagnostics;
using COMMUNITY;
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;
using Debug = System.Diagnostics.Debug;


public class PopupCopyInviteCode : PopupBase<PopupCopyInviteCode>
{
    [SerializeField]
    private UILabel inviteCode;

    protected override void Start()
    {
        inviteCode.text = CommonTools.clipboard;
        base.Start();
    }
}
