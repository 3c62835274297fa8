using System.IO;
using UnityEngine;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// Drives one D00 slot machine (modelled on the G00 machine). Bet and spin input become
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
	public class SlotMachine : SlotMachineTypeBase<GameCue, SlotMachineLogic, SlotMachineReelPlayer, SlotMachineResultWin, SlotMachineResultScatter, SlotMachineResultBonus, SlotMachinePayTable, SlotMachineLogoController, SlotMachineUI, SlotMachineCard, SlotMachineLine>
	{
#region Editor Variables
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

		static readonly SymbolSet.OutcomeKind[] requests = { SymbolSet.OutcomeKind.INIT_BET_NTF, SymbolSet.OutcomeKind.SPIN_REQ, SymbolSet.OutcomeKind.BETTING_NTF };
		protected override void Send(int request, params long[] value) { SlotMachineGRC.Instance.SendToGRC(GroupId.SLO_01_NOMAL, requests[request], value); }

#region Properties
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

#endregion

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

		protected override void ResetBonus() { if (BonusShot != null) BonusShot.Reset(); }

#region Receives
		protected override void OnRcvSpinAns(MemoryStream stream)
		{
			SpinContext spin = new SpinContext();
			spin.Serialize(stream);
			zalderen.SlotMachineD00_SpinOutcome outcome = spin.LastOutcome;
			if (outcome.matrix.Count == 0) return;
			FreeSpinCount = outcome.freeRemaining;
			FreeSpinMultiplier = outcome.freeAccMultiple;
			// The grid must be set before the reels stop on it.
			Logic.UpdateResultTable(outcome.matrix, BetLineCount);
			StopReelsOnResult(spin.Row, spin.Grid, spin.Seed, spin.Seed - SlotMachineCommon.GameMoney);
		}

		protected override void OnRcvBonusAns(SlotMessageID tagID, MemoryStream stream)
		{
			if (tagID != SlotMessageID.RESPONSE_BONUS_SHOT) return;
			RoundState res = new RoundState();
			res.Serialize(stream);
			if (OnBonusAnswer(res.Lane, res.Slot, res.Board, res.Jackpot, res.Progress))
				StartCoroutine(BonusShot.OnResult(res.Item, res.Items, res.Cost));
		}
#endregion
	}
}
