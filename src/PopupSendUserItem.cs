/*
 * One friend row in the address popup: it exposes its avatar, nickname and checkbox, and forwards
 * each checkbox change to PopupAddress.SelectItem, which may untick it again once the recipient
 * cap is reached.
 */
using UnityEngine;
using DrareVo.Common;
using DataPool;

public class PopupSendUserItem : PopupItemBase
{ 
    [SerializeField]
    private UserAvatar avatar;
    
    [SerializeField]
    private UILabelEllipsis     nickName;

    private UICheckbox          check;

    void Awake()
    {
        if(check==null)
            check = GetComponent<UICheckbox>();
    }

    public string Avatar
    {
        set{ avatar.SetAvatar(value); }
    }

    public string NickName
    { 
        get { return nickName.text; }
        set { nickName.text = value;}
    }

    public bool Check
    {
        get {return check.isChecked; }
        set { check.isChecked = value; }
    }

    void OnSelectItem(bool check)
    {
        PopupAddress.Instance.SelectItem(check , this);
    }

};
