using System.IO;
using System.Collections;
using UnityEngine;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.A00
{
	/// <summary>
	/// Drives one A00 slot machine (modelled on the G00 machine). Bet and spin input become
	/// server requests (SlotMachineGRC), and each server answer sets State; when the reels stop
	/// the ReelPlayer calls OnResult, which plays line wins, free spins or the bonus round.
	/// New spins and bet changes are accepted only in GameCue SMA00S_Betting.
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
	///   16 bonus-game answer, Layout2: Width error (0 = ok), Height next state, Layers picked
	///      index, Items the stage's items (Width kind 0 money / 1 multiple / 2 hurdle, Depth value
	///      in hundredths), Rows stage reached, Offset accumulated money, Columns accumulated
	///      multiple (hundredths), Tick final-stage money, Phase money after, Extras level info.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachine")]
	public class SlotMachine : SlotMachineTypeBase<GameCue, SlotMachineLogic, SlotMachineReelPlayer, SlotMachineResultWin, SlotMachineResultScatter, SlotMachineResultBonus, SlotMachinePayTable, SlotMachineLogoController, SlotMachineUI, SlotMachineCard, SlotMachineLine>
	{
#region Editor Variables
		[SerializeField] SlotMachineUI uiSpin;
		[SerializeField] SlotMachineBonusGame bonusGame;

		[SerializeField] AudioClip[] feverMadeSound;
		[SerializeField] AudioClip feverWheelSound;
		[SerializeField] AudioClip bonusGameMoveSound;
		[SerializeField] AudioClip bonusGameWinSound;
		[SerializeField] AudioClip bonusGameLoseSound;
#endregion

#region Properties
		public SlotMachineUI UISpin { get { return uiSpin; } }
		public AudioClip[] FeverMadeSound { get { return feverMadeSound; } }
		public AudioClip FeverWheelSound { get { return feverWheelSound; } }
		public SlotMachineBonusGame BonusGame { get { return bonusGame; } }
		public AudioClip BonusGameMoveSound { get { return bonusGameMoveSound; } }
		public AudioClip BonusGameWinSound { get { return bonusGameWinSound; } }
		public AudioClip BonusGameLoseSound { get { return bonusGameLoseSound; } }

#endregion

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

		/// <summary>
		/// Back from the bonus game to the reels.
		/// </summary>
		protected override IEnumerator EndBonus()
		{
			if (State == GameCue.SMA00S_BonusGameResult) yield return StartCoroutine(ResultBonus.PlayResult(false));
		}

		protected override void ResetBonus() { if (BonusGame != null) BonusGame.Reset(); }

#region Receives
		static readonly Envelope.EnvelopeKind[] requests = { Envelope.EnvelopeKind.ReelPlayerResetReq, Envelope.EnvelopeKind.ReelPlayerSpinReq, Envelope.EnvelopeKind.ReelPlayerBettingNtf };
		protected override void Send(int request, params long[] value) { SlotMachineGRC.Instance.SendToGRC(GroupId.ReelPlayer, requests[request], value); }

		/// <summary>
		/// A bonus-game pick: the stage shows the items, and the bonus game moves on or ends.
		/// </summary>
		protected override void OnRcvBonusAns(SlotMessageID tagID, MemoryStream stream)
		{
			if (tagID != SlotMessageID.RESPONSE_BONUS_GAME) return;
			Layout2 res = new Layout2();
			res.Serialize(stream);
			if (OnBonusAnswer(res.Width, res.Height, res.Extras, res.Phase, res.Phase - DataPool.MyInfo.Instance.PokerMoney))
				StartCoroutine(BonusGame.OnResult(res.Layers, res.Items, res.Rows, res.Offset, res.Columns, res.Tick));
		}
#endregion
	}
}
