/*
 * Shop popup that themes its header and fills its product rows from ContentsInfo's shop data.
 * OnEnable registers purchase-result callbacks, the shop-info event and the ad completion event,
 * opens tracking groups, and renders the stored data at once. OnShopInfo picks one of three
 * themes: seasonal event, special user-class discount, or normal. It then hands sale entries to
 * the child PopupProductItem rows in iteration order. Each purchase result hides the disable
 * overlay. OnDisable removes the handlers and clears the purchase-result manager, and OnClose ends
 * tracking and resets the shared tracking name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DrareVo.Common;
using DrareVo.Network;
using DataPool;

public class PopupShop : PopupBase<PopupShop>
{
	[SerializeField]
	private GameObject disable;
	[SerializeField]
	private GameObject eventTitle;
	[SerializeField]
	private GameObject normalTitle;
	[SerializeField]
	private GameObject seasonalTitle;
	[SerializeField]
	private GameObject eventBackGround;
	[SerializeField]
	private GameObject normalBackGround;
	[SerializeField]
	private GameObject seasonalBackGround;
	[SerializeField]
	private GameObject eventParticle;
	[SerializeField]
	private GameObject tapjoyButton;
	[SerializeField]
	private GameObject vungleButton;
	[SerializeField]
	private GameObject dummyButton;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private GameObject seasonalSubTitleNormal;
	[SerializeField]
	private GameObject seasonalSubTitleLastDay;
	
	protected override void OnEnable()
	{
		CommonTools.SetActive(disable, false);
		InAppBuy.Instance.Callback.AddCallback("OnPurchaseCancel", OnPurchaseCancel);
		InAppBuy.Instance.Callback.AddCallback("OnPurchaseFail", OnPurchaseFail);
		InAppBuy.Instance.Callback.AddCallback("OnPurchaseVerify", OnPurchaseVerify);
		ContentsInfo.Instance.OnShopInfo += OnShopInfo;
		VungleAdSystem.Instance.OnPlayComplete += OnPlayComplete;
		UserTracking.Instance.BeginGroupEvent("상점 팝업");

		if (Sequence.Instance.State == Sequence.ClientState.LobbyIn)
		{
			UserTracking.Instance.BeginGroupEvent("상점 팝업(로비)");
		}

		CheckTapjoyButton();
		// Renders the data already held so the shop is filled without waiting for the next
		// OnShopInfo event.
		OnShopInfo (ContentsInfo.Instance.ShopInfoData);

		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		if (InAppBuy.IsActive)
		{
			InAppBuy.Instance.Callback.RemoveCallback("OnPurchaseCancel", OnPurchaseCancel);
			InAppBuy.Instance.Callback.RemoveCallback("OnPurchaseFail", OnPurchaseFail);
			InAppBuy.Instance.Callback.RemoveCallback("OnPurchaseVerify", OnPurchaseVerify);
		}

		if (ContentsInfo.IsActive)
		{
			ContentsInfo.Instance.OnShopInfo -= OnShopInfo;
		}

		// 구입 결과 메니져 비우기
		if (InAppBuy.IsActive)
		{
			// Passing null to OnPurchaseResultStart clears the purchase-result manager when the
			// shop closes.
			InAppBuy.Instance.OnPurchaseResultStart(null);
		}

		if (VungleAdSystem.IsActive)
		{
			VungleAdSystem.Instance.OnPlayComplete -= OnPlayComplete;
		}
		base.OnDisable();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	void OnShopInfo(ShopInfo shopInfoData)
	{
		// SantailEvent! NG Event 전용 상점입니다///////////////////////////////////////
		if (shopInfoData.shopEventInfo.isActive && shopInfoData.userClassInfo.userClass != "1")
		{
			// 시즈널 이벤트 배경 설정
			seasonalBackGround.SetActive(true);

			// 시즈널 제목 설정
			TimeSpan timeSpan = (ContentsInfo.Instance.ShopInfoData.shopEventInfo.endDateTime - ContentsInfo.Instance.ShopInfoData.serverDateTime - (DateTime.UtcNow - ContentsInfo.Instance.ShopInfoData.localDateTime));

			seasonalTitle.SetActive(true);

			// 서브 타이틀 설정
			if(timeSpan.TotalSeconds < 24 * 60 * 60)
			{
				seasonalSubTitleNormal.SetActive(false);
				seasonalSubTitleLastDay.SetActive(true);
			}
			else
			{
				seasonalSubTitleLastDay.SetActive(false);
				seasonalSubTitleNormal.SetActive(true);
			}

			// 기존의 배경들은 비활성 시키기
			eventBackGround.SetActive(false);
			eventTitle.SetActive(false);
			normalBackGround.SetActive(false);
			normalTitle.SetActive(false);
			eventParticle.SetActive(true);
		}
		///////////////////////////////////////////////////////////////////////////////

		// 티켓 할인
		else if(CommonTools.IsSpecialDiscountTargetUserClass(shopInfoData.userClassInfo.userClass))
		{
			seasonalBackGround.SetActive(false);
			seasonalTitle.SetActive(false);

			eventBackGround.SetActive(true);
			eventTitle.SetActive(true);
			normalBackGround.SetActive(false);
			normalTitle.SetActive(false);
			eventParticle.SetActive(true);
			if (shopInfoData.userClassInfo.userClass == "1")
			{
				// 신규 가입자
				titleLabel.text = string.Format(SettingSystem.Instance.Localize("Popup.Shop.Class2.Expiry"), "6");
			}
			else if (shopInfoData.userClassInfo.userClass == "2")
			{
				TimeSpan timeSpan = (ContentsInfo.Instance.ShopInfoData.userClassInfo.endDateTime - ContentsInfo.Instance.ShopInfoData.serverDateTime - (DateTime.UtcNow - ContentsInfo.Instance.ShopInfoData.localDateTime));

				// 기존 유저
				if(timeSpan.TotalSeconds < 24  * 60 * 60)
				{
					titleLabel.text = SettingSystem.Instance.Localize("Popup.Shop.Class2.LastDay");
				}
				else
				{
					// 프로모션 D-Day에 따른 표시할 텍스트 분리
					titleLabel.text = string.Format(SettingSystem.Instance.Localize("Popup.Shop.Class2.Expiry"), timeSpan.Days.ToString());
				}
			}
			else if (shopInfoData.userClassInfo.userClass == "3")
			{
				// 사용퀻 떨어진 회원
				titleLabel.text = SettingSystem.Instance.Localize("Popup.Shop.Class3.30percent");
			}
			else if (shopInfoData.userClassInfo.userClass == "4")
			{
				// Hi Roller
				titleLabel.text = SettingSystem.Instance.Localize("Popup.Shop.Class4.50percent");
			}
		}
		else // 일반적인 경우
		{
			seasonalBackGround.SetActive(false);
			seasonalTitle.SetActive(false);
			eventBackGround.SetActive(false);
			eventTitle.SetActive(false);
			normalBackGround.SetActive(true);
			normalTitle.SetActive(true);
			eventParticle.SetActive(false);
		}

		// The true argument includes inactive rows so hidden rows can be reused.
		PopupProductItem[] productItems = gameObject.GetComponentsInChildren<PopupProductItem>(true);
		
		int index = 0;
		// index advances only when a row is filled, and entries with option "1" are skipped. Rows
		// beyond the filled count are not hidden here. Example: 5 rows and 6 entries, one of them
		// option "1", fill all 5.
		foreach (KeyValuePair<string, ProductInfo> kv in shopInfoData.saleList)
		{
			if (index >= productItems.Length)
			{
				// 아이템 항목보다 상품항목이 더 많음
				break;
			}
			
			if (kv.Value.option == "1")
			{
				continue;
			}
			
			productItems[index].gameObject.SetActive(true);
			productItems[index++].Set(kv.Value);
		}
	}
	
	void OnClickFreeChip()
	{
		PopupCollectFreeChips popup_FreeChip =  PopupTools.CreateFreeChipPopup(PopupTools.GetNextLayer(transform.localPosition));
		UserTracking.Instance.OneGroupEvent("상점 팝업", "Earn Free Chips 버튼");
	}

	void OnClickVungle()
	{
		if (VungleAdSystem.Instance.IsValid)
		{
			VungleAdSystem.Instance.Play();
		}
		else
		{
			var popup_msg = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Lobby.ErrorMsg.Vungle"), 5);
		}
	}


	void OnPlayComplete(string id)
	{
	}

	void CheckTapjoyButton()
	{
		// Both ad buttons are hidden and only the dummy button is shown.
		CommonTools.SetActive(tapjoyButton, false);
		CommonTools.SetActive(vungleButton, false);
		CommonTools.SetActive(dummyButton, true);
	}

	void OnPurchaseCancel(object message)
	{
		CommonTools.SetActive(disable, false);
		return;
	}

	void OnPurchaseFail(object message)
	{
		CommonTools.SetActive(disable, false);
		return;
	}

	public void OnPurchaseVerify(object message)
	{
		CommonTools.SetActive(disable, false);

		// Inside a game, a verified purchase only hides the overlay.
		if (Sequence.Instance.State == Sequence.ClientState.GameIn)
		{
			return;	// 게임내에서는 처리하지 않음
		}

		App.Models.VerifyAnswer receipt = message as App.Models.VerifyAnswer;
		// resultCode 0 or -3 is handled as success. On that result a guest account in the lobby
		// gets the account-upgrade warning.
		if (receipt.resultCode == 0 || receipt.resultCode == -3)
		{
			if (MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Guest && Sequence.Instance.State == Sequence.ClientState.LobbyIn)
			{
				PopupTools.CreateAccoutUpgradeWarningPopup(transform.localPosition, AccountWarningType.BU);
			}
		}
		else
		{
			// 구매 실패
		}
	}

	public override void OnClose()
	{
		UserTracking.Instance.EndGroupEvent("상점 팝업", false);

		if (Sequence.Instance.State == Sequence.ClientState.LobbyIn)
		{
			UserTracking.Instance.EndGroupEvent("상점 팝업(로비)", false);
		}

		// Resets the shared label so later purchases fall back to the default tracking name.
		PopupProductItem.TrackEventName = string.Empty;

		base.OnClose();
	}
}
