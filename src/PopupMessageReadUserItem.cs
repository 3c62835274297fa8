/*
 * Draws one conversation-partner row from an Asset: Path becomes the nickname, Hash the avatar,
 * and Flags above zero shows the new-message icon. The row's own UICheckbox, hooked in Awake and
 * unhooked in OnDestroy, recolors the nickname on state changes, while clicks go to eventReceiver
 * or open a profile popup.
 */
using App.Models;
using UnityEngine;

public class PopupMessageReadUserItem : PopupItemBase
{
	private Asset p2pMessageListInfo;

	[SerializeField]
	private UserAvatar avatar;

	[SerializeField]
	private UILabelEllipsis nickName;

	[SerializeField]
	private GameObject iconNew;

	private UICheckbox check;

	[SerializeField]
	private Color checkColor = Color.magenta;

	[SerializeField]
	private Color readColor = Color.gray;

	[SerializeField]
	private Color unreadColor = Color.white;

	public bool Check
	{
		set
		{
			check.isChecked = value;
		}
	}

	public string NickName
	{
		get
		{
			return nickName.text;
		}
	}

	public Asset P2pMessageListInfo
	{
		get
		{
			return p2pMessageListInfo;
		}
		set
		{
			p2pMessageListInfo = value;
			// Size becomes ItemKey, the value the owning list uses to find this row and to
			// identify the partner.
			ItemKey = p2pMessageListInfo.Size;
			SetItem();
		}
	}

	public int MsgCount
	{
		get
		{
			return p2pMessageListInfo.Flags;
		}
		set
		{
			p2pMessageListInfo.Flags = value;
			// Writes the count into the Asset's Flags and re-evaluates the new-message icon, so
			// MsgCount++ reads Flags, adds one and redraws.
			iconNew.SetActive(p2pMessageListInfo.Flags > 0);
		}
	}

	private void Awake()
	{
		if (check == null)
		{
			check = GetComponent<UICheckbox>();
			check.onStateChange += OnStateChange;
		}
	}

	private void OnDestroy()
	{
		if (check != null)
		{
			check.onStateChange -= OnStateChange;
			check = null;
		}
	}

	protected override void SetItem()
	{
		nickName.text = p2pMessageListInfo.Path;
		avatar.SetAvatar(p2pMessageListInfo.Hash);
		iconNew.SetActive(p2pMessageListInfo.Flags > 0);
	}

	private void OnClick()
	{
		eventReceiver.SendMessage("OnClickReadUserItem", this, SendMessageOptions.DontRequireReceiver);
	}

	private void OnStateChange(bool state)
	{
		if (state)
		{
			nickName.Label.color = checkColor;
			return;
		}
		// An unchecked row shows unreadColor while Flags is above zero and readColor once it
		// reaches zero.
		nickName.Label.color = ((p2pMessageListInfo.Flags > 0) ? unreadColor : readColor);
	}

	private void OnClickAvatar()
	{
		PopupProfile popupProfile = PopupTools.CreateProfilePopup(PopupTools.GetNextLayer(PopupMessageCenter.Instance.transform.localPosition), ItemKey);
	}
}
