/*
 * Runs the client side of a baccarat table. Player input (betting zones, the pass, reset, deal and
 * rebet buttons, seat and chance-game picks) becomes requests sent through GameNetwork. Server
 * packets for the Baccarat group are handled one at a time in a coroutine gated by JOB.Manager's
 * runningJob flag. Each packet is parsed, applied to BaccaratDataPool and the seated GamePlayer
 * objects, and re-raised by name through BaccaratCallback for UI listeners. State entry and exit
 * hooks start, stop and clear betControl, a local bet mirror used only when useBetControl is set.
 * Messages that betControl produces are flagged (Active or Enabled false) so the receive handlers
 * can tell them apart from server copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DrareVo.Common;
using App.Models;

public class BaccaratMain : GameMain
{
	private const string LP = "BaccaratMain ] ";
	///////////////////////////////////////////////////////////////////////////
	/// Private Types
	///////////////////////////////////////////////////////////////////////////
	#region ...
	private enum RESULT_EFFECT
	{
		/// <summary>
		/// Each value is an index into winner_effect; ShowResult and OnLeaveResult address the
		/// array by these numbers, so the inspector array must follow the same order.
		/// </summary>
		RESULT_PLAYER = 0,
		RESULT_PLAYERPAIR,
		RESULT_TIE,
		RESULT_BANKER,
		RESULT_BANKERPAIR,
		RESULT_PLAYERPAIR_LOSE,
		RESULT_BANKERPAIR_LOSE,
		RESULT_CHANCE_PLAYER,
		RESULT_CHANCE_BANKER,
		/// <summary>
		/// RESULT_MAX is the count of effects (9) and bounds the loops that hide every effect, so
		/// winner_effect needs at least this many entries.
		/// </summary>
		RESULT_MAX
	}

	/// <summary>
	/// Tag numbers for outgoing requests and incoming notifications; the receive switch in
	/// RcvGameZalderen only sees tags that arrive on GroupId.Baccarat.
	/// </summary>
	private static class Protocol
	{
		public const uint STS_SNAPSHOT = 1;
		public const uint STS_RECONNECT_GAMEINFO = 2;
		/// <summary>
		/// SITDOWN shares the value 3 with BCR_CHANCEGAME_NTF, but it is only sent on GroupId.Room,
		/// so it never reaches the Baccarat receive switch.
		/// </summary>
		public const uint SITDOWN = 3;
		public const uint BCR_CHANCEGAME_NTF = 3;
		public const uint CHANCEGAME_SELECT_PB_REQ = 4;
		public const uint BCR_CHANCEGAME_SELECT_PB_NTF = 5;
		public const uint BCR_SHUFFLE = 6;
		public const uint BCR_BET_ROUND = 7;
		public const uint BETCHIP = 8;
		/// <summary>
		/// BUTTON is the outgoing tag and BCR_BUTTONCTRL the incoming one; both are 9. The Tally
		/// sent with BUTTON carries 0 pass, 1 reset, 2 deal, 3 rebet, 4 rebet double, or 5 plus a
		/// zone index to cancel that zone.
		/// </summary>
		public const uint BUTTON = 9;
		public const uint BCR_BUTTONCTRL = 9;
		public const uint BCR_BETCHIP_NTF = 10;
		public const uint BCR_BETERROR = 11;
		public const uint BCR_DEAL_CARD = 12;
		public const uint BCR_DEAL_HIDDEN = 13;
		public const uint BCR_RESULT_NTF = 14;
		public const uint STS_DEALERGUIDE = 15;
		public const uint STS_DEALERACTION = 16;
		public const uint STS_STANDUP_NTF = 17;
		public const uint STS_GAMESTATE = 18;
		public const uint STS_ADVICE_NTF = 20;
		public const uint BCR_TABLE_STUFF_CHOICE_REQ = 21;
		public const uint BCR_TABLE_STUFF_NTF = 23;
		public const uint BCR_PLAYERINFO_NTF = 24;
		public const uint BCR_BETCHIP_MOD_NTF = 25;
		public const uint BCR_BETINFO_MOD_NTF = 26;
	}
	#endregion

	///////////////////////////////////////////////////////////////////////////
	/// Constants
	///////////////////////////////////////////////////////////////////////////
	#region ...
	const int BETTINGZONECOUNT = 5;
	#endregion

	///////////////////////////////////////////////////////////////////////////
	/// Public UI Instances
	///////////////////////////////////////////////////////////////////////////
	#region ...

	/// 승리연출 이펙트용
	[SerializeField]
	private GameObject[] winner_effect;
	/// Chips.
	[SerializeField]
	private BettingChip bettingChip = null;
	/// Player UI.
	[SerializeField]
	private BaccaratPlayerUIRoot playerUIRoot = null;
	/// Player UI.
	[SerializeField]
	private BaccaratPlayerRoot playerRoot = null;
	/// 자리앉기
	[SerializeField]
	private BaccaratSeatRoot seatRoot = null;
    /// 베팅
    [SerializeField]
    private BaccaratPlayButtonsRoot playButtonsRoot = null;
	/// 조언
	[SerializeField]
	private BaccaratAdviceRoot adviceRoot = null;
	/// <summary>
	/// Played by ShowResult only when the result belongs to a chance game.
	/// </summary>
	[SerializeField]
	private AudioClip chanceGameWinSound = null;

	/// <summary>
	/// Seat count; Awake copies it into constMaxPlayer, which bounds every seat loop in this class.
	/// </summary>
	[SerializeField]
	private int PLAYERCOUNT = 7;
	/// <summary>
	/// Seconds that OnRcvResultNtf waits after showing the result before it asks for GS_RESULT.
	/// </summary>
	[SerializeField]
	private float resultTime = 4f;
	/// <summary>
	/// Start copies this into BaccaratDataPool so the packet handlers, which read the pool's copy,
	/// agree with the betControl calls gated here.
	/// </summary>
	[SerializeField]
	private bool useBetControl = false;		//! true = 클라 베팅 처리 방식, false = 서버 베팅 처리 방식

	#endregion

	#region ...
	//! 참여 중 난입동안은 자신의 턴이 오더라도 조작 불가
	private bool isOnJoin = false; // 난입 상태를 나타내는
	/// <summary>
	/// Set from the reconnect flag in OnJoinRoom and cleared when the next round reaches GS_START.
	/// </summary>
	public bool IsOnJoin
	{
		get
		{
			return isOnJoin;
		}
	}

	/// 전 전판의 베팅 기록
	private BACCARAT.BetAmount m_Prev1 = new BACCARAT.BetAmount();

	/// 바로 전판의 베팅 기록
	private BACCARAT.BetAmount m_Prev2 = new BACCARAT.BetAmount();

	/// 현재 검증 값(서버 측)
	private BACCARAT.BetAmount m_Curr1 = new BACCARAT.BetAmount();

	/// 현재 검증 값(클라 측)
	private BACCARAT.BetAmount m_Curr2 = new BACCARAT.BetAmount();
	#endregion

	#region ...
	/// <summary>
	/// Receives the two previous-round and two current verification records in InitBetControl; it
	/// is driven only when useBetControl is true.
	/// </summary>
	private BaccaratBetControl betControl = new BaccaratBetControl();
	#endregion

	#region ...
	/// For interface
	public System.Action<int> onPlayerHandNumber;
	/// For interface
	public System.Action<int> onBankerHandNumber;
	#endregion
	///////////////////////////////////////////////////////////////////////////
	/// Methods
	///////////////////////////////////////////////////////////////////////////

	// UnityScript
	#region ...
	protected override void Awake()
	{
		// The data pool events are wired here, before Start, so the snapshot that fills the pool
		// is already relayed to UI listeners by the On*PlayerBetting methods.
		base.Awake();

		BaccaratDataPool.Instance.onAssignPlayerBetting += this.OnAssignPlayerBetting;
		BaccaratDataPool.Instance.onAddPlayerBetting += this.OnAddPlayerBetting;
		BaccaratDataPool.Instance.onUpdatePlayerBetting += this.OnUpdatePlayerBetting;
		BaccaratDataPool.Instance.onRemovePlayerBetting += this.OnRemovePlayerBetting;
		BaccaratDataPool.Instance.onClearPlayerBetting += this.OnClearPlayerBetting;

		// Seat loops use constMaxPlayer, so this copy must happen before any packet is processed.
		constMaxPlayer = this.PLAYERCOUNT;
	}

	protected override void Start()
	{
		base.Start();

		UserTracking.Instance.LogEvent(zalderen.GALVELIOGameSSN.NGSSN_BACCARAT);

		// The receive handlers check BaccaratDataPool.Instance.useBetControl rather than this
		// field, so the two must be synced before packets arrive.
		BaccaratDataPool.Instance.useBetControl = this.useBetControl;
		if (this.followBet != null)
		{
			this.followBet.onChangeStatus += OnFollowBetChangeStatus;
		}

		// The tutorial opens at step 2 in double mode and at step 0 otherwise; OnHideGameTutorial
		// reacts when steps 1 or 3 close.
		if (GameTutorial.IsActive)
		{
			GameTutorial.Instance.onHide += OnHideGameTutorial;
			if (BaccaratDataPool.Instance.isDoubleMode)
			{
				GameTutorial.Instance.Show(2);
			}
			else
			{
				GameTutorial.Instance.Show(0);
			}
		}
	}

	private void OnDestroy()
	{
		// The data pool and callback singletons are destroyed immediately along with the table, so
		// a later table starts with new instances, and all sounds are stopped.
		if (BaccaratDataPool.IsActive)
		{
			DestroyImmediate(BaccaratDataPool.Instance.gameObject);
			DestroyImmediate(BaccaratCallback.Instance.gameObject);
		}

		if (SoundSystem.IsActive)
		{
			SoundSystem.Instance.StopBGM();
			SoundSystem.Instance.StopSound(null);
		}
	}
	#endregion

	public override void OnDisconnectedNetwork()
	{
		base.OnDisconnectedNetwork();
	}

	protected override void ResetNewGame()
	{
		base.ResetNewGame();

		// Each new game invalidates the table view on top of the base reset.
		Invalidate();
	}

	/// <summary>
	/// Posts the round summary to chat: the winner line, any pair lines, then one line per
	/// participant listing that participant's net change and per-bet amounts.
	/// </summary>
	private void AddChatResultMessage(Section msg)
	{		
		string overMessage = string.Empty;
		string rstMessage = string.Empty;
		
		overMessage = string.Format(SettingSystem.Instance.Localize("Baccarat.Result.Start"));
		GameChat.AddInfoMessage(overMessage);
		
		int winner = msg.Flags.Winner;
		bool isPlayerPair = msg.Flags.PlayerPair;
		bool isBankerPair = msg.Flags.BankerPair;

		// Winner codes match the bet zone indices used below: 0 player, 2 tie, 3 banker.
		if (winner == 0)
		{
			rstMessage = SettingSystem.Instance.Localize("Baccarat.Result.Player");
			overMessage = string.Format(rstMessage, msg.Flags.Score);
		}
		else if (winner == 3)
		{
			rstMessage = SettingSystem.Instance.Localize("Baccarat.Result.Banker");
			overMessage = string.Format(rstMessage, msg.Flags.Score);
		}
		else if (winner == 2)
		{
			rstMessage = SettingSystem.Instance.Localize("Baccarat.Result.Tie");
			overMessage = string.Format(rstMessage, msg.Flags.Score);
		}
		GameChat.AddInfoMessage(overMessage);

		if (isPlayerPair)
		{
			rstMessage = SettingSystem.Instance.Localize("Baccarat.Result.PlayerPair");
			overMessage = string.Format(rstMessage);
			GameChat.AddInfoMessage(overMessage);
		}
		if (isBankerPair)
		{
			rstMessage = SettingSystem.Instance.Localize("Baccarat.Result.BankerPair");
			overMessage = string.Format(rstMessage);
			GameChat.AddInfoMessage(overMessage);
		}

		long myResult = 0;
		long resultMoney = 0;

		string player = SettingSystem.Instance.Localize("Baccarat.Result.Settlement.Player");
		string playerPair = SettingSystem.Instance.Localize("Baccarat.Result.Settlement.PlayerPair");
		string tie = SettingSystem.Instance.Localize("Baccarat.Result.Settlement.Tie");
		string banker = SettingSystem.Instance.Localize("Baccarat.Result.Settlement.Banker");
		string bankerPair = SettingSystem.Instance.Localize("Baccarat.Result.Settlement.BankerPair");

		int playerCnt = msg.Parts.Count;
		for (int i = 0; i < playerCnt; ++i)
		{
			myResult = 0;
			Bundle settle = msg.Parts[i];
			int outCnt = settle.Batch.Samples.Count;
			bool isPlayerSide = false;
			bool isPlayerPairSide = false;
			string playerMsg = string.Empty;
			string playerPairMsg = string.Empty;
			string tieMsg = string.Empty;
			for (int j = 0; j < outCnt; ++j)
			{
				Sample betting = settle.Batch.Samples[j];

				// A placed stake shows as its negative, otherwise the payout shows. For example,
				// Start 1000 and End 0 gives -1000, while Start 0 and End 1950 gives 1950.
				long target = betting.Start > 0 ? -betting.Start : betting.End;

				resultMoney = target;

				// Samples with no stake and no payout are zones the participant did not touch and
				// add nothing to the line.
				if (betting.Start == 0 && betting.End == 0)
				{
					continue;
				}
				// 뱅커 or 플레이어
				if (betting.Index == 0 || betting.Index == 3)
				{				
					isPlayerSide = betting.Index == 0;
					playerMsg = string.Format("{0}{1}", CommonTools.MoneyFormat(resultMoney), isPlayerSide ? player : banker);
				}
				else if (betting.Index == 2) // Tie
				{
					tieMsg = string.Format("{0}{1}", CommonTools.MoneyFormat(resultMoney), tie);					
				}
				else if (betting.Index == 1 || betting.Index == 4) // 플레이어 페어 or 뱅커 페어
				{
					isPlayerPairSide = betting.Index == 1;
					playerPairMsg = string.Format("{0}{1}", CommonTools.MoneyFormat(resultMoney), isPlayerPairSide ? playerPair : bankerPair);					
				}

				// The net uses the same rule as the displayed amount: a stake subtracts and is the
				// only figure counted for that sample. For example, {Start 1000} and {End 1950}
				// net to +950.
				if (betting.Start > 0)
				{
					myResult -= betting.Start;
				}
				else
				{
					myResult += betting.End;
				}
			}

			// A net of zero takes the plus form.
			string myResultMsg = SettingSystem.Instance.Localize(myResult < 0 ? "Baccarat.Result.MinusMoney" : "Baccarat.Result.PlusMoney");
			string moneyMsg = string.Format(myResultMsg, CommonTools.MoneyFormat(myResult));
			// The participant's own entry uses the "Me" nickname form; others get the ellipsized
			// nickname from the settlement payload.
			string friend = string.Format(SettingSystem.Instance.Localize(settle.Payload.Code == GameDefine.MyUSN ? "Game.Info.NickName.Me" : "Game.Info.NickName"), GameChat.GetNickNameEllipsis(settle.Payload.Subtitle));
			rstMessage = string.Format(SettingSystem.Instance.Localize("Baccarat.Result.GamePlayer"), 
				friend, moneyMsg, playerMsg, tieMsg, playerPairMsg
				);

			GameChat.AddInfoMessage(rstMessage);
		}
	}

	/// <summary>
	/// Called from OnRcvSnapShot with a WorldState. It loads the room limits, finds the local
	/// user's current bet and refreshes the four verification records, then, when useBetControl is
	/// on, initializes betControl and resumes betting according to the current state.
	/// </summary>
	private void InitBetControl(object param)
	{
		WorldState data = param as WorldState;
		// A null parameter or one of another type returns before any record is touched.
		if (data == null)
		{
			return;
		}

		long myMinChip = 0L;
		long myMaxChip = 0L;
		{
			// The limits come from the category entry matching this room: Limits.Third becomes the
			// minimum chip and Limits.Second the maximum. If no entry matches, both stay 0.
			int category = (int)GameDataMan.Instance.GetRoomCategory();

			// 카테고리에 따른 규칙(최소/최대) 설정
			for (int i = 0; i < GameDefine.Categories.Count; ++i)
			{
				if (GameDefine.Categories[i] != null && GameDefine.Categories[i].Category == category)
				{
					NumberSeries rule = GameDefine.Categories[i].Limits;
					myMinChip = rule.Third;
					myMaxChip = rule.Second;
					break;
				}
			}
		}

		BACCARAT.BETAMOUNT myBetting = new BACCARAT.BETAMOUNT();
		{
			Marker findPlayer = null;
			// The local bet is taken from the marker whose X equals the local USN; an observer has
			// no such marker and keeps an empty amount.
			for (int i = 0; i < data.Markers.Count; ++i)
			{
				findPlayer = data.Markers[i];
				if (findPlayer != null && findPlayer.X == GameDefine.MyUSN)
				{
					myBetting.Set(findPlayer.Timing);
					break;
				}
			}
		}

		// 초기화: 베팅 정보 체크(Revision)
		{
			// 이전 2회
			m_Prev1.amount.Set(data.Origin);
			// These records are refreshed on every snapshot, even when betControl is not used.
			m_Prev2.amount.Set(data.Target);

			// 현재 검증값 
			m_Curr1.amount.Set(data.Velocity);
			m_Curr2.amount.Set(data.Acceleration);
		}

		if (this.useBetControl)
		{
			// 베팅 컨트롤 초기화
			betControl.Init(myMaxChip, myMinChip, myBetting, 
				m_Prev1, m_Prev2, m_Curr1, m_Curr2,
				OnBetControlGetMoney, OnBetControlSetMoney,
				OnBetControlNotifyError, OnBetControlNotifyStates,
				OnBetControlNotifyAmount
				);

			// 베팅 관련 정보 초기화
			{
				// Betting resumes only for a seated player. In GS_BETTING_0 it always starts; in
				// GS_BETTING_1 it starts only if this player already has a nonzero bet from the
				// snapshot.
				if (GameDefine.isPlayerMe)
				{
					GameState gameState = GameModule.GameMain.CurrentGameState;
					if (gameState == GameState.GS_BETTING_0)
					{
						betControl.Start(GameDefine.MyUSN, MatchPhase.Betting0);
					}
					else if (gameState == GameState.GS_BETTING_1)
					{
						if (myBetting.Total() > 0)
						{
							betControl.Start(GameDefine.MyUSN, MatchPhase.Betting1);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// betControl reads the local balance through this; it returns 0 when the local user has no
	/// GamePlayer.
	/// </summary>
	private long OnBetControlGetMoney()
	{
		long ret = 0L;

		GamePlayer player = FindPlayer(GameDefine.MyUSN);
		if (player != null)
		{
			ret = player.Money;
		}

		return ret;
	}

	/// <summary>
	/// betControl writes the local balance through this; without a GamePlayer the value is dropped.
	/// </summary>
	private void OnBetControlSetMoney(long value)
	{
		GamePlayer player = FindPlayer(GameDefine.MyUSN);
		if (player != null)
		{
			player.Money = value;
		}
	}

	private void OnBetControlNotifyError(BACCARAT.BETERROR value)
	{
		// Enabled is cleared to mark the error as locally produced; OnRcvBetError drops server
		// errors with Enabled set while betControl is on, so listeners get one copy.
		Toggle msg = BACCARAT.BETERROR.GetZALDERENMsg(value);
		msg.Enabled = false;
		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetError", msg);
	}

	private void OnBetControlNotifyStates(BACCARAT.STATES value)
	{
		// IsEnabled is cleared for the same reason; OnRcvStates drops server copies with IsEnabled
		// set while betControl is on.
		Switches msg = BACCARAT.STATES.GetZALDERENMsg(value);
		msg.IsEnabled = false;
		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvStates", msg);
	}

	private void OnBetControlNotifyAmount(Record value)
	{
		if (value == null)
			return;

		// Active false marks the amount as local; OnRcvBetAmountNtf, while betControl is on,
		// applies only records with Active false.
		value.Active = false;

		BACCARAT.BETAMOUNT bettingAmount = new BACCARAT.BETAMOUNT(value.Window);

		bettingAmount.Set(value.Window);

		// Index is the player's USN and Window the bet timing; the pool update moves the bet
		// display through the data pool events.
		UpdateBetting(value.Index, value.Window);

		GamePlayer player = FindPlayer(value.Index);
		if (player != null)
		{
			// Elapsed holds the player's balance after the bet.
			player.Money = value.Elapsed;
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetAmountNtf", value);
	}

	public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
	{
		// Invitations are ignored while the tutorial is playing.
		if (GameTutorial.IsActive && GameTutorial.Instance.IsPlaying())
			isInvited = false;

		base.OnJoinRoom(emptySeat, isReconnect, isInvited);

		PlayBGM();

		// A reconnect counts as joining mid-game until OnEnterStart clears it.
		isOnJoin = isReconnect;

		{
			int category = (int)GameDataMan.Instance.GetRoomCategory();

			// 칩 리소스 설정
			if (bettingChip != null)
			{
				// 칩 교체 카테고리 적용
				for (int i = 0; i < GameDefine.Categories.Count; ++i)
				{
					// The chip set of the matching room category is applied, and its Samples are
					// sent to listeners; with no match the chips stay as they were.
					if (GameDefine.Categories[i] != null && GameDefine.Categories[i].Category == category)
					{
						Histogram category_chip = GameDefine.Categories[i].Chips;
						bettingChip.SettingChips(category_chip.Seed, category_chip.Samples, category_chip.Weights);
						BaccaratCallback.Instance.Callback.RaiseCallback("OnUpdateUsingChips", category_chip.Samples);
						break;
					}
				}
			}
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnJoinRoom", isOnJoin);
	}

	public override void OnExitRoom(int USN)
	{
		// Background music stops only when the local user leaves, and the callback is raised
		// before the base removes the user.
		if (USN == GameDefine.MyUSN)
		{
			StopBGM();
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnExitRoom", USN);

		base.OnExitRoom(USN);
	}

	// 특정한 좌석에 있는 유저 반환 (접속자)
	public override GamePlayer GetPlayer(int index)
	{
		// Seat index lookup is delegated to playerRoot; GetPlayerUI does the same through
		// playerUIRoot.
		return playerRoot.GetPlayer(index);
	}

    public override GamePlayerUI GetPlayerUI(int index) {
        return playerUIRoot.GetPlayerUI(index);
    }

	public override void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin)
	{
		base.PlayerSitdown(playerInfo, isOnJoin);

		// An empty betting record is added to the pool for the new USN, which raises
		// OnAddPlayerBetting before the seating UI reacts.
		BACCARAT.PLAYERBETTING player = new BACCARAT.PLAYERBETTING();
		player.USN = playerInfo.Code;
		player.betting = new BACCARAT.BETAMOUNT();

		BaccaratDataPool.Instance.AddPlayerBetting(player);
		OnPlayerSitdown(playerInfo, isOnJoin);
        
	}

    public void OnPlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin) {
		if (!isOnJoin)
		{
			// The sit sound is skipped for players restored while joining mid-game.
			AudioSource audio = SoundSystem.Instance.PlaySound(BaccaratSound.PlayerSit);
		}
		// For the local user with betControl, a fresh sit during GS_BETTING_0 starts betting at
		// once; in any other state the control is cleared so it holds no stale round.
		if ((playerInfo.Code == GameDefine.MyUSN) && this.useBetControl)
		{
			if (!isOnJoin)
			{
				if (GameModule.GameMain.CurrentGameState == GameState.GS_BETTING_0)
				{
					betControl.Start(GameDefine.MyUSN, MatchPhase.Betting0);
				}
				else
				{
					betControl.GameClear();
				}
			}
		}

		BaccaratCallback.Instance.Callback.RaiseCallback(isOnJoin ? "OnPlayerSitdownOnJoin" : "OnPlayerSitdown", playerInfo);
    }

	public override void AdjustMyPlayerUIPosition(int myUIPosition)
	{
	}

	public override void PlayerStandUp(int USN, bool exitRoom)
	{
		base.PlayerStandUp(USN, exitRoom);
		OnPlayerStandUp(USN, exitRoom);
	}

	void OnPlayerStandUp(int USN, bool exitRoom)
	{
		// Removing the record raises OnRemovePlayerBetting; for the local user betControl is also
		// cleared.
		BaccaratDataPool.Instance.RemovePlayerBetting(USN);

		if ((USN == GameDefine.MyUSN) && this.useBetControl)
		{
			betControl.GameClear();
		}

		BaccaratCallback.Instance.Callback.RaiseCallback(exitRoom ? "OnPlayerStandUpExit" : "OnPlayerStandUp", USN);
	}

	protected override void OnChangePlayerUIPosition()
	{
		base.OnChangePlayerUIPosition();
	}

	protected override void UpdateMainMenuBtnState(bool dontShowObserveState)
	{
		base.UpdateMainMenuBtnState(dontShowObserveState);

		// The play buttons are refreshed after the base menu buttons, and only when the root is
		// assigned.
		if (null != playButtonsRoot)
			playButtonsRoot.UpdatePlayButtons();
	}

	private IEnumerator MoveDealerButtonChip(int newBossUSN)
	{
		yield return null;
	}

	protected override int GetGameStartAuthorizedUSN()
	{
		return GameDefine.RoomBossUSN;
	}

	public void UpdateMyRankInfo()
	{
	}

	private void ShowMadeEffect(int rank)
	{
	}

	private void HideMadeEffect()
	{
	}

	/// <summary>
	/// Standing up is allowed exactly when IsMoneyDropOnStandUp is false.
	/// </summary>
	public override bool IsEnablePlayerStandUp(int USN)
	{
		return !IsMoneyDropOnStandUp();
	}

	/// <summary>
	/// Returns true only for a seated local player during play, outside the listed waiting, start,
	/// shuffle, first-betting, result and clear states, unless the player's pool record shows a
	/// zero total. For example, in GS_BETTING_1 a 500 bet gives true and stand-up is blocked, while
	/// a zero bet gives false. With no pool record the answer stays true.
	/// </summary>
	bool IsMoneyDropOnStandUp()
	{
		bool bRet = false;
		if (GameDefine.IsPlayerMe == false)
		{
			return false;
		}

		if (IsGamePlaying())
		{
			GameState state = gameState;

			bRet = true;
			if (state == GameState.GS_WAIT_CANNOTPLAY ||
				state == GameState.GS_WAIT_CANPLAY ||
				state == GameState.GS_START ||
				state == GameState.GS_SHUFFLE ||
				state == GameState.GS_BETTING_0 ||
				state == GameState.GS_RESULT ||
				state == GameState.GS_BETTING_ABORT ||
				state == GameState.GS_WAIT_GAMECLEAR
				)
			{
				bRet = false;
			}

			if (BaccaratDataPool.Instance.PlayerBetting.ContainsKey(GameDefine.MyUSN))
			{
				BACCARAT.PLAYERBETTING playerBetting = BaccaratDataPool.Instance.PlayerBetting[GameDefine.MyUSN];
				if (playerBetting.betting.Total() == 0)
				{
					bRet = false;
				}
			}
		}
		return bRet;
	}

	// 라운드 타임아웃
	public void OnRoundTimeOut()
	{
		// A round timeout only stops the local mirror; the server side is left to its own timers.
		if (this.useBetControl == false)
			return;

		if (GameDefine.isPlayerMe)
		{
			betControl.Stop();
		}
	}

	public void OnClickAvatar(int seatIndex)
	{
	}

	public void OnSwipeDown(GameObject obj)
	{
		if (obj == null)
			return;
	}

	public void OnCancelBettingZone(GameObject obj)
	{
		// Cancels are accepted only in the two betting states and only on objects carrying a
		// BaccaratBettingZone.
		if (gameState != GameState.GS_BETTING_0 && gameState != GameState.GS_BETTING_1)
		{
			return;
		}

		if (obj == null)
			return;

		var comp = obj.GetComponent<BaccaratBettingZone>();
		if (comp != null)
		{
			int zone = (int)comp.GetBettingZone();
			Tally noti = new Tally();
			// The cancel code follows the five fixed button codes. For example, zone 3 gives Total
			// 8, and betControl gets HandStage.Cancel + 3.
			noti.Total = zone + BETTINGZONECOUNT;
			GameNetwork.Send(GroupId.Baccarat, Protocol.BUTTON, noti);
			if (this.useBetControl && GameDefine.isPlayerMe)
			{
				betControl.BetButton(HandStage.Cancel + zone);
			}
			BaccaratCallback.Instance.Callback.RaiseCallback("OnCancelBettingZone", noti);
		}
	}

	public void OnClickBettingZone(GameObject obj)
	{
		// Bets are accepted only in the two betting states and need a chip selector to supply the
		// amount.
		if (gameState != GameState.GS_BETTING_0 && gameState != GameState.GS_BETTING_1)
		{
			return;
		}

		if (obj == null)
			return;

		if (bettingChip == null)
			return;

		long money = bettingChip.GetSelectedChipMoney();
		var comp = obj.GetComponent<BaccaratBettingZone>();
		ProgressHolder req = new ProgressHolder();
		req.Progress.Zone = (int)comp.GetBettingZone();
		req.Progress.Money = money;
		// The request is always sent; with betControl on, the same zone and amount are also
		// applied locally so the display updates without waiting for the server.
		GameNetwork.Send(GroupId.Baccarat, Protocol.BETCHIP, req);

		if (this.useBetControl && GameDefine.isPlayerMe)
		{
			betControl.BetChip(comp.GetBettingZone(), money);
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnClickBettingZone", req);
	}

	public void OnClickPass()
	{
		// Pass sends code 0 and then asks for the next flow state, as Deal does with code 2; Reset
		// sends code 1 and stays in the state.
		if (!GameModule.GameMain.IsSubsetGameState(GameState.GS_BETTING))
			return;		//베팅 상태가 아니면 클릭 불가.

		if (GameDefine.IsPlayerMe == false)
		{
			return;
		}

		Tally noti = new Tally();
		noti.Total = 0;
		GameNetwork.Send(GroupId.Baccarat, Protocol.BUTTON, noti);

		if (this.useBetControl && GameDefine.isPlayerMe)
		{
			betControl.BetButton(HandStage.Pass);
		}

		NextFlowStateReq(gameState);
	}

	public void OnClickReset()
	{
		if (!GameModule.GameMain.IsSubsetGameState(GameState.GS_BETTING))
			return;		//베팅 상태가 아니면 클릭 불가.

		if (GameDefine.IsPlayerMe == false)
		{
			return;
		}

		Tally req = new Tally();
		req.Total = 1;
		GameNetwork.Send(GroupId.Baccarat, Protocol.BUTTON, req);

		if (this.useBetControl && GameDefine.isPlayerMe)
		{
			betControl.BetButton(HandStage.Reset);
		}
	}

	public void OnClickDeal()
	{
		if (!GameModule.GameMain.IsSubsetGameState(GameState.GS_BETTING))
			return;		//베팅 상태가 아니면 클릭 불가.

		if (GameDefine.IsPlayerMe == false)
		{
			return;
		}

		Tally noti = new Tally();
		noti.Total = 2;
		GameNetwork.Send(GroupId.Baccarat, Protocol.BUTTON, noti);

		if (this.useBetControl && GameDefine.isPlayerMe)
		{
			betControl.BetButton(HandStage.Deal);
		}

		NextFlowStateReq(gameState);
	}

	public void OnClickRebet()
	{
		// Rebet (code 3) is accepted only in GS_BETTING_0, and rebet double (code 4) only in
		// GS_BETTING_1.
		if (GameModule.GameMain.CurrentGameState != GameState.GS_BETTING_0)
		{
			return;
		}

		if (GameDefine.IsPlayerMe == false)
		{
			return;
		}

		Tally noti = new Tally();
		noti.Total = 3;
		GameNetwork.Send(GroupId.Baccarat, Protocol.BUTTON, noti);

		if (this.useBetControl && GameDefine.isPlayerMe)
		{
			betControl.BetButton(HandStage.Rebet);
		}
	}

	public void OnClickRebetDouble()
	{
		if (GameModule.GameMain.CurrentGameState != GameState.GS_BETTING_1)
		{
			return;
		}

		if (GameDefine.IsPlayerMe == false)
		{
			return;
		}

		Tally noti = new Tally();
		noti.Total = 4;
		GameNetwork.Send(GroupId.Baccarat, Protocol.BUTTON, noti);

		if (this.useBetControl && GameDefine.isPlayerMe)
		{
			betControl.BetButton(HandStage.RebetDouble);
		}
	}

	public void OnClickSeatDown(GameObject obj)
	{
		if (obj == null)
			return;

		bool isValidPlayer = false;
		// A user already seated or following another player's bets gets the invite popup instead
		// of a seat request.
		int seatIndex = FindPlayerSeatIndex(GameDefine.MyUSN);
		if (followBet.IsFollowing() ){
			isValidPlayer = true;
		}
		else if (seatIndex != -1)
		{
			isValidPlayer = true;
		}
		
		if (isValidPlayer)
		{
			PopupIngameInvite popup = PopupTools.CreateIngameInvitePopup(PopupTools.Layer.INGAME, SeatType.Baccarat, this.OnInviteFriends);
		}
		else
		{
			// 돈 없으면 자리앉기 버튼 클릭 차단!!
			long retryMoney = GameDefine.MyTotalMoney;
			// A user whose total money is zero or below the room minimum bet gets no response from
			// the seat click.
			if (retryMoney <= 0 || retryMoney < GameDataMan.Instance.Rule_MinBetMoney())
			{
				return;
			}

			GameSeat comp = obj.GetComponent<GameSeat>();

			int selected = comp.GetSeatIndex();

			if (seatRoot != null)
			{
				//! 버튼을 누른 후, 서버로부터 응답이 올 때까지 다른 곳을 클릭할 수 없도록 차단한다
				seatRoot.AllSeatDisable();

				if (seatRoot.UseAutoEnable)
				{
					//! 자리앉기 기회는 한 번, 앉을 수 없는 자리는 다시 보이지 않도록 한다, 단, 다른 좌석들은 좌석 비우기 시 다시 보이게 한다
					seatRoot.AutoEnable();
				}
			}


			// The chosen seat index goes out on the Room group, not the Baccarat group.
			GameNetwork.Send(GroupId.Room, Protocol.SITDOWN, selected);

            UserTracking.Instance.OneGroupEvent("Baccarat 게임", "자리 앉기 버튼");
		}
	}

	public void OnInviteFriends(List<int> list)
	{
		if (list == null)
			return;
	}

	public void OnClickStandUp()
	{
		if (GameDefine.IsPlayerMe == false)
		{
			return;
		}
	}

	public void OnClickRandomSit()
	{
		// The request carries -2 instead of an index read from a GameSeat.
		int randomSeat = -2;
		GameNetwork.Send(GroupId.Room, Protocol.SITDOWN, randomSeat);
	}

	public void OnClickFollowBet()
	{
	}

	public void OnClickAdvice()
	{
		// Does nothing when no advice root is assigned.
		if (this.adviceRoot == null)
			return;

		adviceRoot.OnClickAdvice();
	}

	public void OnFollowBetChangeStatus(SessionState2 status)
	{
		if (status == null)
			return;

		// Follow-bet status changes are only relayed; a null status is ignored.
		BaccaratCallback.Instance.Callback.RaiseCallback("OnFollowBetChangeStatus", status);
	}

	public void OnAssignPlayerBetting(Dictionary<int/*USN*/, BACCARAT.PLAYERBETTING> playerBetting)
	{
		// These five handlers subscribe to the data pool in Awake and re-raise each pool change
		// under the same name for UI listeners.
		BaccaratCallback.Instance.Callback.RaiseCallback("OnAssignPlayerBetting", playerBetting);
	}

	public void OnAddPlayerBetting(BACCARAT.PLAYERBETTING data)
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnAddPlayerBetting", data);
	}

	public void OnUpdatePlayerBetting(BACCARAT.PLAYERBETTING data)
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnUpdatePlayerBetting", data);
	}

	public void OnRemovePlayerBetting(int usn)
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnRemovePlayerBetting", usn);
	}

	public void OnClearPlayerBetting()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnClearPlayerBetting", null);
	}
	public void OnClickChanceGameSelectPlayer()
	{
		// The chance-game pick is sent only while in GS_CHANCE_GAME_SELECT_PB; Index 1 picks
		// player here and 2 picks banker below.
		if (gameState != GameState.GS_CHANCE_GAME_SELECT_PB)
		{
			return;
		}
		Slot req = new Slot();
		req.Index = 1;
		GameNetwork.Send(GroupId.Baccarat, Protocol.CHANCEGAME_SELECT_PB_REQ, req);
	}

	public void OnClickChanceGameSelectBanker()
	{
		if (gameState != GameState.GS_CHANCE_GAME_SELECT_PB)
		{
			return;
		}
		Slot req = new Slot();
		req.Index = 2;
		GameNetwork.Send(GroupId.Baccarat, Protocol.CHANCEGAME_SELECT_PB_REQ, req);
	}

	// ShowResults
	public void ShowResult(BACCARAT.OUTCOMEBACCARAT data, bool chanceGame)
	{
		// winner_effect 초기화
		for (int i = 0; i < (int)RESULT_EFFECT.RESULT_MAX; ++i)
		{
			// Every effect is hidden before the new ones are shown, which requires winner_effect
			// to hold at least RESULT_MAX entries.
			CommonTools.SetActive(winner_effect[i], false);
		}

		if (chanceGame)
		{
			SoundSystem.Instance.PlaySound(chanceGameWinSound);
		}

		// A winning side uses its chance-game variant when chanceGame is set; a pair on the
		// winning side shows as a win, and a pair on the other side shows as a loss.
		if (data.winner == 0)
		{
			RESULT_EFFECT effect = chanceGame ? RESULT_EFFECT.RESULT_CHANCE_PLAYER : RESULT_EFFECT.RESULT_PLAYER;
			CommonTools.SetActive(winner_effect[(int)effect], true);
			if (data.isPlayerPair)
			{
				CommonTools.SetActive(winner_effect[(int)RESULT_EFFECT.RESULT_PLAYERPAIR], true);
			}
			if (data.isBankerPair)
			{
				CommonTools.SetActive(winner_effect[(int)RESULT_EFFECT.RESULT_BANKERPAIR_LOSE], true);
			}
		}
		else if (data.winner == 3)
		{
			RESULT_EFFECT effect = chanceGame ? RESULT_EFFECT.RESULT_CHANCE_BANKER : RESULT_EFFECT.RESULT_BANKER;
			CommonTools.SetActive(winner_effect[(int)effect], true);
			if (data.isPlayerPair)
			{
				CommonTools.SetActive(winner_effect[(int)RESULT_EFFECT.RESULT_PLAYERPAIR_LOSE], true);
			}
			if (data.isBankerPair)
			{
				CommonTools.SetActive(winner_effect[(int)RESULT_EFFECT.RESULT_BANKERPAIR], true);
			}
		}
		else if (data.winner == 2)
		{
			// On a tie, both pair effects use their losing variants, and there is no chance-game
			// tie effect.
			CommonTools.SetActive(winner_effect[(int)RESULT_EFFECT.RESULT_TIE], true);
			if (data.isPlayerPair)
			{
				CommonTools.SetActive(winner_effect[(int)RESULT_EFFECT.RESULT_PLAYERPAIR_LOSE], true);
			}
			if (data.isBankerPair)
			{
				CommonTools.SetActive(winner_effect[(int)RESULT_EFFECT.RESULT_BANKERPAIR_LOSE], true);
			}
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("ShowResult", data);
	}

	void PlayBGM()
	{
		// The BGM source is created once and kept in the static BaccaratSound.BgmPlayer; later
		// joins only restart it if it has stopped.
		if (BaccaratSound.BgmPlayer == null)
		{
			BaccaratSound.BgmPlayer = SoundSystem.Instance.PlayBGM(BaccaratSound.Around_room, loop: true);
		}
		else if (BaccaratSound.BgmPlayer.isPlaying == false)
		{
			BaccaratSound.BgmPlayer.Play();
		}
	}

	void StopBGM()
	{
		if (BaccaratSound.BgmPlayer != null)
		{
			SoundSystem.Instance.StopBGM(BaccaratSound.BgmPlayer, true);
		}
	}

	public void AddChips(int usn, long money)
	{
		// Returns without acting when the USN is not a seated BaccaratPlayer.
		BaccaratPlayer player = FindPlayer(usn) as BaccaratPlayer;
		if (player == null)
		{
			return;
		}
	}

	#region Tutorial Callback
	public void OnHideGameTutorial(int step)
	{
		// After tutorial steps 1 or 3 close, a user whose Revisions is above 0 sends one seat
		// request without a seat index when the first empty seat is found, and stops scanning.
		if (step == 1 || step == 3)
		{
			if (GameDefine.MyInfo != null && GameDefine.MyInfo.Revisions > 0)
			{
				for (int i = 0; i < constMaxPlayer; ++i)
				{
					GamePlayer aPlayer = GetPlayer(i);

					if (aPlayer != null)
					{
						if (aPlayer.IsValid() == false)
						{
							//自動着席
							GameNetwork.Send(GroupId.Room, Protocol.SITDOWN);
							break;
						}
					}
				}
			}
		}
	}
	#endregion

	#region Escape 버튼
	public override bool OnKeyUpEscape1()
	{
		return base.OnKeyUpEscape1();
	}
	public override bool OnKeyUpEscape2()
	{
		// An open follow-bet view consumes the second escape before the base handles it.
		if (this.followBet != null && this.followBet.OnKeyUpEscape()) {
			return true;
		}
		return base.OnKeyUpEscape2();
	}
	#endregion

	public override void OnAdminCommand(string command)
	{
		base.OnAdminCommand(command);

	}
	public override bool IsEnableFollowBet()
	{
		// The test relies on GameState ordering: follow bets are allowed from GS_BCR_BETTING_0 up
		// to but not including GS_BCR_RESULT_HAND, and from GS_BCR_BETTING_0_RTT up to but not
		// including GS_BCR_CHANCEGAME_SELECT_PB.
		if (GameState.GS_BCR_BETTING_0 <= CurrentGameState && CurrentGameState < GameState.GS_BCR_RESULT_HAND ||
			GameState.GS_BCR_BETTING_0_RTT <= CurrentGameState && CurrentGameState < GameState.GS_BCR_CHANCEGAME_SELECT_PB)
		{
			return true;
		}

		return false;
	}

	public override void OnRcvMsg(GroupId groupID, uint tagID, System.IO.MemoryStream stream)
	{
		if (groupID == GroupId.Baccarat)
		{
			// Baccarat packets go through the queued coroutine; every other group is left to the
			// base.
			StartCoroutine(RcvGameZalderen(tagID, stream));
		}
		else
		{
			base.OnRcvMsg(groupID, tagID, stream);
		}
	}

	//! Coroutine : 게임 내부의 특정 패킷은 동기화를 맞춰야 하므로 Invoke 방식 대신 코루틴을 이용
	IEnumerator RcvGameZalderen(uint tagID, System.IO.MemoryStream stream)
	{
		// Each packet waits until no other job holds runningJob, then holds it while its handler
		// runs synchronously, so packets apply in arrival order and never interleave with
		// JOB.Manager jobs.
		while (JOB.Manager.Instance.runningJob)
		{
			yield return null;
		}

		JOB.Manager.Instance.runningJob = true;

		switch (tagID)
		{
		case Protocol.STS_SNAPSHOT:
			// A snapshot or reconnect replaces the whole table state, so jobs queued for the old
			// state are released first.
			JOB.Manager.Instance.ReleaseAllJob();
			OnRcvSnapShot(stream);
			break;
		case Protocol.STS_RECONNECT_GAMEINFO:
			JOB.Manager.Instance.ReleaseAllJob();
			OnRcvReconnectGameInfo(stream);
			break;
		case Protocol.BCR_SHUFFLE:
			OnRcvShuffle(stream);
			break;
		case Protocol.BCR_BET_ROUND:
			OnRcvBetRound(stream);
			break;
		case Protocol.BCR_BUTTONCTRL:
			OnRcvBetButton(stream);
			break;
		case Protocol.BCR_BETCHIP_NTF:
			OnRcvBetAmountNtf(stream);
			break;
		case Protocol.BCR_BETCHIP_MOD_NTF:
			OnRcvBetAmountAdjustNtf(stream);
			break;
		case Protocol.BCR_DEAL_CARD:
			OnRcvDealCard(stream);
			break;
		case Protocol.BCR_DEAL_HIDDEN:
			OnRcvDealHiddens(stream);
			break;
		case Protocol.BCR_RESULT_NTF:
			// The result handler runs as its own coroutine; runningJob is cleared as soon as it
			// reaches its wait, so later packets are not held for resultTime.
			StartCoroutine(OnRcvResultNtf(stream));
			break;
		case Protocol.BCR_BETERROR:
			OnRcvBetError(stream);
			break;
		case Protocol.STS_DEALERACTION:
			OnRcvDealerAction(stream);
			break;
		case Protocol.STS_DEALERGUIDE:
			OnRcvDealerGuide(stream);
			break;
		case Protocol.STS_STANDUP_NTF:
			OnRcvStandUpNtf(stream);
			break;
		case Protocol.STS_GAMESTATE:
			OnRcvStates(stream);
			break;
		case Protocol.BCR_BETINFO_MOD_NTF:
			OnRcvBetStatesAdjustNtf(stream);
			break;
		case Protocol.STS_ADVICE_NTF:
			OnRcvAdviceNtf(stream);
			break;
		case Protocol.BCR_TABLE_STUFF_CHOICE_REQ:
			OnRcvTableStuff(stream);
			break;
		case Protocol.BCR_TABLE_STUFF_NTF:
			OnRcvTableStuffNtf(stream);
			break;
		case Protocol.BCR_PLAYERINFO_NTF:
			OnRcvPlayerInfoNtf(stream);
			break;
		case Protocol.BCR_CHANCEGAME_NTF:
			OnRcvChanceGameNtf(stream);
			break;
		case Protocol.BCR_CHANCEGAME_SELECT_PB_NTF:
			OnRcvChanceGameSelectPBNtf(stream);
			break;
		default:
			break;
		}

		JOB.Manager.Instance.runningJob = false;
	}

	void OnRcvSnapShot(System.IO.MemoryStream stream)
	{
		WorldState noti = new WorldState();
		noti.Serialize(stream);

		// A snapshot without markers changes nothing and raises no callback.
		if (noti.Markers == null)
		{
			return;
		}

		// The chance-game leader and the side already chosen come with the snapshot, so a
		// rejoining client shows them.
		BaccaratDataPool.Instance.chanceGameLeaderUSN = noti.Options.LeaderUsn;
		BaccaratDataPool.Instance.chanceGamePB = noti.Options.PlayerBanker;

		Dictionary<int, BACCARAT.PLAYERBETTING> bettings = new Dictionary<int, BACCARAT.PLAYERBETTING>();
		Marker find = null;
		for (int i = 0; i < noti.Markers.Count; ++i)
		{
			find = noti.Markers[i];
			BACCARAT.PLAYERBETTING bet = new BACCARAT.PLAYERBETTING(find.X, find.Timing);
			// The betting table is rebuilt from scratch; a USN that appears twice makes
			// Dictionary.Add throw an ArgumentException.
			bettings.Add(bet.USN, bet);
		}
		BaccaratDataPool.Instance.PlayerBetting = bettings;

		List<BACCARAT.OUTCOMEBACCARAT> scoreBoard = new List<BACCARAT.OUTCOMEBACCARAT>();
		int scoreBoardCnt = noti.Batch.Outcomes.Count;
		for (int i = 0; i < scoreBoardCnt; ++i)
		{
			BACCARAT.OUTCOMEBACCARAT sb = new BACCARAT.OUTCOMEBACCARAT(noti.Batch.Outcomes[i]);
			scoreBoard.Add(sb);
		}
		BACCARAT.SCOREBOARDSTATS stats = new BACCARAT.SCOREBOARDSTATS(noti.Batch.Stats);

		// The scoreboard is cleared before the snapshot's outcomes and stats are assigned, so they
		// are never appended to old rows.
		BaccaratDataPool.Instance.RemoveAllScoreBoard();	//! 초기화
		BaccaratDataPool.Instance.AssignScoreBoard(scoreBoard, stats);

		if (this.followBet != null) {
			this.followBet.UpdateStatus();
		}

		// betControl is initialized only after the pool holds the snapshot's bettings.
		InitBetControl(noti);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvSnapShot", noti);
	}

	void OnRcvReconnectGameInfo(System.IO.MemoryStream stream)
	{
		// The stream is not read; the view is invalidated, and a reconnect that lands in dealing,
		// shuffle or result states asks for GS_CHOICE_BREAK.
		Invalidate();

		switch (gameState)
		{
		case GameState.GS_RESULT_CARDOPEN:
		case GameState.GS_RESULT:
		case GameState.GS_SHUFFLE:
		case GameState.GS_DEALCARD_HIDDEN_FIRST:
		case GameState.GS_DEALCARD_HIDDEN_LAST:
		case GameState.GS_DEALCARD_OPEN:
			NextFlowStateReq(GameState.GS_CHOICE_BREAK);
			break;
		default:
			break;
		}
	}

	void OnRcvShuffle(System.IO.MemoryStream stream)
	{
		Amount noti = new Amount();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvShuffle", noti);
	}

	void OnRcvBetRound(System.IO.MemoryStream stream)
	{
		SlotList noti = new SlotList();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetRound", noti);
	}

	void OnRcvBetButton(System.IO.MemoryStream stream)
	{
		Tally noti = new Tally();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetButton", noti);
	}

	void UpdateBetting(int usn, Timing betting)
	{
		// The update is skipped when Start or Duration is positive and Delay or Interval is also
		// positive. For example, Start 100 with Delay 0 and Interval 0 is applied, and Start 100
		// with Delay 50 is skipped.
		if (betting.Start > 0L || betting.Duration > 0L)
		{
			if (betting.Delay > 0L || betting.Interval > 0L)
			{
				return;
			}
		}

		// 베팅 진짜 금액 변경만 담당
		int seatIndex = FindPlayerSeatIndex(usn);
		// Users without a seat have no bet display, so their amounts are ignored.
		if (seatIndex == -1)
		{
			return;
		}

		//! [주의!] 값의 변경 없이 전달만 할 것(이벤트 리스너가 베팅 노드(Telbox_*p)를 이동 시킴)
		BACCARAT.BETAMOUNT bettingAmount = new BACCARAT.BETAMOUNT(betting);

		BACCARAT.PLAYERBETTING data = new BACCARAT.PLAYERBETTING();
		data.USN = usn;
		data.betting = bettingAmount;
		// The pool update raises OnUpdatePlayerBetting, which moves the bet display.
		BaccaratDataPool.Instance.UpdatePlayerBetting(data);
	}

	void OnRcvBetAmountNtf(System.IO.MemoryStream stream)
	{
		Record noti = new Record();
		noti.Serialize(stream);

		// This is true when betControl is off or the record is marked local (Active false). Even
		// then, the local user's own amount is not applied here; it comes from
		// OnBetControlNotifyAmount. The callback fires in every case.
		if (BaccaratDataPool.Instance.useBetControl == false || (BaccaratDataPool.Instance.useBetControl && noti.Active == false))
		{
			// 0 또는 1인 경우, 2 이상일 때 다른 사람들만 처리
			if (noti.Index != GameDefine.MyUSN)
			{
				GamePlayer player = FindPlayer(noti.Index);
				if (player != null)
				{
					player.Money = noti.Elapsed;
				}
				UpdateBetting(noti.Index, noti.Window);
			}
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetAmountNtf", noti);
	}

	void OnRcvBetAmountAdjustNtf(System.IO.MemoryStream stream)
	{
		Record noti = new Record();
		noti.Serialize(stream);

		// Adjustments apply to every seated user, the local one included, whatever the betControl
		// setting.
		UpdateBetting(noti.Index, noti.Window);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetAmountAdjustNtf", noti);
	}

	public void UpdateBettingChips(int usn, BACCARAT.PLAYERBETTING betting)
	{
		string ss = betting.betting.ToString();
	}

	void OnRcvDealCard(System.IO.MemoryStream stream)
	{
		GeometryHolder noti = new GeometryHolder();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvDealCard", noti);
	}

	void OnRcvDealHiddens(System.IO.MemoryStream stream)
	{
		Ticket data = new Ticket();
		data.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvDealHiddens", data);
	}

	public override void OnUpdateBuyInInfo()
	{
		base.OnUpdateBuyInInfo();
		BaccaratCallback.Instance.Callback.RaiseCallback("OnUpdateBuyInInfo", null);
	}

	IEnumerator OnRcvResultNtf(System.IO.MemoryStream stream)
	{
		Section ntf = new Section();
		ntf.Serialize(stream);
		// The chat summary is written before any player state changes.
		AddChatResultMessage(ntf);

		int playerCnt = ntf.Parts.Count;
		
		for (int i = 0; i < playerCnt; ++i)
		{
			Bundle settle = ntf.Parts[i];
			// Settlements are matched to players by Version; unmatched entries and players with
			// USN 0 are skipped.
			GamePlayer player = GameModule.GameMain.FindPlayer(settle.Version);
			if (player == null)
				continue;
			int USN = player.GetUSN();
			if (USN == 0)
			{
				continue;
			}

			long myResult = 0;
			// The payload is stored as the player's current info with Dimensions.Changed cleared.
			settle.Payload.Dimensions.Changed = false;
			player.CurrentPlayerInfo = settle.Payload;
			myResult = 0;
			if (USN == GameDefine.MyUSN)
			{
				int outCnt = settle.Batch.Samples.Count;
				long batting;
				long result;
				// For the local user a stake subtracts and a payout always adds. For example,
				// Start 1000 and End 2000 gives +1000.
				for (int j = 0; j < outCnt; ++j)
				{
					batting = settle.Batch.Samples[j].Start;
					result = settle.Batch.Samples[j].End;
					if (batting > 0)
					{
						myResult -= batting;
					}
					myResult += result;
				}
				if (myResult > 0L)
				{
					// "돈을 벌다"
					bool bAddMoney = GameMain.CheckLimitMoney(GameDefine.MyTotalMoney);
				}
			}
		}

		if (this.followBet != null) {
			this.followBet.UpdateStatus();
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvResultNtf", ntf);

		// ScoreBoard
		{
			// The outcome is added to the scoreboard, a sound is picked by winner code (1 plays
			// the pair sound), and the effects are shown, with Closed passed as the chance-game
			// flag.
			BACCARAT.OUTCOMEBACCARAT outcome = new BACCARAT.OUTCOMEBACCARAT(ntf.Flags.Winner, ntf.Flags.Score, ntf.Flags.PlayerPair, ntf.Flags.BankerPair);
			BaccaratDataPool.Instance.AddScoreBoard(outcome);

			if (ntf.Flags.Winner == 0)
			{
				SoundSystem.Instance.PlaySound(BaccaratSound.WinPlayer);
			}
			else if (ntf.Flags.Winner == 3)
			{
				SoundSystem.Instance.PlaySound(BaccaratSound.WinBanker);
			}
			else if (ntf.Flags.Winner == 2)
			{
				SoundSystem.Instance.PlaySound(BaccaratSound.WinTie);
			}
			else if (ntf.Flags.Winner == 1)
			{
				SoundSystem.Instance.PlaySound(BaccaratSound.WinPair);
			}

			ShowResult(outcome, ntf.Closed);
		}

		// After resultTime seconds the client requests GS_RESULT itself, so the result screen ends
		// without input.
		yield return JOB.Manager.Instance.WaitForSeconds(this.resultTime);

		// 자동으로 게임 결과화면을 넘김
		NextFlowStateReq(GameState.GS_RESULT);
	}

	void OnRcvBetError(System.IO.MemoryStream stream)
	{
		Toggle noti = new Toggle();
		noti.Serialize(stream);

		// While betControl is on, server errors with Enabled set are dropped, because the local
		// control already reported them.
		if (BaccaratDataPool.Instance.useBetControl && noti.Enabled)
		{
			return;
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetError", noti);
	}

	void OnRcvDealerAction(System.IO.MemoryStream stream)
	{
		Range2 noti = new Range2();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvDealerAction", noti);
	}

	void OnRcvDealerGuide(System.IO.MemoryStream stream)
	{
		Counter noti = new Counter();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvDealerGuide", noti);
	}

	void OnRcvStandUpNtf(System.IO.MemoryStream stream)
	{
		SampleGroup noti = new SampleGroup();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvStandUpNtf", noti);
	}

	void OnRcvStates(System.IO.MemoryStream stream)
	{
		Switches noti = new Switches();
		noti.Serialize(stream);

		// While betControl is on, server state messages with IsEnabled set are dropped; local ones
		// arrive through OnBetControlNotifyStates.
		if (BaccaratDataPool.Instance.useBetControl && noti.IsEnabled)
		{
		}
		else
		{
			BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvStates", noti);
		}
	}

	void OnRcvBetStatesAdjustNtf(System.IO.MemoryStream stream)
	{
		Switches noti = new Switches();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvBetStatesAdjustNtf", noti);
	}

	void OnRcvAdviceNtf(System.IO.MemoryStream stream)
	{
		Margins noti = new Margins();
		noti.Serialize(stream);

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvAdviceNtf", noti);
	}

	void OnRcvTableStuff(System.IO.MemoryStream stream)
	{
		MeasureList req = new MeasureList();
		req.Serialize(stream);

		BaccaratPlayer me = FindPlayer(GameDefine.MyUSN) as BaccaratPlayer;
		if (me != null)
		{
			// The choice list is shown only on the local player's seat; observers ignore it.
			me.ShowTableStuffChoice(req.Measures);
		}
	}

	void OnRcvTableStuffNtf(System.IO.MemoryStream stream)
	{
		Pair2 noti = new Pair2();
		noti.Serialize(stream);

		// The sender (First) throws item kind Second at every other valid seat. For example, four
		// valid seats including the sender produce three throws.
		BaccaratPlayer sender = FindPlayer(noti.First) as BaccaratPlayer;
		if (sender != null)
		{
			for (int i = 0; i < constMaxPlayer; ++i)
			{
				BaccaratPlayer receiver = GetPlayer(i) as BaccaratPlayer;
				if (receiver != null && receiver.IsValid())
				{
					if (receiver.GetUSN() != sender.GetUSN())
					{
						sender.ThrowTableStuff((TableStuffKind)noti.Second, receiver.GetTableStuffReceivePos());
					}
				}
			}
		}
	}

	void OnRcvPlayerInfoNtf(System.IO.MemoryStream stream)
	{
		PayloadList noti = new PayloadList();
		noti.Serialize(stream);

		if (noti == null)
		{
			return;
		}

		int cnt = noti.Payloads.Count;

		ExtendedProfile playerInfo = null;
		GamePlayer player = null;
		for (int i = 0; i < cnt; ++i)
		{
			// Entries with null profiles or no matching seated player are skipped; the rest
			// replace that player's current info.
			playerInfo = noti.Payloads[i];
			if (playerInfo == null)
			{
				continue;
			}

			player = GameModule.GameMain.FindPlayer(playerInfo.Code);
			if (player == null)
			{
				continue;
			}

			player.CurrentPlayerInfo = playerInfo;
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvPlayerInfoNtf", noti);
	}

	protected override void OnEnterGameState(int data1, int data2, bool isOnJoin)
	{
		base.OnEnterGameState(data1, data2, isOnJoin);

		switch (gameState)
		{
		case GameState.GS_START:
			OnEnterStart();
			break;
		case GameState.GS_RESULT_CARDOPEN:
			OnEnterResultCardOpen();
			break;
		case GameState.GS_RESULT:
			// Entering GS_RESULT runs through JOB.Manager so it is queued with the other jobs.
			JOB.Manager.Instance.StartJob(OnEnterResult(isOnJoin));
			break;
		case GameState.GS_WAIT_GAMECLEAR:
			OnEnterWaitGameClear();
			break;
		case GameState.GS_BETTING_0:
			// data1 is passed on as bossUSN, but the betting entry handlers do not read it.
			OnEnterBetting0(data1, isOnJoin);
			break;
		case GameState.GS_BETTING_1:
			OnEnterBetting1(data1, isOnJoin);
			break;
		case GameState.GS_BETTING_0_RTT:
			OnEnterBetting0RTT();
			break;
		case GameState.GS_BETTING_1_RTT:
			OnEnterBetting1RTT();
			break;
		case GameState.GS_WAIT_CANNOTPLAY:
			OnEnterWaitCannotPlay();
			break;
		case GameState.GS_WAIT_CANPLAY:
			OnEnterCanPlay();
			break;
		case GameState.GS_CHANCE_GAME_SELECT_PB:
			OnEnterChanceGameSelectPB();
			break;
		default:
			// GS_DEALCARD_START is handled in the default branch; any other state gets only the
			// base handling.
			if (gameState == GameState.GS_DEALCARD_START)
			{
				OnEnterDealCardStart();
			}
			break;
		}
	}
	protected override void OnLeaveGameState(GameState nextGameState)
	{
		base.OnLeaveGameState(nextGameState);

		switch (gameState)
		{
		case GameState.GS_BETTING:
			// GS_BETTING and GS_BETTING_LAST share the same leave job, and the two numbered
			// betting states stop betControl through their own jobs.
			JOB.Manager.Instance.StartJob(OnLeaveBetting());
			break;
		case GameState.GS_BETTING_0:
			JOB.Manager.Instance.StartJob(OnLeaveBetting0());
			break;
		case GameState.GS_BETTING_1:
			JOB.Manager.Instance.StartJob(OnLeaveBetting1());
			break;
		case GameState.GS_BETTING_0_RTT:
			OnLeaveBetting0RTT();
			break;
		case GameState.GS_BETTING_1_RTT:
			OnLeaveBetting1RTT();
			break;
		case GameState.GS_RESULT_CARDOPEN:
			OnLeaveResultCardOpen();
			break;
		case GameState.GS_RESULT:
			OnLeaveResult();
			break;
		case GameState.GS_BETTING_LAST:
			JOB.Manager.Instance.StartJob(OnLeaveBetting());
			break;
        case GameState.GS_BETTING_BREAK:
            OnLeaveBettingBreak();
            break;
		case GameState.GS_DEALCARD_START:
			OnLeaveDealCardStart();
			break;
		case GameState.GS_DEALCARD_HIDDENS:
			OnLeaveDealCardHiddens();
            break;
		case GameState.GS_BCR_TABLESTUFF:
			OnLeaveTableStuff();
			break;
		case GameState.GS_WAIT_CANNOTPLAY:
			OnLeaveWaitCannotPlay();
			break;
		case GameState.GS_CHANCE_GAME_SELECT_PB:
			OnLeaveChanceGameSelectPB();
			break;
		default:
			break;
		}
	}

	void OnEnterDealCardStart()
	{
		// 시작, 스냅 정보 등 실제 정산 직전에 한 번 더 FollowBet State 갱신
		if (this.followBet != null) {
			this.followBet.UpdateStatus();
		}
	}

	void OnEnterStart()
	{
		// A new round ends any mid-game join and clears the previous round's chance-game data.
		isOnJoin = false;
		BaccaratDataPool.Instance.ClearChanceGameData();

		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterStart", null);

		// 시작, 스냅 정보 등 화면 갱신 직전에 한 번 더 FollowBet State 갱신
		if (this.followBet != null) {
			this.followBet.UpdateStatus();
		}
	}

	IEnumerator OnEnterShuffle(bool isOnJoin)
	{
		yield return null;
	}

	void OnEnterBetting0(int bossUSN, bool isOnJoin)
	{
		if (this.useBetControl)
		{
			if (GameDefine.isPlayerMe)
			{
				// Each betting phase restarts betControl with its own phase for the seated local
				// player, and stateTime goes to listeners for the countdown.
				betControl.Start(GameDefine.MyUSN, MatchPhase.Betting0);
			}
		}
		AudioSource start = SoundSystem.Instance.PlaySound(BaccaratSound.Betting0);
		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterBetting0", stateTime);
	}

	void OnEnterBetting1(int bossUSN, bool isOnJoin)
	{
		if (this.useBetControl)
		{
			if (GameDefine.isPlayerMe)
			{
				betControl.Start(GameDefine.MyUSN, MatchPhase.Betting1);
			}
		}
		AudioSource start = SoundSystem.Instance.PlaySound(BaccaratSound.Betting1);
		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterBetting1", stateTime);
	}

	void OnEnterBetting0RTT()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterBetting0RTT", null);
	}

	void OnEnterBetting1RTT()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterBetting0RTT", null);
	}

	void OnEnterResultCardOpen()
	{
	}

	IEnumerator OnEnterResult(bool isOnJoin)
	{
		yield return null;
	}

	void OnEnterWaitGameClear()
	{
		// Round cleanup: chance data and the local mirror are cleared, then a full garbage
		// collection runs between rounds.
		BaccaratDataPool.Instance.ClearChanceGameData();
		if (this.useBetControl)
		{
			if (GameDefine.isPlayerMe)
			{
				betControl.GameClear();
			}
		}

		// 힙 메모리 해제를 위한 동작
		GC.Collect();

		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterWaitGameClear", null);
	}

	public void OnEnterWaitCannotPlay()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterWaitCannotPlay", stateTime);
	}

	public void OnEnterCanPlay()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterCanPlay", stateTime);
	}

	public void OnEnterChanceGameSelectPB()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnEnterChanceGameSelectPB", stateTime);
	}

	void OnLeaveDealCardHiddens()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnLeaveDealCardHiddens", null);
	}

	void OnLeaveDealCardStart()
	{
	}

	public void OnLeaveWaitCannotPlay()
	{
	}

	void OnLeaveResult()
	{
		// Without a full effect array the method returns before hiding effects or clearing bets.
		if (winner_effect.Length < (int)RESULT_EFFECT.RESULT_MAX)
		{
			return;
		}
		// winner_effect 초기화
		for (int i = 0; i < (int)RESULT_EFFECT.RESULT_MAX; ++i)
		{
			CommonTools.SetActive(winner_effect[i], false);
		}

		// Clearing the pool raises OnClearPlayerBetting, so every seat's bet display is emptied
		// for the next round.
		BaccaratDataPool.Instance.ClearPlayerBetting();

		BaccaratCallback.Instance.Callback.RaiseCallback("OnLeaveResult", null);
	}

	IEnumerator OnLeaveBetting()
	{
		yield return null;
	}

	IEnumerator OnLeaveBetting0()
	{
		// Leaving either numbered betting state stops the local mirror so no further bets are
		// applied locally.
		if (this.useBetControl)
		{
			if (GameDefine.isPlayerMe)
			{
				betControl.Stop();
			}
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnLeaveBetting0", null);
		yield return null;
	}

	IEnumerator OnLeaveBetting1()
	{
		if (this.useBetControl)
		{
			if (GameDefine.isPlayerMe)
			{
				betControl.Stop();
			}
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnLeaveBetting1", null);
		yield return null;
	}

	void OnLeaveBetting0RTT()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnLeaveBetting0RTT", null);
	}

	void OnLeaveBetting1RTT()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnLeaveBetting1RTT", null);
	}

	void OnLeaveBettingBreak()
	{
		// Follow-bet status is refreshed when the betting break ends.
		if (this.followBet != null) {
			this.followBet.UpdateStatus();
		}
	}

	void OnLeaveResultCardOpen()
	{
	}

	void OnLeaveTableStuff()
	{
		// Thrown items are hidden on every seat when the table-stuff state ends.
		for (int i = 0; i < constMaxPlayer; ++i)
		{
			BaccaratPlayer player = GetPlayer(i) as BaccaratPlayer;
			if (player != null)
			{
				player.HideTableStuffs();
			}
		}
	}

	void OnLeaveChanceGameSelectPB()
	{
		BaccaratCallback.Instance.Callback.RaiseCallback("OnLeaveChanceGameSelectPB", null);
	}

	void OnRcvChanceGameNtf (System.IO.MemoryStream stream)
	{
		Handle ntf = new Handle();
		ntf.Serialize(stream);

		// The notice's Id is stored as the chance-game leader's USN.
		BaccaratDataPool.Instance.chanceGameLeaderUSN = ntf.Id;

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvChanceGameNtf", ntf);
	}

	void OnRcvChanceGameSelectPBNtf (System.IO.MemoryStream stream)
	{
		Badge ntf = new Badge();
		ntf.Serialize(stream);

		// The chosen side is stored as sent (1 player, 2 banker, matching the request); a value of
		// 0 clears all chance-game data.
		BaccaratDataPool.Instance.chanceGamePB = ntf.Level;
		if (ntf.Level == 0)
		{
			BaccaratDataPool.Instance.ClearChanceGameData();
		}

		BaccaratCallback.Instance.Callback.RaiseCallback("OnRcvChanceGameSelectPBNtf", ntf);
	}

}
