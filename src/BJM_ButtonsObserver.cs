/*
 * Manages the buttons shown to a spectator. UpdateStatus shows either the buy-chips button or the
 * sit button. Buy chips wins when the user is following a bet, or is not seated with total money
 * under the table minimum. Buy-in and sit are enabled only for users who are not seated, and sit
 * also needs an empty place and the user not to be the first invitee.
 */
using UnityEngine;
using App.Models;

public class BJM_ButtonsObserver : BJM_Buttons 
{
	[SerializeField] GameObject sitButton = null;
	[SerializeField] GameObject buyChipsButton = null;
	[SerializeField] GameObject buyInButton = null;
	[SerializeField] UILabel buyInMoneyLabel = null;
	[SerializeField] GameObject buyInAutoOn = null;
	[SerializeField] GameObject buyInAutoOff = null;
	
	void Start()
	{
	}
	
	public void ResetNewGame()
	{
	}
	
	public void DisableAll() 
	{
		CommonTools.SetButtonEnable(sitButton, false);
		CommonTools.SetButtonEnable(buyChipsButton, false);
		CommonTools.SetButtonEnable(buyInButton, false);
	}

	public void UpdateStatus()
	{
		BJM_Main game = GameModule.GameMain as BJM_Main;
		if(game == null)
		{
			return;
		}

		bool isFollowing = false;
		if(game.followBet != null)
		{
			// With no follow-bet object, following counts as false.
			isFollowing = game.followBet.IsFollowing();
		}
		
		bool isBuyChips = false;
		if(null != buyChipsButton)
		{
			// Example: not seated, 500 money and a 1000 table minimum give active true, so the sit
			// button is hidden and buy-in is disabled.
			bool active = isFollowing || (!GameDefine.IsPlayerMe && GameDefine.MyTotalMoney < DrareVo.Common.ZalbeZa<GameDataMan>.Instance.Rule_TableMin());
			CommonTools.SetActive(buyChipsButton, active);

			bool enable = true;
			CommonTools.SetButtonEnable(buyChipsButton, enable);

			isBuyChips = active;
			// Begins or ends the tracking group on every update, not only when visibility changes.
			TrackBuyChipsButton(active);

			// Buy-in info is refreshed only when the buy-chips button is assigned.
			OnUpdateBuyInInfo();
		}
		
		if(null != sitButton)
		{
			bool active = !isBuyChips;
			CommonTools.SetActive(sitButton, active);

			bool enable = !GameDefine.IsPlayerMe && !GameDefine.IsFirstInviteeMe && game.GetEmptyPlaceCount() > 0;
			CommonTools.SetButtonEnable(sitButton, enable);
		}
		
		if(null != buyInButton)
		{
			bool enable = !GameDefine.IsPlayerMe && !isBuyChips;
			CommonTools.SetButtonEnable(buyInButton, enable);
		}
	}
	
	void TrackBuyChipsButton(bool active)
	{
		if(active)
		{
			UserTracking.Instance.BeginGroupEvent("블랙잭 버튼");
		}
		else
		{
			UserTracking.Instance.EndGroupEvent("블랙잭 버튼", false);
		}
	}

	public void OnUpdateBuyInInfo() {
		if(buyInMoneyLabel != null) {
			buyInMoneyLabel.text = CommonTools.MoneyFormat(GameDefine.BuyInMoney, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
		}
		CommonTools.SetActive(buyInMoneyLabel, true);

		// Exactly one of the auto on and off markers is shown, following the BuyInAuto flag.
		CommonTools.SetActive(buyInAutoOn, GameDefine.BuyInAuto);
		CommonTools.SetActive(buyInAutoOff, !GameDefine.BuyInAuto);
	}
	
	public void OnClickSitRandom()
	{
		bool result = GameNetwork.Send(GroupId.COMMON, (uint)CommonPacket.REQ_SEAT, -2);
		UserTracking.Instance.OneGroupEvent("블랙잭 버튼", "랜덤 자리 앉기 버튼");
	}
	
	public void OnClickBuyIn()
	{
		GameModule.GameMain.OnClickBuyIn();
	}
	
	public void OnClickBuyChips()
	{
		GameModule.Instance.OnClickBuyChips();
		UserTracking.Instance.OneGroupEvent("블랙잭 버튼", "Buy Chips 버튼");
	}
}
