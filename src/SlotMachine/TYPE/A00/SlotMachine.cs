using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DataPool;
using CONNECTION;
using SlotMachine.Common;

namespace SlotMachine.TYPE.A00
{
	/// <summary>
	/// Drives one A00 slot machine (modelled on the G00 machine). Bet and spin input become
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
	///   14 spin answer, BattleState: Round error (0 = ok), Attackers next state, Defenders reel
	///      table index, Moves stop per reel, Damage free spins left, Healing free-spin
	///      multiplier, ElapsedTime free-spin accumulated win, Started/Ended money before/after,
	///      Effects level info.
	///   16 bonus-game answer, Layout2: Width error (0 = ok), Height next state, Layers picked
	///      index, Items the stage's items (Width kind 0 money / 1 multiple / 2 hurdle, Depth value
	///      in hundredths), Rows stage reached, Offset accumulated money, Columns accumulated
	///      multiple (hundredths), Tick final-stage money, Phase money after, Extras level info.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachine")]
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
		[SerializeField] SlotMachineBonusGame bonusGame;

		[SerializeField] AudioClip[] feverMadeSound;
		[SerializeField] AudioClip feverWheelSound;
		[SerializeField] AudioClip bonusGameMoveSound;
		[SerializeField] AudioClip bonusGameWinSound;
		[SerializeField] AudioClip bonusGameLoseSound;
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
		public AudioClip FeverWheelSound { get { return feverWheelSound; } }
		public SlotMachineBonusGame BonusGame { get { return bonusGame; } }
		public AudioClip BonusGameMoveSound { get { return bonusGameMoveSound; } }
		public AudioClip BonusGameWinSound { get { return bonusGameWinSound; } }
		public AudioClip BonusGameLoseSound { get { return bonusGameLoseSound; } }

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
				Server.SendToGRC(GroupId.ReelPlayer, Envelope.EnvelopeKind.ReelPlayerResetReq);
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
			if (BonusGame != null && State != GameCue.SMA00S_BonusGameStart) BonusGame.Reset();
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
		/// Music by state: the bonus game's own track, or the reel track on reset.
		/// </summary>
		public void PlayBGM(GameCue cue)
		{
			switch (cue)
			{
				case GameCue.SMA00S_BonusGameStart: PlayBGM(bonusGameBGM); break;
				case GameCue.SMA00S_FreeSpinStart:
				case GameCue.SMA00S_FreeSpin: PlayBGM(freeSpinBGM); break;
				default: PlayBGM(reelBGM); break;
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
			Server.SendToGRC(GroupId.ReelPlayer, Envelope.EnvelopeKind.ReelPlayerSpinReq);
			return true;
		}

		protected override void SendBettingNtf()
		{
			Server.SendToGRC(GroupId.ReelPlayer, Envelope.EnvelopeKind.ReelPlayerBettingNtf, BetMoneyPerLine, BetLineCount);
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
				// The bonus game takes over; it calls OnResult again when the game is over.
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
				if (State == GameCue.SMA00S_BonusGameResult)
				{
					// Back from the bonus game to the reels.
					yield return StartCoroutine(ResultBonus.PlayResult(false));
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
			if (groupID != GroupId.ReelPlayer)
			{
				base.OnRcvMsg(groupID, tagID, stream);
				return;
			}
			switch ((SlotMessageID)tagID)
			{
				case SlotMessageID.RESPONSE_BETTING: OnRcvBettingAns(stream); break;
				case SlotMessageID.RESPONSE_SPIN: OnRcvSpinAns(stream); break;
				case SlotMessageID.RESPONSE_BONUS_GAME: OnRcvBonusGameAns(stream); break;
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

		/// <summary>
		/// A bonus-game pick: the stage shows the items, and the bonus game moves on or ends.
		/// </summary>
		void OnRcvBonusGameAns(MemoryStream stream)
		{
			Layout2 res = new Layout2();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Width != 0) return;
			State = (GameCue)res.Height;
			UpdateDelayResultWin(res.Extras, res.Phase, res.Phase - MyInfo.Instance.PokerMoney);
			StartCoroutine(BonusGame.OnResult(res.Layers, res.Items, res.Rows, res.Offset, res.Columns, res.Tick));
		}

#endregion
	}
}
