/*
 * Shows the daily or welcome bonus popup from a server result dictionary and picks which panel,
 * title and checkboxes appear from the user type and the login type. SetData fills the labels, the
 * day strip and the base total, and it also updates the player's money and the over-limit flag.
 * Toggling the share or Facebook-connect checkbox adds a fixed bonus to the displayed total. On
 * claim, which the Escape key also triggers, the total is stored and LobbyMain is messaged. If a
 * Facebook migration was started, the claim waits for the Sequence callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataPool;
using DrareVo.Network;
using DrareVo.Common;
using Facebook;

public class DailyBonusPopup : MonoBehaviour {

	/// <summary>
	/// Both constants change only the displayed total and the stored claim value; each toggle
	/// handler recomputes from total, so only one bonus is ever added.
	/// </summary>
	private const long shareBonusChip = 10000;
	private const long fbConnBonusChip = 500000;

	/// <summary>
	/// Integer values match the codes read from data["user_type"]. NRU shows the welcome panel, RU
	/// the daily panel, and DU the daily panel with the welcome-back title.
	/// </summary>
	private enum UserType{
		NRU = 0,
		RU = 1,
		DU = 2,
	}

	[SerializeField]
	private GameObject welcome;
	[SerializeField]
	private GameObject daily;
	[SerializeField]
	private GameObject dailyTitle;
	[SerializeField]
	private GameObject welcomBackTitle;
	[SerializeField]
	private UILabel subTitleLabel;
	[SerializeField]
	private UILabel bonusMoney;
	[SerializeField]
	private UILabel welcomBonusMoney;
	[SerializeField]
	private UILabel dayCount;
	[SerializeField]
	private UILabel level;
	[SerializeField]
	private UILabel levelResult;
	[SerializeField]
	private UILabel friends;
	[SerializeField]
	private UILabel friendsResult;
	[SerializeField]
	private UICheckbox share;
	[SerializeField]
	private UICheckbox facebookConBtn;
	[SerializeField]
	private UICheckbox welcomeShare;
	[SerializeField]
	private UICheckbox WelcomeFacebookConBtn;
	[SerializeField]
	private UILabel totalResult;
	
	[SerializeField]
	private AudioClip NRUbgm;
	[SerializeField]
	private AudioClip RUbgm;
	private AudioSource bgmPlayer;

	/// <summary>
	/// Set to total by SetData, then replaced by the toggle handlers; OnClickClaim hands this value
	/// on.
	/// </summary>
	private long totalResultMoney;
	private UserType userType;
	private long total;
	
	private void Awake(){
	}
	
	/// <summary>
	/// Checkboxes are cleared each time the popup is shown. The music track depends on userType, so
	/// SetData should run before enabling, because until then userType is its default NRU.
	/// </summary>
	private void OnEnable(){
		Sequence.Instance.CheckLoadLobbyInDailyBonus += CheckLoadLobbyInDailyBonus;
		share.isChecked = false;
		facebookConBtn.isChecked = false;
		welcomeShare.isChecked = false;
		WelcomeFacebookConBtn.isChecked = false;
		if(userType == UserType.NRU || userType == UserType.DU)
			bgmPlayer = SoundSystem.Instance.PlaySound(NRUbgm, 0f, false, false, 1f);
		else
			bgmPlayer = SoundSystem.Instance.PlaySound(RUbgm, 0f, false, false, 1f);
		
		UserTracking.Instance.BeginGroupEvent("데일리 게임결과 팝업");
	}
	
	private void OnDisable(){
		// The handler is removed so the Sequence event no longer calls into a disabled popup.
		Sequence.Instance.CheckLoadLobbyInDailyBonus -= CheckLoadLobbyInDailyBonus;
		if(bgmPlayer != null)
		{
			SoundSystem.Instance.StopSound(bgmPlayer, true);
			bgmPlayer = null;
		}
	}
	
	private void OnDestroy(){
		// Closes the tracking group opened in OnEnable, but only while tracking is still active.
		if(UserTracking.IsActive)
			UserTracking.Instance.EndGroupEvent("데일리 게임결과 팝업", false);
	}
	
	private void Update(){
		if(Input.GetKeyUp(KeyCode.Escape)){
			OnClickClaim();
		}
	}

	public void SetData(Dictionary<string, object> data){
		if (data == null) return;
		
		// An int 2 gives DU, while an undefined value such as 7 falls back to NRU.
		userType = Enum.IsDefined(typeof(UserType), data["user_type"]) ? (UserType)Enum.Parse(typeof(UserType), data["user_type"].ToString()) : UserType.NRU;
		
		welcome.SetActive(userType == UserType.NRU);
		daily.SetActive(userType == UserType.RU || userType == UserType.DU);
		dailyTitle.SetActive(userType == UserType.RU);
		welcomBackTitle.SetActive(userType == UserType.DU);

		// Facebook logins see only the share box and Guest logins see only the connect box; any
		// other member type sees neither.
		if(userType == UserType.NRU){
			welcomeShare.gameObject.SetActive(MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook);
			WelcomeFacebookConBtn.gameObject.SetActive(MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Guest);
		}
		else{
			share.gameObject.SetActive(MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook);
			facebookConBtn.gameObject.SetActive(MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Guest);
		}

		SetBonus(data);
		// Only RU and DU data is read for level_bonus and friend_bonus, so NRU results need not
		// include them.
		if(userType == UserType.RU || userType == UserType.DU){
			SetLevelBonus(data["level_bonus"]);
			SetFriendBonus(data["friend_bonus"]);
		}

		total = Convert.ToInt64(data["total"]);
		long before_money = Convert.ToInt64(data["before_money"]);
		MyInfo.Instance.PokerMoney = Convert.ToInt64(data["cmoney"]);

		// The server total is used without any share bonus; for example before_money 900 plus
		// total 200 against a limit of 1000 gives 1100 > 1000, so the flag is true.
		ContentsInfo.Instance.IsBonusMoneyExcced = before_money + total > ContentsInfo.Instance.LimitMoney;
		
		totalResultMoney = total;
		totalResult.text = CommonTools.MoneyFormat(totalResultMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false);
	}

	private void SetBonus(Dictionary<string, object> data){
		switch(userType){
			case UserType.NRU:
				SetBonus(data["welcome_bonus"]);
				break;
			case UserType.RU:
				subTitleLabel.text = SettingSystem.Instance.Localize("DailyBonus.SubTitle");
				SetAttendBonus(data["attend_bonus"]);
				break;
			case UserType.DU:
				subTitleLabel.text = SettingSystem.Instance.Localize("DailyBonus.SubTitleDU");
				SetAttendBonus(data["attend_bonus"]);
				break;
			default:
				break;
		}
	}

	private void SetBonus(object data){
		Dictionary<string, object> bonus = data as Dictionary<string, object>;
		welcomBonusMoney.text = CommonTools.MoneyFormat(Convert.ToInt64(bonus["reward"]), MoneyCurrency.None, MoneyType.Normal, true, false);
	}
	
	private void SetAttendBonus(object data){
		Dictionary<string, object> bonus = data as Dictionary<string, object>;
		bonusMoney.text = CommonTools.MoneyFormat(Convert.ToInt64(bonus["reward"]), MoneyCurrency.None, MoneyType.FullMoney, true, false);
		// Entries are read by Day index, so the list needs at least as many entries as there are
		// Day children.
		List<object> moneyTable = bonus["money_table"] as List<object>;
		
		int attend_day = Convert.ToInt32(bonus["attend_day"]);
		dayCount.text = "Day " + attend_day.ToString();
		
		// Passing true also collects inactive Day children.
		Day[] days = daily.gameObject.GetComponentsInChildren<Day>(true);
		for(int i=0; i<days.Length; ++i){
			days[i].SetChip(CommonTools.MoneyFormat(Convert.ToInt64(moneyTable[i]), MoneyCurrency.None, MoneyType.Normal, true, false));

			// With attend_day 3, days 0 and 1 are marked past, day 2 is today and the rest are
			// upcoming. A DU on day 1 gets a today cell that shows its reward.
			if(i < attend_day-1){
				days[i].SetPreDay();
			}
			else if(i == attend_day-1){
				if(i == 0 && userType == UserType.DU)
					days[i].SetDUDay1Today(Convert.ToInt64(bonus["reward"]));
				else
					days[i].SetToday();
			}
			else if(i > attend_day-1){
				days[i].SetNextDay();
			}
		}
	}


	private void SetLevelBonus(object data){
		Dictionary<string, object> bonus = data as Dictionary<string, object>;
		level.text = bonus["level"].ToString();
		levelResult.text = CommonTools.MoneyFormat(Convert.ToInt64(bonus["reward"]), MoneyCurrency.None, MoneyType.FullMoney, true, false);
	}
	
	private void SetFriendBonus(object data){
		Dictionary<string, object> bonus = data as Dictionary<string, object>;
		// Parsing the string form accepts the count whatever numeric type it came in as.
		int friend_cnt = int.Parse(bonus["friend_cnt"].ToString());
		friends.text = CommonTools.MoneyFormat(friend_cnt, MoneyCurrency.None, MoneyType.FullMoney, true, false);
		friendsResult.text = CommonTools.MoneyFormat(Convert.ToInt64(bonus["reward"]), MoneyCurrency.None, MoneyType.FullMoney, true, false);
	}

	private void OnClickCheckShare(bool check) {
		// The share bonus applies only to Facebook logins, matching the visibility set in SetData.
		if (MembershipInfo.AccessTokenUserType != MembershipInfo.MemberType.Facebook) return;
		totalResultMoney = total + (check ? shareBonusChip : 0);
		totalResult.text = CommonTools.MoneyFormat(totalResultMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false);
	}

	private void OnClickMigrationFacebook(bool check) {
		if (MembershipInfo.AccessTokenUserType != MembershipInfo.MemberType.Guest)
			return;

		totalResultMoney = total + (check ? fbConnBonusChip : 0);

		totalResult.text = CommonTools.MoneyFormat(totalResultMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false);
	}
	
	/// <summary>
	/// The result is stored before any branch. Sharing posts the feed and claims at once. For the
	/// connect option, an existing "F" user claims directly, while other users start a migration
	/// and leave the claim to CheckLoadLobbyInDailyBonus.
	/// </summary>
	private void OnClickClaim(){
		ContentsInfo.Instance.DailyBonusResult = totalResultMoney;
		if(userType == UserType.NRU){
			if(welcomeShare.isChecked) {
				PublishFacebook.Feed(PublishFacebook.Index.EARN_PROFIT_DAILY);
				NGUITools.FindInParents<LobbyMain>(gameObject).SendMessage("OnClickClaim");
			} else if(WelcomeFacebookConBtn.isChecked) {
				if(MyInfo.Instance.UserType == "F") 
					NGUITools.FindInParents<LobbyMain>(gameObject).SendMessage("OnClickClaim");
				else
				{
					UserTracking.Instance.OneGroupEvent("데일리 게임결과 팝업", "FB 아이콘 클릭");
					MembershipManager.Instance.MigrateToFacebook(null);
				}
			} else 
				NGUITools.FindInParents<LobbyMain>(gameObject).SendMessage("OnClickClaim");
		} else {
			if(share.isChecked) {
				PublishFacebook.Feed(PublishFacebook.Index.EARN_PROFIT_DAILY);
				NGUITools.FindInParents<LobbyMain>(gameObject).SendMessage("OnClickClaim");
			} else if(facebookConBtn.isChecked) {
				if(MyInfo.Instance.UserType == "F") 
					NGUITools.FindInParents<LobbyMain>(gameObject).SendMessage("OnClickClaim");
				else
				{
					UserTracking.Instance.OneGroupEvent("데일리 게임결과 팝업", "FB 아이콘 클릭");
					MembershipManager.Instance.MigrateToFacebook(null);
				}
			} else 
				NGUITools.FindInParents<LobbyMain>(gameObject).SendMessage("OnClickClaim");
		}
	}
	
	/// <summary>
	/// Runs from the Sequence event while the popup is enabled. It claims only if a connect box was
	/// checked and the user type has since become "F".
	/// </summary>
	private void CheckLoadLobbyInDailyBonus()
	{
		if (WelcomeFacebookConBtn.isChecked || facebookConBtn.isChecked)
		{
			if (MyInfo.Instance.UserType == "F")
				NGUITools.FindInParents<LobbyMain>(gameObject).SendMessage("OnClickClaim");
		}
	}
}
