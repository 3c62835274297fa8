using System.IO;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DataPool;

namespace SlotMachine.Common
{
	/// <summary>
	/// What the A00, B00, D00 and H00 machines share between SlotMachineBase and their own
	/// SlotMachine: the answer tags, the bet buttons and labels, bets and free-spin counts, the
	/// machine state (TState: GameCue, on B00 BackgroundMusic) and the buttons it enables, the
	/// music, the bet input, the betting/reset answer (13) and the money and level applied once a
	/// result has been shown. TLogic is the type's SlotMachineLogic. Each machine keeps its reels,
	/// result views, requests, the playing of its results and the other answers.
	/// </summary>
	public abstract class SlotMachineTypeBase<TState, TLogic> : SlotMachineBase
		where TState : struct, System.Enum
		where TLogic : SlotMachineLogicBase<TLogic>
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
		int freeSpinCount = 0;
		int freeSpinMultiplier = 0;
		long freeSpinAccLoot = 0;
		int betLineCount = 0;
		int betMoneyPerLine = 0;
		ResultWinForDelay delayResultWin = null;
		protected bool lineResultPending = false;
		AudioSource bgmPlayer = null;
		AudioClip bgmClip = null;
		TState state;
		TState statePrev;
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

		public AudioClip IntroSound { get { return introSound; } }
		public AudioClip SpinSound { get { return spinSound; } }
		public AudioClip SpinStopSound { get { return spinStopSound; } }
		public AudioClip ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } }
		public int FreeSpinCount { get { return freeSpinCount; } set { freeSpinCount = value; } }
		public int FreeSpinMultiplier { get { return freeSpinMultiplier; } set { freeSpinMultiplier = value; } }
		public long FreeSpinAccLoot { get { return freeSpinAccLoot; } set { freeSpinAccLoot = value; } }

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
			get { return EqualityComparer<TState>.Default.Equals(State, BettingState) && !SlotMachineCommon.IsTournament(); }
		}
#endregion

#region State
		/// <summary>
		/// The state in which new spins and bet changes are accepted.
		/// </summary>
		protected abstract TState BettingState { get; }

		public TState StatePrev { get { return statePrev; } }

		public TState State
		{
			get { return state; }
			set
			{
				bool same = EqualityComparer<TState>.Default.Equals(state, value);
				statePrev = state;
				state = value;
				if (!same) OnUpdateState(value);
			}
		}

		void OnUpdateState(TState value)
		{
			bool bet = EqualityComparer<TState>.Default.Equals(value, BettingState);
			SlotMachineTools.EnableButton(betMoneyPlusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(betMoneyMinusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(betLinePlusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(betLineMinusButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(maxBetButton, bet && IsEnableChangeBet);
			SlotMachineTools.EnableButton(spinButton, bet);
		}

		public bool FreeSpinState()
		{
			return FreeSpinState(State);
		}

		public abstract bool FreeSpinState(TState value);
#endregion

#region Unity
		protected override void Awake()
		{
			if (SlotMachineBase.instance == null) SlotMachineBase.instance = this;
			SoundSystem.Instance.State = SoundSystem.StageState.Casino;
			base.Awake();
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
		/// Tells the server the bet per line and the line count.
		/// </summary>
		protected abstract void SendBettingNtf();

		/// <summary>
		/// Shows the pay lines after the line count has changed.
		/// </summary>
		protected abstract void ShowPayLine();

		void OnClickBetMoneyPlus()
		{
			if (!IsEnableChangeBet) return;
			Reset();
			BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);
			SendBettingNtf();
		}

		void OnClickBetMoneyMinus()
		{
			if (!IsEnableChangeBet) return;
			Reset();
			BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);
			SendBettingNtf();
		}

		void OnClickBetLinePlus()
		{
			if (!IsEnableChangeBet) return;
			BetLineCount = Logic.NextBetLineCount(BetLineCount);
			ShowPayLine();
			SendBettingNtf();
		}

		void OnClickBetLineMinus()
		{
			if (!IsEnableChangeBet) return;
			BetLineCount = Logic.PrevBetLineCount(BetLineCount);
			ShowPayLine();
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

#region Results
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
		protected void OnRcvBettingAns(MemoryStream stream)
		{
			SessionData res = new SessionData();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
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
			statePrev = state;
			state = (TState)System.Enum.ToObject(typeof(TState), res.ServerId);
			OnUpdateState(state);

			if (first)
			{
				Reset();
				Startup();
			}
		}
#endregion
	}
}
