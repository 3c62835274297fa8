/*
 * Shows a small in-game profile popup for one player. Show stores the profile, calls Invalidate,
 * turns the widgets on and begins a tracking group. OnUpdateUI fills the labels and avatar from
 * the stored profile. The buttons and OnPlayerStandUp read that profile, and OnDisable clears it.
 * Every close path in this class hides the popup and then ends the tracking group.
 */
using UnityEngine;

using App.Models;

using DrareVo.Common;

public class GameProfilePopup : GameWnd
{	
	/////////////////////////////////////////////////////////////////////////
	// Attribute
	//

	[SerializeField]
	protected ExtendedProfile pi = null;

	[SerializeField]
	private UILabel recordInRoom;								/// <summary> 방내 전적 </summary>
	
	[SerializeField]
	private GameObject avatarContainer;							/// <summary> 아바타 컨테이너 </summary>
	
	[SerializeField]
	private UISprite avatarFrame;								/// <summary> 아바타 프레임 </summary>

	[SerializeField]
	private UserAvatar avatar;									/// <summary> 유저 아바타 </summary>

	/// <summary> 총 전적 </summary>
	[SerializeField]
	private UILabel totalRecord;

	string userTrackingEventGroup = string.Empty;

	/////////////////////////////////////////////////////////////////////////
	//

	private void OnDisable()
	{
		// Clearing the profile means stand-up events and refreshes arriving after the popup closes
		// do nothing with a stale player.
		pi = null;
	}

	public virtual void Show(ExtendedProfile pi)
	{
		this.pi = pi;
		
		Invalidate();
		
		CommonTools.SetActive(recordInRoom, true);
		CommonTools.SetActive(avatarContainer, true);
		CommonTools.SetActive(avatarFrame, true);
		if (avatar != null) {
			CommonTools.SetActive(avatar.gameObject, true);
		}
		CommonTools.SetActive(totalRecord, true);
		
		SetActive(true);

		this.UserTrackingBeginGroup();
	}

	void UserTrackingBeginGroup()
	{
		// Picks the group name from the value GetGSSN returns. For any other value the name keeps
		// its current value, and an empty name means no group event is begun, sent or ended.
		uint gssn = GameDataMan.Instance.GetGSSN();

		if(gssn == 102)
			userTrackingEventGroup = "BlackJack 게임";
		else if(gssn == 103)
			userTrackingEventGroup = "Baccarat 게임";

		if(userTrackingEventGroup.Length > 0)
			UserTracking.Instance.BeginGroupEvent(userTrackingEventGroup);		
	}

	void UserTrackingEndGroup()
	{
		if(userTrackingEventGroup.Length > 0)
			UserTracking.Instance.EndGroupEvent(userTrackingEventGroup, false);		
	}

	/// <summary>
	/// 사용자가 일어났다
	/// </summary>
	/// <param name='USN'>
	/// USN.
	/// </param>
	public void OnPlayerStandUp(int USN)
	{
		if (pi == null)
		{
			return;
		}
		
		// 같은 USN이 일어났으면 닫음
		if (USN == pi.Code)
		{
			// The popup closes only when the player who stood up is the one shown.
			SetActive(false);

			UserTrackingEndGroup();
		}
	}

	protected override void OnUpdateUI() 
	{
		if (pi == null) {
			return;
		}

		if (recordInRoom != null) {
			// The in-room result is Length minus Weight, and zero or more gets a leading plus. For
			// example, 5000 - 3000 = 2000 is shown with "+", while 3000 - 5000 = -2000 is not.
			long record = pi.Length - pi.Weight;
			
			// 방내 전적(돈)
			string recordString = CommonTools.MoneyFormat(record, GameDefine.GameMoneyCurrency, MoneyType.FullMoney);
			if (record >= 0)
			{
				recordString = "+" + recordString;
			}
			
			recordInRoom.text = recordString;
		}

		if (avatar != null) {
			avatar.SetAvatar(pi.Publisher);
		}

		if (totalRecord != null) {
			// Rounds played is Hits minus Misses, e.g. 12 - 2 = 10, placed into the localized
			// PlayCountInRoom format.
			int totalPlayRound = pi.Hits - pi.Misses;
			totalRecord.text = string.Format(SettingSystem.Instance.Localize("Game.Profile.PlayCountInRoom"), totalPlayRound);
		}
	}

	public bool IsVisible()
	{
		// Checks only this object's own flag, not whether its parents are active.
		return this.gameObject.activeSelf;
	}

	/// <summary>
	/// 닫기버튼
	/// </summary>
	public void OnClickClose()
	{
		SetActive(false);

		UserTrackingEndGroup();
	}

	public void OnClickMoreInfo()
	{
		if (pi != null) {

			PopupProfile popup = PopupTools.CreateProfilePopup(PopupTools.Layer.INGAME, pi.Code);

            if(userTrackingEventGroup.Length > 0)
                UserTracking.Instance.OneGroupEvent(userTrackingEventGroup, "프로필 세부정보 버튼");
		}

		
		// The popup closes and the group ends even when no profile is stored.
		SetActive(false);

		UserTrackingEndGroup();
	}

	public void OnClickAddFriend()
	{
		if (pi != null) {

			SequenceCommunity.Instance.AddFriend(pi.Code);

            if(userTrackingEventGroup.Length > 0)
                UserTracking.Instance.OneGroupEvent(userTrackingEventGroup, "친구 추가 버튼");
		}
						
		SetActive(false);

		UserTrackingEndGroup();
	}

	public void OnClickSendMessage()
	{	
		if (pi != null) {
			ContactInfo friend = new ContactInfo();
			friend.Kind = pi.Code;
			friend.Email = pi.Subtitle;
			friend.Address = pi.Publisher;
			friend.Username = pi.Title;
			friend.Phone = pi.Author;

			PopupTools.CreateSendMessagePopup(PopupTools.Layer.INGAME, friend);

            if(userTrackingEventGroup.Length > 0)
                UserTracking.Instance.OneGroupEvent(userTrackingEventGroup, "쪽지 버튼");
		}
		
		SetActive(false);

		UserTrackingEndGroup();
	}

	public void OnClickEmoticon(GameDefine.Emoticon emoticon)
	{
		if (pi != null)
		{
			// 내 유저인가
			if (GameDefine.MyUSN == pi.Code) {
				// The emoticon is sent only when the shown profile is the local player's.
				GameNetwork.Send(GroupId.GAME, 8u, GameDefine.MyUSN, (int)emoticon);
			}
		}
		
		SetActive(false);

		UserTrackingEndGroup();
	}
}
