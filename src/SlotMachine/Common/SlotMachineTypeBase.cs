using System.IO;
using System.Collections;
using UnityEngine;
using App.Models;
using DataPool;

namespace SlotMachine.Common
{
	/// <summary>
	/// What the A00, B00, C00, D00 and H00 machines share between SlotMachineBase and their own
	/// SlotMachine: the bet buttons and labels, the bet, the machine state (TState: GameCue, on
	/// B00 BackgroundMusic; their servers' state numbers are the same: 1 wait, 3 betting, 4 spin,
	/// 5 free-spin start, 6 free spin, 7 free-spin result, 9 bonus-game start) and the buttons
	/// it enables, the music, and the spin and bet input.
	/// </summary>
	public abstract class SlotMachineTypeBase<TState> : SlotMachineBase
		where TState : struct, System.Enum
	{
		protected const int Wait = 1, Betting = 3, FreeSpinStart = 5, FreeSpin = 6, FreeSpinResult = 7, BonusGameStart = 9;

		/// <summary>
		/// The machine's requests, in the order of its request table: reset, spin, bet.
		/// </summary>
		protected const int ResetReq = 0, SpinReq = 1, BettingNtf = 2;

#region Editor Variables
		[SerializeField] protected Animation loadingPopup;
		[SerializeField] GameObject betMoneyPlusButton;
		[SerializeField] GameObject betMoneyMinusButton;
		[SerializeField] UILabel betMoneyLabel;
		[SerializeField] GameObject betLinePlusButton;
		[SerializeField] GameObject betLineMinusButton;
		[SerializeField] UILabel betLineLabel;
		[SerializeField] UILabel[] totalBetMoneyLabels;
		[SerializeField] GameObject maxBetButton;
		[SerializeField] GameObject spinButton;

		[SerializeField] protected AudioClip reelBGM;
		[SerializeField] protected AudioClip freeSpinBGM;
		[SerializeField] protected AudioClip bonusGameBGM;
		[SerializeField] AudioClip introSound;
		[SerializeField] AudioClip spinSound;
		[SerializeField] AudioClip spinStopSound;
		[SerializeField] AudioClip scatterFreeSpinIntroSound;
		[SerializeField] protected AudioClip lineMadeSound;
#endregion

#region Inner Variables
		int betLineCount = 0;
		int betMoneyPerLine = 0;
		AudioSource bgmPlayer = null;
		AudioClip bgmClip = null;
		TState state;
		TState statePrev;
#endregion

#region Properties
		public AudioClip IntroSound { get { return introSound; } }
		public AudioClip SpinSound { get { return spinSound; } }
		public AudioClip SpinStopSound { get { return spinStopSound; } }
		public AudioClip ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } }

		public int BetLineCount
		{
			get { return betLineCount; }
			set
			{
				betLineCount = value;
				if (betLineLabel != null) betLineLabel.text = betLineCount.ToString();
				UpdateTotalBetMoneyLabel();
			}
		}

		public int BetMoneyPerLine
		{
			get { return betMoneyPerLine; }
			set
			{
				betMoneyPerLine = value;
				if (betMoneyLabel != null) betMoneyLabel.text = CommonTools.MoneyFormat(betMoneyPerLine, MoneyCurrency.None, MoneyType.Normal, true, false);
				UpdateTotalBetMoneyLabel();
			}
		}

		public int TotalBetMoney
		{
			get { return BetMoneyPerLine * BetLineCount; }
		}

		/// <summary>
		/// In the betting state while the reels stand still.
		/// </summary>
		public abstract bool IsEnableSpin { get; }

		public bool IsEnableChangeBet
		{
			get { return Is(Betting) && !SlotMachineCommon.IsTournament(); }
		}
#endregion

#region State
		/// <summary>
		/// The state of the servers' state number.
		/// </summary>
		protected static TState Cue(int number)
		{
			return (TState)System.Enum.ToObject(typeof(TState), number);
		}

		protected bool Is(int number)
		{
			return System.Convert.ToInt32(State) == number;
		}

		public TState StatePrev { get { return statePrev; } }

		public TState State
		{
			get { return state; }
			set
			{
				bool same = System.Collections.Generic.EqualityComparer<TState>.Default.Equals(state, value);
				statePrev = state;
				state = value;
				if (!same) OnUpdateState();
			}
		}

		protected void OnUpdateState()
		{
			bool bet = Is(Betting);
			SlotMachineTools.EnableButton(betMoneyPlusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(betMoneyMinusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(betLinePlusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(betLineMinusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(maxBetButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(spinButton, bet);
		}

		/// <summary>
		/// Free spins run from their start to their result.
		/// </summary>
		public bool FreeSpinState(TState value)
		{
			int number = System.Convert.ToInt32(value);
			return number >= FreeSpinStart && number <= FreeSpinResult;
		}

		public bool InFreeSpin
		{
			get { return FreeSpinState(State); }
		}
#endregion

#region Unity
		protected override void Awake()
		{
			if (SlotMachineBase.instance == null) SlotMachineBase.instance = this;
			SoundSystem.Instance.State = SoundSystem.StageState.Casino;
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			State = Cue(Wait);
			if (loadingPopup != null && CONNECTION.NCSLink.Instance.IsConnected())
			{
				PopupTools.ShowLoading(false);
				CommonTools.PlayAnimation(loadingPopup, "Loading");
			}
		}

		protected override void OnDestroy()
		{
			if (SlotMachineBase.instance == this) StopBGM();
			base.OnDestroy();
		}

		protected override void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				if (IsEnableSpin) OnClickSpin();
			}
			base.Update();
		}
#endregion

#region Room
		public override void PlayDefaultBGM()
		{
			PlayBGM(reelBGM);
		}

		protected override void LoadMenu(MenuInitialize menuInit)
		{
			base.LoadMenu(menuInit);

			GameObject buyChipsButton = CommonTools.LoadResourceClone<SlotMachineBuyChips>("Prefabs/SlotMachine.BuyChips.Button", menuInit.AnchorMenuTopRight);
			if (buyChipsButton != null)
			{
				buyChips = buyChipsButton.GetComponent<SlotMachineBuyChips>();
				buyChipsButton.transform.localPosition = new Vector3(-195f, 0f, 0f);
			}
		}

		/// <summary>
		/// A fresh seat asks for the machine's tables; the answer (RESPONSE_BETTING) starts it.
		/// </summary>
		public override void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin)
		{
			base.PlayerSitdown(playerInfo, isOnJoin);
			if (isOnJoin == false)
			{
				State = Cue(Wait);
				Send(ResetReq);
			}
		}

		/// <summary>
		/// The loading clip ends and the reel music starts once the tables have come.
		/// </summary>
		protected override void Startup()
		{
			base.Startup();
			if (loadingPopup != null) CommonTools.PlayAnimation(loadingPopup, "Loading.End");
			PlayBGM(reelBGM);
		}
#endregion

#region Sound
		protected void PlayBGM(AudioClip clip)
		{
			if (clip == bgmClip && bgmPlayer != null) return;
			StopBGM();
			bgmClip = clip;
			if (clip != null) bgmPlayer = SoundSystem.Instance.PlayBGM(clip, 0f, true, true, 1f);
		}

		void StopBGM()
		{
			if (bgmPlayer != null && SoundSystem.IsActive) SoundSystem.Instance.StopBGM(bgmPlayer);
			bgmPlayer = null;
			bgmClip = null;
		}
#endregion

#region Plays
		/// <summary>
		/// Starts the reels and asks the server for the spin; refused while a spin runs.
		/// </summary>
		public abstract bool PlaySpin();

		/// <summary>
		/// The stake is checked against the chips (tournament credit in a tournament) and taken
		/// locally once the spin has started; the answer brings the server's money.
		/// </summary>
		public bool OnClickSpin()
		{
			if (!IsEnableSpin) return false;
			if (SlotMachineCommon.IsTournament())
			{
				if (SlotMachineCommon.GameMoney < TotalBetMoney) return false;
			}
			else if (BuyChips.NotEnoughMoney(TotalBetMoney))
			{
				return false;
			}
			if (!PlaySpin()) return false;
			SlotMachineCommon.GameMoney = SlotMachineCommon.GameMoney - TotalBetMoney;
			return true;
		}

		/// <summary>
		/// Sends the request (ResetReq, SpinReq, BettingNtf) in the machine's group (all of them
		/// GameCaroIIMessage, by the type's own name of it).
		/// </summary>
		protected abstract void Send(int request, params long[] value);

		/// <summary>
		/// The frames of the machine's group (GameCaroIIMessage); the others go to the room.
		/// </summary>
		public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream)
		{
			if (groupID == GroupId.GameCaroIIMessage) OnRcvSlotMsg(tagID, stream);
			else base.OnRcvMsg(groupID, tagID, stream);
		}

		protected abstract void OnRcvSlotMsg(uint tagID, MemoryStream stream);

		/// <summary>
		/// Tells the server the bet per line and the line count.
		/// </summary>
		protected void SendBettingNtf()
		{
			Send(BettingNtf, BetMoneyPerLine, BetLineCount);
		}

		/// <summary>
		/// The next (up) or previous bet per line of the machine's bet table.
		/// </summary>
		protected abstract int StepBetMoneyPerLine(int betMoney, bool up);

		void OnClickBetMoneyPlus()
		{
			OnChangeBetMoney(true);
		}

		void OnClickBetMoneyMinus()
		{
			OnChangeBetMoney(false);
		}

		void OnChangeBetMoney(bool up)
		{
			if (!IsEnableChangeBet) return;
			Reset();
			BetMoneyPerLine = StepBetMoneyPerLine(BetMoneyPerLine, up);
			SendBettingNtf();
		}

		void UpdateTotalBetMoneyLabel()
		{
			if (totalBetMoneyLabels == null) return;
			string text = CommonTools.MoneyFormat(TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false);
			for (int i = 0; i < totalBetMoneyLabels.Length; i++)
			{
				if (totalBetMoneyLabels[i] != null) totalBetMoneyLabels[i].text = text;
			}
		}
#endregion
	}

	/// <summary>
	/// What the A00, B00, D00 and H00 machines share besides: the type's reel player, result
	/// views, pay table, logo and free-spin display, its cards and pay lines (their classes as
	/// type parameters), the
	/// answer tags, free-spin counts, the line and max-bet input, the betting/reset answer (13),
	/// the playing of a stopped spin (line wins, free spins, the type's bonus round) and the
	/// money and level applied once a result has been shown. TLogic is the type's
	/// SlotMachineLogic. Each machine keeps its requests, its bonus rounds and their answers.
	/// </summary>
	public abstract class SlotMachineTypeBase<TState, TLogic, TReels, TWin, TScatter, TBonus, TPayTable, TLogo, TUI, TCard, TLine> : SlotMachineTypeBase<TState>, ISlotMachineType
		where TState : struct, System.Enum
		where TLogic : SlotMachineLogicBase<TLogic>
		where TReels : MonoBehaviour, ISlotReelPlayer<TCard, TLine>
		where TWin : MonoBehaviour, ISlotResultWin
		where TScatter : MonoBehaviour, ISlotResultScatter
		where TBonus : MonoBehaviour, ISlotResultBonus
		where TPayTable : MonoBehaviour, ISlotPayTable
		where TLogo : MonoBehaviour, ISlotLogo
		where TUI : Component
	{
		/// <summary>
		/// Answer tags of the machine's server (see the machine's class comment).
		/// </summary>
		public enum SlotMessageID : uint
		{
			RESPONSE_BETTING = 13,
			RESPONSE_SPIN = 14,
			RESPONSE_BONUS_SHOT = 15,
			RESPONSE_BONUS_GAME = 16,
			RESPONSE_SPECIAL_CUTTING = 17,
			RESPONSE_SPECIAL_FINISH = 18,
		}

#region Editor Variables
		[SerializeField] TReels reelPlayer;
		[SerializeField] TUI uiFreeSpin;
		[SerializeField] TWin resultWin;
		[SerializeField] TWin resultWinTicker;
		[SerializeField] TScatter resultScatter;
		[SerializeField] TScatter resultScatterTicker;
		[SerializeField] TBonus resultBonus;
		[SerializeField] TPayTable payTablePopup;
		[SerializeField] TLogo logoController;
#endregion

#region Inner Variables
		int freeSpinCount = 0;
		int freeSpinMultiplier = 0;
		long freeSpinAccLoot = 0;
		ResultWinForDelay delayResultWin = null;
		bool lineResultPending = false;
		Coroutine resultProcess = null;
#endregion

		/// <summary>
		/// Money and level of the latest server answer, applied when the result has been shown.
		/// </summary>
		public class ResultWinForDelay
		{
			public long playerMoney = 0;
			public long changeMoney = 0;
			public Grid userLevelInfo = new Grid();
		}

#region Properties
		protected TLogic Logic { get { return SlotMachineLogicBase<TLogic>.Instance; } }

		public TReels ReelPlayer { get { return reelPlayer; } }
		public TUI UIFreeSpin { get { return uiFreeSpin; } }
		public TWin ResultWin { get { return resultWin; } }
		public TScatter ResultScatter { get { return resultScatter; } }
		public TBonus ResultBonus { get { return resultBonus; } }
		public TPayTable PayTablePopup { get { return payTablePopup; } }

		public int FreeSpinCount { get { return freeSpinCount; } set { freeSpinCount = value; } }
		public int FreeSpinMultiplier { get { return freeSpinMultiplier; } set { freeSpinMultiplier = value; } }
		public long FreeSpinAccLoot { get { return freeSpinAccLoot; } set { freeSpinAccLoot = value; } }

		public override bool IsEnableSpin
		{
			get { return Is(Betting) && !ReelPlayer.IsPlayReels(); }
		}

		public int LineCount
		{
			get { return ReelPlayer.Lines.Length; }
		}

#endregion

#region Unity and room
		protected override void Start()
		{
			base.Start();
			if (PayTablePopup != null) PayTablePopup.Reset();
		}

		public override void Reset()
		{
			base.Reset();
			if (resultProcess != null) StopCoroutine(resultProcess);
			resultProcess = null;
			if (ResultWin != null) ResultWin.Reset();
			if (resultWinTicker != null) resultWinTicker.Reset();
			if (ResultScatter != null) ResultScatter.Reset();
			if (ResultBonus != null) ResultBonus.Reset();
			if (ReelPlayer != null) ReelPlayer.Reset();
			if (!Is(BonusGameStart)) ResetBonus();
		}

		/// <summary>
		/// Resets the type's bonus rounds; not while the bonus game starts (9).
		/// </summary>
		protected abstract void ResetBonus();

		/// <summary>
		/// First entry plays the reel intro; a machine with a last result redraws it.
		/// </summary>
		protected override void Startup()
		{
			ReelPlayer.UpdateRandom();
			if (Logic.ResultTable != null)
			{
				ReelPlayer.UpdateResult();
				ReelPlayer.Show();
			}
			else
			{
				StartCoroutine(ReelPlayer.ShowIntro());
			}
			base.Startup();
		}
#endregion

#region Plays
		public override bool PlaySpin()
		{
			if (!Is(Betting) && !FreeSpinState(State)) return false;
			if (ReelPlayer.IsPlayReels()) return false;
			Reset();
			ReelPlayer.PlaySpin();
			State = Cue(Wait);
			Send(SpinReq);
			return true;
		}

		protected override int StepBetMoneyPerLine(int betMoney, bool up)
		{
			return up ? Logic.NextBetMoneyPerLine(betMoney) : Logic.PrevBetMoneyPerLine(betMoney);
		}

		void OnClickBetLinePlus()
		{
			OnChangeBetLine(Logic.NextBetLineCount(BetLineCount));
		}

		void OnClickBetLineMinus()
		{
			OnChangeBetLine(Logic.PrevBetLineCount(BetLineCount));
		}

		void OnChangeBetLine(int lineCount)
		{
			if (!IsEnableChangeBet) return;
			BetLineCount = lineCount;
			ReelPlayer.ShowPayLine(true);
			SendBettingNtf();
		}

		void OnClickMaxBet()
		{
			if (!IsEnableChangeBet) return;
			Reset();
			BetMoneyPerLine = Logic.MaxBetMoneyPerLine;
			BetLineCount = Logic.MaxBetLineCount;
			SendBettingNtf();
			OnClickSpin();
		}

		void OnClickPayTable()
		{
			if (PayTablePopup != null) PayTablePopup.Visible(true);
		}

		void ShowFeverLogo(bool show)
		{
			if (logoController == null) return;
			if (show) logoController.PlayFever(); else logoController.PlayDefault();
		}
#endregion

#region Results
		/// <summary>
		/// Called when the reels have stopped (and again when a bonus round ends): plays what
		/// the state set by the last answer asks for.
		/// </summary>
		public void OnResult(bool playMode)
		{
			resultProcess = StartCoroutine(OnResultProcess());
		}

		/// <summary>
		/// What the type shows after the line wins of a stopped spin (B00: its bonus icons).
		/// </summary>
		protected virtual IEnumerator OnLineResult()
		{
			yield break;
		}

		/// <summary>
		/// The type's bonus round for the state, null when the state starts none: here the bonus
		/// game start (9) with its music and the bonus result view; the round calls OnResult
		/// again when it is over.
		/// </summary>
		protected virtual IEnumerator PlayBonus()
		{
			if (!Is(BonusGameStart)) return null;
			PlayBGM(bonusGameBGM);
			return ResultBonus.PlayResult(true);
		}

		/// <summary>
		/// Back from the type's bonus round to the reels.
		/// </summary>
		protected virtual IEnumerator EndBonus()
		{
			yield break;
		}

		IEnumerator OnResultProcess()
		{
			if (lineResultPending)
			{
				// Line wins of the spin just stopped (once; a bonus round ending calls again).
				lineResultPending = false;
				long reward = Logic.RewardLine(BetMoneyPerLine);
				if (reward > 0)
				{
					if (lineMadeSound != null) SoundSystem.Instance.PlaySound(lineMadeSound);
					float lightTime = ReelPlayer.ActivatePayLine(ReelPlayer.FindVisibleCards());
					yield return StartCoroutine(OnResultWin(lightTime, reward));
				}
				yield return StartCoroutine(OnLineResult());
			}

			IEnumerator bonus = null;
			if (Is(FreeSpinStart))
			{
				ShowFeverLogo(true);
				PlayBGM(freeSpinBGM);
				yield return StartCoroutine(ResultScatter.PlayResult(FreeSpinCount));
				if (UIFreeSpin != null) UIFreeSpin.gameObject.SetActive(true);
				if (resultScatterTicker != null) resultScatterTicker.PlayTicker(FreeSpinCount);
				PlaySpin();
			}
			else if (Is(FreeSpin))
			{
				if (resultScatterTicker != null) resultScatterTicker.PlayTicker(FreeSpinCount);
				yield return new WaitForSeconds(1f);
				PlaySpin();
			}
			else if ((bonus = PlayBonus()) != null)
			{
				yield return StartCoroutine(bonus);
			}
			else
			{
				// Spin, free-spin end or bonus end: back to betting.
				if (Is(FreeSpinResult) || FreeSpinState(StatePrev))
				{
					ShowFeverLogo(false);
					if (UIFreeSpin != null) UIFreeSpin.gameObject.SetActive(false);
					if (resultScatterTicker != null) resultScatterTicker.Reset();
				}
				yield return StartCoroutine(EndBonus());
				OnDelayResultWin();
				PlayBGM(reelBGM);
				State = Cue(Betting);
			}
		}

		/// <summary>
		/// Big, super and mega wins play the win animation; smaller wins only the ticker. In a
		/// tournament the reward adds to the score instead.
		/// </summary>
		IEnumerator OnResultWin(float delay, long reward)
		{
			if (SlotMachineCommon.IsTournament())
			{
				TOURNAMENT.TNMTDataPool.Instance.Score += reward;
				yield return new WaitForSeconds(delay);
				yield break;
			}
			if (Logic.IsMegaWin(TotalBetMoney, reward))
			{
				yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Mega", reward, 0));
			}
			else if (Logic.IsSuperWin(TotalBetMoney, reward))
			{
				yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Super", reward, 0));
			}
			else if (Logic.IsBigWin(TotalBetMoney, reward))
			{
				yield return StartCoroutine(ResultWin.PlayResult("RESULT.Win.Big", reward, 0));
			}
			if (resultWinTicker != null) resultWinTicker.PlayTicker("RESULT.Win.Ticker", reward);
			yield return new WaitForSeconds(delay);
		}

		protected void OnDelayResultWin()
		{
			if (delayResultWin == null) return;
			if (!SlotMachineCommon.IsTournament() && delayResultWin.changeMoney > 0)
			{
				GameMain.CheckLimitMoney(delayResultWin.playerMoney, true);
			}
			SlotMachineCommon.GameMoney = delayResultWin.playerMoney;
			MyInfo.Instance.LevelUpReward = delayResultWin.userLevelInfo.Duration;
			MyInfo.Instance.Level = delayResultWin.userLevelInfo.Rows;
			MyInfo.Instance.LevelGrade = delayResultWin.userLevelInfo.Columns;
			MyInfo.Instance.LevelUp = delayResultWin.userLevelInfo.IsActive;
			delayResultWin = null;
		}

		protected void UpdateDelayResultWin(Grid userLevelInfo, long playerMoney, long changeMoney)
		{
			if (delayResultWin == null) delayResultWin = new ResultWinForDelay();
			delayResultWin.userLevelInfo = userLevelInfo;
			delayResultWin.playerMoney = playerMoney;
			delayResultWin.changeMoney = changeMoney;
		}
#endregion

#region Receives
		protected override void OnRcvSlotMsg(uint tagID, MemoryStream stream)
		{
			if (tagID == (uint)SlotMessageID.RESPONSE_BETTING) OnRcvBettingAns(stream);
			else if (tagID == (uint)SlotMessageID.RESPONSE_SPIN) OnRcvSpinAns(stream);
			else OnRcvBonusAns((SlotMessageID)tagID, stream);
		}

		/// <summary>
		/// The spin answer; as A00, B00 and H00 send it (OnRcvSpinBattle) unless the type reads
		/// its own.
		/// </summary>
		protected virtual void OnRcvSpinAns(MemoryStream stream)
		{
			OnRcvSpinBattle(stream);
		}

		/// <summary>
		/// The answers of the type's bonus rounds.
		/// </summary>
		protected abstract void OnRcvBonusAns(SlotMessageID tagID, MemoryStream stream);

		void OnRcvBettingAns(MemoryStream stream)
		{
			SessionData res = new SessionData();
			res.Serialize(stream);
			if (res.UserId != 0) return;

			bool first = Logic.BetMoneyTable.Count == 0;
			MyInfo.Instance.PokerMoney = res.LoginTime;
			Logic.MaxBetLineCount = res.SessionLength;
			Logic.BetMoneyTable = res.Features;
			Logic.UpdateWinLevelTable(res.Timings);
			Logic.UpdateReelTables(res.Tracks);
			Logic.UpdatePayTable(res.Badges);
			BetMoneyPerLine = res.Platform;
			BetLineCount = res.Locale;
			State = Cue(res.ServerId);
			OnUpdateState();

			if (first)
			{
				Reset();
				Startup();
			}
		}

		/// <summary>
		/// Applies an answer's next state and money (shown once the result has played) and lets
		/// the reels stop on the result that the logic now holds.
		/// </summary>
		protected void StopReelsOnResult(int nextState, Grid userLevelInfo, long playerMoney, long changeMoney)
		{
			State = Cue(nextState);
			lineResultPending = true;
			UpdateDelayResultWin(userLevelInfo, playerMoney, changeMoney);
			ReelPlayer.OnPlaySpin();
		}

		/// <summary>
		/// Spin answer as A00, B00 and H00 send it (BattleState, see their class comment); null
		/// when refused.
		/// </summary>
		protected BattleState OnRcvSpinBattle(MemoryStream stream)
		{
			BattleState res = new BattleState();
			res.Serialize(stream);
			if (res.Round != 0) return null;
			FreeSpinCount = res.Damage;
			FreeSpinMultiplier = res.Healing;
			FreeSpinAccLoot = res.ElapsedTime;
			// The grid must be set before the reels stop on it.
			Logic.UpdateResultTable(res.Defenders, res.Moves, BetLineCount);
			StopReelsOnResult(res.Attackers, res.Effects, res.Ended, res.Ended - res.Started);
			return res;
		}

		/// <summary>
		/// Applies a bonus round's answer: false when it reports an error.
		/// </summary>
		protected bool OnBonusAnswer(int error, int nextState, Grid userLevelInfo, long playerMoney, long changeMoney)
		{
			if (error != 0) return false;
			State = Cue(nextState);
			UpdateDelayResultWin(userLevelInfo, playerMoney, changeMoney);
			return true;
		}
#endregion
	}
}
