/*
 * Abstract seat-level player that keeps a private clone of an ExtendedProfile and exposes its
 * fields as properties. Changes raise onX events, which an attached GamePlayerUI subscribes to
 * through AttachUI. When the seated player is the local user, the money and level setters also
 * push values to GameDefine, MyInfo and GameModule. SitDown installs the profile and resets turn
 * state; StandUp drops it, so IsValid turns false and OnUpdateUI stops early. Subclasses supply
 * the UI through GetUI.
 */
using System;
using System.Collections;
using UnityEngine;
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>
/// 유저 정보를 들고 있고, 캐릭터 위치 정보이 게임 캐릭터 데이터를 렌더링하는 부모 클래스.
/// 게임 내에서의 캐릭터 행동을 정의하며, 각 게임마다 상이하게 처리되기 때문에 이곳에서 기본 동작만 정의하고, 나머지는 자식 클래스에서 작성해야 함.
/// 각 게임별 UI 클래스를 상속해서 만들어야 함.
/// </summary>
public abstract class GamePlayer : GameWnd
{
	/// <summary>
	/// Seat index copied into ui.playerIdx by SetUI; it stays -1 until assigned.
	/// </summary>
	public int constSeatIDX = -1;

	public int UIPosition { get; set; }

	/// <summary>
	/// Private copy of the seated profile, set from a Clone and cleared by StandUp. Null means an
	/// empty seat, and getters then return 0, null or -1.
	/// </summary>
	private ExtendedProfile pi = null;
	protected bool isTurn = false;

	public System.Action<bool> onActive;
	public System.Action<string> onChangeNickName;

	public System.Action<string> onChangeAvatar;

	public System.Action<long> onChangeMoney;

	public System.Action<Grid, bool> onChangeLevelInfo;
	public System.Action<ExtendedProfile> onUpdatePlayerInfo;
	public System.Action<ProfileRecord> onUpdateGameUserInfo;

	public UnityEngine.GameObject RoomBossIcon { get { return GetUI() != null ? GetUI().RoomBossIcon : null; } }

	protected GamePlayer()
	{
	}

	protected abstract GamePlayerUI GetUI();

	#region Property

	public bool IsValid()
	{
		// A seat counts as occupied only while the profile's Code is positive; a null profile
		// gives 0.
		return 0 < GetUSN();
	}

	public int GetUSN()
	{
		return pi != null ? pi.Code : 0;
	}

	public string NickName
	{
		get { return pi != null ? pi.Subtitle : null; }
		set
		{
			// Stored and announced only when a profile exists and the value differs; ProfileImage
			// follows the same rule.
			if( pi != null )
				if (pi.Subtitle != value)
				{
					pi.Subtitle = value;
					if (null != onChangeNickName)
						onChangeNickName(value);
				}
		}
	}

	public string ProfileImage
	{
		get { return pi != null ? pi.Publisher : null; }
		set
		{
			if( pi != null )
				if (pi.Publisher != value)
				{
					pi.Publisher = value;
					if (null != onChangeAvatar)
						onChangeAvatar(value);
				}
		}
	}

	public long Money
	{
		get { return pi != null ? pi.Amount : 0; }
		set
		{
			// Negative amounts are clamped, e.g. -50 is stored and reported as 0. Unlike NickName,
			// onChangeMoney fires on every set, even with no profile.
			if(value < 0)
				value = 0;

			if( pi != null )
			{
				pi.Amount = value;
			}

			if (null != onChangeMoney)
				onChangeMoney(value);

			// For the local player, Amount + Total is pushed to GameModule; IsMe implies pi is
			// non-null.
			if(IsMe())
			{
				GameDefine.MyTableMoney = value;
				int msn = CommonTools.GetMSN(GameDataMan.Instance.GetGSSN());
				GameModule.Instance.SetMyMoney(msn, pi.Amount + pi.Total);
			}
		}
	}

	public long KeepMoney
	{
		get { return pi != null ? pi.Total : 0; }
		set
		{
			// Clamped like Money, but no event is raised; the GameModule push still sends Amount +
			// Total.
			if(value < 0)
				value = 0;

			if( pi != null )
				pi.Total = value;

			if(IsMe())
			{
				GameDefine.MyInfo.Total = value;
				int msn = CommonTools.GetMSN(GameDataMan.Instance.GetGSSN());
				GameModule.Instance.SetMyMoney(msn, pi.Amount + pi.Total);
			}
		}
	}

	public Grid LevelInfo
	{
		get { return pi != null ? pi.Dimensions : null; }
		set
		{
			if( pi != null )
				if ( pi.Dimensions != value )
					pi.Dimensions = value.Clone() as Grid;
					
			if(IsMe())
			{
				if(GameDefine.MyInfo.Dimensions != value)
				{
					GameDefine.MyInfo.Dimensions = value.Clone() as Grid;
					
					MyInfo.Instance.LevelUpReward = (value.IsActive) ? value.Duration : 0;
					MyInfo.Instance.Level = value.Rows;
					MyInfo.Instance.LevelGrade = value.Columns;
				}
			}
		
			if (null != onChangeLevelInfo)
				onChangeLevelInfo(value, IsMe());
		}
	}

	
	#endregion // Property

	public ExtendedProfile CurrentPlayerInfo
	{
		get { return pi; }
		set
		{
			if(value == null)
				return;
			
			// The profile is cloned, then Money, KeepMoney and LevelInfo are reassigned through
			// their setters for their side effects: clamping, events and the local-player updates.
			// A null value leaves the current profile in place.
			pi = value.Clone() as ExtendedProfile;
			
			Money		= value.Amount;
			KeepMoney	= value.Total;
			LevelInfo	= value.Dimensions;
			
			if (null != onUpdatePlayerInfo)
				onUpdatePlayerInfo(pi);
		}
	}
	
	public bool IsMe()	{ return IsValid() && GetUSN() == GameDefine.MyUSN; }

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	public override void SetActive(bool value)
	{
		base.SetActive(value);

		if(null != onActive)
			onActive(value);
	}

	#region Game behavior

	public virtual void ResetNewGame()
	{
		SetTurn(false);
		Invalidate();
	}

	public virtual void Clear()
	{
	}

	public virtual void SitDown( ExtendedProfile playerInfo, bool isOnJoin )
	{
		SetActive(true);

		// The seat is activated and its UI reset before the profile is set, so the events raised
		// by CurrentPlayerInfo reach a freshly reset UI.
		GamePlayerUI ui = GetUI();
		if(ui != null)
			ui.InitializeUIStatus();

		CurrentPlayerInfo = playerInfo;
		SetState( (int)GameUserState.USER_SITLOCKUP );

		ResetNewGame();
		Invalidate();
	}

	public virtual void StandUp()
	{
		// Cleared before Invalidate so OnUpdateUI sees an invalid player and returns early.
		pi = null;
		SetActive( false );
		Invalidate();
	}

	public virtual bool IsEnableStandUp()
	{
		return !IsGameJoiner();
	}

	public int GetState()
	{
		return (pi != null) ? pi.Beta : -1;
	}

	public void SetState(int state)
	{
		SetState( state, 0, 0 );
	}

	public void SetState( int state, float stateTime )
	{
		SetState( state, stateTime, stateTime );
	}

	/// <summary>
	/// 이벤트가 필요할 경우 오버라이딩 해서 사용.
	/// </summary>
	public virtual void SetState( int state, float stateTime, float remainTime )
	{
		if(pi != null)
			pi.Beta = state;
	}

	public bool IsPlaying()
	{
		// Beta is tested as a bit mask for USER_PLAYING, while IsGameJoiner compares it to
		// USER_SITIN exactly.
		return IsValid() && (((int)GameUserState.USER_PLAYING & pi.Beta) > 0);
	}
	
	
	public bool IsGameJoiner()
	{
		return IsPlaying() || ((IsValid() == true) ? (pi.Beta == (int)GameUserState.USER_SITIN) : false);
	}

	public bool IsExitRegist( int exitRegist )
	{
		return pi != null && pi.Gamma == exitRegist;
	}

	public void SetExitRegist( int exitRegist )
	{
		if(pi != null)
			pi.Gamma	= exitRegist;

		// Icons are set even with no profile; any value other than observe or exit registration
		// hides both.
		GamePlayerUI ui = GetUI();
		if( null != ui ) {
			if((int)ExitRegistrationState.OBSERVE_REGISTERED == exitRegist) {
				CommonTools.SetActive(ui.ObserveReserveIcon, true);
				CommonTools.SetActive(ui.ExitReserveIcon, false);
			} else if((int)ExitRegistrationState.EXIT_REGISTERED == exitRegist) {
				CommonTools.SetActive(ui.ObserveReserveIcon, false);
				CommonTools.SetActive(ui.ExitReserveIcon, true);
			} else { // NONE == exitRegist
				CommonTools.SetActive(ui.ObserveReserveIcon, false);
				CommonTools.SetActive(ui.ExitReserveIcon, false);
			}
		}
	}

	public virtual void SetTurn( bool isTurn )
	{
		this.isTurn = isTurn;

		Invalidate();
	}

	public void SetDisconnect(bool isDisconnect)
	{
		if(pi != null)
			pi.IsHidden = isDisconnect;
	}

	#endregion

	#region EffectEvent

	public virtual void OnRcvChatting(string msg)
	{
		// The string-based StartCoroutine is what lets StopCoroutine by name cancel an earlier
		// bubble, so a new message restarts the timer.
		StopCoroutine("ShowChattingBubble");
		Coroutine co = StartCoroutine("ShowChattingBubble", msg);
	}

	private IEnumerator ShowChattingBubble(string msg)
	{
		GamePlayerUI ui = GetUI();
		if(ui == null)
			yield break;
		if(ui.ChattingBubble != null)
		{
			CommonTools.SetActive(ui.ChattingBubble, true);
			if(ui.ChattingBubbleAni != null)
				CommonTools.PlayAnimation(ui.ChattingBubbleAni);

			if(ui.ChattingBubbleLabel != null)
				ui.ChattingBubbleLabel.text = msg;

			yield return new WaitForSeconds(ui.ChattingBubbleShowTime);
			CommonTools.SetActive(ui.ChattingBubble, false);
		}
	}
	
	public void OnRcvEmoticon(int emoticon)
	{
		StopCoroutine("ShowEmoticon");
		Coroutine co = StartCoroutine("ShowEmoticon", emoticon);
	}
	
	private IEnumerator ShowEmoticon(int emoticon)
	{
		GamePlayerUI ui = GetUI();
		if(ui == null)
			yield break;
		
		if(ui.Emoticons != null)
		{
			for(int i = 0; i < ui.Emoticons.Length; i++)
				CommonTools.SetActive(ui.Emoticons[i], false);
			
			// Only the icon whose index equals emoticon is shown: 2 with five icons shows icon 2,
			// while 7 or -1 leaves all hidden.
			for(int i = 0; i < ui.Emoticons.Length; i++)
				if(emoticon == i)
					CommonTools.SetActive(ui.Emoticons[i], true);
		}
	}

	/// <summary>
	/// 환전 이펙트. 
	/// </summary>
	public virtual IEnumerator ShowRefill(long refillMoney)
	{
		// As an iterator this does nothing until the caller runs it, e.g. with StartCoroutine.
		GamePlayerUI ui = GetUI();
		if(ui == null)
			yield break;

		CommonTools.SetActive(ui.RefillEffect, true);

		yield return new WaitForSeconds(ui.RefillEffectShowTime);

		CommonTools.SetActive(ui.RefillEffect, false);
	}
	#endregion // EffectEvent

	/// <summary>
	/// UI를 최초 등록하기 때문에 UI간의 자리 이동(데이터가 이미 초기화된 상태)시 주의 할 것.
	/// </summary>
	public virtual void SetUI( GamePlayerUI ui, int uiPosition )
	{
		// UIPosition is recorded even for a null ui. Handlers are added on top of any already
		// attached, so pair each AttachUI with DeatchUI.
		UIPosition = uiPosition;

		if( null == ui ) return;
		ui.playerIdx = constSeatIDX;
		AttachUI( ui );
		Invalidate();
	}

	public virtual void AttachUI( GamePlayerUI ui )
	{
		// Event New-Delete
		onActive 	+= ui.SetActive;
		onChangeNickName	+= ui.OnChangeNickName;
		onChangeAvatar	+= ui.OnChangeAvatar;
		onChangeMoney	+= ui.OnChangeMoney;
		onChangeLevelInfo	+= ui.OnChangeLevelInfo;
		onUpdatePlayerInfo	+= ui.OnUpdatePlayerInfo;
	}

	// Event New-Delete
	public virtual void DeatchUI( GamePlayerUI ui )
	{
		// Removes exactly the handlers AttachUI added, so a UI moved elsewhere stops receiving
		// this player's events.
		onActive 	-= ui.SetActive;
		onChangeNickName	-= ui.OnChangeNickName;
		onChangeAvatar	-= ui.OnChangeAvatar;
		onChangeMoney	-= ui.OnChangeMoney;
		onChangeLevelInfo	-= ui.OnChangeLevelInfo;
		onUpdatePlayerInfo	-= ui.OnUpdatePlayerInfo;
	}

	// Swao 시 UI 뿐만 아니라 데피 상태도 swap을 해줘야 최종적으로 원하는 효과를 줄수 있음.
	public virtual void SwapUIStatus( GamePlayerUI swapUI )
	{
		GamePlayerUI ui = GetUI();
		if(ui != null)
			ui.SwapUIStatus( swapUI );
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();

		if( !IsValid() ) return;	// 기존 유저 정보가 정리된 뒤의 데이터 접근을 막음.

		GamePlayerUI ui = GetUI();
		if(ui == null)
			return;
	}
}
