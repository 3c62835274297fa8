using UnityEngine;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;
using App.Models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PopupFriendRequest : PopupItemListBase<PopupFriendRequestItem>
{
	private const string LP = "[PopupFriendRequest.";

	private const int giftReceived = 1;
	private const string messageStoredDay = "30";

	private int requestTotalCount;

	[SerializeField]
	private GameObject view;

	//전체요청
	[SerializeField]
	private GameObject noRequest;
	//요청모두 수락
	[SerializeField]
	private GameObject allAccept;
	//액션버튼
	[SerializeField]
	private GameObject allActionButton;
	//모두 수락하기
	[SerializeField]
	private GameObject allAcceptObj;
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private UILabel noRequstLabel;

	bool isInit = false;

	public PopupFriendRequest()
	{

	}

	void Awake()
	{
		grid = list.GetComponent<UIGrid>();

		// The icon starts at zero scale.
		icon.transform.localScale = new Vector3 (0, 0, 0);
	}
	
	protected override void OnEnable()
	{
		FriendsInfo.Instance.OnAddTorbetiaFriend += OnAddTorbetiaFriend;

		// Callbacks are registered before the message-centre check, so they are in place even when
		// that early return is taken.
		COMMUNITY.DenyFriendRequest.Instance.AddAnswerCallback(this, "OnDenyFriendRequest");
		COMMUNITY.FriendRequestList.Instance.AddAnswerCallback(this, "OnFriendRequestList");


		if (!PopupMessageCenter.IsActive)
			return;

		// Only re-enables after a first explicit Initialize reload the list; the first enable
		// relies on the caller.
		if (isInit)
		{
			Initialize();
		}


		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		// 推奨のアクティブチェック関数に書き換え
		if (FriendsInfo.IsActive)
		{
			FriendsInfo.Instance.OnAddTorbetiaFriend -= OnAddTorbetiaFriend;
		}
		// 推奨のアクティブチェック関数に書き換え
		if (COMMUNITY.FriendRequestList.IsActive)
		{
			COMMUNITY.FriendRequestList.Instance.RemoveAnswerCallback(this, "OnFriendRequestList");
		}
		// 推奨のアクティブチェック関数に書き換え
		if (COMMUNITY.DenyFriendRequest.IsActive)
		{
			COMMUNITY.DenyFriendRequest.Instance.RemoveAnswerCallback(this, "OnDenyFriendRequest");
		}

		base.OnDisable();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Initialize()
	{
		isInit = true;
		// Resets counters and panels before the request. Loading stays visible until
		// OnFriendRequestList hides it.
		Reset();
		ShowLoading(true);
		COMMUNITY.FriendRequestList.Instance.Request();
		
		SetInfo();
	}

	void Reset()
	{
		requestTotalCount = 0;
		view.SetActive(true);
		noRequest.SetActive(false);
		allActionButton.SetActive(false);
		allAccept.SetActive(false);
	}

	void OnAddTorbetiaFriend(TorbetiaFriendInfo friend)
	{
		PopupFriendRequestItem item = FindItem(friend.Data.ouf);
		if (item == null)
			return;
		item.SuccessAddFriend();
		MinusTotalCount();
	}

	void SetNoRequest(bool active)
	{
		if (noRequest != null)
			noRequest.SetActive(active);

		if (active) {
			UIButton btn = noRequest.GetComponentInChildren<UIButton> ();
			// The empty-state button is disabled while the client is in the GameIn state.
			CommonTools.SetButtonEnable (btn, NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameIn);
			noRequstLabel.text = SettingSystem.Instance.Localize ("Popup.MessageCenter.FriendRequest.NoReceived");
		}
	}
	private void OnFriendRequestList(object message)
	{
		ShowLoading(false);
		
		Tagset answer = message as Tagset;
		
		if (answer == null)
		{
			SetNoRequest(true);
			return;
		}
		
		ResultCode errCode = (ResultCode)answer.Version;
		// On an error code the current items are kept as they are.
		if (errCode != ResultCode.Success)
		{
			OnWarning(LP + "OnFriendRequestList] ERRCODE:" + errCode.ToString());
		}
		else
		{
			Clear(); 	//목록 갱신
			
			if (answer.Tags.Count <= 0)
			{
				SetNoRequest(true);
				requestTotalCount = 0;
			}
			else
			{
				for (var node=answer.Tags.First; node != null; node=node.Next) {
					PopupFriendRequestItem item = AddItem ();
					item.FriendReqInfo = node.Value;
				}
				requestTotalCount = answer.Tags.Count;
				// Bulk buttons appear only with five or more requests. The friend list is
				// refreshed so that the accept-all limit check sees current counts.
				if (requestTotalCount > 4)
				{
					allActionButton.SetActive(true);
					FriendsInfo.Instance.SetFriendsListIfPossible();
				}
			}

			if (grid != null)
			{
				grid.Reposition();
			}
		}
	}

	public void DeleteItem(PopupFriendRequestItem item)
	{
		PopupConfirm confirm = PopupTools.CreateConfirmPopup
		(
			PopupTools.GetNextLayer(PopupMessageCenter.Instance.transform.localPosition),
			SettingSystem.Instance.Localize("Popup.MessageCenter.FriendRequest.Refuse"),
			(okcancel) =>
			{
				if (okcancel)
				{
					DenyFriendRequest(item.ItemKey);
				}
			}
		);
	}

	private void DenyFriendRequest(int friendUSN)
	{
		COMMUNITY.DenyFriendRequest.Instance.Request (friendUSN);
	}
	
	private void OnDenyFriendRequest(object message)
	{
		Spacing answer = message as Spacing;
		
		if (answer == null)
		{
			return;
		}
		
		ResultCode errCode = (ResultCode)answer.Left;
		if (errCode != ResultCode.Success)
		{
			OnWarning(LP + "OnDenyFriendRequest] ERRCODE:" + errCode.ToString());
		}
		else
		{
			// answer.Right is matched against item keys to find the denied entry.
			PopupFriendRequestItem task = FindItem(answer.Right);

			if (task == null)
			{
				OnWarning(LP + "OnDeleteMessage] item not found");
				PopupMessage message2 = PopupTools.CreateMessagePopup("Fail", 5f);
				return;
			}

			bool res = RemoveItem (task);
			MinusTotalCount ();
		}

		// This runs after both the error and success paths, so the layout is always refreshed.
		if (itemList.Count == 0) {
			SetNoRequest(true);
		} else {
			if (grid != null) {
				grid.Reposition();
			}
			if (dragPanel != null)
				dragPanel.RestrictWithinBounds (false);
		}
	}
	
	private void SetInfo()
	{
		infoText.text = string.Format(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.ReceivedInfo"), messageStoredDay); 
	}

	public void OnClickAllAccept()
	{
		// Either friend count reaching the maximum blocks the bulk accept before any request is
		// sent.
		if (FriendsInfo.Instance.TorbetiaFriendsData.Count >= CommonDefine.MaxFriendsCount ||
			MyInfo.Instance.FriendCount >= CommonDefine.MaxFriendsCount)
		{
			PopupMessage messageInfo = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Friend.MaxFriendsCount"), 5f);
			return;
		}

		bool ret = allAcceptObj.GetComponent<Animation>().Play("fx.FrCheckAll");
		StartCoroutine("AcceptAllAni");
	}

	IEnumerator AcceptAllAni()
	{
		// The bulk request waits until the check animation has finished playing.
		while (allAcceptObj.GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}

		// Free slots before the limit. Only requests of kind "N" are taken, and collection stops
		// once the slots run out. With a maximum of 50 and 47 friends, num is 3: three keys are
		// sent and num ends at 0. Ending at 0 always takes the limit branch, even when the last
		// slot was filled exactly.
		int num = CommonDefine.MaxFriendsCount - FriendsInfo.Instance.TorbetiaFriendsData.Count;
		LinkedList<int> friend_kind = new LinkedList<int>();
	
		for (int i = 0; i < itemList.Count; i++) {
			PopupFriendRequestItem item = itemList[i];
			if (item.FriendReqInfo.Kind == "N"){

				LinkedListNode<int> fri = friend_kind.AddLast (item.ItemKey);
				MinusTotalCount ();

				if(--num <= 0 )
					break;
			}
		}

		COMMUNITY.NAddFriend.Instance.Request (friend_kind);
		
		// num stays above zero only when every "N" request fit within the free slots.
		if (num > 0) 
		{	//성공
			view.SetActive(false);
			allAccept.SetActive(true);
			allActionButton.SetActive(false);
			noRequest.SetActive(false);
		} 
		else 
		{	//실패
			PopupMessage messageInfo = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.MessageCenter.FriendRequest.AcceptAllLimit"), 5f);
			// Reloads the list from the server so that requests left unaccepted appear again.
			Initialize();
		}
	}

	public void OnClickAllReject()
	{
		PopupConfirm confirm = PopupTools.CreateConfirmPopup
		(
			PopupTools.GetNextLayer(PopupMessageCenter.Instance.transform.localPosition),
			SettingSystem.Instance.Localize("Popup.MessageCenter.FriendRequest.RefuseAll"),
			(okcancel) => {
				if (okcancel) {
					//삭제
					LinkedList<int> friend_kind = new LinkedList<int>();

					// Only kind "N" requests are denied and counted, but the list view is hidden
					// for every kind.
					for (int i = 0; i < itemList.Count; i++) {
						PopupFriendRequestItem item = itemList[i];
						if (item.FriendReqInfo.Kind == "N")
						{
							LinkedListNode<int> fri = friend_kind.AddLast (item.ItemKey);
							MinusTotalCount ();
						}
					}

					COMMUNITY.NDenyFriendRequest.Instance.Request (friend_kind);

					allActionButton.SetActive(false);
					view.SetActive(false);
					SetNoRequest(true);
				}
			}
		);
	}

	public void DeleteRequestItem(PopupFriendRequestItem item)
	{
		bool res = RemoveItem (item);

		if (grid != null)
		{
			grid.Reposition();
		}

		// The empty panel is not shown while the accept-all result panel is visible.
		if (itemList.Count() <= 0)
		{
			if (!allAccept.activeSelf)
				SetNoRequest(true);
		}
	}

	void OnClickNowOn()
	{
		PopupMessageCenter.Instance.OnClose ();
		// [ゆとり対応] ポップアップ nowOnだよ!!表示の挙動を変更
		PopupNowOn locPopup = PopupTools.CreateNowOnPopup(PopupMessageCenter.Instance.transform.localPosition);
	}

	public void MinusTotalCount()
	{
		// The count never drops below zero. Each decrement marks one Friends-tab message as read.
		if (0 < requestTotalCount)
		{
			--requestTotalCount;
			PopupMessageCenter.Instance.ReadMessage(PopupMessageCenter.Tab.Friends);

		}

		if (requestTotalCount <= 0)
		{
			allActionButton.SetActive(false);
		}
	}

	string SetLimitedTotalCount( int count )
	{
		// For example, 1000 is shown as "999+".
		if( count > 999 ){
			return "999+";
		}
		return count.ToString ();
	}

}
