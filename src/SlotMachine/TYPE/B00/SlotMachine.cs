using System.IO;
using System.Collections;
using UnityEngine;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	/// <summary>
	/// Drives one B00 slot machine (modelled on the G00 machine). Bet and spin input become
	/// server requests (SlotMachineGRC), and each server answer sets State; when the reels stop
	/// the ReelPlayer calls OnResult, which plays line wins, free spins or the bonus round.
	/// New spins and bet changes are accepted only in BackgroundMusic GestureThree (betting).
	///
	/// Answers (group GameCaroIIMessage, tags as G00's, see SlotMachineTypeBase.SlotMessageID):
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
	public class SlotMachine : SlotMachineTypeBase<BackgroundMusic, SlotMachineLogic, SlotMachineReelPlayer, SlotMachineResultWin, SlotMachineResultScatter, SlotMachineResultBonus, SlotMachinePayTable, SlotMachineLogoController, Transform, SlotMachineCard, SlotMachineLine>
	{
#region Editor Variables
		[SerializeField] Transform uiSpin;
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
		public Transform UISpin { get { return uiSpin; } }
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

#endregion

		/// <summary>
		/// The bonus rounds are reset only between spins.
		/// </summary>
		protected override void ResetBonus()
		{
			if (State != BackgroundMusic.GestureThree && State != BackgroundMusic.GestureFour) return;
			if (BonusGame != null) BonusGame.Reset();
			if (SpecialGame != null) SpecialGame.Reset();
			if (bonusShot != null) bonusShot.Reset();
		}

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

#region Results
		/// <summary>
		/// The bonus symbols of the spin light their icons.
		/// </summary>
		protected override IEnumerator OnLineResult()
		{
			if (bonusGameIcon == null || !Logic.IsMadeBonus()) yield break;
			yield return new WaitForSeconds(bonusGameIcon.IconOn(NumberOfBonusSymbols));
			// Five of the six icons lit: the next bonus round is the special game.
			if (bonusGameIcon.IsNextSpecialGame == false && NumberOfBonusSymbols >= 5) bonusGameIcon.ActiveSpecialEffect();
		}

		/// <summary>
		/// The bonus shot, bonus game or special game takes over; each calls OnResult again when over.
		/// </summary>
		protected override IEnumerator PlayBonus()
		{
			if (State == BackgroundMusic.BONUS_SHOT) return PlayBonusShot();
			if (State == BackgroundMusic.Ch1_BonusGame || State == BackgroundMusic.BGM_SPECIAL) return ResultBonus.PlayResult(true);
			return null;
		}

		IEnumerator PlayBonusShot()
		{
			if (UISpin != null) UISpin.gameObject.SetActive(false);
			bonusShot.PlayGame();
			yield break;
		}

		protected override IEnumerator EndBonus()
		{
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
		}
#endregion

#region Receives
		static readonly Reply.ReplyKind[] requests = { Reply.ReplyKind.ResetReq, Reply.ReplyKind.SpinReq, Reply.ReplyKind.BettingNtf };
		protected override void Send(int request, params long[] value) { SlotMachineGRC.Instance.SendToGRC(GroupId.SlotGame, requests[request], value); }

		protected override void OnRcvSpinAns(MemoryStream stream)
		{
			BattleState spin = OnRcvSpinBattle(stream);
			if (spin == null) return;
			numberOfBonusSymbols = (int)spin.TurnLimit;
			isRunSpecialGame = State == BackgroundMusic.BGM_SPECIAL;
		}

		protected override void OnRcvBonusAns(SlotMessageID tagID, MemoryStream stream)
		{
			if (tagID == SlotMessageID.RESPONSE_BONUS_SHOT)
			{
				BonusState res = new BonusState();
				res.Serialize(stream);
				if (OnBonusAnswer(res.Stage, res.Round, res.Reels, res.Prize, res.Pot))
					StartCoroutine(bonusShot.OnResult(res.CurrentPick, res.Picks, res.Index));
				return;
			}
			// A finished wave of the bonus game (or its end, state OnPaused); the special game's
			// cutting reward, then its finish multiple and total reward.
			InventoryData answer = new InventoryData();
			answer.Serialize(stream);
			if (!OnBonusAnswer(answer.Capacity, answer.Slots, answer.Bonuses, answer.Revision, answer.Revision - DataPool.MyInfo.Instance.PokerMoney)) return;
			if (tagID == SlotMessageID.RESPONSE_BONUS_GAME) StartCoroutine(BonusGame.OnResult(answer.Encumbrance, answer.Refreshed));
			else if (tagID == SlotMessageID.RESPONSE_SPECIAL_FINISH) StartCoroutine(SpecialGame.OnResult(answer.Refreshed, answer.Encumbrance));
			else StartCoroutine(SpecialGame.OnCuttingResult(answer.Refreshed));
		}
#endregion
	}
}
