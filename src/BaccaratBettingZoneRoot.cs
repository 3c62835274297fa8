/*
 * Drives the five betting-zone buttons (player, player pair, tie, banker, banker pair) from named
 * events on the shared callback hub. Start registers the handlers and hides every zone. State
 * notifications pass one flag per zone to SetBettingZone, which shows and enables, or hides and
 * disables, each button by its BonusKind index. Rebet icons follow the local player's entry in
 * round data and are cleared on results, on stand-up and on leaving the result. Leaving a betting
 * phase disables the buttons but keeps them visible.
 */
using UnityEngine;
using System.Collections.Generic;
using DrareVo.Common;
using App.Models;
using System;


public class BaccaratBettingZoneRoot : MonoBehaviour
{
	private const string LP = "BaccaratBettingZoneRoot ] ";

	[SerializeField]
	private BaccaratBettingZoneButton[] bettingButtons;

	private BACCARAT.BETAMOUNT betAmountNtf = new BACCARAT.BETAMOUNT();
	/// <summary>
	/// Copy of the local player's bets, taken in OnEnterBetting1 only when the data pool has an
	/// entry for MyUSN.
	/// </summary>
	private BACCARAT.BETAMOUNT betAmountEnterBetting = new BACCARAT.BETAMOUNT();

	void Start()
	{
		BaccaratCallback.Instance.Callback.AddCallback ("OnRcvBetRound", this.OnRcvBetRound);
		BaccaratCallback.Instance.Callback.AddCallback ("OnRcvStates", this.OnRcvStates);
		// The adjust notification reuses OnRcvStates, so its payload must also be a Switches; any
		// other type makes the handler return without change.
		BaccaratCallback.Instance.Callback.AddCallback ("OnRcvBetStatesAdjustNtf", this.OnRcvStates);
		BaccaratCallback.Instance.Callback.AddCallback ("OnRcvBetButton", this.OnRcvBetButton);
		BaccaratCallback.Instance.Callback.AddCallback ("OnPlayerStandUpExit", this.OnPlayerStandUpExit);
		BaccaratCallback.Instance.Callback.AddCallback ("OnPlayerStandUp", this.OnPlayerStandUp);
		BaccaratCallback.Instance.Callback.AddCallback ("OnEnterWaitGameClear", this.OnEnterWaitGameClear);
		BaccaratCallback.Instance.Callback.AddCallback ("OnLeaveResult", this.OnLeaveResult);

		// ignoreActive is false here, so each button's GameObject is deactivated as well as
		// disabled.
		SetBettingZone(false, false, false, false, false, false);
	}

	public void OnLeaveResult(object param)
	{
		SetBettingZone (false, false, false, false, false, false);
		UpdateRebetIcon (false, false, false, false, false);
	}

	public void OnEnterWaitGameClear(object param)
	{
	}

	public void OnEnterStart(object param)
	{

	}

	public void OnEnterBetting0(object param)
	{
	}

	public void OnEnterBetting1(object param)
	{
		
		// 내가 아니면 리턴
		if ( !GameDefine.IsPlayerMe )
			return;
		

		// The ContainsKey check avoids a KeyNotFoundException when the local player has no betting
		// entry.
		if ( BaccaratDataPool.Instance.PlayerBetting.ContainsKey(GameDefine.MyUSN) )
		{
			betAmountEnterBetting.Set( BaccaratDataPool.Instance.PlayerBetting[GameDefine.MyUSN].betting );
		}
	}

	public void OnLeaveBetting0(object param)
	{
		// ignoreActive true keeps the buttons visible but disabled, and each one gets HoverOut.
		SetBettingZone(false, false, false, false, false, true);
	}

	public void OnLeaveBetting1(object param)
	{
		SetBettingZone(false, false, false, false, false, true);
	}

	public void OnAssignPlayerBetting(Dictionary<int, BACCARAT.PLAYERBETTING> playerBetting)
	{
		if ( playerBetting.ContainsKey(GameDefine.MyUSN) )
		{
			BACCARAT.PLAYERBETTING player = playerBetting[GameDefine.MyUSN];
			// Both the dictionary key and the entry's USN must equal MyUSN; an entry stored under
			// another key is skipped.
			if ( player.USN == GameDefine.MyUSN )
			{
				this.Indication( player.betting.Player,
												 player.betting.PlayerPair,
												 player.betting.Tie,
												 player.betting.Banker,
												 player.betting.BankerPair );
			}
		}
	}

	public void OnAddPlayerBetting(BACCARAT.PLAYERBETTING data)
	{
	}

	public void OnUpdatePlayerBetting(BACCARAT.PLAYERBETTING data)
	{
		// 내가 아니면 리턴
		if ( !GameDefine.IsPlayerMe )
			return;
		
		
		if ( data.USN == GameDefine.MyUSN )
		{
			this.Indication(	data.betting.Player,
												data.betting.PlayerPair,
												data.betting.Tie,
												data.betting.Banker,
												data.betting.BankerPair );
		}
	}

	public void OnRemovePlayerBetting(int usn)
	{
	}

	public void OnClearPlayerBetting()
	{

	} 

	public void OnChangePlayerBetting(object param)
	{
		
	} 

	public void OnRcvResultNtf(object param)
	{
		Section ntf = param as Section;
		if ( ntf == null )
			return;

		UpdateRebetIcon (false, false, false, false, false);
	}

	public void OnRcvSnapShot(object param)
	{
		WorldState snapShot = param as WorldState;

		List<Marker> lst = snapShot.Markers;
		lst.Find( x => x.X == GameDefine.MyUSN );
	}

	void OnRcvBetRound(object param)
	{
		SlotList data = param as SlotList;
		List<SlotEntry> lstRound = data.Entries;
		int idxMaxCount = lstRound.Count;
		bool isFind = false;
		// Every entry is scanned, so if several match MyUSN the last one sets the icons. An icon
		// shows when its zone's Timing value is above zero: Timing.Player 500 and Timing.Tie 0
		// turn the player icon on and the tie icon off.
		for ( int nIndex = 0; nIndex < idxMaxCount; nIndex++ )
		{
			if ( lstRound[nIndex] != null )
			{
				if ( lstRound[nIndex].Index == GameDefine.MyUSN )
				{
					isFind = true;
					this.UpdateRebetIcon( lstRound[nIndex].Timing.Player > 0, lstRound[nIndex].Timing.PlayerPair > 0, lstRound[nIndex].Timing.Tie > 0, lstRound[nIndex].Timing.Banker > 0, lstRound[nIndex].Timing.BankerPair > 0 );
				}
			}
		}

		// With no matching entry all icons are cleared, so icons from an earlier round don't
		// linger.
		if ( false == isFind )
		{
			UpdateRebetIcon( false, false, false, false, false );
		}

	}
	// 배팅 존 오픈 결과 적용
	public void OnRcvStates(object param)
	{
		Switches data = param as Switches;
		if ( data == null )
		{
			return;
		}

		// Flags map by position: IsVisible to player, IsLocked to player pair, IsHidden to tie,
		// IsFrozen to banker, IsMuted to banker pair. ignoreActive defaults to false, so each zone
		// is either shown and enabled, or hidden and disabled.
		SetBettingZone(data.IsVisible, data.IsLocked, data.IsHidden, data.IsFrozen, data.IsMuted);
	}
	
	public void OnRcvBetButton(object param)
	{
		Tally data = param as Tally;
		if ( data == null )
		{
			return;
		}
	}

	public void OnRcvBetAmountNtf(object param)
	{
	}
	
	public void OnPlayerStandUpExit(object param)
	{
		// param must be a boxed int; any other type throws InvalidCastException.
		int usn = (int)param;
		
		if ( usn == GameDefine.MyUSN )
		{
			// Unlike leaving a betting phase, this also deactivates the zone GameObjects.
			SetBettingZone(false, false, false, false, false);
			UpdateRebetIcon(false, false, false, false, false);
		}
	}
	
	public void OnPlayerStandUp(object param)
	{
		int usn = (int) param;
		if ( usn == GameDefine.MyUSN )
		{
			SetBettingZone(false, false, false, false, false);
			UpdateRebetIcon(false, false, false, false, false);
		}
	}

	private void EnableBettingZone(BonusKind zone, bool value)
	{
	}

	private void ActiveBettingZone(BonusKind zone, bool value)
	{
	}

	private void SetBettingZoneButton(BonusKind zone, bool active, bool enable, bool ignoreActive = false )
	{
		// The zone value is used as the array index; zones beyond the array or with an empty slot
		// are ignored.
		if ( bettingButtons.Length > (int)zone )
		{
			if ( bettingButtons[(int)zone] != null )
			{
				if ( ignoreActive == false )
					CommonTools.SetActive(bettingButtons[(int)zone].gameObject, active);

				CommonTools.SetButtonEnable(bettingButtons[(int)zone].gameObject, enable);

				// Enabled buttons play their indicate effect; disabled ones get HoverOut.
				if ( enable == true )
				{
					bettingButtons[(int)zone].PlayIndicate();
				}

				if ( enable == false )
				{
					bettingButtons[(int)zone].HoverOut();
				}
			}
		}
	}
	
	private void Indication(long player, long playerpair, long tie, long banker, long bankerpair)
	{
	}

	private void ShowEdgeLight(BonusKind zone , bool show)
	{
		if ( this.bettingButtons.Length > (int)zone )
		{
			if ( bettingButtons[(int)zone] != null )
			{
				bettingButtons[(int)zone].ShowEdgeLight( show );
			}
		}
	}

	private void UpdateRebetIcon(bool player, bool playerpair, bool tie, bool banker, bool bankerpair)
	{
		// Indexes 0 to 4 are used with no bounds or null check, so bettingButtons needs at least
		// five non-null entries before this runs.
		bettingButtons[0].ShowRebetIcon(player);
		bettingButtons[1].ShowRebetIcon(playerpair);
		bettingButtons[2].ShowRebetIcon(tie);
		bettingButtons[3].ShowRebetIcon(banker);
		bettingButtons[4].ShowRebetIcon(bankerpair);
	}

	private void SetBettingZone(bool player, bool playerpair, bool tie, bool banker, bool bankerpair, bool ignoreActive = false)
	{
		// Each flag drives both the active and the enabled state of its zone.
		SetBettingZoneButton(BonusKind.PLAYER			, player	, player		, ignoreActive);
		SetBettingZoneButton(BonusKind.PLAYERPAIR	, playerpair, playerpair	, ignoreActive);
		SetBettingZoneButton(BonusKind.TIE				, tie		, tie			, ignoreActive);
		SetBettingZoneButton(BonusKind.BANKER			, banker	, banker		, ignoreActive);
		SetBettingZoneButton(BonusKind.BANKERPAIR	, bankerpair, bankerpair	, ignoreActive);
	}

	private void CheckBettingZone(long player, long playerpair, long tie, long banker, long bankerpair, bool ignoreActive = false)
	{
	}
}
