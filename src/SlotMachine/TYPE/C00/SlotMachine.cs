using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DataPool;
using CONNECTION;
using SlotMachine.Common;

namespace SlotMachine.TYPE.C00
{
	/// <summary>
	/// Drives one C00 machine (3 reels, one line, pulled by the lever; modelled on the G00
	/// machine). The server draws the stops; the client prices them with SlotMachineLogic
	/// (PayoutLine, PayoutCollection). A winning rule with free spins starts the collection-symbol
	/// bonus: the free spins run with the bonus reels, whose collected symbols pay extra.
	///
	/// Answers (group 17; the code fixes none of them, so they were chosen here like the G00
	/// ones, see SlotMessageID):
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
	public class SlotMachine : SlotMachineBase
	{
		public enum SlotMessageID : uint
		{
			RESPONSE_PAYTABLE = 12,
			RESPONSE_BETTING = 13,
			RESPONSE_SPIN = 14,
		}

#region Editor Variables
		[SerializeField] Animation loadingPopup;
		[SerializeField] SlotMachineReelPlayer reelPlayer;
		[SerializeField] SlotMachineBonusGame bonusGame;
		[SerializeField] SlotMachineResultWin resultWin;
		[SerializeField] SlotMachineResultWin resultWinTicker;
		[SerializeField] SlotMachineResultWin resultScatterWinTicker;
		[SerializeField] SlotMachineResultScatter resultScatter;
		[SerializeField] SlotMachinePayTablePopup payTablePopup;

		[SerializeField] GameObject betMoneyPlusButton;
		[SerializeField] GameObject betMoneyMinusButton;
		[SerializeField] UILabel betMoneyLabel;
		[SerializeField] UILabel[] totalBetMoneyLabels;
		[SerializeField] GameObject spinButton;

		[SerializeField] float spinSoundDelay = 0f;
		[SerializeField] AudioClip reelBGM;
		[SerializeField] AudioClip freeSpinBGM;
		[SerializeField] AudioClip introSound;
		[SerializeField] AudioClip spinSound;
		[SerializeField] AudioClip spinStopSound;
		[SerializeField] AudioClip scatterSymbolSound;
		[SerializeField] AudioClip[] feverMadeSound;
		[SerializeField] AudioClip feverWheelSound;
		[SerializeField] AudioClip scatterFreeSpinIntroSound;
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

		int betMoneyPerLine = 0;
		int betLineCount = 1;
		GameCue state;
		GameCue statePrev;
		AudioSource bgmPlayer = null;
		long playerMoney = -1;

#region Properties
		SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
		SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

		public SlotMachineReelPlayer ReelPlayer { get { return reelPlayer; } }
		public SlotMachineBonusGame BonusGame { get { return bonusGame; } }
		public SlotMachineResultWin ResultScatterWinTicker { get { return resultScatterWinTicker; } }

		public float SpinSoundDelay { get { return spinSoundDelay; } }
		public AudioClip IntroSound { get { return introSound; } }
		public AudioClip SpinSound { get { return spinSound; } }
		public AudioClip SpinStopSound { get { return spinStopSound; } }
		public AudioClip ScatterSymbolSound { get { return scatterSymbolSound; } }
		public AudioClip[] FeverMadeSound { get { return feverMadeSound; } }
		public AudioClip FeverWheelSound { get { return feverWheelSound; } }
		public AudioClip ScatterFreeSpinIntroSound { get { return scatterFreeSpinIntroSound; } }
		public AudioClip LeverUpSound { get { return leverUpSound; } }
		public AudioClip LeverDownSound { get { return leverDownSound; } }
		public AudioClip LeverEnableSpinSound { get { return leverEnableSpinSound; } }
		public AudioClip CollectSymbolSpinSound { get { return collectSymbolSpinSound; } }
		public AudioClip CollectSymbolSpinStopSound { get { return collectSymbolSpinStopSound; } }
		public AudioClip CollectSymbolShowSound { get { return collectSymbolShowSound; } }
		public AudioClip CollectSymbolMadeSound { get { return collectSymbolMadeSound; } }
		public AudioClip CollectSymbolMoneySound { get { return collectSymbolMoneySound; } }
		public AudioClip CollectSymbolFeverWheelSound { get { return collectSymbolFeverWheelSound; } }

		public int BetMoneyPerLine
		{
			get { return betMoneyPerLine; }
			set
			{
				betMoneyPerLine = value;
				if (betMoneyLabel != null) betMoneyLabel.text = CommonTools.MoneyFormat(betMoneyPerLine, MoneyCurrency.None, MoneyType.Normal, true, false);
				string total = CommonTools.MoneyFormat(TotalBetMoney, MoneyCurrency.None, MoneyType.Normal, true, false);
				for (int i = 0; totalBetMoneyLabels != null && i < totalBetMoneyLabels.Length; i++)
				{
					if (totalBetMoneyLabels[i] != null) totalBetMoneyLabels[i].text = total;
				}
			}
		}

		public int TotalBetMoney
		{
			get { return BetMoneyPerLine * betLineCount; }
		}

		public bool IsEnableSpin
		{
			get { return State == GameCue.SMA00S_Betting && !ReelPlayer.IsPlayReels(); }
		}

		public bool IsEnableChangeBet
		{
			get { return State == GameCue.SMA00S_Betting && !SlotMachineCommon.IsTournament(); }
		}

		public GameCue State
		{
			get { return state; }
			set
			{
				statePrev = state;
				state = value;
				bool bet = IsEnableChangeBet;
				SlotMachineTools.EnableButton(betMoneyPlusButton, bet);
				SlotMachineTools.EnableButton(betMoneyMinusButton, bet);
				SlotMachineTools.EnableButton(spinButton, state == GameCue.SMA00S_Betting);
			}
		}

		/// <summary>
		/// Free spins run from their start to their result; the reel tables and speeds follow it.
		/// </summary>
		public bool IsFreeSpinState()
		{
			return State == GameCue.SMA00S_FreeSpinStart || State == GameCue.SMA00S_FreeSpin || State == GameCue.SMA00S_FreeSpinResult;
		}
#endregion

#region Unity and room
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
			if (payTablePopup != null) payTablePopup.Reset();
		}

		protected override void OnDestroy()
		{
			if (SlotMachineBase.instance == this) PlayBGM(null);
			base.OnDestroy();
		}

		protected override void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space)) OnClickSpin();
			base.Update();
		}

		public override void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin)
		{
			base.PlayerSitdown(playerInfo, isOnJoin);
			if (isOnJoin == false)
			{
				State = GameCue.SMA00S_Wait;
				Server.SendToGRC((GroupId)17, (ReelSet.SymbolKind)1);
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
			if (resultWin != null) resultWin.Reset();
			if (resultWinTicker != null) resultWinTicker.Reset();
			if (resultScatter != null) resultScatter.Reset();
			if (ReelPlayer != null) ReelPlayer.Reset();
		}

		protected override void Startup()
		{
			base.Startup();
			ReelPlayer.UpdateRandom();
			StartCoroutine(ReelPlayer.ShowIntro());
			if (loadingPopup != null) CommonTools.PlayAnimation(loadingPopup, "Loading.End");
			PlayBGM(reelBGM);
		}

		void PlayBGM(AudioClip clip)
		{
			if (bgmPlayer != null && SoundSystem.IsActive) SoundSystem.Instance.StopBGM(bgmPlayer);
			bgmPlayer = clip != null ? SoundSystem.Instance.PlayBGM(clip, 0f, true, true, 1f) : null;
		}
#endregion

#region Plays
		bool PlaySpin()
		{
			if (State != GameCue.SMA00S_Betting && !IsFreeSpinState()) return false;
			if (ReelPlayer.IsPlayReels()) return false;
			Reset();
			ReelPlayer.PlaySpin();
			Server.SendToGRC((GroupId)17, (ReelSet.SymbolKind)4);
			return true;
		}

		/// <summary>
		/// Spin button, space key and lever. The stake is checked against the chips (tournament
		/// credit in a tournament) and taken locally once the spin has started.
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
			State = GameCue.SMA00S_Wait;
			SlotMachineCommon.GameMoney = SlotMachineCommon.GameMoney - TotalBetMoney;
			return true;
		}

		void OnClickBetMoneyPlus()
		{
			if (!IsEnableChangeBet) return;
			BetMoneyPerLine = Logic.NextBetMoneyPerLine(BetMoneyPerLine);
			Server.SendToGRC((GroupId)17, (ReelSet.SymbolKind)3, BetMoneyPerLine, betLineCount);
		}

		void OnClickBetMoneyMinus()
		{
			if (!IsEnableChangeBet) return;
			BetMoneyPerLine = Logic.PrevBetMoneyPerLine(BetMoneyPerLine);
			Server.SendToGRC((GroupId)17, (ReelSet.SymbolKind)3, BetMoneyPerLine, betLineCount);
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
		public override void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream)
		{
			if (groupID != (GroupId)17)
			{
				base.OnRcvMsg(groupID, tagID, stream);
				return;
			}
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
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			Logic.winningCombinationPayout.Clear();
			foreach (IntList entry in res)
			{
				List<int> values = entry.ToList();
				if (values.Count < Logic.ReelCount + 3) continue;
				Logic.winningCombinationPayout.Add(values.GetRange(0, Logic.ReelCount), values.GetRange(Logic.ReelCount, 3));
			}
		}

		void OnRcvBettingAns(MemoryStream stream)
		{
			GameState2 res = new GameState2();
			res.__ndbc1b4c900ffe48d575b5da5(stream);
			if (res.Round != 0) return;

			bool first = Logic.BetMoneyTable == null || Logic.BetMoneyTable.Count == 0;
			MyInfo.Instance.PokerMoney = res.Timestamp;
			Logic.MaxBetLineCount = res.Stage;
			Logic.BetMoneyTable = res.Codes;
			Logic.WinLevelTable = res.Entries;
			Logic.reelTables = res.Groups;
			Logic.freeReelTables = res.Batches;
			Logic.CollectionSymbols = res.Indices;
			Logic.CollectionSymbolPayout = res.Lookup;
			Logic.DisplayPayTable = res.Marks;
			BetMoneyPerLine = res.Turn;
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
			res.__ndbc1b4c900ffe48d575b5da5(stream);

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
