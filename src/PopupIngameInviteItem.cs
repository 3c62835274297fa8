/*
 * A friend row in the in-game invite popup that exposes the nickname and the tick state.
 */
using UnityEngine;

/// <summary>One friend in PopupIngameInvite; ticking it reports to the popup.</summary>
public class PopupIngameInviteItem : PopupItemBase
{
	[SerializeField]
	UILabelEllipsis nickName;

	UICheckbox check;

	void Awake()
	{
		if (check == null)
			check = GetComponent<UICheckbox>();
	}

	public string NickName
	{
		get { return nickName.text; }
		set { nickName.text = value; }
	}

	public bool Check
	{
		// Returns false when no checkbox component was found.
		get { return check != null && check.isChecked; }
	}

	void OnSelectItem(bool selected)
	{
		// Forwards this item to the receiver; DontRequireReceiver avoids an error when the
		// receiver has no handler.
		if (eventReceiver != null)
			eventReceiver.SendMessage("OnSelectItem", this, SendMessageOptions.DontRequireReceiver);
	}
}
