/*
 * Shows the gift inbox as a scrollable list of PopupGiftItem rows and talks to the server through
 * ZalbeZa request objects whose answers come back to the On* methods registered by name in
 * OnEnable. Initialize resets the view and requests the inventory for currentTab;
 * OnDisplayPresentInventory then fills the list, newest first. A single gift is confirmed, then
 * deleted once both the server answer and the item's animation are done. Accept-all plays an
 * effect, sends every listed gift in one request and removes each returned item. The list, grid
 * and dragPanel are shared with the base class.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using COMMUNITY;
using App.Models;

public class PopupGift : PopupItemListBase<PopupGiftItem>
{
	/// <summary>
	/// Prefix for every warning logged here, so messages read as "[PopupGift.Method] ...".
	/// </summary>
	private const string			LP						= "[PopupGift.";
	private const int				giftReceived			= 1;
	private const string 			messageStoredDay		= "30";
	
	/// <summary>
	/// Values compared against PresentInfo.Depth in CallFBOpengraph to pick which Opengraph event
	/// to publish.
	/// </summary>
	private const int				paramFreeChips			= 11;
	private const int				paramMirrorBetBonus		= 19;
	private const int				paramExtraBetBonus		= 23;
	
	/// <summary>
	/// Received starts at 1, so Sent is 2 and Begged is 3; the value is cast straight to
	/// PresentInventoryType when requesting.
	/// </summary>
	public  enum Tab
	{
		Received = giftReceived,
		Sent,
		Begged
	}

	Tab								currentTab				= Tab.Received;
	
	[SerializeField] GameObject		noGift					= null;
	[SerializeField] GameObject		allAccept				= null;
	
	[SerializeField] UILabel		noGiftLabel				= null;
	[SerializeField] UILabel		btnLabel				= null;
	[SerializeField] GameObject		getAllAniObj 			= null;
	
	/// <summary>
	/// Stays false until Initialize is first called, so OnEnable only reloads a popup that was
	/// already initialized once.
	/// </summary>
	bool							isInit					= false;
	
	void Awake()
	{
		grid = list.GetComponent<UIGrid>();
	}
	
	protected override void OnEnable ()
	{
		// Callbacks are registered before the PopupMessageCenter check, so they are live even when
		// the method returns early and base.OnEnable is skipped.
		DrareVo.Common.ZalbeZa<ConfirmSomething>.Instance.AddAnswerCallback(this, "OnConfirmSomething");
		DrareVo.Common.ZalbeZa<NConfirmSomething>.Instance.AddAnswerCallback(this, "OnNConfirmSomething");
		DrareVo.Common.ZalbeZa<DeleteMessage>.Instance.AddAnswerCallback(this, "OnDeleteMessage");
		DrareVo.Common.ZalbeZa<DisplayPresentInventory>.Instance.AddAnswerCallback(this, "OnDisplayPresentInventory");
		
		if( PopupMessageCenter.IsActive == false )
			return;
		
		
		if( isInit )
			Initialize();
		
		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent("선물함 팝업");
		
		base.OnEnable();	
	}
		
	protected override void OnDisable ()
	{
		// Each removal first checks IsActive on its own ZalbeZa type, so only instances reporting
		// active are touched during teardown.
		if(DrareVo.Common.ZalbeZa<ConfirmSomething>.IsActive)
			DrareVo.Common.ZalbeZa<ConfirmSomething>.Instance.RemoveAnswerCallback(this, "OnConfirmSomething");
		if(DrareVo.Common.ZalbeZa<NConfirmSomething>.IsActive)
			DrareVo.Common.ZalbeZa<NConfirmSomething>.Instance.RemoveAnswerCallback(this, "OnNConfirmSomething");
		if(DrareVo.Common.ZalbeZa<DeleteMessage>.IsActive)
			DrareVo.Common.ZalbeZa<DeleteMessage>.Instance.RemoveAnswerCallback(this, "OnDeleteMessage");
		if(DrareVo.Common.ZalbeZa<DisplayPresentInventory>.IsActive)
			DrareVo.Common.ZalbeZa<DisplayPresentInventory>.Instance.RemoveAnswerCallback(this, "OnDisplayPresentInventory");
		
		if(DrareVo.Common.ZalbeZaMono<UserTracking>.IsActive)
			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.EndGroupEvent("선물함 팝업", false);
		
		base.OnDisable();
	}
	
	protected override void Start ()
	{
		base.Start();
	}
	
	/// <summary>
	/// Order matters: the view is cleared and the loading indicator shown before the request;
	/// OnDisplayPresentInventory hides the indicator when the answer arrives.
	/// </summary>
	public void Initialize()
	{
		isInit = true;
		
		Reset();
		
		ShowLoading(true);
		
		// 선물 목록 요청
		DrareVo.Common.ZalbeZa<DisplayPresentInventory>.Instance.Request((PresentInventoryType)currentTab);
		
		SetInfo();
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
	}
	
	
	void Reset()
	{
		noGift.SetActive(false);
		allAccept.SetActive(false);
		
		// Puts the list back at the origin and re-enables dragging, which
		// OnDisplayPresentInventory may have turned off for short lists.
		list.transform.localPosition = new Vector3(0, 0, 0);
		dragPanel.enabled = true;
	}
	
	void SetNoGift(bool active)
	{
		if(noGift != null)
			noGift.SetActive(active);
		
		if(active)
		{
			UIButton btn = noGift.GetComponentInChildren<UIButton>();
			// The button is disabled only while the client state is GameIn and the current GSSN is
			// a multi game; in any other case it stays enabled.
			CommonTools.SetButtonEnable(btn, DrareVo.Network.NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameIn || !CommonTools.IsMultiGame( DrareVo.Common.ZalbeZa<GameDataMan>.Instance.GetGSSN() ));
			
			noGiftLabel.text = SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.NoReceived");
			btnLabel.text = SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.CollectFreeChips");
						
			allAccept.SetActive(false);
		}
	}
	
	public void OnDisplayPresentInventory(object message)
	{
		ShowLoading(false);
		
		Route err  = message as Route;
		if(err == null)
		{
			SetNoGift(true);
			return;
		}
		
		// A non-OK code is only logged; the list is still rebuilt from the response.
		if ((ResultCode)err.Hops != ResultCode.OK)
			OnWarning(LP+"OnDisplayPresentInventory] ERRCODE:"+(ResultCode)err.Hops);
		
		// Only responses whose Cost equals the Received tab value (1) fill the list; others are
		// ignored after the loading indicator is hidden.
		if (err.Cost != giftReceived)
			return;
		
		Clear();
		
		if(err.Tiles.Count <= 0)
		{
			SetNoGift(true);
		}
		else
		{
			SetNoGift(false);
			
			int itemCnt = 0;
			
			// Newest first: sorted by Start descending, so a gift with Start 20 is listed above
			// one with Start 10.
			List<LayoutItem> noAccept = err.Tiles.OrderByDescending(present => present.Start).ToList();
			for(int i=0; i<noAccept.Count; i++)
			{
				PopupGiftItem item = AddItem();
				item.PresentInfo = noAccept[i];
				itemCnt++;
			}
			
			if(itemCnt > 0)
			{
				// With 3 items dragging is off and there is no accept-all button; with 4 dragging
				// stays on and there is still no button; from 5 on, both are active.
				if(itemCnt < 4)
					dragPanel.enabled = false;
				
				if(itemCnt > 4)
					allAccept.SetActive(true);
			}
			else
				SetNoGift(true);
		}
		
		if(grid != null)
			grid.Reposition();
	}
	
	
	void ConfirmSomething(LayoutItem presentInfo)
	{
		DrareVo.Common.ZalbeZa<ConfirmSomething>.Instance.Request(presentInfo);
	}
	
	public void OnConfirmSomething(object message)
	{
		Vector err = message as Vector;
		if(err == null)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.ConfirmError"), 5f, null);
			return;
		}
		
		if ((ResultCode)err.X == ResultCode.OK)
		{
			// Y carries the item key and X the result code.
			PopupGiftItem item = FindItem(err.Y);
			if(item == null)
			{
				OnWarning(LP+"OnConfirmSomething] item not found");
				return;
			}
						
			// Confirmation and the item's animation can finish in either order: if the answer
			// comes first the item is marked ConfirmFinish; if the animation already ended,
			// deletion is requested now. Any other status is left as is.
			if( item.status == PopupGiftItem.Status.None )
				item.status = PopupGiftItem.Status.ConfirmFinish;
			else if( item.status == PopupGiftItem.Status.AniPlayFinish )
				DeleteItem(item);
		}
		else
		{
			
			OnWarning(LP+"OnConfirmSomething] ERRCODE:"+(ResultCode)err.X);
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.ConfirmError"), 5f, null);
		}
	}
	
	void NConfirmSomething(LinkedList<Dimensions> lstMsg)
	{
		var money = DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney;
		var limitMoney = DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.LimitMoney;
		
		// Only the current balance is compared with the limit here; OnClickAllAccept has already
		// checked the balance plus all listed gifts.
		if (money > limitMoney)
		{
			PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.Exceed"), CommonTools.MoneyFormat(limitMoney, MoneyType.Normal, true, false)), 5f, null);
			return;
		}
				
		DrareVo.Common.ZalbeZa<NConfirmSomething>.Instance.Request(DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.NickName,DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.ProfileImage, lstMsg);
	}

	public void OnNConfirmSomething(object message)
	{
		Chain err = message as Chain;
		if(err == null)
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.ConfirmError"), 5f, null);
			return;
		}
		
		if ((ResultCode)err.Depth == ResultCode.OK)
		{
			// Each returned node's Width is the item key; if one key is not found the method
			// returns, leaving later nodes unremoved and the grid not repositioned.
			for( LinkedListNode<Dimensions> node=err.Forward.First; node!=null; node=node.Next )
			{
				Dimensions np = node.Value;

				PopupGiftItem item = FindItem(np.Width);
				if(item == null)
				{
					OnWarning(LP+"OnNConfirmSomething] item not found");
					return;
				}

				PopupBase<PopupMessageCenter>.Instance.ReadMessage(PopupMessageCenter.Tab.Gift);
				CallFBOpengraph(item);
				
				RemoveItem(item);
			}
			
			
			if (itemList.Count == 0)
				SetNoGift(true);
			else if(grid != null)
				grid.Reposition();
		}
		else
		{
			OnWarning(LP+"OnNConfirmSomething] ERRCODE:"+(ResultCode)err.Depth);
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.ConfirmError"), 5f, null);
		}
		
	}
	
	public void DeleteItem(PopupGiftItem item)
	{
		DrareVo.Common.ZalbeZa<DeleteMessage>.Instance.Request(item.ItemKey);
	}
	
	private void OnDeleteMessage(object message)
	{
		Pivot2 err = message as Pivot2;
		if(err == null || (ResultCode)err.Row != ResultCode.OK)
		{
			// A null response logs "null" instead of a result code.
			OnWarning(LP+"OnDeleteMessage] ERRCODE:" + (err != null ? ((ResultCode)err.Row).ToString() : "null"));
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ServerError"), 5f, null);
			return;
		}

		PopupGiftItem item = FindItem(err.Column);
		if(item == null)
		{
			OnWarning(LP+"OnDeleteMessage] item not found");
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.ServerError"), 5f, null);
			return;
		}
			
		PopupBase<PopupMessageCenter>.Instance.ReadMessage(PopupMessageCenter.Tab.Gift);

		CallFBOpengraph(item);
		
		RemoveItem(item);
		
		if (itemList.Count == 0)
			SetNoGift(true);
		else
		{
			if(grid != null)
				grid.Reposition();
			
			if(dragPanel != null)
				dragPanel.RestrictWithinBounds(false);
		}
	}

	public void CallFBOpengraph(PopupGiftItem item)
	{
		PopupGiftItem giftItem = item.GetComponent<PopupGiftItem>();
		// Depth 11 always publishes RECEIVE_GIFT; 19 and 23 publish only when profitPlus is true;
		// any other Depth publishes nothing.
		if( giftItem.PresentInfo.Depth == paramFreeChips )
			PublishFacebook.Opengraph(PublishFacebook.Index.RECEIVE_GIFT);
		else if( giftItem.PresentInfo.Depth == paramMirrorBetBonus )
		{
			if( giftItem.profitPlus == true )
				PublishFacebook.Opengraph(PublishFacebook.Index.EARN_PROFIT_MIRRORBET);
		}
		else if( giftItem.PresentInfo.Depth == paramExtraBetBonus )
		{
			if( giftItem.profitPlus == true )
				PublishFacebook.Opengraph(PublishFacebook.Index.EARN_PROFIT_SPORTSBET);
		}
	}
		
	void SetInfo()
	{
		double limitDays = DrareVo.Common.ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("commondefine.giftlimitdays", 7);
		
		// The double is formatted with ToString, so a config value of 7 appears as "7" in the
		// text.
		infoText.text = string.Format(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.ReceivedInfo"), limitDays.ToString());
	}
	
	private string SetLimitedTotalCount(int count)
	{
		// Caps the shown count: 999 gives "999", 1000 gives "999+".
		return (count > 999 ? "999+" : count.ToString());
	}
	
	private long GetTotalGiftChips()
	{
		long total = 0;
		
		for (int i = 0; i < itemList.Count; i++)
		{
			PopupGiftItem item = itemList[i].GetComponent<PopupGiftItem>();
			// Adds each gift's End value; the total is what OnClickAllAccept adds to the current
			// balance.
			total += item.PresentInfo.End;
		}
		
		return total;
	}
	
	void OnClickAllAccept()
	{
		var totalChips = DrareVo.Common.ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney + GetTotalGiftChips();
		var limitMoney = DrareVo.Common.ZalbeZa<ContentsInfo>.Instance.LimitMoney;
		
		// Example: balance 900, gifts totalling 200, limit 1000 gives 1100, which is over the
		// limit, so the popup shows and nothing is sent.
		if (totalChips > limitMoney)
		{
			PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Popup.MessageCenter.Gift.Exceed"), CommonTools.MoneyFormat(limitMoney, MoneyType.Normal, true, false)), 5f, null);
			return;
		}
		
		StartCoroutine("GiftAcceptAni");
		
	}
	
	IEnumerator GiftAcceptAni()
	{
		getAllAniObj.SetActive(true);
		getAllAniObj.GetComponent<Animation>().Play("fx.FrCheckAll");
		// Polls once per frame until the effect stops, so the request is sent only after the
		// animation ends.
		while(getAllAniObj.GetComponent<Animation>().isPlaying)
			yield return null;
		
		LinkedList<Dimensions>	lstMsg	= new LinkedList<Dimensions>();
		// The list is read after the animation, so it holds exactly the items still listed at that
		// moment.
		for (int i = 0; i < itemList.Count; i++)
		{
			PopupGiftItem item = itemList[i].GetComponent<PopupGiftItem>();
			
			Dimensions np = new Dimensions();
			// Width keeps the key that OnNConfirmSomething looks up; Height gets the gift's Depth
			// and Depth gets its Index.
			np.Width = item.PresentInfo.Width;
			np.Height = item.PresentInfo.Depth;
			np.Depth = item.PresentInfo.Index;
			lstMsg.AddLast(np);
		}
		
		NConfirmSomething(lstMsg);
	}
	
	void OnClickCollectChips()
	{
		// Places the free-chip popup on the layer after the message center's position, then logs
		// the button tap under the same tracking group as the popup.
		PopupCollectFreeChips popup = PopupTools.CreateFreeChipPopup(PopupTools.GetNextLayer(PopupMessageCenter.Instance.transform.localPosition));
		DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("선물함 팝업", "Earn Free Chips 버튼");
	}
}
