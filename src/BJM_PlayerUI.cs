/*
 * Drives one blackjack seat's widgets: mode-dependent nickname and avatar styling, turn
 * highlighting, choice animations with sounds, the turn timer, win or loss money popups, a
 * waiting-invitee placeholder, and purchasable table items that can be thrown toward a point. Mode
 * and turn both feed UpdateNickNameColor, so changing either through Mode, Turn, ChangeMode or
 * SetTurn restyles the seat at once. ShowSitDownEffect, ShowGetMoney and ThrowTableStuff are
 * coroutines and must be started by the caller. ThrowTableStuff asks the game flow to advance when
 * it finishes in the table-stuff state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JOB;

public class BJM_PlayerUI : GamePlayerUI
{
	public enum UIMode
	{
		Main,
		Multi
	}

	/// <summary>
	/// Starts as Main and is applied to the widgets by Start through ChangeMode.
	/// </summary>
	UIMode mode = UIMode.Main;
	
	bool isMe = false;

	/// <summary>
	/// Writing this field directly skips UpdateNickNameColor, so the nickname keeps its old color;
	/// Turn and SetTurn restyle it.
	/// </summary>
	public bool turn = false;

	[System.Serializable]
	class UIModeInfo
	{
		public GameObject meEffect;
		
		public Color nickNameColor = Color.white;
		public Vector3 nickNamePos = Vector3.zero;

		public Color avatarColor = Color.white;
	}

	[SerializeField]
	UIModeInfo mainMode = new UIModeInfo();
	[SerializeField]
	UIModeInfo multiMode = new UIModeInfo();

	[SerializeField]
	UITimeSlider turnTimer;

	[SerializeField]
	UnityEngine.Animation choiceHit;
	[SerializeField]
	UnityEngine.Animation choiceStand;
	[SerializeField]
	UnityEngine.Animation choiceSplit;
	[SerializeField]
	UnityEngine.Animation choiceDoubledown;

	[SerializeField]
	GameObject getMoney;
	
	[SerializeField]
	UILabel getMoneyLabel;

	[SerializeField]
	Color nickNameTurnColor = Color.white;
	[SerializeField]
	Color getMoneyPlusColor = Color.yellow;
	[SerializeField]
	Color getMoneyMinusColor = Color.green;

	[SerializeField]
	GameObject inviteFriendButton;

	[System.Serializable]
	class Invitee
	{
		public GameObject gameObject;
		
		public UserAvatar avatar;
		public UILabelEllipsis	nickNameLabel;
		public UILabel	moneyLabel;
	}

	[SerializeField]
	Invitee invitee = new Invitee();

	[SerializeField]
	UnityEngine.Animation sitDownEffect;

	[SerializeField]
	BJM_TableStuff[] tableStuffs;
	
	/// <summary>
	/// Slots are handed out in match order by ShowTableStuffChoice, so the number of matched items
	/// must not exceed this array's length.
	/// </summary>
	[SerializeField]
	Vector3[] tableStuffPos = new Vector3[2];

	public UIMode Mode
	{
		get
		{
			return mode;
		}

		set
		{
			mode = value;

			UpdateNickNameColor();
		}
	}

	public bool Turn
	{
		get
		{
			return turn;
		}

		set
		{	
			turn = value;

			UpdateNickNameColor();
		}
	}

	/// <summary>
	/// Applies the stored mode and seat ownership so labels and effects match their defaults, then
	/// hides every table item and the invitee panel until they are asked for.
	/// </summary>
	void Start()
	{
		if (turnTimer != null) 
		{
			turnTimer.SetAudioClip(BJM_Sound.PlayerTimer);
		}

		ChangeMode(mode, isMe);
		
		HideTableStuffs();

		if (invitee != null)
			CommonTools.SetActive(invitee.gameObject, false);
	}
	
	public override void InitializeUIStatus()
	{
		base.InitializeUIStatus();

		CommonTools.SetActive(inviteFriendButton, false);

		ResetNewGame();
	}
	
	/// <summary>
	/// Hides the timer, all four choice animations and the money popup, and clears the turn
	/// highlight.
	/// </summary>
	public void ResetNewGame()
	{
		if(turnTimer != null) turnTimer.ActiveSlider(false);

		CommonTools.SetActive(choiceHit, false);
		CommonTools.SetActive(choiceStand, false);
		CommonTools.SetActive(choiceSplit, false);
		CommonTools.SetActive(choiceDoubledown, false);
		
		CommonTools.SetActive(getMoney, false);

		SetTurn(false);
	}
	
	/// <summary>
	/// Example: Multi with isMe true shows the invite button and multiMode.meEffect and hides the
	/// money label and mainMode.meEffect; Main with isMe false shows the money label and neither
	/// effect.
	/// </summary>
	public void ChangeMode(UIMode mode, bool isMe)
	{
		this.mode = mode;
		this.isMe = isMe;
		
		CommonTools.SetActive(AvatarContainer, true);
		
		CommonTools.SetActive(NickName, true);

		CommonTools.SetActive(MoneyLabel, (mode == UIMode.Main));

		CommonTools.SetActive(inviteFriendButton, (mode == UIMode.Multi) && isMe);

		// The conditional reduces to mode being Main and isMe being true.
		CommonTools.SetActive(mainMode.meEffect, (mode == UIMode.Main && isMe) ? isMe : false);
		CommonTools.SetActive(multiMode.meEffect, (mode == UIMode.Multi && isMe));
		
		UpdateNickNameColor();
	}

	/// <summary>
	/// A positive id swaps the normal seat widgets for the invitee panel, filled from the observer
	/// whose Ordinal matches, with a localized waiting text. If no observer matches, the method
	/// returns and leaves the UI unchanged. Zero or a negative id restores the normal widgets
	/// through ChangeMode with the current mode.
	/// </summary>
	public void SetFirstInvitee(int inviteeUSN)
	{
		if(invitee == null) return;

		if(inviteeUSN > 0)
		{
			App.Models.Attribute user = GameModule.Observers.Find(x => x.Ordinal == inviteeUSN);
			if(user == null) return;

			CommonTools.SetActive(AvatarContainer, false);
			CommonTools.SetActive(NickName, false);
			CommonTools.SetActive(MoneyLabel, false);

			if(invitee != null)
				CommonTools.SetActive(invitee.gameObject, true);

			if(invitee.avatar != null)	
			{
				CommonTools.SetActive(invitee.avatar.gameObject, true);
				
				invitee.avatar.SetAvatar(user.Description);
			}

			if(invitee.nickNameLabel != null)	
			{
				CommonTools.SetActive(invitee.nickNameLabel.gameObject, true);
				
				invitee.nickNameLabel.text = user.Name;
			}
				
			if(invitee.moneyLabel != null)	
			{
				CommonTools.SetActive(invitee.moneyLabel.gameObject, true);
				
				invitee.moneyLabel.text = SettingSystem.Instance.Localize("BlackjackMission.FirstInviteeWaiting");
			}
		}
		else
		{
			ChangeMode(mode, isMe);
			
			if(invitee != null)
				CommonTools.SetActive(invitee.gameObject, false);
		}
	}
	
	/// <summary>
	/// The seat's collider is off while the animation plays, so clicks on it are blocked. The wait
	/// is the length of the component's default clip plus 0.1 s, which is not necessarily the named
	/// clip that was played; with no sitDownEffect it is just 0.1 s.
	/// </summary>
	public IEnumerator ShowSitDownEffect()
	{
		GetComponent<Collider>().enabled = false;

		if(isMe)
			CommonTools.PlayAnimation(sitDownEffect, "Avatar_In_me");
		else
			CommonTools.PlayAnimation(sitDownEffect, "Avatar_In_others");

		float effectTime = 0.0f;

		if(sitDownEffect != null)	
			effectTime += sitDownEffect.clip.length;

		yield return Manager.Instance.WaitForSeconds(effectTime + 0.1f);

		GetComponent<Collider>().enabled = true;
	}


	public void SetTurn(bool turn)
	{
		this.turn = turn;
		
		UpdateNickNameColor();
	}
	
	/// <summary>
	/// The turn color overrides the mode's nickname color, but the label position and the avatar
	/// tint always come from the mode.
	/// </summary>
	void UpdateNickNameColor()
	{
		UIModeInfo modeInfo = mainMode;
		
		if(mode == UIMode.Multi) 
			modeInfo = multiMode;
		
		if(NickNameLabel != null)
		{
			if(NickNameLabel.Label != null)
			{
				NickNameLabel.Label.color = (turn) ? nickNameTurnColor : modeInfo.nickNameColor;
			
				NickNameLabel.transform.localPosition = modeInfo.nickNamePos;
			}
		}
		
		if(Avatar != null)
		{	
			if(Avatar.spriteAvatar != null)
				Avatar.spriteAvatar.color = modeInfo.avatarColor;	
		}	
		
		if(Avatar != null)
		{	
			if(Avatar.wwwAvatar != null)
				Avatar.wwwAvatar.color = modeInfo.avatarColor;	
		}	
	}

	/// <summary>
	/// Each of the four choices plays its own animation and sound; any other value does nothing.
	/// </summary>
	public void ShowChoice(App.Models.BlackjackChoice choice)
	{
		switch(choice)
		{
		case App.Models.BlackjackChoice.BJM_CHOICE_HIT:
			CommonTools.PlayAnimation(choiceHit);
			
			AudioSource PlayedAudioSource = SoundSystem.Instance.PlaySound(BJM_Sound.Hit);
			break;
		case App.Models.BlackjackChoice.BJM_CHOICE_STAND:
			float	ani = CommonTools.PlayAnimation(choiceStand);
			
			AudioSource PlayedAudioSource1 = SoundSystem.Instance.PlaySound(BJM_Sound.Stand);
			break;
		case App.Models.BlackjackChoice.BJM_CHOICE_SPLIT:
			ani = CommonTools.PlayAnimation(choiceSplit);
			
			AudioSource PlayedAudioSource2 = SoundSystem.Instance.PlaySound(BJM_Sound.Split);
			break;
		case App.Models.BlackjackChoice.BJM_CHOICE_DOUBLEDOWN:
			CommonTools.PlayAnimation(choiceDoubledown);
			
			AudioSource PlayedAudioSource3 = SoundSystem.Instance.PlaySound(BJM_Sound.Doubledown);
			break;
		}
	}

	/// <summary>
	/// The slider is given the total time and the elapsed time, for example time 15 and remainTime
	/// 10 start it at 5. The tick sound is on only for the player's own seat.
	/// </summary>
	public void ShowChoiceTimer(float time, float remainTime, bool isMe)
	{
		CommonTools.SetActive(turnTimer, true);

		if(turnTimer != null)
		{
			turnTimer.UseTimerSound = isMe;
			turnTimer.ShowSlider(time, time - remainTime);
		}
	}
	
	public void HideChoiceTimer()
	{
		CommonTools.SetActive(turnTimer, false);

		if(turnTimer != null)
			turnTimer.ActiveSlider(false);
	}

	/// <summary>
	/// A zero amount does nothing and waits for nothing. Otherwise the popup plays the win or lose
	/// clip, waits that clip's length and hides the popup. Without an Animation component or a
	/// label, animTime stays 0, so the popup is hidden after a zero-second wait.
	/// </summary>
	public IEnumerator ShowGetMoney(long money)
	{
		if(money != 0L)
		{
			float animTime = 0.0f;
			
			if(getMoney != null)
			{
				if(getMoney.GetComponent<UnityEngine.Animation>() != null)
				{
					if(getMoneyLabel != null)
					{
						string moneyStr = CommonTools.MoneyFormat(money, GameDefine.GameMoneyCurrency, MoneyType.Normal, true, false);
						
						// Zero is excluded above, so this branch means a gain: it adds the plus
						// sign and uses the plus color.
						if(money >= 0L)
						{
							moneyStr = "+" + moneyStr;
							
							getMoneyLabel.color = getMoneyPlusColor;
							
							CommonTools.PlayAnimation(getMoney.GetComponent<UnityEngine.Animation>(), "ani_GetMoney");
							
							animTime = getMoney.GetComponent<UnityEngine.Animation>()["ani_GetMoney"].clip.length;
						}
						else
						{
							getMoneyLabel.color = getMoneyMinusColor;
							
							CommonTools.PlayAnimation(getMoney.GetComponent<UnityEngine.Animation>(), "ani_LoseMoney");	
							
							animTime = getMoney.GetComponent<UnityEngine.Animation>()["ani_LoseMoney"].clip.length;
						}
						
						getMoneyLabel.text = moneyStr;	
					}
					
				}
			}
			
			yield return Manager.Instance.WaitForSeconds(animTime);
			
			CommonTools.SetActive(getMoney, false);
		}
	}

	/// <summary>
	/// Forwards this seat's playerIdx; nothing happens if the current game main is not a BJM_Main.
	/// </summary>
	public void OnClickPlayer()
	{
		BJM_Main gameMain = GameModule.GameMain as BJM_Main;
		if(gameMain != null)
			gameMain.OnClickPlayer(playerIdx);
	}

	public void OnClickInviteFriend()
	{
		BJM_Main gameMain = GameModule.GameMain as BJM_Main;
		if(gameMain != null)
			gameMain.OnClickInvitePlace(playerIdx);
	}


	public void HideTableStuffs()
	{
		if(tableStuffs == null) return;
		
		for(int i=0; i<tableStuffs.Length; i++)
		{
			CommonTools.SetActive(tableStuffs[i], false);
		}
	}
	
	/// <summary>
	/// Each snapshot's Index is cast to TableStuff and matched against the configured items. Every
	/// match takes the next position slot, shows its Stamp as the price, and is activated. Example:
	/// snapshots for items A then B place A at tableStuffPos[0] and B at tableStuffPos[1].
	/// </summary>
	public void ShowTableStuffChoice(List<App.Models.Snapshot> stuffs)
	{
		if(tableStuffs == null) return;
		
		HideTableStuffs();
		
		int idx = 0;
		for(int i=0; i<stuffs.Count; i++)
		{
			App.Models.Snapshot stuff = stuffs[i];
			
			for(int j=0; j<tableStuffs.Length; j++)
			{
				if(tableStuffs[j] == null) continue;
				
				if(tableStuffs[j].tableStuffValue == (App.Models.TableStuff)stuff.Index)
				{
					tableStuffs[j].gameObject.transform.localPosition = tableStuffPos[idx++];
					
					if(tableStuffs[j].priceLabel != null)
						tableStuffs[j].priceLabel.text = stuff.Stamp.ToString();
					
					CommonTools.SetActive(tableStuffs[j].priceObject, true);
					CommonTools.SetActive(tableStuffs[j], true);
				}
			}
		}
	}
	
	/// <summary>
	/// Sends request 32 with the item value in Amount only when that item's object is currently
	/// active, i.e. it was offered by ShowTableStuffChoice.
	/// </summary>
	public void OnClickTableStuff(App.Models.TableStuff tableStuffValue)
	{
		if(tableStuffs == null) return;
		
		for(int i=0; i<tableStuffs.Length; i++)
		{
			if(tableStuffs[i].tableStuffValue != tableStuffValue) continue;
				
			if(tableStuffs[i].gameObject != null)
			{
				if(tableStuffs[i].gameObject.activeSelf == true)
				{
					App.Models.Delta send = new App.Models.Delta();
					send.Amount = (int)tableStuffValue;
					GameNetwork.Send(App.Models.GroupId.IGA_C2S_REQ_BJM, 32u, send);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first matching item and, as a side effect, hides its price tag so a clone made
	/// from it carries no price.
	/// </summary>
	GameObject GetTableStuff(App.Models.TableStuff tableStuffValue)
	{
		if(tableStuffs == null) return null;
		
		for(int i=0; i<tableStuffs.Length; i++)
		{
			if(tableStuffs[i].tableStuffValue == tableStuffValue)
			{
				CommonTools.SetActive(tableStuffs[i].priceObject, false);
				
				return tableStuffs[i].gameObject;
			}
		}
		
		return null;
	}
	
	AudioClip GetTableStuffSound(App.Models.TableStuff tableStuffValue)
	{
		if(tableStuffs == null) return null;
		
		for(int i=0; i<tableStuffs.Length; i++)
		{
			if(tableStuffs[i].tableStuffValue == tableStuffValue)
			{
				return tableStuffs[i].sound;
			}
		}
		
		return null;
	}

	[SerializeField]
	GameObject tableStuffThrow;
	
	[SerializeField]
	GameObject tableStuffReceive;
	
	/// <summary>
	/// Returns a world-space point, Vector3.zero when no receive anchor is set.
	/// </summary>
	public Vector3 GetTableStuffReceivePos()
	{
		if(tableStuffReceive != null)
			return tableStuffReceive.transform.position;
		
		return Vector3.zero;
	}
	
	/// <summary>
	/// With these defaults a throw takes 1.5 s before the clone is destroyed.
	/// </summary>
	[SerializeField]
	float tableStuffThrowMoveTime = 0.5f;
	[SerializeField]
	float tableStuffThrowShowTime = 1.0f;
	[SerializeField]
	iTween.EaseType tableStuffThrowEaseType = iTween.EaseType.easeOutCubic;
	/// <summary>
	/// Hides the offered items, clones the matching one under tableStuffThrow, tweens the clone to
	/// receivePos, plays the item's sound, waits move time plus show time, then destroys the clone.
	/// If no item matches, nothing is thrown and the flow is not advanced.
	/// </summary>
	public IEnumerator ThrowTableStuff(App.Models.TableStuff tableStuffValue, Vector3 receivePos)
	{
		HideTableStuffs();
		
		GameObject stuffObj = GetTableStuff(tableStuffValue);
		if(stuffObj != null)
		{
			GameObject throwObj = NGUITools.AddChild(tableStuffThrow, stuffObj);
			if(throwObj != null)
			{
				CommonTools.SetActive(tableStuffThrow, true);
				
				CommonTools.SetActive(throwObj, true);
				iTween.MoveTo(throwObj, iTween.Hash("position", receivePos, "time", tableStuffThrowMoveTime, "easeType", tableStuffThrowEaseType));
				Manager.Instance.AddiTweenTargetObject(throwObj);
				
				SoundSystem.Instance.PlaySound(GetTableStuffSound(tableStuffValue));

				yield return Manager.Instance.WaitForSeconds(tableStuffThrowMoveTime + tableStuffThrowShowTime);
					
				Destroy(throwObj);
					
				if(GameModule.GameMain != null)
				{
					// Advances only while the game is still in the table-stuff state, so a state
					// change during the wait is not overridden.
					if(GameModule.GameMain.CurrentGameState == GameState.GS_TABLESTUFF)
						GameModule.GameMain.NextFlowStateReq(GameState.GS_TABLESTUFF);
				}	
			}
		}
	}
}
