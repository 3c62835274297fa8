/*
 * Picks which shop button variant to show from ShopInfo and keeps at most one analytics group
 * event open for it. OnShopInfo chooses a BuyUserType. The seasonal sale wins when GetGSSN() is 0,
 * the shop event is active and the user class is not "1"; otherwise a numeric class from 1 to 5
 * maps to a type. SetUserType shows the matching buttons, hides the rest and hands them the dates.
 * BeginTrackEvent and EndTrackEvent track the open group in eventCategory, and OnDestroy closes
 * it.
 */
using UnityEngine;
using DrareVo.Common;

public class ShopButton :
	MonoBehaviour
{
	[SerializeField] private ShopButtonItem[] buttons;
	
	/// <summary>
	/// The last button shown. When a different type is chosen, its timer is stopped and its
	/// tracking is ended.
	/// </summary>
	private ShopButtonItem selectedItem;
	/// <summary>
	/// Category of the group event currently open; empty means none is open.
	/// </summary>
	private string eventCategory = string.Empty;

	private void Awake()
	{
		eventCategory = string.Empty;
	}

	public void Reset()
	{
	}
	
	private void OnEnable()
	{
		// Removing before adding keeps one subscription across repeated enables. Nothing detaches
		// on disable, so updates also arrive while disabled.
		ZalbeZa<ContentsInfo>.Instance.OnShopInfo -= this.OnShopInfo;
		ZalbeZa<ContentsInfo>.Instance.OnShopInfo += this.OnShopInfo;
		// Applies the data already held, so the button is right without waiting for an event.
		OnShopInfo(ZalbeZa<ContentsInfo>.Instance.ShopInfoData);
	}

	private void OnDestroy()
	{
		if (ZalbeZa<ContentsInfo>.IsActive)
			ZalbeZa<ContentsInfo>.Instance.OnShopInfo -= this.OnShopInfo;

		if (ZalbeZaMono<UserTracking>.IsActive)
			EndTrackEvent();
	}

	private void OnShopInfo(ShopInfo shopInfo)
	{
		if (shopInfo == null) return;
		// A null or empty user class leaves the buttons as they were.
		if (string.IsNullOrEmpty( shopInfo.userClassInfo.userClass )) return;

		// Event Seasonal sale
		if (ZalbeZa<GameDataMan>.Instance.GetGSSN() == 0 && shopInfo.shopEventInfo.isActive && shopInfo.userClassInfo.userClass != "1")
		{
			SetUserType(BuyUserType.TimeSale_SeasonEvent, shopInfo.serverDateTime, shopInfo.shopEventInfo.endDateTime, shopInfo.localDateTime);
			BeginTrackEvent("상점 버튼_Promo 모드: 50% OFF | GET NOW! 버튼");
			return;
		}
		
		int userClass = 0;
		// A class that is not numeric, or not 1 to 5, leaves the buttons unchanged. Class 5 shows
		// the Normal button without beginning a tracking event.
		if (int.TryParse(shopInfo.userClassInfo.userClass, out userClass))
		{
			switch (userClass)
			{
			case 1:
				SetUserType(BuyUserType.TimeSale_StarterPack, shopInfo.serverDateTime, shopInfo.userClassInfo.endDateTime, shopInfo.localDateTime);
				BeginTrackEvent("상점 버튼_NBU 1일차: DEAL!");
				break;
			case 2:
				SetUserType(BuyUserType.Normal, shopInfo.serverDateTime, shopInfo.userClassInfo.endDateTime, shopInfo.localDateTime);
				BeginTrackEvent("상점 버튼_NBU 2-7일차: SALE!");
				break;
			case 3:
				SetUserType(BuyUserType.TimeSale_Discount30, shopInfo.serverDateTime, shopInfo.userClassInfo.endDateTime, shopInfo.localDateTime);
				BeginTrackEvent("상점 버튼_재구매 유도 6일차: 30% OFF");
				break;
			case 4:
				SetUserType(BuyUserType.TimeSale_Discount50, shopInfo.serverDateTime, shopInfo.userClassInfo.endDateTime, shopInfo.localDateTime);
				BeginTrackEvent("상점 버튼_재구매 유도 20일차: 50% OFF");
				break;
			case 5:
				SetUserType(BuyUserType.Normal, shopInfo.serverDateTime, shopInfo.userClassInfo.endDateTime, shopInfo.localDateTime);
				break;
			}
		}
	}
	
	private void SetUserType(BuyUserType userType, System.DateTime start, System.DateTime end, System.DateTime local)
	{
		if (buttons == null) return;
		if (buttons.Length == 0) return;

		for (int i = 0; i < buttons.Length; ++i)
		{
			if (buttons[i] == null) continue;
			
			// Every button with this type is shown and given the dates, and the last such button
			// becomes selectedItem.
			if (buttons[i].buyUserType == userType)
			{
				if (selectedItem != null)
				{
					if (selectedItem != buttons[i])
					{
						// Closes the previous variant's group event before OnShopInfo begins the
						// new one.
						EndTrackEvent();

						selectedItem.CancelSelect();
						CommonTools.SetActive(selectedItem, false);
					}
				}

				selectedItem = buttons[i];

				CommonTools.SetActive(buttons[i].gameObject, true);
				buttons[i].SetData(start, end, local);
			}
			else
			{
				CommonTools.SetActive(buttons[i].gameObject, false);
			}
		}
	}

	private void BeginTrackEvent(string category)
	{
		if (string.IsNullOrEmpty(category))
			return;

		// The category is prefixed with SSNtoName() and "_". If the prefixed category equals the
		// open one, the running group event is kept rather than restarted.
		string newCategory = UserTracking.SSNtoName() + "_" + category;
		if (newCategory != eventCategory)
		{
			if (string.IsNullOrEmpty(eventCategory) == false)
				EndTrackEvent();

			eventCategory = newCategory;
			ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent(eventCategory);
		}
	}

	private void EndTrackEvent()
	{
		if (string.IsNullOrEmpty(eventCategory))
			return;

		ZalbeZaMono<UserTracking>.Instance.EndGroupEvent(eventCategory, false);
		// Clearing the category makes a repeated call do nothing.
		eventCategory = string.Empty;
	}

	/// <summary>
	/// Logs a one-off event under the same prefix, without touching the open group event.
	/// </summary>
	private void _OneTrackEvent(string category, string eventAction)
	{
		category = UserTracking.SSNtoName() + "_" + category;
		ZalbeZaMono<UserTracking>.Instance.OneGroupEvent(category, eventAction);
	}

	private void OnClickButtonStarterPack()
	{
		_OneTrackEvent("상점 버튼_NBU 1일차: DEAL!", "상점버튼 클릭");
	}

	private void OnClickButtonNormal()
	{
		// Logs only while the user class is "2", so a Normal button shown for class 5 is not
		// logged.
		if (ZalbeZa<ContentsInfo>.Instance.ShopInfoData != null && ZalbeZa<ContentsInfo>.Instance.ShopInfoData.userClassInfo.userClass == "2")
			_OneTrackEvent("상점 버튼_NBU 2-7일차: SALE!", "상점버튼 클릭");
	}

	private void OnClickButtonDiscount30()
	{
		_OneTrackEvent("상점 버튼_재구매 유도 6일차: 30% OFF", "상점버튼 클릭");
	}

	private void OnClickButtonDiscount50()
	{
		_OneTrackEvent("상점 버튼_재구매 유도 20일차: 50% OFF", "상점버튼 클릭");
	}

	private void OnClickButtonSeasonEvent()
	{
		_OneTrackEvent("상점 버튼_Promo 모드: 50% OFF | GET NOW! 버튼", "상점버튼 클릭");
	}

	private void OnClickButtonSeasonTooltip()
	{
		_OneTrackEvent("상점 버튼_Promo 모드: 50% OFF | GET NOW! 버튼", "상점버튼_Promo 모드: 툴팁 버튼");
	}
}
