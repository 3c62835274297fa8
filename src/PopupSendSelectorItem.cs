using UnityEngine;

/// <summary>
/// Selector row exposing its label as NickName. Clicking asks PopupSendMessage to remove the user
/// keyed by ItemKey.
/// </summary>
public class PopupSendSelectorItem : PopupItemBase
{
	[SerializeField]
	private UILabelEllipsis nickName;

	public string NickName
	{
		get
		{ 
			return nickName.text;
		}
		set
		{
			nickName.text = value;
		}
	}

	void OnClick()
	{
		PopupBase<PopupSendMessage>.Instance.RemoveUser(ItemKey);
	}
}
