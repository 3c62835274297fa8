/*
 * One user row: setting UserInfo stores the profile and immediately redraws the nickname from
 * Title and the avatar from Owner. Clicking logs a tracking event and opens a profile popup on the
 * next layer for Level.
 */
using UnityEngine;

public class PopupNowOnUserItem : PopupItemBase
{
    protected App.Models.Profile2 userInfo;
    [SerializeField]
    private UILabelEllipsis userNickName;
    [SerializeField]
    private UserAvatar userAvatar;

    public App.Models.Profile2 UserInfo { get { return userInfo; } set { userInfo = value; SetItem(); } }

    protected override void SetItem()
    {
        userNickName.text = userInfo.Title;
        userAvatar.SetAvatar(userInfo.Owner);
    }
    void Start()
    {
        
    }
    public void OnClickProfile()
    {
        DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("첫 접속자 환영 연출", "접속자 환영 연출의 채팅 효과");
        PopupTools.CreateProfilePopup(PopupTools.GetNextLayer(eventReceiver.transform.localPosition), userInfo.Level);
    }
}
