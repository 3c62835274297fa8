using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DataPool;
using CONNECTION;
using SlotMachine.Common;

namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// Drives one D00 slot machine (modelled on the G00 machine). Bet and spin input become
	/// server requests (SlotMachineGRC), and each server answer sets State; when the reels stop
	/// the ReelPlayer calls OnResult, which plays line wins, free spins or the bonus round.
	/// New spins and bet changes are accepted only in GameCue SMA00S_Betting.
	///
	/// Answers (group GameCaroIIMessage; the code fixes none of them, so they were chosen here
	/// like the G00 ones, see SlotMessageID below):
	///   13 betting/reset answer, SessionData: UserId error (0 = ok), ServerId state, LoginTime
	///      money, Platform bet per line, Locale lines, SessionLength max lines, Features bet
	///      table, Timings win levels (Amount = multiple of the total bet, Ticks = least reward;
	///      big, super, mega), Tracks reel tables, Badges pay table (row k = multiples for 1..n
	///      symbols of kind k; row 10 scatter = free spins, row 11 bonus).
	///   14 spin answer, BattleState: Round error (0 = ok), Attackers next state, Defenders reel
	///      table index, Moves stop per reel, Damage free spins left, Healing free-spin
	///      multiplier, ElapsedTime free-spin accumulated win, Started/Ended money before/after,
	///      Effects level info.
	///   15 bonus-shot answer, RoundState: Lane error (0 = ok), Slot next state, Item the pick
	///      (Count = item index, Symbol 0 money / 1 multiple, Min value in hundredths), Items all
	///      items for the final reveal (Count -1 = none), Cost picks left, Jackpot money after,
	///      Progress money change, Board level info.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachine")]
	public class SlotMachine : SlotMachineBase
	{
		/// <summary>
		/// Answer tags of the D00 server (see the class comment).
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
		[SerializeField] Animation loadingPopup;
		[SerializeField] SlotMachineReelPlayer reelPlayer;
		[SerializeField] SlotMachineUI uiSpin;
		[SerializeField] SlotMachineUI uiFreeSpin;
		[SerializeField] SlotMachineResultWin resultWin;
		[SerializeField] SlotMachineResultWin resultWinTicker;
		[SerializeField] SlotMachineResultScatter resultScatter;
		[SerializeField] SlotMachineResultScatter resultScatterTicker;
		[SerializeField] SlotMachineResultBonus resultBonus;
		[SerializeField] SlotMachinePayTable payTablePopup;
		[SerializeField] SlotMachineLogoController logoController;
		[SerializeField] SlotMachineBonusShot bonusShot;
		[SerializeField] GameObject ambientSoundObject;
		[SerializeField] GameObject betMoneyPlusButton;
		[SerializeField] GameObject betMoneyMinusButton;
		[SerializeField] UILabel betMoneyLabel;
		[SerializeField] GameObject betLinePlusButton;
		[SerializeField] GameObject betLineMinusButton;
		[SerializeField] UILabel betLineLabel;
		[SerializeField] UILabel[] totalBetMoneyLabels;
		[SerializeField] GameObject maxBetButton;
		[SerializeField] GameObject spinButton;

		[SerializeField] AudioClip reelBGM;
		[SerializeField] AudioClip freeSpinBGM;
		[SerializeField] AudioClip bonusGameBGM;
		[SerializeField] AudioClip introSound;
		[SerializeField] AudioClip spinSound;
		[SerializeField] AudioClip spinStopSound;
		[SerializeField] AudioClip[] feverMadeSound;
		[SerializeField] AudioClip[] feverWheelSound;
		[SerializeField] AudioClip scatterFreeSpinIntroSound;
		[SerializeField] AudioClip lineMadeSound;
		[SerializeField] AudioClip bonusShotIntroSound;
		[SerializeField] AudioClip scatterFreeSpinIntroEndSound;
		[SerializeField] AudioClip itemShowSound;
		[SerializeField] AudioClip itemShowAllSound;
		[SerializeField] AudioClip timerShowSound;
		[SerializeField] AudioClip timerHideSound;
		[SerializeField] AudioClip timerTickSound;
		[SerializeField] AudioClip bonusShotBGM;
#endregion

#region Inner Variables
		int freeSpinCount = 0;
		int freeSpinMultiplier = 0;
		long freeSpinAccLoot = 0;
		int betLineCount = 0;
		int betMoneyPerLine = 0;
		ResultWinForDelay delayResultWin = null;
		bool lineResultPending = false;
		AudioSource bgmPlayer = null;
		AudioClip bgmClip = null;
		GameCue state;
		GameCue statePrev;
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
		SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
		SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

		public SlotMachineReelPlayer ReelPlayer { get { return reelPlayer; } }
		public SlotMachineUI UISpin { get { return uiSpin; } }
		public SlotMachineUI UIFreeSpin { get { return uiFreeSpin; } }
		public SlotMachineResultWin ResultWin { get { return resultWin; } }
		public SlotMachineResultScatter ResultScatter { get { return resultScatter; } }
		public SlotMachineResultBonus ResultBonus { get { return resultBonus; } }
		public SlotMachinePayTable PayTablePopup { get { return payTablePopup; } }

		public AudioClip IntroSound { get { return introSound; } }
		public AudioClip SpinSound { get { return spinSound; } }
		public AudioClip SpinStopSound { get { return spinStopSound; } }
		public AudioClip[] FeverMadeSound { get { return feverMadeSound; } }
		public AudioClip[] FeverWheelSound { get { return feverWheelSound; } }
		public AudioClip ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } }
		public SlotMachineBonusShot BonusShot { get { return bonusShot; } }
		public GameObject AmbientSoundObject { get { return ambientSoundObject; } }
		public AudioClip BonusShotIntroSound { get { return bonusShotIntroSound; } }
		public AudioClip ScatterFreeSpinIntroEndSound { get { return scatterFreeSpinIntroEndSound; } }
		public AudioClip ItemShowSound { get { return itemShowSound; } }
		public AudioClip ItemShowAllSound { get { return itemShowAllSound; } }
		public AudioClip TimerShowSound { get { return timerShowSound; } }
		public AudioClip TimerHideSound { get { return timerHideSound; } }
		public AudioClip TimerTickSound { get { return timerTickSound; } }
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

		public bool IsEnableSpin
		{
			get { return State == GameCue.SMA00S_Betting && !ReelPlayer.IsPlayReels(); }
		}

		public bool IsEnableChangeBet
		{
			get { return State == GameCue.SMA00S_Betting && !SlotMachineCommon.IsTournament(); }
		}
#endregion

#region State
		public GameCue StatePrev { get { return statePrev; } }

		public GameCue State
		{
			get { return state; }
			set
			{
				bool same = state == value;
				statePrev = state;
				state = value;
				if (!same) OnUpdateState(value);
			}
		}

		void OnUpdateState(GameCue value)
		{
			bool bet = value == GameCue.SMA00S_Betting;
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

		public bool FreeSpinState(GameCue value)
		{
			return value == GameCue.SMA00S_FreeSpinStart || value == GameCue.SMA00S_FreeSpin || value == GameCue.SMA00S_FreeSpinResult;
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
			State = GameCue.SMA00S_Wait;
			if (loadingPopup != null && NCSLink.Instance.IsConnected())
			{
				PopupTools.ShowLoading(false);
				CommonTools.PlayAnimation(loadingPopup, "Loading");
			}
			if (PayTablePopup != null) PayTablePopup.Reset();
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
		/// <summary>
		/// A fresh seat asks for the machine's tables; the answer (RESPONSE_BETTING) starts it.
		/// </summary>
		public override void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin)
		{
			base.PlayerSitdown(playerInfo, isOnJoin);
			if (isOnJoin == false)
			{
				State = GameCue.SMA00S_Wait;
				Server.SendToGRC(GroupId.SLO_01_NOMAL, SymbolSet.OutcomeKind.INIT_BET_NTF);
			}
		}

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

		public override void Reset()
		{
			base.Reset();
			StopCoroutine("OnResultProcess");
			if (ResultWin != null) ResultWin.Reset();
			if (resultWinTicker != null) resultWinTicker.Reset();
			if (ResultScatter != null) ResultScatter.Reset();
			if (ResultBonus != null) ResultBonus.Reset();
			if (ReelPlayer != null) ReelPlayer.Reset();
			if (BonusShot != null && State != GameCue.SMA00S_BonusGameStart) BonusShot.Reset();
		}

		/// <summary>
		/// First entry plays the reel intro; a machine with a last result redraws it.
		/// </summary>
		protected override void Startup()
		{
			base.Startup();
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
			if (loadingPopup != null) CommonTools.PlayAnimation(loadingPopup, "Loading.End");
			PlayBGM(reelBGM);
		}
#endregion

#region Sound
		void PlayBGM(AudioClip clip)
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

		/// <summary>
		/// Plays the machine music named by the sound asset.
		/// </summary>
		public void PlayBGM(ASSETS.SND sound)
		{
			switch (sound)
			{
				case ASSETS.SND.Snd_01_Basic_BonusShot: PlayBGM(bonusShotBGM); break;
			}
		}
#endregion

#region Plays
		/// <summary>
		/// Starts the reels and asks the server for the spin; refused while a spin runs.
		/// </summary>
		public bool PlaySpin()
		{
			if (State != GameCue.SMA00S_Betting && !FreeSpinState(State)) return false;
			if (ReelPlayer.IsPlayReels()) return false;
			Reset();
			ReelPlayer.PlaySpin();
			State = GameCue.SMA00S_Wait;
			Server.SendToGRC(GroupId.SLO_01_NOMAL, SymbolSet.OutcomeKind.SPIN_REQ);
			return true;
		}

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

		void SendBettingNtf()
		{
			Server.SendToGRC(GroupId.SLO_01_NOMAL, SymbolSet.OutcomeKind.BETTING_NTF, BetMoneyPerLine, BetLineCount);
		}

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
			ReelPlayer.ShowPayLine(true);
			SendBettingNtf();
		}

		void OnClickBetLineMinus()
		{
			if (!IsEnableChangeBet) return;
			BetLineCount = Logic.PrevBetLineCount(BetLineCount);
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

		void UpdateTotalBetMoneyLabel()
		{
			if (totalBetMoneyLabels == null) return;
			string text = CommonTools.MoneyFormat(TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false);
			for (int i = 0; i < totalBetMoneyLabels.Length; i++)
			{
				if (totalBetMoneyLabels[i] != null) totalBetMoneyLabels[i].text = text;
			}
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
			StartCoroutine("OnResultProcess", playMode);
		}

		IEnumerator OnResultProcess(bool playMode)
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

			}

			if (State == GameCue.SMA00S_FreeSpinStart)
			{
				ShowFeverLogo(true);
				PlayBGM(freeSpinBGM);
				yield return StartCoroutine(ResultScatter.PlayResult(FreeSpinCount));
				if (UIFreeSpin != null) UIFreeSpin.gameObject.SetActive(true);
				if (resultScatterTicker != null) resultScatterTicker.PlayTicker(FreeSpinCount);
				PlaySpin();
			}
			else if (State == GameCue.SMA00S_FreeSpin)
			{
				if (resultScatterTicker != null) resultScatterTicker.PlayTicker(FreeSpinCount);
				yield return new WaitForSeconds(1f);
				PlaySpin();
			}
			else if (State == GameCue.SMA00S_BonusGameStart)
			{
				// The bonus shot takes over; it calls OnResult again when its last pick is shown.
				PlayBGM(bonusGameBGM);
				yield return StartCoroutine(ResultBonus.PlayResult(true));
			}
			else
			{
				// Spin, free-spin end or bonus end: back to betting.
				if (State == GameCue.SMA00S_FreeSpinResult || FreeSpinState(StatePrev))
				{
					ShowFeverLogo(false);
					if (UIFreeSpin != null) UIFreeSpin.gameObject.SetActive(false);
					if (resultScatterTicker != null) resultScatterTicker.Reset();
				}

				OnDelayResultWin();
				PlayBGM(reelBGM);
				State = GameCue.SMA00S_Betting;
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

		void OnDelayResultWin()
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

		void UpdateDelayResultWin(Grid userLevelInfo, long playerMoney, long changeMoney)
		{
			if (delayResultWin == null) delayResultWin = new ResultWinForDelay();
			delayResultWin.userLevelInfo = userLevelInfo;
			delayResultWin.playerMoney = playerMoney;
			delayResultWin.changeMoney = changeMoney;
		}
#endregion

#region Receives
		public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream)
		{
			if (groupID != GroupId.SLO_01_NOMAL)
			{
				base.OnRcvMsg(groupID, tagID, stream);
				return;
			}
			switch ((SlotMessageID)tagID)
			{
				case SlotMessageID.RESPONSE_BETTING: OnRcvBettingAns(stream); break;
				case SlotMessageID.RESPONSE_SPIN: OnRcvSpinAns(stream); break;
				case SlotMessageID.RESPONSE_BONUS_SHOT: OnRcvBonusShotAns(stream); break;
			}
		}

		void OnRcvBettingAns(MemoryStream stream)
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
			state = (GameCue)res.ServerId;
			OnUpdateState(state);

			if (first)
			{
				Reset();
				Startup();
			}
		}

		void OnRcvSpinAns(MemoryStream stream)
		{
			BattleState res = new BattleState();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Round != 0) return;

			State = (GameCue)res.Attackers;
			FreeSpinCount = res.Damage;
			FreeSpinMultiplier = res.Healing;
			FreeSpinAccLoot = res.ElapsedTime;

			// The grid must be set before the reels stop on it.
			Logic.UpdateResultTable(res.Defenders, res.Moves, BetLineCount);
			lineResultPending = true;
			UpdateDelayResultWin(res.Effects, res.Ended, res.Ended - res.Started);
			ReelPlayer.OnPlaySpin();
		}

		void OnRcvBonusShotAns(MemoryStream stream)
		{
			RoundState res = new RoundState();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Lane != 0) return;
			State = (GameCue)res.Slot;
			UpdateDelayResultWin(res.Board, res.Jackpot, res.Progress);
			StartCoroutine(BonusShot.OnResult(res.Item, res.Items, res.Cost));
		}

#endregion
	}
}
