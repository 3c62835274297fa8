/*
 * Runs the note tab of the message center: a list of conversation-partner rows built from
 * CommunityInfo's P2pMessageListData, keyed by partner number, beside a chat area for the chosen
 * partner. Selecting a row stores its key in selectOppUSN, requests that partner's history and
 * marks the conversation read; history answers refill the chat list, and dragging past a vertical
 * limit requests more history before the first shown message. Sent messages are echoed locally at
 * once, with the send button disabled until the send answer arrives. Data events and answer
 * callbacks are subscribed in OnEnable and removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using App.Models;
using COMMUNITY;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using UnityEngine;

public class PopupP2pMessage : PopupItemListBase<PopupMessageReadUserItem>
{
	public class MessageInfo
	{
		public string reserved;

		public ContactInfo UBI { get; set; }

		public Note History { get; set; }
	}

	[SerializeField]
	private UITable chatList;

	[SerializeField]
	private GameObject disableChat;

	[SerializeField]
	private GameObject enableChat;

	[SerializeField]
	private UIButton sendButton;

	[SerializeField]
	private GameObject MessageReadItemPrefab;

	[SerializeField]
	private UIInputEx messageInput;

	private List<PopupMessageReadItem> messageList = new List<PopupMessageReadItem>();

	/// <summary>
	/// -1 means no partner is selected; otherwise it holds the ItemKey, the Asset's Size, of the
	/// chosen row.
	/// </summary>
	private int selectOppUSN = -1;

	private void Awake()
	{
		if (dragPanel != null)
		{
			dragPanel.onDragFinished = OnDragFinished;
		}
		if (grid == null)
		{
			grid = list.GetComponent<UIGrid>();
		}
	}

	protected override void OnEnable()
	{
		ZalbeZa<CommunityInfo>.Instance.OnAssignP2pMessageList += OnAssignMessageList;
		ZalbeZa<CommunityInfo>.Instance.OnAddP2pMessageList += OnAddMessageList;
		ZalbeZa<CommunityInfo>.Instance.OnUpdateP2pMessageList += OnUpdateMessageList;
		ZalbeZa<CommunityInfo>.Instance.OnRemoveP2pMessageList += OnRemoveMessageList;
		ZalbeZa<CommunityInfo>.Instance.OnClearP2pMessageList += OnClearMessageList;
		ZalbeZa<AddP2pMessageNtf>.Instance.AddAnswerCallback(this, "OnAddP2pMessageNtf");
		ZalbeZa<P2pMessageHistory>.Instance.AddAnswerCallback(this, "OnP2pMessageHistory");
		ZalbeZa<P2pMessageSend>.Instance.AddAnswerCallback(this, "OnP2pMessageSend");
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		// Each singleton is checked with IsActive before unsubscribing, so disabling does not go
		// through Instance of one that is not active.
		if (ZalbeZa<CommunityInfo>.IsActive)
		{
			ZalbeZa<CommunityInfo>.Instance.OnAssignP2pMessageList -= OnAssignMessageList;
			ZalbeZa<CommunityInfo>.Instance.OnAddP2pMessageList -= OnAddMessageList;
			ZalbeZa<CommunityInfo>.Instance.OnUpdateP2pMessageList -= OnUpdateMessageList;
			ZalbeZa<CommunityInfo>.Instance.OnRemoveP2pMessageList -= OnRemoveMessageList;
			ZalbeZa<CommunityInfo>.Instance.OnClearP2pMessageList -= OnClearMessageList;
		}
		if (ZalbeZa<AddP2pMessageNtf>.IsActive)
		{
			ZalbeZa<AddP2pMessageNtf>.Instance.RemoveAnswerCallback(this, "OnAddP2pMessageNtf");
		}
		if (ZalbeZa<P2pMessageHistory>.IsActive)
		{
			ZalbeZa<P2pMessageHistory>.Instance.RemoveAnswerCallback(this, "OnP2pMessageHistory");
		}
		if (ZalbeZa<P2pMessageSend>.IsActive)
		{
			ZalbeZa<P2pMessageSend>.Instance.RemoveAnswerCallback(this, "OnP2pMessageSend");
		}
		base.OnDisable();
	}

	private void OnClickNoteTab()
	{
		// Selection is reset before rebuilding so OnAssignMessageList does not restore a
		// previously chosen row.
		selectOppUSN = -1;
		disableChat.SetActive(true);
		enableChat.SetActive(false);
		messageInput.text = string.Empty;
		OnAssignMessageList(ZalbeZa<CommunityInfo>.Instance.P2pMessageListData);
		// The first row is then checked and opened, loading its chat.
		if (ZalbeZa<CommunityInfo>.Instance.P2pMessageListData.Count > 0)
		{
			itemList[0].Check = true;
			OnClickReadUserItem(itemList[0]);
		}
	}

	private void OnAssignMessageList(Dictionary<int, Asset> info)
	{
		// The selection is saved first because Clear destroys every row.
		int previousOppUSN = selectOppUSN;
		Clear();
		int unreadCount = 0;
		foreach (KeyValuePair<int, Asset> item in info)
		{
			PopupMessageReadUserItem popupMessageReadUserItem = AddItem();
			popupMessageReadUserItem.P2pMessageListInfo = item.Value;
			// Sharing list.transform as radioButtonRoot makes all rows' checkboxes one radio
			// group, so checking one unchecks the rest.
			popupMessageReadUserItem.gameObject.GetComponent<UICheckbox>().radioButtonRoot = list.transform;
			if (popupMessageReadUserItem.P2pMessageListInfo.Flags > 0)
			{
				unreadCount++;
			}
		}
		// Counts partners with unread messages, not messages: Flags of 2, 0 and 1 give 2.
		PopupMessageCenter.Instance.SetUnreadNote(unreadCount);
		// Both branches only check a checkbox; neither loads chat history. With no prior selection
		// the first unread row is checked.
		if (previousOppUSN != -1)
		{
			PopupMessageReadUserItem popupMessageReadUserItem2 = FindItem(previousOppUSN);
			if (popupMessageReadUserItem2 != null)
			{
				popupMessageReadUserItem2.gameObject.GetComponent<UICheckbox>().isChecked = true;
			}
		}
		else
		{
			foreach (PopupMessageReadUserItem item2 in itemList)
			{
				if (item2.P2pMessageListInfo.Flags > 0)
				{
					item2.gameObject.GetComponent<UICheckbox>().isChecked = true;
					break;
				}
			}
		}
		if (grid != null)
		{
			grid.Reposition();
		}
	}

	private void OnAddMessageList(Asset info)
	{
	}

	private void OnUpdateMessageList(Asset info)
	{
		// Updates for partners with no row are ignored.
		PopupMessageReadUserItem popupMessageReadUserItem = FindItem(info.Size);
		if (null == popupMessageReadUserItem)
		{
			return;
		}
		popupMessageReadUserItem.P2pMessageListInfo = info;
	}

	private void OnRemoveMessageList(int oppUSN)
	{
		PopupMessageReadUserItem popupMessageReadUserItem = FindItem(oppUSN);
		if (popupMessageReadUserItem == null)
		{
			OnWarning("[OnRemoveMessageList] item not found");
			return;
		}
		RemoveItem(popupMessageReadUserItem);
		// After a removal the first remaining row is selected and opened; with no rows left the
		// chat area returns to its empty state.
		if (itemList.Count > 0)
		{
			itemList[0].Check = true;
			OnClickReadUserItem(itemList[0]);
		}
		else
		{
			ClearChatList();
			selectOppUSN = -1;
			disableChat.SetActive(true);
			enableChat.SetActive(false);
			messageInput.text = string.Empty;
		}
		if (grid != null)
		{
			grid.Reposition();
		}
	}

	private void OnClearMessageList()
	{
	}

	private void OnClickDelete()
	{
		if (selectOppUSN == -1)
		{
			return;
		}
		// The nickname is looked up now, but the callback reads selectOppUSN when OK is pressed.
		PopupTools.CreateConfirmPopup(PopupTools.GetNextLayer(PopupMessageCenter.Instance.transform.localPosition), string.Format(SettingSystem.Instance.Localize("Popup.MessageCenter.P2pMessage.Delete"), FindItem(selectOppUSN).NickName), delegate(bool okcancel)
		{
			if (okcancel)
			{
				NmZalderenMonoSingleton<SequenceCommunity>.Instance.P2pMessageDelete(selectOppUSN);
			}
		});
	}

	private void OnClickReadUserItem(PopupMessageReadUserItem item)
	{
		selectOppUSN = item.ItemKey;
		disableChat.SetActive(false);
		enableChat.SetActive(true);
		Asset info;
		if (ZalbeZa<CommunityInfo>.Instance.P2pMessageListData.TryGetValue(selectOppUSN, out info))
		{
			ShowLoading(true);
			// Sends the partner's Size, Path and Hash; the loading indicator is turned off in
			// OnP2pMessageHistory.
			ZalbeZa<P2pMessageHistorySimple>.Instance.Request(info.Size, info.Path, info.Hash);
			// Clears the unread mark locally, pushes it back into CommunityInfo, tells the server
			// via P2pMessageSetRead and notifies the message center.
			if (info.Flags > 0)
			{
				info.Flags = 0;
				ZalbeZa<CommunityInfo>.Instance.UpdateP2pMessageList(info);
				ZalbeZa<P2pMessageSetRead>.Instance.Request(info.Size);
				PopupMessageCenter.Instance.ReadMessage(PopupMessageCenter.Tab.Note);
			}
			ClearChatList();
		}
	}

	private void OnP2pMessageHistory(object message)
	{
		ShowLoading(false);
		Document2 history = message as Document2;
		// A nonzero Width is treated as a server error.
		if (history == null || history.Width != 0)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ServerError"));
			return;
		}
		// An empty history returns before clearing, so any messages already shown stay.
		if (history.Blocks.Count <= 0)
		{
			return;
		}
		ClearChatList();
		ContactInfo userBaseInfo = ZalbeZa<MyInfo>.Instance.GetUserBaseInfo();
		ContactInfo opponent = new ContactInfo();
		// The opponent is built from the answer; each note whose Priority equals the opponent's
		// Kind is shown as theirs, every other note as the local user's.
		opponent.Kind = history.Height;
		opponent.Address = history.Footer;
		opponent.Email = history.Heading;
		// Adds notes from the last block back to the first, so messageList[0] holds the last
		// block.
		for (LinkedListNode<Note> linkedListNode = history.Blocks.Last; linkedListNode != null; linkedListNode = linkedListNode.Previous)
		{
			MessageInfo info = new MessageInfo
			{
				UBI = ((linkedListNode.Value.Priority != opponent.Kind) ? userBaseInfo : opponent),
				History = linkedListNode.Value
			};
			AddMessageItem(info);
		}
		chatList.Reposition();
		dragPanel.UpdateScrollbars(true);
		// Scrollbars are refreshed and the vertical drag amount set to 1, the far end of the list.
		dragPanel.SetDragAmount(0f, 1f, false);
	}

	public void AddMessageItem(ContactInfo ubi, string message)
	{
		MessageInfo messageInfo = new MessageInfo();
		Note note = new Note();
		note.Priority = ubi.Kind;
		// A locally built note is stamped with the current UTC time.
		note.Created = CommonTools.ConvertTimeToLong(DateTime.UtcNow);
		note.Text = message;
		messageInfo.UBI = ubi;
		messageInfo.History = note;
		AddMessageItem(messageInfo);
		chatList.Reposition();
		dragPanel.UpdateScrollbars(true);
		dragPanel.SetDragAmount(0f, 1f, false);
	}

	public void AddMessageItem(MessageInfo info)
	{
		// A prefab that fails to instantiate or lacks PopupMessageReadItem is skipped and not
		// tracked in messageList.
		GameObject gameObject = NGUITools.AddChild(chatList.gameObject, MessageReadItemPrefab);
		if (!(gameObject == null))
		{
			PopupMessageReadItem component = gameObject.GetComponent<PopupMessageReadItem>();
			if (!(component == null))
			{
				component.MessageInfo = info;
				messageList.Add(component);
			}
		}
	}

	private void ClearChatList()
	{
		for (int i = 0; i < messageList.Count; i++)
		{
			// DestroyImmediate removes the children at once, so the Reposition below already sees
			// them gone.
			NGUITools.DestroyImmediate(messageList[i].gameObject);
		}
		messageList.Clear();
		chatList.Reposition();
		dragPanel.SetDragAmount(0f, 0f, false);
	}

	private void OnClickNewMessage()
	{
		// The message center is closed before the send popup opens at its position.
		PopupMessageCenter.Instance.OnClose();
		PopupSendMessage popupSendMessage = PopupTools.CreateSendMessagePopup(PopupMessageCenter.Instance.transform.localPosition);
	}

	private void OnClickSend()
	{
		OnSubmitMessage(messageInput.text);
	}

	private void OnSubmitMessage(string message)
	{
		// Sending with no selected partner shows the server error popup.
		if (selectOppUSN == -1)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ServerError"));
			return;
		}
		// Whitespace-only input is dropped silently.
		message = message.Trim();
		if (string.IsNullOrEmpty(message))
		{
			return;
		}
		LinkedList<int> linkedList = new LinkedList<int>();
		linkedList.AddLast(selectOppUSN);
		ZalbeZa<P2pMessageSend>.Instance.Request(linkedList, message);
		// The message is shown at once with the local user's info; the send button stays disabled
		// until OnP2pMessageSend re-enables it, whatever the answer holds.
		AddMessageItem(ZalbeZa<MyInfo>.Instance.GetUserBaseInfo(), message);
		messageInput.text = string.Empty;
		CommonTools.SetButtonEnable(sendButton, false);
	}

	private void OnP2pMessageSend(object message)
	{
		CommonTools.SetButtonEnable(sendButton, true);
	}

	private void OnDragFinished()
	{
		// Drag ends are ignored while no conversation is open.
		if (!enableChat.activeInHierarchy)
		{
			return;
		}
		Vector3 constraintOffset = dragPanel.panel.CalculateConstrainOffset(dragPanel.bounds.min, dragPanel.bounds.max);
		// More history is requested only when the constrain offset's y is positive and messages
		// are already shown.
		if (constraintOffset.y > 0f && messageList.Count > 0)
		{
			Asset info;
			if (ZalbeZa<CommunityInfo>.Instance.P2pMessageListData.TryGetValue(selectOppUSN, out info))
			{
				MessageInfo messageInfo = messageList[0].MessageInfo;
				// The first message's Created time is passed along with the partner's Size, Path,
				// Hash and Length.
				ZalbeZa<P2pMessageHistory>.Instance.Request(info.Size, info.Path, info.Hash, info.Length, messageInfo.History.Created);
			}
		}
	}

	private void OnAddP2pMessageNtf(object message)
	{
		Badge2 notification = message as Badge2;
		if (notification != null)
		{
			// A notification for the open conversation is appended to the chat and marked read
			// right away; Rank, Label and Icon become the sender's Kind, Email and Address.
			if (selectOppUSN == notification.Rank)
			{
				ContactInfo sender = new ContactInfo();
				sender.Kind = notification.Rank;
				sender.Email = notification.Label;
				sender.Address = notification.Icon;
				AddMessageItem(sender, notification.Tooltip);
				ZalbeZa<P2pMessageSetRead>.Instance.Request(sender.Kind);
				return;
			}
			PopupMessageReadUserItem popupMessageReadUserItem = FindItem(notification.Rank);
			if (null != popupMessageReadUserItem)
			{
				// The unread badge is raised only when a partner goes from zero to unread:
				// MsgCount 0 triggers AddNote then becomes 1, a second notification makes 2 with
				// no AddNote. Notifications for partners without a row are ignored.
				if (popupMessageReadUserItem.MsgCount <= 0)
				{
					PopupMessageCenter.Instance.AddNote();
				}
				popupMessageReadUserItem.MsgCount++;
			}
		}
	}

	private void UpdateMsgCount()
	{
	}
}
