/*
 * Shows one shop product row from a ProductInfo and starts its in-app purchase when clicked. Set
 * picks the coin image and chip text. It then picks one of three layouts from bonusType: "B" for
 * bonus, "D" for discount, and anything else for normal. That choice decides which decorations and
 * price labels appear. OnEnable registers named purchase-result callbacks with InAppBuy, and
 * OnDisable removes them while InAppBuy is active. OnClick needs Set to have run first because it
 * reads the stored product. It disables the button, and the result callbacks turn it back on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataPool;
using DrareVo.Network;
using DrareVo.Common;

public class PopupProductItem : MonoBehaviour
{
	[SerializeField]
	private GameObject bonusChipDeco;
	[SerializeField]
	private GameObject discountDeco;
	[SerializeField]
	private GameObject userClassBackGround;
	[SerializeField]
	private GameObject santaEventBackGround;
	[SerializeField]
	private UILabel bonusPercent;
	[SerializeField]
	private UILabel discountPercent;
	[SerializeField]
	private GameObject normalBackGround;
	[SerializeField]
	private UILabel chip;
	[SerializeField]
	private UILabel price;
	[SerializeField]
	private GameObject discount;
	[SerializeField]
	private UILabel priceDiscount;
	[SerializeField]
	private GameObject focus;
	[SerializeField]
	private GameObject disable;
	[SerializeField]
	private List<GameObject> coinList;

	/// <summary>
	/// Product from the last non-null Set call. OnClick reads its reward total, prices and store
	/// IDs.
	/// </summary>
	ProductInfo info;
	/// <summary>
	/// Static, so every item shares one value. PopupSpecialOffer sets it in Start, and both shop
	/// popups reset it to empty in OnClose. An empty value makes OnClick use the default tracking
	/// label.
	/// </summary>
	[HideInInspector]
	public static string TrackEventName
	{
		get;
		set;
	}

	void OnEnable()
	{
		CommonTools.SetButtonEnable(gameObject, true);

		InAppBuy.Instance.Callback.AddCallback("OnPurchaseCancel", OnPurchaseCancel);
		InAppBuy.Instance.Callback.AddCallback("OnPurchaseFail", OnPurchaseFail);
		InAppBuy.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);
	}

	void OnDisable()
	{
		if (InAppBuy.IsActive)
		{
			InAppBuy.Instance.Callback.RemoveCallback("OnPurchaseCancel", OnPurchaseCancel);
			InAppBuy.Instance.Callback.RemoveCallback("OnPurchaseFail", OnPurchaseFail);
			InAppBuy.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);
		}
	}

	public void Set(ProductInfo info)
	{
		// A null product hides the row and returns early. The previously stored info is kept.
		if (info == null)
		{
			gameObject.SetActive(false);
			return;
		}

		if (focus != null)
		{
			// Focus is shown only when GetGSSN is not 500. Nothing here deactivates it, so it
			// stays on once shown.
			if (ZalbeZa<GameDataMan>.Instance.GetGSSN() != 500)
			{
				focus.SetActive(true);
			}
		}


		// Example: a rewardTotal of "3000000" gives 1, so coinList[1] is shown and every other
		// coin is hidden. An unknown total gives -1 and leaves all coin objects as they were.
		int coin = SelectCoinImg(info.rewardTotal);

		if (coin > -1 && coinList != null)
		{
			for (int i = 0; i < coinList.Count; i++)
			{
				if (i == coin)
					coinList[i].SetActive(true);
				else
					coinList[i].SetActive(false);
			}
		}

		this.info = info;

		// The row's GameObject is renamed to the product serial.
		gameObject.name = this.info.srl.ToString();

		// 칩 설정
		chip.text = CommonTools.MoneyFormat(Convert.ToInt64(info.rewardTotal));

		// 보너스칩 | 할인칩 | 일반
		if ("B".Equals(info.bonusType)) {
			bonusChipDeco.SetActive(true);
			discountDeco.SetActive(false);
			normalBackGround.SetActive(true);

			// 보너스칩일 경우에는 보너스 칩 퍼센트 처리
			if ("0".Equals(info.rewardRate)) {
				// A rate of "0" hides the bonus ribbon. Otherwise a rewardRate of "15" reads
				// "+15%".
				bonusChipDeco.SetActive(false);
			} else {
				bonusPercent.text = string.Format("+{0}%", info.rewardRate);
			}
			
			price.text = "$" + info.price;
			priceDiscount.text = "$" + info.priceDiscount;
			discount.SetActive(false);
		}
		else if ("D".Equals(info.bonusType)) {		// 할인 상품
			bonusChipDeco.SetActive(false);
			discountDeco.SetActive(true);
			normalBackGround.SetActive(false);

			// This is the same test PopupShop.OnShopInfo uses for its seasonal theme: the shop
			// event is active and the user class is not "1". The backgrounds are touched only when
			// both references are assigned.
			if (ContentsInfo.Instance.ShopInfoData.shopEventInfo.isActive && (ContentsInfo.Instance.ShopInfoData.userClassInfo.userClass != "1"))
			{
				if (userClassBackGround != null && santaEventBackGround != null)
				{
					userClassBackGround.SetActive(false);
					santaEventBackGround.SetActive(true);
				}
			}
			else
			{
				if (userClassBackGround != null && santaEventBackGround != null)
				{
					userClassBackGround.SetActive(true);
					santaEventBackGround.SetActive(false);
				}
			}



			// A rate of "0" hides the discount ribbon. Otherwise a rate of "30" shows "30%".
			if ("0".Equals(info.priceDiscountRate)) {
				discountDeco.SetActive(false);
			} else {
				discountPercent.text = string.Format("{0}%", info.priceDiscountRate);
			}


			// [NBTII-18] 할인 상품 (NBU 타겟팅이 아닌 유저) 가격표기 및 퍼센트 반대로 (웹개발팀 요청)
			price.text = "$" + info.priceDiscount;
			// The labels are swapped here. The main price shows priceDiscount and the second label
			// shows the original price. Example: price "4.99" and priceDiscount "2.99" display
			// "$2.99" with "$4.99" beside it.
			priceDiscount.text = "$" + info.price;	//strkethrough
			discount.SetActive("0".Equals(info.priceDiscountRate) ? false : true);
		}
		else {	// 일반
			bonusChipDeco.SetActive(false);
			discountDeco.SetActive(false);
			normalBackGround.SetActive(true);

			price.text = "$" + info.price;
			// This branch does not write priceDiscount's label, so it keeps whatever text it had
			// before.
			discount.SetActive("0".Equals(info.priceDiscountRate) ? false : true);
		}

		CommonTools.SetButtonEnable(gameObject, true);
	}
	
	/// <summary>
	/// Matches exact reward strings only. "10000000" and "20000000" share index 3, and any other
	/// string, such as "1,000,000", returns -1.
	/// </summary>
	public int SelectCoinImg(string reward)
	{
		switch (reward)
		{
			case "1000000":
				return 0;
			case "3000000":
				return 1;
			case "7500000":
				return 2;
			case "10000000":
				return 3;
			case "20000000":
				return 3;
			case "75000000":
				return 4;
			case "300000000":
				return 5;
		}
		return -1;
	}

	void OnClick()
	{
		// Blocks the purchase only when the chips would exceed LimitMoney. Landing exactly on the
		// limit is allowed. Example: a limit of 100M, a balance of 95M and a 7.5M product give
		// 102.5M, so the message is shown. Convert.ToInt64 throws if rewardTotal is not numeric.
		if (MyInfo.Instance.PokerMoney+Convert.ToInt64(info.rewardTotal) > ContentsInfo.Instance.LimitMoney)
		{
			PopupTools.CreateMessagePopup(string.Format(SettingSystem.Instance.Localize("Popup.Shop.ExceedChipsPurchase"),CommonTools.MoneyFormat(ContentsInfo.Instance.LimitMoney)),5);
			return;
		}

		var trackName = string.IsNullOrEmpty(TrackEventName) ? "상점 팝업" : TrackEventName;


		UserTracking.Instance.OneGroupEvent(trackName, "상품 영역 (도달)");

		// The overlay and the disabled button block repeated taps until a purchase callback
		// re-enables the button.
		CommonTools.SetActive(disable, true);
		CommonTools.SetButtonEnable(gameObject, false);
		// The amount sent matches the label logic. It is the list price when the discount rate is
		// "0" and priceDiscount otherwise.
		string price = info.priceDiscountRate == "0" ? info.price : info.priceDiscount; 

		// Platform "M" buys by velrovoID. Every other platform uses googleID.
		if (ClientInfo.Instance.Platform == "M")
		{
			InAppBuy.Instance.RequestBuy(info.velrovoID, price);
		}
		else
		{
			InAppBuy.Instance.RequestBuy(info.googleID, price);
		}
	}

	void OnPurchaseCancel(object message)
	{
		CommonTools.SetButtonEnable(gameObject, true);
		return;
	}

	void OnPurchaseFail(object message)
	{
		CommonTools.SetButtonEnable(gameObject, true);
		return;
	}

	void OnPurchaseVerify(object message)
	{
		// NBTII-18 NBU 유저의 경우 할인된 상품을 구매하면 제거해 버림.
		if (discountDeco.activeSelf)
		{
			CommonTools.SetButtonEnable(gameObject, false);
		}
		else
		{
			CommonTools.SetButtonEnable(gameObject, true);
		}

		return;		
	}	
}
