/*
 * Plain data holders for the shop: product entries with per-store IDs and string-typed prices and
 * rewards, mega-spin ranking rows, a time-limited shop event and the user's class with its end
 * time. ShopInfo bundles these with a server and a local timestamp, which it uses to decide
 * whether a time sale is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProductInfo
{
	public string srl;						/* Nprotect game guid */
	public string name;
	public string appleID;
	public string googleID;
	public string velrovoID;
	public string winstoreID;
	public string mobirixID;
	public bool iosDisplay;
	public bool androidDisplay;
	public string price;					/* 원가 */
	public string priceDiscount;			/* 비회원 가격 */
	public string priceDiscountRate;		/* 할인율 */
	public int msn;							/* 게임 고유 번호 */
	public string rewardBase;				/* 기본 보상 */
	public string rewardTotal;				/* 보상 금액 */
	public string rewardRate;				/* 반환율 */
	public string type;						/* 패키지, 시간제한 */
	public string option;					/* 체험 게임, 이벤트 */
	public bool status;						/* 상품 판매 여부*/
	public string bonusType;				/* 보상 종류 선택(100000, 300000, 500000, 700000, SLOT) */
}

public class MegaSpinRankingUserInfo
{
	public int usn;
	public string nickname;
	public string profileImg;
	public long reward;
	public long regDate;
}

public class ShopEventInfo
{
	public bool isActive;
	public string title;
	public string desc;
	public System.DateTime startDateTime = new System.DateTime();
	public System.DateTime endDateTime = new System.DateTime();
}

public class UserClassInfo
{
	public string userClass;
	public System.DateTime endDateTime = new System.DateTime();
}

public class ShopInfo
{
	public System.DateTime serverDateTime = new System.DateTime();
	public System.DateTime localDateTime = new System.DateTime();
	public UserClassInfo userClassInfo = new UserClassInfo();
	public ShopEventInfo shopEventInfo = new ShopEventInfo();
	public Dictionary<string, ProductInfo> saleList = new Dictionary<string, ProductInfo>();
	public ProductInfo spinItem = new ProductInfo();
	
	/// <summary>
	/// Estimates current server time as serverDateTime plus the UTC time elapsed since
	/// localDateTime, so localDateTime must be recorded in UTC when serverDateTime is received. An
	/// active shop event's end time takes precedence; otherwise the user class end time applies.
	/// Example: serverDateTime 10:00 captured five minutes ago gives 10:05, so the sale counts as
	/// running if the end time is 10:05 or later.
	/// </summary>
	public bool IsTimeSaleNow()
	{
		if (shopEventInfo.isActive == true)
			return serverDateTime + (System.DateTime.UtcNow - localDateTime) <= shopEventInfo.endDateTime;

		return serverDateTime + (System.DateTime.UtcNow - localDateTime) <= userClassInfo.endDateTime;
	}
}

public class MegaSpinReadyInfo
{
	/// <summary>
	/// 메가스핀 아이템 구매 여부.
	/// 'true'는 유저가 메가스핀 아이템을 구매한 상태.
	/// </summary>
	public string isHaveMegaSpinItem;
	public List<MegaSpinRankingUserInfo> megaSpinRankingUsersInfo = new List<MegaSpinRankingUserInfo>();
}
