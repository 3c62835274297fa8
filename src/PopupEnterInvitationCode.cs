/*
 * Lets the player enter a friend's invitation code, prefilled from the clipboard, and registers it
 * with the server through RegistFriendInviteCode. OnEnable registers OnRegistFriendInviteCode by
 * name as the answer callback and OnDisable removes it. OnClickConfirm sends the request, and the
 * callback shows the outcome and, on success, adds the returned friend.
 */
using System;
using System.Text.RegularExpressions;
using App.Models;
using COMMUNITY;
using DrareVo.Common;
using UnityEngine;


public class PopupEnterInvitationCode : PopupBase<PopupEnterInvitationCode>
{
    [SerializeField]
    private UIInput invitationCode;

    #region MonoBehavior

    protected override void OnEnable()
    {
        ZalbeZa<RegistFriendInviteCode>.Instance.AddAnswerCallback(this, "OnRegistFriendInviteCode");
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (ZalbeZa<RegistFriendInviteCode>.IsActive)
        {
            ZalbeZa<RegistFriendInviteCode>.Instance.RemoveAnswerCallback(this, "OnRegistFriendInviteCode");
        }
        base.OnDisable();
    }

    protected override void Start()
    {
        invitationCode.text = string.Empty;

        // Prefills the first run of twelve or more uppercase hex characters in the clipboard, e.g.
        // "code 0A1B2C3D4E5F66" gives "0A1B2C3D4E5F66"; otherwise the field stays empty.
        Match m = Regex.Match(CommonTools.clipboard, "([0-9A-F]{12,})");
        if (m != null)
        {
            Group g = m.Groups[1];
            if (g.Success)
            {
                invitationCode.text = g.ToString();
            }
        }

        base.Start();
    }

    #endregion


    #region Callback

    /// <summary>
    /// An empty field sends nothing; otherwise the code is sent with the player's own nickname and
    /// profile image.
    /// </summary>
    private void OnClickConfirm()
    {
        if (invitationCode.text == string.Empty)
            return;

        ZalbeZa<RegistFriendInviteCode>.Instance.Request(invitationCode.text, ZalbeZa<DataPool.MyInfo>.Instance.NickName, ZalbeZa<DataPool.MyInfo>.Instance.ProfileImage);
    }

    private void OnRegistFriendInviteCode(object message)
    {
        Slot2 response = message as Slot2;
        if (response == null)
            return;

        // Index carries the result code; each known error gets its own message, and unknown ones
        // fall back to the invalid-key text.
        ResultCode result = (ResultCode)response.Index;
        if (result != ResultCode.CMS_ERR_SUCCESS)
        {
            string msg = string.Empty;
            switch (result)
            {
                case ResultCode.CMS_ERR_AUTHFRIENDINVITE_ALREADY:
                    msg = SettingSystem.Instance.Localize("Popup.EnterInvitationCode.Already");
                    break;
                case ResultCode.CMS_ERR_AUTHFRIENDINVITE_INVALIDKEY:
                    msg = SettingSystem.Instance.Localize("Popup.EnterInvitationCode.InvaildKey");
                    break;
                // Entering one's own code also closes this popup through the message popup's
                // callback, so it returns before the generic popup below.
                case ResultCode.CMS_ERR_AUTHFRIENDINVITE_MY_CODE:
                    msg = SettingSystem.Instance.Localize("Popup.EnterInvitationCode.MyCode");
                    PopupMessage popup = PopupTools.CreateMessagePopup(msg, 5f, () => {
                        OnClose();
                    });
                    return;
                default:
                    msg = SettingSystem.Instance.Localize("Popup.EnterInvitationCode.InvaildKey");
                    break;
            }

            PopupMessage popmsg = PopupTools.CreateMessagePopup(msg, 5f, null);
        }
        else if (response.Content != null)
        {
            // Only a non-zero Id counts as a friend; it is wrapped with Location.Top set to -1 and
            // added to FriendsInfo before the success popup, whose callback closes this one.
            if (response.Content.Id != 0)
            {
                TorbetiaFriendInfo friend = new TorbetiaFriendInfo();
                friend.Data = response.Content;
                friend.Location = new Frame();
                friend.Location.Top = -1;

                ZalbeZa<FriendsInfo>.Instance.AddTorbetiaFriend(friend);

                PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.EnterInvitationCode.Success"), 5f, () => {
                    OnClose();
                });
            }
        }
    }

    #endregion
}
