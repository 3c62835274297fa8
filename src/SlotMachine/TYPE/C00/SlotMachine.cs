using System.IO;
using System.Linq;
using System.Collections;
using UnityEngine;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.C00
{
	/// <summary>
	/// Drives one C00 machine (3 reels, one line, pulled by the lever; modelled on the G00
	/// machine). The server draws the stops; the client prices them with SlotMachineLogic
	/// (PayoutLine, PayoutCollection). A winning rule with free spins starts the collection-symbol
	/// bonus: the free spins run with the bonus reels, whose collected symbols pay extra.
	///
	/// Answers (group 17, tags as G00's, see SlotMessageID):
	///   12 pay table, IntListGroup: one list per winning combination, the ReelCount symbol
	///      kinds in ascending order followed by [rule, multiplier, free spins].
	///   13 betting/reset answer, GameState2: Round error (0 = ok), Phase state, Timestamp money,
	///      Turn bet per line, Stage max lines, Codes bet table, Entries win levels (Points =
	///      multiple of the total bet, Bonus = least reward; big, super, mega), Groups reel
	///      tables, Batches free-spin reel tables, Marks pay-table display values, Indices
	///      collection symbols, Lookup collection-symbol payout (kind -> multiple).
	///   14 spin answer, PaylineState: Start money before, End money after, Step next state,
	///      Spin the base spin (Index reel table, Symbols stop per reel, Stops the symbols),
	///      Spins the free spins played so far (the last one is this spin), Mode and Indices are
	///      filled in by the client from the pay table.
	/// States are GameCue values (Betting 3, Spin 4, FreeSpinStart 5, FreeSpin 6,
	/// FreeSpinResult 7).
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachine")]
	public class SlotMachine : SlotMachineTypeBase<GameCue>
	{
		public enum SlotMessageID : uint
		{
			RESPONSE_PAYTABLE = 12,
			RESPONSE_BETTING = 13,
			RESPONSE_SPIN = 14,
		}

		/// <summary>
		/// The GRC's tags of the reset, spin and betting requests.
		/// </summary>
		static readonly ReelSet.SymbolKind[] requests = { (ReelSet.SymbolKind)1, (ReelSet.SymbolKind)4, (ReelSet.SymbolKind)3 };
		protected override void Send(int request, params long[] value) { SlotMachineGRC.Instance.SendToGRC(GroupId.ReelPlayer, requests[request], value); }

#region Editor Variables
		[SerializeField] SlotMachineReelPlayer reelPlayer;
		[SerializeField] SlotMachineBonusGame bonusGame;
		[SerializeField] SlotMachineResultWin resultWin;
		[SerializeField] SlotMachineResultWin resultWinTicker;
		[SerializeField] SlotMachineResultWin resultScatterWinTicker;
		[SerializeField] SlotMachineResultScatter resultScatter;
		[SerializeField] SlotMachinePayTablePopup payTablePopup;

		[SerializeField] float spinSoundDelay = 0f;
		[SerializeField] AudioClip scatterSymbolSound;
		[SerializeField] AudioClip[] feverMadeSound;
		[SerializeField] AudioClip feverWheelSound;
		[SerializeField] AudioClip leverUpSound;
		[SerializeField] AudioClip leverDownSound;
		[SerializeField] AudioClip leverEnableSpinSound;
		[SerializeField] AudioClip collectSymbolSpinSound;
		[SerializeField] AudioClip collectSymbolSpinStopSound;
		[SerializeField] AudioClip collectSymbolShowSound;
		[SerializeField] AudioClip collectSymbolMadeSound;
		[SerializeField] AudioClip collectSymbolMoneySound;
		[SerializeField] AudioClip collectSymbolFeverWheelSound;
#endregion

		long playerMoney = -1;

#region Properties
		SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }

		public SlotMachineReelPlayer ReelPlayer { get { return reelPlayer; } }
		public SlotMachineBonusGame BonusGame { get { return bonusGame; } }
		public SlotMachineResultWin ResultScatterWinTicker { get { return resultScatterWinTicker; } }

		public float SpinSoundDelay { get { return spinSoundDelay; } }
		public AudioClip ScatterSymbolSound { get { return scatterSymbolSound; } }
		public AudioClip[] FeverMadeSound { get { return feverMadeSound; } }
		public AudioClip FeverWheelSound { get { return feverWheelSound; } }
		public AudioClip LeverUpSound { get { return leverUpSound; } }
		public AudioClip LeverDownSound { get { return leverDownSound; } }
		public AudioClip LeverEnableSpinSound { get { return leverEnableSpinSound; } }
		public AudioClip CollectSymbolSpinSound { get { return collectSymbolSpinSound; } }
		public AudioClip CollectSymbolSpinStopSound { get { return collectSymbolSpinStopSound; } }
		public AudioClip CollectSymbolShowSound { get { return collectSymbolShowSound; } }
		public AudioClip CollectSymbolMadeSound { get { return collectSymbolMadeSound; } }
		public AudioClip CollectSymbolMoneySound { get { return collectSymbolMoneySound; } }
		public AudioClip CollectSymbolFeverWheelSound { get { return collectSymbolFeverWheelSound; } }

		public override bool IsEnableSpin
		{
			get { return State == GameCue.SMA00S_Betting && !ReelPlayer.IsPlayReels(); }
		}

		/// <summary>
		/// Free spins run from the first free spin to their result; the reel tables and speeds follow it. The spin whose
		/// answer starts them (FreeSpinStart) is still a base spin, shown on the base reels without the bonus game.
		/// </summary>
		public bool IsFreeSpinState()
		{
			return InFreeSpin && State != GameCue.SMA00S_FreeSpinStart;
		}
#endregion

#region Unity and room
		protected override void Start()
		{
			base.Start();
			if (payTablePopup != null) payTablePopup.Reset();
		}

		public override void Reset()
		{
			base.Reset();
			StopCoroutine("OnResultProcess");
			if (resultWin != null) resultWin.Reset();
			if (resultWinTicker != null) resultWinTicker.Reset();
			if (resultScatter != null) resultScatter.Reset();
			if (ReelPlayer != null) ReelPlayer.Reset();
		}

		protected override void Startup()
		{
			ReelPlayer.UpdateRandom();
			StartCoroutine(ReelPlayer.ShowIntro());
			base.Startup();
		}
#endregion

#region Plays
		/// <summary>
		/// Spin button, space key and lever, and each free spin: a spin from betting waits for its
		/// answer; a free spin keeps its state.
		/// </summary>
		public override bool PlaySpin()
		{
			if (State != GameCue.SMA00S_Betting && !IsFreeSpinState()) return false;
			if (ReelPlayer.IsPlayReels()) return false;
			Reset();
			ReelPlayer.PlaySpin();
			if (State == GameCue.SMA00S_Betting) State = GameCue.SMA00S_Wait;
			Send(SpinReq);
			return true;
		}

		protected override int StepBetMoneyPerLine(int betMoney, bool up)
		{
			return up ? Logic.NextBetMoneyPerLine(betMoney) : Logic.PrevBetMoneyPerLine(betMoney);
		}

		void OnClickPayTable()
		{
			if (payTablePopup != null) payTablePopup.Visible(true);
		}
#endregion

#region Results
		/// <summary>
		/// Called by the reel player when the reels have stopped.
		/// </summary>
		public void OnResult(bool playMode)
		{
			StartCoroutine("OnResultProcess", playMode);
		}

		IEnumerator OnResultProcess(bool playMode)
		{
			bool freeSpin = IsFreeSpinState();
			if (freeSpin && Logic.SpinResult.Spins.Count > 0)
			{
				// Collected symbols of this free spin.
				yield return StartCoroutine(BonusGame.OnResult());
			}

			long reward = Logic.LineReward + (freeSpin ? Logic.CollectionReward : 0);
			if (Logic.IsMadeLine())
			{
				float lightTime = ReelPlayer.ActivatePayLine(ReelPlayer.FindMadeCards());
				yield return StartCoroutine(OnResultWin(lightTime, reward));
			}

			if (State == GameCue.SMA00S_FreeSpinStart)
			{
				PlayBGM(freeSpinBGM);
				yield return StartCoroutine(resultScatter.PlayResult(Logic.TotalFreeSpinCount));
				BonusGame.PlayGame(true);
				yield return StartCoroutine(BonusGame.PlaySpinCollectSymbols());
				State = GameCue.SMA00S_FreeSpin;
				PlaySpin();
			}
			else if (State == GameCue.SMA00S_FreeSpin)
			{
				if (resultScatter != null) resultScatter.PlayTicker(Logic.TotalFreeSpinCount - Logic.SpinResult.Spins.Count);
				yield return new WaitForSeconds(1f);
				PlaySpin();
			}
			else
			{
				if (State == GameCue.SMA00S_FreeSpinResult)
				{
					yield return StartCoroutine(OnResultWin(0f, Logic.FreeSpinsTotalReward));
					yield return StartCoroutine(BonusGame.EndGame());
					PlayBGM(reelBGM);
				}
				ApplyMoney();
				State = GameCue.SMA00S_Betting;
			}
		}

		IEnumerator OnResultWin(float delay, long reward)
		{
			if (reward <= 0) yield break;
			if (SlotMachineCommon.IsTournament())
			{
				TOURNAMENT.TNMTDataPool.Instance.Score += reward;
			}
			else
			{
				if (Logic.IsMegaWin(TotalBetMoney, reward)) yield return StartCoroutine(resultWin.PlayResult("RESULT.Win.Mega", reward, 0));
				else if (Logic.IsSuperWin(TotalBetMoney, reward)) yield return StartCoroutine(resultWin.PlayResult("RESULT.Win.Super", reward, 0));
				else if (Logic.IsBigWin(TotalBetMoney, reward)) yield return StartCoroutine(resultWin.PlayResult("RESULT.Win.Big", reward, 0));
				if (resultWinTicker != null) resultWinTicker.PlayTicker("RESULT.Win.Ticker", reward, true);
			}
			yield return new WaitForSeconds(delay);
		}

		void ApplyMoney()
		{
			if (playerMoney < 0) return;
			if (!SlotMachineCommon.IsTournament()) GameMain.CheckLimitMoney(playerMoney, true);
			SlotMachineCommon.GameMoney = playerMoney;
			playerMoney = -1;
		}
#endregion

#region Receives
		protected override void OnRcvSlotMsg(uint tagID, MemoryStream stream)
		{
			switch ((SlotMessageID)tagID)
			{
				case SlotMessageID.RESPONSE_PAYTABLE: OnRcvPayTable(stream); break;
				case SlotMessageID.RESPONSE_BETTING: OnRcvBettingAns(stream); break;
				case SlotMessageID.RESPONSE_SPIN: OnRcvSpinAns(stream); break;
			}
		}

		void OnRcvPayTable(MemoryStream stream)
		{
			IntListGroup res = new IntListGroup();
			res.Serialize(stream);
			Logic.winningCombinationPayout.Clear();
			foreach (IntList entry in res)
			{
				System.Collections.Generic.List<int> values = entry.ToList();
				if (values.Count < Logic.ReelCount + 3) continue;
				Logic.winningCombinationPayout.Add(values.GetRange(0, Logic.ReelCount), values.GetRange(Logic.ReelCount, 3));
			}
		}

		void OnRcvBettingAns(MemoryStream stream)
		{
			GameState2 res = new GameState2();
			res.Serialize(stream);
			if (res.Round != 0) return;

			bool first = Logic.BetMoneyTable == null || Logic.BetMoneyTable.Count == 0;
			DataPool.MyInfo.Instance.PokerMoney = res.Timestamp;
			Logic.MaxBetLineCount = res.Stage;
			Logic.BetMoneyTable = res.Codes;
			Logic.WinLevelTable = res.Entries;
			Logic.reelTables = res.Groups;
			Logic.freeReelTables = res.Batches;
			Logic.CollectionSymbols = res.Indices;
			Logic.CollectionSymbolPayout = res.Lookup;
			Logic.DisplayPayTable = res.Marks;
			BetMoneyPerLine = res.Turn;
			BetLineCount = 1;
			State = (GameCue)res.Phase;
			if (first)
			{
				Reset();
				Startup();
			}
		}

		/// <summary>
		/// Prices the spin before the reels stop on it: the base spin, or the newest free spin
		/// with its collected symbols.
		/// </summary>
		void OnRcvSpinAns(MemoryStream stream)
		{
			PaylineState res = new PaylineState();
			res.Serialize(stream);

			if (IsFreeSpinState() && Logic.SpinResult != null)
			{
				// Mode and Indices were set by the spin that started the free spins.
				res.Mode = Logic.SpinResult.Mode;
				res.Indices = Logic.SpinResult.Indices;
			}
			Logic.SpinResult = res;
			if (res.Spins.Count > 0)
			{
				Logic.PayoutLine(res.Spins.Last());
				Logic.PayoutCollection();
			}
			else
			{
				Logic.PayoutLine(res.Spin);
			}
			State = (GameCue)res.Step;
			playerMoney = res.End;
			ReelPlayer.OnPlaySpin();
		}
#endregion
	}
}
