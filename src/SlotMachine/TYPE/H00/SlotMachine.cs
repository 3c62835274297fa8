using System.IO;
using UnityEngine;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.H00
{
	/// <summary>
	/// Drives one H00 slot machine (modelled on the G00 machine). Bet and spin input become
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
	///   15 bonus-shot answer, RoundState: Lane error (0 = ok), Slot next state, Item the pick
	///      (Count = item index, Symbol 0 money / 1 multiple, Min value in hundredths), Items all
	///      items for the final reveal (Count -1 = none), Cost picks left, Jackpot money after,
	///      Progress money change, Board level info.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachine")]
	public class SlotMachine : SlotMachineTypeBase<GameCue, SlotMachineLogic, SlotMachineReelPlayer, SlotMachineResultWin, SlotMachineResultScatter, SlotMachineResultBonus, SlotMachinePayTable, SlotMachineLogoController, SlotMachineUI, SlotMachineCard, SlotMachineLine>
	{
		[SerializeField] SlotMachineBonusShot bonusShot;
		[SerializeField] GameObject ambientSoundObject;
		[SerializeField] AudioClip[] feverMadeSound;
		[SerializeField] AudioClip feverWheelSound;
		[SerializeField] AudioClip bonusShotIntroSound;

		public AudioClip[] FeverMadeSound { get { return feverMadeSound; } }
		public AudioClip FeverWheelSound { get { return feverWheelSound; } }
		public SlotMachineBonusShot BonusShot { get { return bonusShot; } }
		public GameObject AmbientSoundObject { get { return ambientSoundObject; } }
		public AudioClip BonusShotIntroSound { get { return bonusShotIntroSound; } }

		protected override void ResetBonus() { if (BonusShot != null) BonusShot.Reset(); }

		static readonly SymbolSet.OutcomeKind[] requests = { SymbolSet.OutcomeKind.RESET_REQ, SymbolSet.OutcomeKind.SPIN_REQ, SymbolSet.OutcomeKind.ROOM_BETTING_REQ };
		protected override void Send(int request, params long[] value) { SlotMachineGRC.Instance.SendToGRC(GroupId.EPG_SLOT, requests[request], value); }

		protected override void OnRcvBonusAns(SlotMessageID tagID, MemoryStream stream)
		{
			RoundState res = new RoundState();
			res.Serialize(stream);
			if (OnBonusAnswer(res.Lane, res.Slot, res.Board, res.Jackpot, res.Progress)) StartCoroutine(BonusShot.OnResult(res.Item, res.Cost));
		}
	}
}
