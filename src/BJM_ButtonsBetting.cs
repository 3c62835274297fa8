/*
 * Drives the betting-phase buttons from a playback state. SetStatus maps the gameplay status to
 * one visible button (deal, redeal or rebet). It enables that button only when the round is not
 * done and the status is not INIT. It enables reset only when the local player's first hand has a
 * bet. Each click handler returns while status.Looping is true and otherwise forwards a command
 * and place index to the game main. AutoBet waits a random delay and then bets if autoplay is on.
 */
using UnityEngine;
using System.Collections;
using App.Models;

public class BJM_ButtonsBetting : BJM_Buttons 
{
	[SerializeField] GameObject resetButton = null;
	[SerializeField] GameObject dealButton = null;
	[SerializeField] GameObject reDealButton = null;
	[SerializeField] GameObject reBetButton = null;
	[SerializeField] GameObject waiting = null;

	/// <summary>
	/// Looping works as the done lock read by Done and by every click handler.
	/// </summary>
	public PlaybackState status = new PlaybackState();
	
	void Start() 
	{
		ResetNewGame();
		
		ResetStatus();
	}
	
	public void ResetNewGame()
	{
		DisableAll();
		CommonTools.SetActive(waiting, false);
	}
	
	public void DisableAll() 
	{
		CommonTools.SetButtonEnable(resetButton, false);
		CommonTools.SetButtonEnable(dealButton, false);
		CommonTools.SetButtonEnable(reDealButton, false);
		CommonTools.SetButtonEnable(reBetButton, false);
	}
	
	public void ShowWaiting(bool show)
	{
		CommonTools.SetActive(waiting, show);
	}

	public void OnPlayerStandUp(int USN)
	{
		if(status == null)
		{
			return;
		}
		
		if(USN == GameDefine.MyUSN)
		{
			ResetStatus();
		}
	}
	
	void ResetStatus()
	{
		status.Level2 			= (int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_INIT;
		status.Paused 			= false;
		status.Looping 			= false;

		SetStatus(status);
	}
	
	public bool Done
	{
		get
		{
			if(status == null)
			{
				return false;
			}
			
			return status.Looping;
		}
	}
	
	public void SetStatus(PlaybackState status) 
	{
		if(status == null)
		{
			return;
		}

		if(this.status != status)
		{
			// A clone is stored unless the caller passed the stored instance itself.
			this.status = status.Clone() as PlaybackState;
		}

		// Statuses not listed in the switch keep the deal button as the visible one.
		GameObject firstActiveButton = dealButton;
		switch((BlackjackGameplayStatus)status.Level2)
		{
		case BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_INIT:
			firstActiveButton = dealButton;
			break;
		case BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_DEAL:
			firstActiveButton = dealButton;
			break;
		case BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REDEAL:
			firstActiveButton = reDealButton;
			break;
		case BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REBET:
			firstActiveButton = reBetButton;
			break;
		}
		
		CommonTools.SetActive(dealButton, firstActiveButton == dealButton);
		CommonTools.SetActive(reDealButton, firstActiveButton == reDealButton);
		CommonTools.SetActive(reBetButton, firstActiveButton == reBetButton);
		
		// Example: REDEAL with Looping false shows the redeal button and enables it. INIT shows
		// the deal button but leaves it disabled.
		CommonTools.SetButtonEnable(firstActiveButton, status.Looping == false && status.Level2 != (int)BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_INIT);
		
		bool bBet = false;
		BJM_Main game = GameModule.GameMain as BJM_Main;
		if(game == null)
		{
			// Without a game main the reset button keeps its previous enabled state.
			return;
		}

		BJM_Player player = game.FindPlayer(GameDefine.MyUSN) as BJM_Player;
		if(player != null)
		{
			// Only the first hand of the main place counts toward enabling reset.
			if(player.GetMainPlace().hands[0].betAmount > 0L)
			{
				bBet = true;
			}
		}
		
		CommonTools.SetButtonEnable(resetButton, status.Looping == false && bBet == true);		
	}

	void OnClickBettingButton(int placeIndex, BlackjackCommand button)
	{
		if(status.Looping == true)
		{
			return;
		}
		
		BJM_Main main = GameModule.GameMain as BJM_Main;
		if(null == main)
		{
			return;
		}
		
		main.OnClickBettingButton(placeIndex, button);
		StopCoroutine("AutoBet");
	}
	
	public void OnClickReset()
	{
		if(status.Looping == true)
		{
			return;
		}
		
		// -1 means the command applies to all places rather than one seat.
		OnClickBettingButton(-1, BlackjackCommand.BJM_CMD_RESET);
	}
	
	public void OnClickResetPlace(int placeIndex)
	{
		if(status.Looping == true)
		{
			return;
		}
		
		OnClickBettingButton(placeIndex, BlackjackCommand.BJM_CMD_RESET_PLACE);
	}
	
	public void OnClickBet()
	{
		if(status.Looping == true)
		{
			return;
		}
		
		OnClickBettingButton(-1, BlackjackCommand.BJM_CMD_BET);
	}

	public void OnClickX2(int place)
	{
		if(status.Looping == true)
		{
			return;
		}
		
		OnClickBettingButton(place, BlackjackCommand.BJM_CMD_BET_DOUBLEDOWN);
	}
	
	public IEnumerator AutoBet()
	{
		// The autoplay flag is checked after the 1 to 3 second wait, so turning it off during the
		// wait cancels the bet.
		yield return JOB.Manager.Instance.WaitForSeconds(Random.Range(1.0f, 3.0f));

		if(false == BJM_Define.AutoPlay)
		{
			yield break;
		}
		
		// INIT and any other status not listed do nothing.
		BlackjackGameplayStatus currStatus = (BlackjackGameplayStatus)status.Level2;
		switch(currStatus)
		{
		case BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_DEAL:
		case BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REDEAL:
		case BlackjackGameplayStatus.BJM_GAMEPLAY_STATUS_REBET:
			OnClickBet();
			break;
		}
	}
}
