/*
 * Runs in-app purchases on Android through a Java billing plugin and checks each purchase with a
 * server verification request. RequestBuy locks out a second purchase, asks the plugin to buy, and
 * saves the product, price and currency. The string-taking handlers then report the outcome:
 * cancel and fail undo the purchase state, while RequestPurchaseReward reads the receipt and
 * signature, queues a verification and sends it at once only when the app is not paused and a
 * session exists. OnCreateSession resends queued requests, and OnPurchaseVerify removes the
 * answered entry by its custom ID, applies the result and raises the events listeners subscribe
 * to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using DrareVo.Common;
using DrareVo.Network;

using Procurios.Public;

using App.Models;


/// <summary>
/// Holds the arguments of one verification request, plus the time it was queued, which
/// PendingRequest uses to age it.
/// </summary>
public struct PurchaseVerify
{
	public int marketType;
	public string receipt;
	public string signature;
	/// <summary>
	/// Whole seconds since 1970-01-01 UTC, cast to int.
	/// </summary>
	public int timeStart;
	
	public string sParameter1;
	public string purchaseCustomID;
	public string productID;
	
	public PurchaseVerify(	int paramMarketType,
							string paramReceipt, 
							string paramSignature, 
							int paramTimeStart,
							string paramParameter1,
							string paramPurchaseCustomID,
							string paramProductID) 
	{
		marketType = paramMarketType;
		receipt = paramReceipt;
		signature = paramSignature;
		timeStart = paramTimeStart;
		sParameter1 = paramParameter1;
		purchaseCustomID = paramPurchaseCustomID;
		productID = paramProductID;
	}
}

/// <summary>
/// Holds verification requests that may not have been sent yet; the list is created on the first
/// add and set back to null after each flush.
/// </summary>
class PendingRequest
{
  	private 	List<PurchaseVerify> listRequest;
	
	
	public	PendingRequest()
	{
		
	}
	
	private void Clear()
	{
		
	}
	
	/// <summary>
	/// Removes only the first entry with a matching ID, and the break makes the index shift after
	/// RemoveAt harmless; an unknown ID or a null list does nothing.
	/// </summary>
	public void RemovePendingVerify( string purchaseCustomID )
	{
		if( null == listRequest )
			return;
		
		for( int i=0;i<listRequest.Count;++i )
		{
			if( listRequest[i].purchaseCustomID == purchaseCustomID )
			{
				listRequest.RemoveAt(i) ;
				break;
			}
	
		}
			
		
	}
	
	public void AddPendingVerify( int marketType, 
									string receipt, 
									string signature,
									string parameter1,
									string purchaseCustomID,
									 string productID )
	{
		TimeSpan t = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
		if( null == listRequest )
			listRequest = new List<PurchaseVerify>();
		
		listRequest.Add( new PurchaseVerify( marketType, receipt, 
											signature, 
											(int)(t.TotalSeconds), 
											parameter1, purchaseCustomID, productID ) );
	
	}
	
	
	/// <summary>
	/// Resends every queued request aged 0 to 60 seconds and then drops the whole queue, older
	/// entries included. For example, with timeStart 1000, a flush at 1045 (45 s) resends it, but a
	/// flush at 1070 (70 s) only discards it.
	/// </summary>
	public void HandlePendingRequest()
	{
		if( null == listRequest )
			return;
		
		TimeSpan t = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
		int timeNow = (int)(t.TotalSeconds);
		
		// Walks backwards, so the newest entries are sent first; nothing is removed inside the
		// loop.
		for( int i=listRequest.Count-1;i>=0;--i )
		{
			int passedTime = timeNow - listRequest[i].timeStart;
			
			// A negative age, from a clock moved back, is skipped as well.
			if( 0<=passedTime && passedTime<=60 )
  			{
				ZalbeZa<BILL.PurchaseVerify>.Instance.Request( listRequest[i].marketType, 
																	listRequest[i].receipt, 
																	listRequest[i].signature, 
																	listRequest[i].sParameter1 , 
																	listRequest[i].purchaseCustomID,
																	listRequest[i].productID );
			}
		}
		
		listRequest.Clear();
		listRequest = null;

	}
	

	
}



public class InAppBuy : NmZalderenMonoSingleton<InAppBuy>, INmCallback
{
	private const string InAppBillingJavaClass = "com.selrorex.plugins.iab.BillingActivity";
	/// <summary>
	/// Static, so every instance shares it; it is fetched only on Android, and elsewhere it stays
	/// null, so Init returns early and RequestBuy stops before calling the plugin.
	/// </summary>
	private static AndroidJavaObject iab = null;
	
    private NmCallback callback = new NmCallback();
    public NmCallback Callback
    {
        get { return callback; }
    }

	/// <summary>
	/// pause and createSession together decide whether a verification is sent at once; a pause
	/// clears createSession, so after resuming, requests wait in the queue until the next session
	/// is created.
	/// </summary>
	private bool pause = false;
	private bool createSession = false;
	private PendingRequest pendingRequest = new PendingRequest();

	/// <summary>
	/// Set by RequestBuy, used for sale logging when a verification succeeds, and reset on every
	/// outcome.
	/// </summary>
	private string lastProductID = string.Empty;
	private string lastPrice = string.Empty;
	private string lastCurrency = string.Empty;
	public int lastSSN = 0;
	public uint lastCategory = 0;

	protected override void Awake()
	{
 		base.Awake();
			
		// Verification answers arrive by the method name "OnPurchaseVerify", so renaming that
		// method breaks the link.
		ZalbeZa<BILL.PurchaseVerify>.Instance.AddAnswerCallback( this, "OnPurchaseVerify" );
		NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback( "OnCreateSession", OnCreateSession );
		
		if( null == iab )
		{
			if( Application.platform == RuntimePlatform.Android ) 
			{
				AndroidJavaClass pluginClass = new AndroidJavaClass(InAppBillingJavaClass);		
				iab = pluginClass.CallStatic<AndroidJavaObject>("Instance");
			}
		}
	}

	protected override void OnCreateInstance()
	{
		Init();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
    protected void OnApplicationPause( bool pauseStatus )
    {
		pause = pauseStatus;
		if( pause )
		{
			createSession = false;
		}
    }
	
    public int MarketType()
    {
        // The same market type is sent with immediate requests and stored in queued ones.
        return (int)BILL.CONSTANT.MARKET_TYPE.GOOGLE;
    }
    
    public void ShowLoading(bool show)
    {
        PopupTools.ShowLoading(show);
    }
    
	
	public void OnCreateSession(object ans)
	{
		createSession = true;
		// pendingRequest is set where it is declared, so this check only guards against later
		// changes.
		if( null != pendingRequest )
			pendingRequest.HandlePendingRequest();
	}
	

	/// <summary>
	/// Only OnAndroidInitComplete sets this; until it reports success, each Init call asks the
	/// plugin to initialize again.
	/// </summary>
	private bool isInitDone = false;
	
	private void Init()
	{
		if( null == iab )
			return;

		if( false == isInitDone )
		{
	    	if( Application.platform == RuntimePlatform.Android ) 
			{
				iab.Call("Init");
			}
		}
		
	}

	private string skus = string.Empty;
	/// <summary>
	/// Builds a comma-separated ID list from the sale list; for example, IDs "a", "" and "b" give
	/// "a,b," and then "a,b" once the final comma is cut.
	/// </summary>
	private string GetItemList()
    {
		string itemList = string.Empty;

		// Platform "M" takes the velrovoID of each product, other platforms the googleID;
		// products with an empty ID are skipped.
		if( ZalbeZa<DataPool.ClientInfo>.Instance.Platform == "M" )
		{
	        foreach( KeyValuePair<string, ProductInfo> product in ZalbeZa<ContentsInfo>.Instance.ShopInfoData.saleList )
	        {
	            if( false == String.IsNullOrEmpty( product.Value.velrovoID ) )
	                itemList += product.Value.velrovoID + ",";

	        }
		
		}else{
			
	        foreach( KeyValuePair<string, ProductInfo> product in ZalbeZa<ContentsInfo>.Instance.ShopInfoData.saleList )
	        {
	            if( false == String.IsNullOrEmpty( product.Value.googleID ) )
	                itemList += product.Value.googleID + ",";

	        }
			
		}
		// 마지막 , 떼내기
		if (itemList.Length > 0)
		{
		    if (itemList.Substring(itemList.Length - 1) == ",")
		    {
		        itemList = itemList.Substring(0, itemList.Length - 1);
		    }
		}
		
		return itemList;		
    }
	
	
	/// <summary>
	/// The IDs are always stored; they reach the plugin now only if init is done and they are not
	/// empty, or else later from OnAndroidInitComplete.
	/// </summary>
	public void SetItemIDs(string itemIDs)
    {
		skus = itemIDs;

		if( true == isInitDone && false == String.IsNullOrEmpty(skus) )
		{
			iab.Call("SetItemIDs", itemIDs);
		}
	}	

	
	public void OnAndroidInitComplete(string ret)
	{
		// Only the string "1" counts as success; any other reply leaves init undone, and the
		// stored IDs are not sent.
		isInitDone = (ret == "1");
		if( isInitDone )
		{
			if( !String.IsNullOrEmpty(skus) )
			{
				iab.Call("SetItemIDs", skus);		// on init complete, Set item ids if exist
			}
		}
	}
	

	private bool doingBuying = false;
	
	public void RequestBuy(string productID, string price, string currency = "USD")
	{
		// While a purchase is in progress, new requests are ignored; the cancel, fail, invalid-ID
		// and verify handlers clear this flag.
		if( doingBuying )
			return;

		doingBuying = true;
		
		ShowLoading(true);
		ZalbeZa<DataPool.ClientInfo>.Instance.StartAppChange = true;
		
		if( null == iab )
			return;
		
    	if( Application.platform == RuntimePlatform.Android ) 
		{
			iab.Call("RequestPurchase", productID);
		}

		// Runs after the plugin call, and only when the plugin object exists.
		KeepLastBuyInfo(productID, price, currency);
	}

	/// <summary>
	/// Cancel and fail share the same cleanup: clear the saved purchase, unlock buying, hide
	/// loading, reset StartAppChange, show a popup for 5 seconds and raise an event.
	/// </summary>
	public void OnPurchaseCancel(string msg)
	{
		ClearLastBuyInfo();
		
		doingBuying = false;

        ShowLoading(false);
		
		ZalbeZa<DataPool.ClientInfo>.Instance.StartAppChange = false;
		
		PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Buy.PurchaseFail"), 5f);
		
		Callback.RaiseCallback( "OnPurchaseCancel", null );
	}

	public void OnPurchaseFail(string msg)
	{
		ClearLastBuyInfo();
		
		doingBuying = false;

        ShowLoading(false);
		
		ZalbeZa<DataPool.ClientInfo>.Instance.StartAppChange = false;
		
		PopupMessage target = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Buy.PurchaseFail"), 5f);
		
		Callback.RaiseCallback( "OnPurchaseFail", null );

	}
	
	public void OnPurchaseFailByInvalidID(string msg)
	{
		ClearLastBuyInfo();
		
		doingBuying = false;

		ShowLoading(false);
		
		ZalbeZa<DataPool.ClientInfo>.Instance.StartAppChange = false;
		
		PopupMessage target = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Buy.PurchaseFailByInvalidID"), 5f);
		
		// Raises the same event name as an ordinary failure; only the popup text differs.
		Callback.RaiseCallback( "OnPurchaseFail", null );
	}
	
	
	public void RequestPurchaseReward(string msg)
	{
		// Passes an empty product ID, so the queued and sent request carries none.
		OnRequestPurchaseReward(msg, string.Empty);
	}
	
	/// <summary>
	/// Decodes msg as a JSON object; a missing key leaves that receipt or signature empty. The
	/// request is queued before any immediate send and stays queued until OnPurchaseVerify removes
	/// it, so a session created again within 60 seconds of queuing, before the answer arrives,
	/// makes the flush send it again.
	/// </summary>
	private void OnRequestPurchaseReward(string msg, string productID)
	{
		ZalbeZa<DataPool.ClientInfo>.Instance.StartAppChange = false;
		
		string receipt = string.Empty;
		string signature = string.Empty;
		
		Hashtable jsDecode =  (Hashtable)JSON.JsonDecode( msg );
		
		if( jsDecode.ContainsKey("mOriginalJson") )
		{
			receipt = (string)jsDecode["mOriginalJson"];
		}
		if( jsDecode.ContainsKey("mSignature") )
		{
			signature = (string)jsDecode["mSignature"];
		}
		
		// For example, nickname "nick" and UID 42 give "nick|42".
		string sParameter1 = string.Format("{0}|{1}", ZalbeZa<DataPool.MyInfo>.Instance.NickName, 
											ZalbeZa<DataPool.MyInfo>.Instance.UID );			
		// A new GUID for each purchase; it is the key that ties the server answer back to its
		// queued entry.
		string purchaseCustomID = Guid.NewGuid().ToString();
		
		pendingRequest.AddPendingVerify( MarketType(), receipt, signature, sParameter1, purchaseCustomID, productID );
		
		if( false == pause  && createSession)
		{
			ZalbeZa<BILL.PurchaseVerify>.Instance.Request( MarketType(), 
																	receipt, 
																	signature, 
																	sParameter1 , 
																	purchaseCustomID,
																	productID );
		}
		
		Callback.RaiseCallback( "OnRequestPurchaseReward", null );
	}


	/// <summary>
	/// In every case this unlocks buying, hides loading, removes the pending entry, clears the
	/// saved purchase and raises "OnPurchaseVerify" with the original answer. Only result 0 credits
	/// the purchase, and result -3 shows no popup.
	/// </summary>
	public void OnPurchaseVerify(object param)
	{
		doingBuying = false;

		ShowLoading(false);

		VerifyAnswer target = param as VerifyAnswer;
		ResultCode result = (ResultCode)target.Result;

		if( null != pendingRequest )
			pendingRequest.RemovePendingVerify( target.PurchaseCustomID );
 
		if( result == 0 )
		{

			// mark item boughten flag
			TaskDoing.ItemBuySuccess = true;	
			
			// success verify
			ZalbeZaMono<UserTracking>.Instance.LogEventSale(lastProductID, lastPrice, lastCurrency, target.TransactionID);
			
            if (CommonTools.IsSpecialDiscountTargetUserClass(ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass))
                NmZalderenMonoSingleton<SequenceContents>.Instance.GetSaleList();

			ZalbeZa<DataPool.MyInfo>.Instance.PurchasedChips += target.Chips;
			
			// When the callback reports a count of zero, the result-start event is raised from
			// here.
			if( 0 == Callback.CallbackCount )	
				OnPurchaseResultStart(null);
			
		}
		else if( result == (ResultCode)(-3) )
		{
			
		}else
		{
			PopupMessage target2 = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Buy.VerifyFail"), 5f);
			
		}

		ClearLastBuyInfo();

		Callback.RaiseCallback( "OnPurchaseVerify", param );
		
	}	
	
	
	public void OnPurchaseResultStart(object param)
	{
		Callback.RaiseCallback( "OnPurchaseResultStart", null );
	}
	


    public void PluginLog( string msg )
	{
	}

	/// <summary>
	/// The lastSSN value is chosen in this order: tournament lobby, then slot machine lobby,
	/// otherwise the current game's value; the category always comes from the game data.
	/// </summary>
	private void KeepLastBuyInfo(string productID, string price, string currency)
	{
		lastProductID = productID;
		lastPrice = price;
		lastCurrency = currency;
		if( SlotMachineCommon.IsTournamentLobby() )
		{
			lastSSN = (int)GSSN.TOURNAMENT;
		}
		else if( SlotMachineCommon.IsSlotMachineLobby() )
		{
			lastSSN = (int)GSSN.SLOT_MACHINE;
		}
		else
		{
			lastSSN = (int)ZalbeZa<GameDataMan>.Instance.GetGSSN();
		}
		
		lastCategory = ZalbeZa<GameDataMan>.Instance.GetRoomCategory();
	}

	private void ClearLastBuyInfo()
	{
		lastProductID = string.Empty;
		lastPrice = string.Empty;
		lastCurrency = string.Empty;
		lastSSN = 0;
		lastCategory = 0;
	}

	public void EnsureUnfulfilledProduct()
	{
		
	}
	
}
