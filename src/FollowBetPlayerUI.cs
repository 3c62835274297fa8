/*
 * Adds follow-bet controls to a game player slot. It shows one of three controls: a follow button,
 * a stop button or a waiting marker. It switches which in-room statistic label is visible for the
 * current FollowBet tab, and fills those labels from an ExtendedProfile. Start and SetFollowing
 * apply the same button rule. OnChangeFollowBetTab re-runs SetActive with the last stored
 * visibility, so the Result tab can hide players who are not followed. Button clicks are forwarded
 * to the shared FollowBet with this slot's playerIdx.
 */
using UnityEngine;
using App.Models;

public class FollowBetPlayerUI : GamePlayerUI
{
	#region Serialize Objects
	[SerializeField]
	private FollowBet followBet;
	[SerializeField]
	private GameObject[] rankObjs;
	[SerializeField]
	private UILabel changeMoneyInRoomLabel;
	[SerializeField]
	private UILabel winRateInRoomLabel;
	[SerializeField]
	private UILabel playCountInRoomLabel;
	[SerializeField]
	private UILabel followBetResultLabel;
	[SerializeField]
	private GameObject followBetButton;
	[SerializeField]
	private GameObject followBetStopButton;
	[SerializeField]
	private GameObject followBetWaiting;
	#endregion
	#region Variables
	private bool isActive;
	private bool isFollowing;
	#endregion

	#region Unity Methods
	private void Start()
	{
		// When no FollowBet is assigned in the inspector, the slot borrows the one on the current
		// game main if that is a BJM_Main. Otherwise it stays null, and every later FollowBet use
		// in this class is skipped.
		if (followBet == null)
		{
			BJM_Main slotMain = GameModule.GameMain as BJM_Main;
			
			if (slotMain != null)
				followBet = slotMain.followBet;
		}
		
		// Same three-way rule as SetFollowing, but it uses the game main's current enable state
		// and the isFollowing value stored by the last SetFollowing call. The followed player only
		// ever sees the stop button.
		if (isFollowBetPlayer)
		{
			CommonTools.SetActive(followBetButton, false);
			CommonTools.SetActive(followBetStopButton, true);
			CommonTools.SetActive(followBetWaiting, false);
		}
		else
		{
			if (!GameModule.GameMain.IsEnableFollowBet())
			{
				CommonTools.SetActive(followBetButton, false);
				CommonTools.SetActive(followBetWaiting, true);
			}
			else
			{
				CommonTools.SetActive(followBetButton, true);
				// The follow button stays visible but is disabled while isFollowing is true.
				CommonTools.SetButtonEnable(followBetButton, !isFollowing);
				CommonTools.SetActive(followBetWaiting, false);
			}
			
			CommonTools.SetActive(followBetStopButton, false);
		}
	}
	#endregion
	
	#region Public Methods
	public override void SetActive(bool value)
	{
		// Stored so OnChangeFollowBetTab can reapply the requested visibility after the tab
		// changes.
		isActive = value;
		// 결과탭일때는 팔로우벳 유저만 표시
		if (followBet != null)
		{
			if (followBet.currentTab == FollowBet.Tab.Result)
				base.SetActive(value && isFollowBetPlayer);
			else
				base.SetActive(value);
		}
		else
		{
			base.SetActive(value);
		}
	}
	
	/// <summary>
	/// Shows only the rank object whose index equals rank. A rank outside the array, such as -1,
	/// hides them all.
	/// </summary>
	public void SetRank(int rank)
	{
		if (rankObjs != null)
		{
			for (int i = 0; i < rankObjs.Length; i++)
			{
				CommonTools.SetActive(rankObjs[i], i == rank);
			}
		}
	}
	
	public override void SetFollowing(bool isFollowing, bool isFollowBetPlayer, bool isEnableFollowBet)
	{
		base.SetFollowing(isFollowing, isFollowBetPlayer, isEnableFollowBet);
		// Cached for Start, which applies the button rule from this field.
		this.isFollowing = isFollowing;
		
		if (isFollowBetPlayer)
		{
			CommonTools.SetActive(followBetButton, false);
			CommonTools.SetActive(followBetStopButton, true);
			CommonTools.SetActive(followBetWaiting, false);
		}
		else
		{
			if (!isEnableFollowBet)
			{
				CommonTools.SetActive(followBetButton, false);
				CommonTools.SetActive(followBetWaiting, true);
			}
			else
			{
				CommonTools.SetActive(followBetButton, true);
				CommonTools.SetButtonEnable(followBetButton, !isFollowing);
				CommonTools.SetActive(followBetWaiting, false);
			}
			
			CommonTools.SetActive(followBetStopButton, false);
		}
		
		if (followBet != null)
		{
			// The followed player's statistic labels get the follow colour; all others get the
			// not-follow colour.
			Color textColor = isFollowBetPlayer ? followBet.followTextColor : followBet.notFollowTextColor;
			
			if (changeMoneyInRoomLabel != null)
				changeMoneyInRoomLabel.color = textColor;
			if (winRateInRoomLabel != null)
				winRateInRoomLabel.color = textColor;
			if (playCountInRoomLabel != null)
				playCountInRoomLabel.color = textColor;
			if (followBetResultLabel != null)
				followBetResultLabel.color = textColor;
		}
	}
	
	public void OnChangeFollowBetTab(FollowBet.Tab tab)
	{
		SetActive(isActive);
		
		CommonTools.SetActive(changeMoneyInRoomLabel, tab == FollowBet.Tab.Chips);
		CommonTools.SetActive(winRateInRoomLabel, tab == FollowBet.Tab.WinRate);
		// The play count label appears together with the win rate on the WinRate tab. Neither
		// appears on the Chips or Result tabs.
		CommonTools.SetActive(playCountInRoomLabel, tab == FollowBet.Tab.WinRate);
		CommonTools.SetActive(followBetResultLabel, tab == FollowBet.Tab.Result);
		
		if (tab == FollowBet.Tab.Result)
		{
			// -1 matches no index, so every rank marker is hidden on the Result tab.
			SetRank(-1);
		}
	}
	
	public override void OnUpdatePlayerInfo(ExtendedProfile pi)
	{
		if (pi == null)
			return;
		
		base.OnUpdatePlayerInfo(pi);
		
		long money = pi.Altitude;
		string moneyText = CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		// Non-negative amounts get an explicit plus sign, so 500 becomes "+" followed by the
		// formatted 500. Negative amounts keep the text MoneyFormat returns.
		if (money >= 0)
			moneyText = "+" + moneyText;

		if (changeMoneyInRoomLabel != null)
			changeMoneyInRoomLabel.text = moneyText;
		
		int winCount = pi.Hits - pi.Misses;
		int playCount = pi.Warnings - pi.Skips;
		
		// The rate stays 0 when winCount is zero or negative, which avoids dividing by zero. For
		// example, winCount 4 and playCount 1 give 1 / 4 * 100 = 25.
		float winRate = 0;
		if (winCount > 0)
			winRate = (float)playCount / (float)winCount * 100;
		if (winRateInRoomLabel != null)
			winRateInRoomLabel.text = string.Format(SettingSystem.Instance.Localize("FollowBet.WinRateInRoom"), winRate);
		if (playCountInRoomLabel != null)
			playCountInRoomLabel.text = string.Format(SettingSystem.Instance.Localize("FollowBet.PlayCountInRoom"), winCount);
		
		if (followBet != null && followBet.status != null)
		{
			// The result label is written only for the followed player while following is on. It
			// shows pi.Depth minus status.njr.njo, signed the same way as the money change above.
			if (followBet.IsFollowing() && isFollowBetPlayer)
			{
				long followResultMoney = pi.Depth - followBet.status.njr.njo;
				string followResultText = CommonTools.MoneyFormat(followResultMoney, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
				if (followResultMoney >= 0)
					followResultText = "+" + followResultText;
	
				if (followBetResultLabel != null)
					followBetResultLabel.text = followResultText;
			}
		}
	}

    public void FollowReq()
	{
		if (followBet != null)
		{
			// The request goes through the shared FollowBet, identified by this slot's player
			// index.
			followBet.FollowReq(playerIdx);
			
			// The tracking event name gets a suffix made of an underscore and
			// UserTracking.SSNtoName().
			string title = "_" + UserTracking.SSNtoName();
			DrareVo.Common.ZalbeZaMono<UserTracking>.Instance.OneGroupEvent("Mirror Bet 팝업" + title, "BET 버튼");
		}
	}

    public void FollowStopReq()
	{
		// Does nothing when no FollowBet was found.
		if (followBet != null)
			followBet.FollowStopReq(playerIdx);
	}
	#endregion
}
