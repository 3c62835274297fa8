using UnityEngine;
using App.Models;

/// <summary>
/// One chat line in PopupP2pMessage: the writer's avatar and nickname, the text and the time.
/// Lines written by the player use the "mine" layout, the opponent's the other one.
/// </summary>
public class PopupMessageReadItem : MonoBehaviour
{
	[SerializeField]
	UserAvatar avatar;

	[SerializeField]
	UILabel nickName;

	[SerializeField]
	UILabel message;

	[SerializeField]
	UILabel date;

	[SerializeField]
	GameObject mine;

	[SerializeField]
	GameObject other;

	PopupP2pMessage.MessageInfo messageInfo;

	public PopupP2pMessage.MessageInfo MessageInfo
	{
		get { return messageInfo; }
		set
		{
			messageInfo = value;
			SetItem();
		}
	}

	void SetItem()
	{
		bool isMine = messageInfo.UBI.Kind == DataPool.MyInfo.Instance.USN;
		CommonTools.SetActive(mine, isMine);
		CommonTools.SetActive(other, !isMine);

		avatar.SetAvatar(messageInfo.UBI.Address);
		nickName.text = messageInfo.UBI.Email;
		message.text = messageInfo.History.Text;
		date.text = CommonTools.ConverTimeToString(messageInfo.History.Created);
	}
}
