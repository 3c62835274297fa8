/*
 * A list row for one Facebook friend: Avatar, NickName and ID fill the row, and Check reads or
 * sets the UICheckbox that Awake finds on the same object.
 */
using UnityEngine;


public class FacebookFriendItem : PopupItemBase
{
    [SerializeField]
    UserAvatar avatar;
    [SerializeField]
    UILabelEllipsis nickName;

    UICheckbox checkbox;

    #region MonoBehavior

    void Awake()
    {
        if (checkbox == null)
        {
            checkbox = GetComponent<UICheckbox>();
        }
    }

    #endregion


    #region public accessor

    public string Avatar
    {
        set { this.avatar.SetAvatar(value); }
    }

    public string ID
    {
        set; get;
    }

    public string NickName
    {
        set { this.nickName.text = value; }
        get { return this.nickName.text; }
    }
    /// <summary>
    /// Reads as false and ignores writes when no UICheckbox is on the object.
    /// </summary>
    public bool Check
    {
        set { if (this.checkbox != null) this.checkbox.isChecked = value; }
        get { return this.checkbox != null ? this.checkbox.isChecked : false; }
    }

    #endregion
}
