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
	/// like the G00 ones, see SlotMachineTypeBase.SlotMessageID):
	///   13 betting/reset answer, SessionData: UserId error (0 = ok), ServerId state, LoginTime
	///      money, Platform bet per line, Locale lines, SessionLength max lines, Features bet
	///      table, Timings win levels (Amount = multiple of the total bet, Ticks = least reward;
	///      big, super, mega), Tracks reel tables, Badges pay table (row k = multiples for 1..n
	///      symbols of kind k; row 10 scatter = free spins, row 11 bonus).
	///   14 spin answer, SpinContext: Row next state, Seed money after, Grid level info,
	///      LastOutcome the spin (zalderen.SlotMachineD00_SpinOutcome: matrix the visible rows,
	///      freeAcquired free spins won, freeRemaining free spins left, freeAccMultiple free-spin
	///      multiplier, bonusPicks bonus shots, betMoneyPerLine); no matrix = spin refused.
	///   15 bonus-shot answer, RoundState: Lane error (0 = ok), Slot next state, Item the pick
	///      (Count = item index, Symbol 0 money / 1 multiple, Min value in hundredths), Items all
	///      items for the final reveal (Count -1 = none), Cost picks left, Jackpot money after,
	///      Progress money change, Board level info.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachine")]
	public class SlotMachine : SlotMachineTypeBase<GameCue, SlotMachineLogic>
	{
#region Editor Variables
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

		[SerializeField] AudioClip[] feverMadeSound;
		[SerializeField] AudioClip[] feverWheelSound;
		[SerializeField] AudioClip bonusShotIntroSound;
		[SerializeField] AudioClip scatterFreeSpinIntroEndSound;
		[SerializeField] AudioClip itemShowSound;
		[SerializeField] AudioClip itemShowAllSound;
		[SerializeField] AudioClip timerShowSound;
		[SerializeField] AudioClip timerHideSound;
		[SerializeField] AudioClip timerTickSound;
		[SerializeField] AudioClip bonusShotBGM;
#endregion

#region Properties
		SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

		public SlotMachineReelPlayer ReelPlayer { get { return reelPlayer; } }
		public SlotMachineUI UISpin { get { return uiSpin; } }
		public SlotMachineUI UIFreeSpin { get { return uiFreeSpin; } }
		public SlotMachineResultWin ResultWin { get { return resultWin; } }
		public SlotMachineResultScatter ResultScatter { get { return resultScatter; } }
		public SlotMachineResultBonus ResultBonus { get { return resultBonus; } }
		public SlotMachinePayTable PayTablePopup { get { return payTablePopup; } }

		public AudioClip[] FeverMadeSound { get { return feverMadeSound; } }
		public AudioClip[] FeverWheelSound { get { return feverWheelSound; } }
		public SlotMachineBonusShot BonusShot { get { return bonusShot; } }
		public GameObject AmbientSoundObject { get { return ambientSoundObject; } }
		public AudioClip BonusShotIntroSound { get { return bonusShotIntroSound; } }
		public AudioClip ScatterFreeSpinIntroEndSound { get { return scatterFreeSpinIntroEndSound; } }
		public AudioClip ItemShowSound { get { return itemShowSound; } }
		public AudioClip ItemShowAllSound { get { return itemShowAllSound; } }
		public AudioClip TimerShowSound { get { return timerShowSound; } }
		public AudioClip TimerHideSound { get { return timerHideSound; } }
		public AudioClip TimerTickSound { get { return timerTickSound; } }

		public override bool IsEnableSpin
		{
			get { return State == GameCue.SMA00S_Betting && !ReelPlayer.IsPlayReels(); }
		}
#endregion

#region State
		protected override GameCue BettingState { get { return GameCue.SMA00S_Betting; } }

		public override bool FreeSpinState(GameCue value)
		{
			return value == GameCue.SMA00S_FreeSpinStart || value == GameCue.SMA00S_FreeSpin || value == GameCue.SMA00S_FreeSpinResult;
		}
#endregion

#region Unity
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
		public override bool PlaySpin()
		{
			if (State != GameCue.SMA00S_Betting && !FreeSpinState(State)) return false;
			if (ReelPlayer.IsPlayReels()) return false;
			Reset();
			ReelPlayer.PlaySpin();
			State = GameCue.SMA00S_Wait;
			Server.SendToGRC(GroupId.SLO_01_NOMAL, SymbolSet.OutcomeKind.SPIN_REQ);
			return true;
		}

		protected override void SendBettingNtf()
		{
			Server.SendToGRC(GroupId.SLO_01_NOMAL, SymbolSet.OutcomeKind.BETTING_NTF, BetMoneyPerLine, BetLineCount);
		}

		protected override void ShowPayLine()
		{
			ReelPlayer.ShowPayLine(true);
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

		void OnRcvSpinAns(MemoryStream stream)
		{
			SpinContext res = new SpinContext();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			zalderen.SlotMachineD00_SpinOutcome outcome = res.LastOutcome;
			if (outcome.matrix.Count == 0) return;

			State = (GameCue)res.Row;
			FreeSpinCount = outcome.freeRemaining;
			FreeSpinMultiplier = outcome.freeAccMultiple;

			// The grid must be set before the reels stop on it.
			Logic.UpdateResultTable(outcome.matrix, BetLineCount);
			lineResultPending = true;
			UpdateDelayResultWin(res.Grid, res.Seed, res.Seed - SlotMachineCommon.GameMoney);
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
