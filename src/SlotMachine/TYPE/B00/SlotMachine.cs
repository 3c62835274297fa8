using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DataPool;
using CONNECTION;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	/// <summary>
	/// Drives one B00 slot machine (modelled on the G00 machine). Bet and spin input become
	/// server requests (SlotMachineGRC), and each server answer sets State; when the reels stop
	/// the ReelPlayer calls OnResult, which plays line wins, free spins or the bonus round.
	/// New spins and bet changes are accepted only in BackgroundMusic GestureThree (betting).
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
	///      TurnLimit bonus symbols collected so far (the bonus-game icons; the special game
	///      runs when the answer's next state is BGM_SPECIAL).
	///   15 bonus-shot answer, BonusState: Stage error (0 = ok), Round next state, CurrentPick
	///      the pick (Second = item index, First = kind), Picks all items for the final reveal,
	///      Index picks left, Prize money after, Pot money change, Reels level info.
	///   16 bonus-game answer, 17 special-game cutting answer, 18 special-game finish answer,
	///      InventoryData: Capacity error (0 = ok), Slots next state, Encumbrance wave (16) or
	///      finish multiple (18), Refreshed reward, Revision money after, Bonuses level info.
	/// States are BackgroundMusic values: GestureOne 1 wait, GestureThree 3 betting, GestureFour
	/// 4 spin, GestureFive 5 free-spin start, GestureSix 6 free spin, GestureSeven 7 free-spin
	/// result, BGM_SPECIAL 11 special game, BONUS_SHOT 12 bonus shot, Ch1_BonusGame 13 bonus
	/// game, OnPaused 14 bonus/special game result.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.B00/SlotMachine")]
	public class SlotMachine : SlotMachineTypeBase<BackgroundMusic, SlotMachineLogic>
	{
#region Editor Variables
		[SerializeField] SlotMachineReelPlayer reelPlayer;
		[SerializeField] Transform uiSpin;
		[SerializeField] Transform uiFreeSpin;
		[SerializeField] SlotMachineResultWin resultWin;
		[SerializeField] SlotMachineResultWin resultWinTicker;
		[SerializeField] SlotMachineResultScatter resultScatter;
		[SerializeField] SlotMachineResultScatter resultScatterTicker;
		[SerializeField] SlotMachineResultBonus resultBonus;
		[SerializeField] SlotMachinePayTable payTablePopup;
		[SerializeField] SlotMachineLogoController logoController;
		[SerializeField] SlotMachineBonusGame bonusGame;
		[SerializeField] SlotMachineSpecialGame specialGame;
		[SerializeField] SlotMachineBonusShot bonusShot;
		[SerializeField] SlotMachineBonusGameIcon bonusGameIcon;
		[SerializeField] AudioClip specialGameBGM;
		[SerializeField] AudioClip bonusShotBGM;

		[SerializeField] AudioClip feverMadeSound;
		[SerializeField] AudioClip feverWheelSound;
		[SerializeField] AudioClip bonusGameIntroSound;
		[SerializeField] AudioClip bonusGameLoseSound;
		[SerializeField] AudioClip bonusGameWaveSound;
		[SerializeField] AudioClip bonusGameWinSound;
		[SerializeField] AudioClip cuttingSound;
		[SerializeField] AudioClip fireSound;
		[SerializeField] AudioClip specialGameBarMoveSound;
		[SerializeField] AudioClip specialGameCuttingSound;
		[SerializeField] AudioClip specialGameFeverSound;
		[SerializeField] AudioClip specialGameIntroSound;
		[SerializeField] AudioClip specialGameStartSound;
		[SerializeField] AudioClip specialGameTimeSound;
		[SerializeField] AudioClip trapCuttingSound;
		[SerializeField] AudioClip objCuttingSound;
		[SerializeField] AudioClip worseItemSound;
		[SerializeField] AudioClip betterItemSound;
		[SerializeField] AudioClip[] comboSound;
		[SerializeField] AudioClip[] specialGameChangeSound;
#endregion

#region Properties
		SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

		public SlotMachineReelPlayer ReelPlayer { get { return reelPlayer; } }
		public Transform UISpin { get { return uiSpin; } }
		public Transform UIFreeSpin { get { return uiFreeSpin; } }
		public SlotMachineResultWin ResultWin { get { return resultWin; } }
		public SlotMachineResultScatter ResultScatter { get { return resultScatter; } }
		public SlotMachineResultBonus ResultBonus { get { return resultBonus; } }
		public SlotMachinePayTable PayTablePopup { get { return payTablePopup; } }

		public AudioClip FeverMadeSound { get { return feverMadeSound; } }
		public AudioClip FeverWheelSound { get { return feverWheelSound; } }
		public SlotMachineBonusGame BonusGame { get { return bonusGame; } }
		public SlotMachineSpecialGame SpecialGame { get { return specialGame; } }
		public SlotMachineBonusGameIcon BonusGameIcon { get { return bonusGameIcon; } }

		/// <summary>
		/// Bonus symbols collected so far (1..6), as the last spin answer told.
		/// </summary>
		public int NumberOfBonusSymbols { get { return numberOfBonusSymbols; } }

		/// <summary>
		/// Whether the bonus round of this spin is the special (cutting) game.
		/// </summary>
		public bool IsRunSpecialGame { get { return isRunSpecialGame; } }
		int numberOfBonusSymbols = 0;
		bool isRunSpecialGame = false;
		public AudioClip BonusGameIntroSound { get { return bonusGameIntroSound; } }
		public AudioClip BonusGameLoseSound { get { return bonusGameLoseSound; } }
		public AudioClip BonusGameWaveSound { get { return bonusGameWaveSound; } }
		public AudioClip BonusGameWinSound { get { return bonusGameWinSound; } }
		public AudioClip CuttingSound { get { return cuttingSound; } }
		public AudioClip FireSound { get { return fireSound; } }
		public AudioClip SpecialGameBarMoveSound { get { return specialGameBarMoveSound; } }
		public AudioClip SpecialGameCuttingSound { get { return specialGameCuttingSound; } }
		public AudioClip SpecialGameFeverSound { get { return specialGameFeverSound; } }
		public AudioClip SpecialGameIntroSound { get { return specialGameIntroSound; } }
		public AudioClip SpecialGameStartSound { get { return specialGameStartSound; } }
		public AudioClip SpecialGameTimeSound { get { return specialGameTimeSound; } }
		public AudioClip TrapCuttingSound { get { return trapCuttingSound; } }
		public AudioClip ObjCuttingSound { get { return objCuttingSound; } }
		public AudioClip WorseItemSound { get { return worseItemSound; } }
		public AudioClip BetterItemSound { get { return betterItemSound; } }
		public AudioClip[] ComboSound { get { return comboSound; } }
		public AudioClip[] SpecialGameChangeSound { get { return specialGameChangeSound; } }

		public override bool IsEnableSpin
		{
			get { return State == BackgroundMusic.GestureThree && !ReelPlayer.IsPlayReels(); }
		}
#endregion

#region State
		protected override BackgroundMusic BettingState { get { return BackgroundMusic.GestureThree; } }

		public override bool FreeSpinState(BackgroundMusic value)
		{
			return value == BackgroundMusic.GestureFive || value == BackgroundMusic.GestureSix || value == BackgroundMusic.GestureSeven;
		}
#endregion

#region Unity
		protected override void Start()
		{
			base.Start();
			State = BackgroundMusic.GestureOne;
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
				State = BackgroundMusic.GestureOne;
				Server.SendToGRC(GroupId.SlotGame, Reply.ReplyKind.ResetReq);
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
			if (State == BackgroundMusic.GestureThree || State == BackgroundMusic.GestureFour)
			{
				if (BonusGame != null) BonusGame.Reset();
				if (SpecialGame != null) SpecialGame.Reset();
				if (bonusShot != null) bonusShot.Reset();
			}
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
		/// Music by state: special game, bonus shot and bonus game have their own tracks.
		/// </summary>
		public void PlayBGM(BackgroundMusic music)
		{
			switch (music)
			{
				case BackgroundMusic.BGM_SPECIAL: PlayBGM(specialGameBGM); break;
				case BackgroundMusic.BONUS_SHOT: PlayBGM(bonusShotBGM); break;
				case BackgroundMusic.Ch1_BonusGame: PlayBGM(bonusGameBGM); break;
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
			if (State != BackgroundMusic.GestureThree && !FreeSpinState(State)) return false;
			if (ReelPlayer.IsPlayReels()) return false;
			Reset();
			ReelPlayer.PlaySpin();
			State = BackgroundMusic.GestureOne;
			Server.SendToGRC(GroupId.SlotGame, Reply.ReplyKind.SpinReq);
			return true;
		}

		protected override void SendBettingNtf()
		{
			Server.SendToGRC(GroupId.SlotGame, Reply.ReplyKind.BettingNtf, BetMoneyPerLine, BetLineCount);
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
				if (bonusGameIcon != null && Logic.IsMadeBonus())
				{
					yield return new WaitForSeconds(bonusGameIcon.IconOn(NumberOfBonusSymbols));
					// Five of the six icons lit: the next bonus round is the special game.
					if (bonusGameIcon.IsNextSpecialGame == false && NumberOfBonusSymbols >= 5) bonusGameIcon.ActiveSpecialEffect();
				}
			}

			if (State == BackgroundMusic.GestureFive)
			{
				ShowFeverLogo(true);
				PlayBGM(freeSpinBGM);
				yield return StartCoroutine(ResultScatter.PlayResult(FreeSpinCount));
				if (UIFreeSpin != null) UIFreeSpin.gameObject.SetActive(true);
				if (resultScatterTicker != null) resultScatterTicker.PlayTicker(FreeSpinCount);
				PlaySpin();
			}
			else if (State == BackgroundMusic.GestureSix)
			{
				if (resultScatterTicker != null) resultScatterTicker.PlayTicker(FreeSpinCount);
				yield return new WaitForSeconds(1f);
				PlaySpin();
			}
			else if (State == BackgroundMusic.BONUS_SHOT)
			{
				// The bonus shot takes over; it calls OnResult again after its last pick.
				if (UISpin != null) UISpin.gameObject.SetActive(false);
				bonusShot.PlayGame();
			}
			else if (State == BackgroundMusic.Ch1_BonusGame || State == BackgroundMusic.BGM_SPECIAL)
			{
				// The bonus or special game takes over; it calls OnResult again when over.
				yield return StartCoroutine(ResultBonus.PlayResult(true));
			}
			else
			{
				// Spin, free-spin end or bonus end: back to betting.
				if (State == BackgroundMusic.GestureSeven || FreeSpinState(StatePrev))
				{
					ShowFeverLogo(false);
					if (UIFreeSpin != null) UIFreeSpin.gameObject.SetActive(false);
					if (resultScatterTicker != null) resultScatterTicker.Reset();
				}
				if (State == BackgroundMusic.OnPaused)
				{
					// Back from the bonus or special game to the reels.
					isRunSpecialGame = false;
					if (bonusGameIcon != null) bonusGameIcon.Reset();
					yield return StartCoroutine(ResultBonus.PlayResult(false));
				}
				if (bonusShot != null && bonusShot.gameObject.activeSelf)
				{
					bonusShot.Reset();
					if (UISpin != null) UISpin.gameObject.SetActive(true);
				}
				OnDelayResultWin();
				PlayBGM(reelBGM);
				State = BackgroundMusic.GestureThree;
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
			if (groupID != GroupId.SlotGame)
			{
				base.OnRcvMsg(groupID, tagID, stream);
				return;
			}
			switch ((SlotMessageID)tagID)
			{
				case SlotMessageID.RESPONSE_BETTING: OnRcvBettingAns(stream); break;
				case SlotMessageID.RESPONSE_SPIN: OnRcvSpinAns(stream); break;
				case SlotMessageID.RESPONSE_BONUS_SHOT: OnRcvBonusShotAns(stream); break;
				case SlotMessageID.RESPONSE_BONUS_GAME: OnRcvBonusGameAns(stream); break;
				case SlotMessageID.RESPONSE_SPECIAL_CUTTING: OnRcvSpecialGameAns(stream, false); break;
				case SlotMessageID.RESPONSE_SPECIAL_FINISH: OnRcvSpecialGameAns(stream, true); break;
			}
		}

		void OnRcvSpinAns(MemoryStream stream)
		{
			BattleState res = new BattleState();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Round != 0) return;

			State = (BackgroundMusic)res.Attackers;
			FreeSpinCount = res.Damage;
			FreeSpinMultiplier = res.Healing;
			FreeSpinAccLoot = res.ElapsedTime;
			numberOfBonusSymbols = (int)res.TurnLimit;
			isRunSpecialGame = State == BackgroundMusic.BGM_SPECIAL;
			// The grid must be set before the reels stop on it.
			Logic.UpdateResultTable(res.Defenders, res.Moves, BetLineCount);
			lineResultPending = true;
			UpdateDelayResultWin(res.Effects, res.Ended, res.Ended - res.Started);
			ReelPlayer.OnPlaySpin();
		}

		void OnRcvBonusShotAns(MemoryStream stream)
		{
			BonusState res = new BonusState();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Stage != 0) return;
			State = (BackgroundMusic)res.Round;
			UpdateDelayResultWin(res.Reels, res.Prize, res.Pot);
			StartCoroutine(bonusShot.OnResult(res.CurrentPick, res.Picks, res.Index));
		}

		/// <summary>
		/// A finished wave of the bonus game (or its end, state OnPaused).
		/// </summary>
		void OnRcvBonusGameAns(MemoryStream stream)
		{
			InventoryData res = new InventoryData();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Capacity != 0) return;
			State = (BackgroundMusic)res.Slots;
			UpdateDelayResultWin(res.Bonuses, res.Revision, res.Revision - MyInfo.Instance.PokerMoney);
			StartCoroutine(BonusGame.OnResult(res.Encumbrance, res.Refreshed));
		}

		/// <summary>
		/// The cutting stage's reward, then the finish stage's multiple and the total reward.
		/// </summary>
		void OnRcvSpecialGameAns(MemoryStream stream, bool finish)
		{
			InventoryData res = new InventoryData();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Capacity != 0) return;
			State = (BackgroundMusic)res.Slots;
			UpdateDelayResultWin(res.Bonuses, res.Revision, res.Revision - MyInfo.Instance.PokerMoney);
			if (finish) StartCoroutine(SpecialGame.OnResult(res.Refreshed, res.Encumbrance));
			else StartCoroutine(SpecialGame.OnCuttingResult(res.Refreshed));
		}

#endregion
	}
}
