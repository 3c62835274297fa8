/*
 * Drives the reel set of one slot machine variant: it holds the reels, pay lines, card prefabs and
 * effect animations, and turns spin commands into per-reel Play calls. PlaySpin starts every reel
 * with an unlimited spin count. OnPlaySpin then gives each reel a finite count, unless its scatter
 * or bonus count is within one of paying, in which case it keeps spinning. Each stopped reel calls
 * OnStopReel, which lights fever effects, retunes the reels still running and, after the last
 * reel, clears the stop counter and hands control to the machine's OnResult. StoppedReelCount and
 * FeverSoundIndex are shared across these calls and cleared by Reset.
 */
using UnityEngine;
using System.Collections;

namespace SlotMachine.TYPE.D00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineReelPlayer")]
	public class SlotMachineReelPlayer : MonoBehaviour, global::SlotMachine.Common.ISlotReelPlayer<SlotMachineCard, SlotMachineLine>
	{
		[SerializeField]
		private SlotMachineReel[] reels;
		public SlotMachineReel[] Reels
		{
			get { return reels; }
		}

		[SerializeField]
		private SlotMachineLine[] lines;
		public SlotMachineLine[] Lines
		{
			get { return lines; }
		}

		[SerializeField]
		private GameObject prefabCard;
		public GameObject PrefabCard
		{
			get { return prefabCard; }
		}

		[SerializeField]
		private float cardIdleIntervalMin;
		public float CardIdleIntervalMin
		{
			get { return cardIdleIntervalMin; }
		}

		[SerializeField]
		private float cardIdleIntervalMax;
		public float CardIdleIntervalMax
		{
			get { return cardIdleIntervalMax; }
		}

		[SerializeField]
		private float cardIdleFadeOutTime;
		public float CardIdleFadeOutTime
		{
			get { return cardIdleFadeOutTime; }
		}
		
		[SerializeField]
		private GameObject[] prefabCardAnimation;
		public GameObject[] PrefabCardAnimation
		{
			get { return prefabCardAnimation; }
		}

		[SerializeField]
		private GameObject[] prefabCardIdleAnimation;
		public GameObject[] PrefabCardIdleAnimation
		{
			get { return prefabCardIdleAnimation; }
		}

		[SerializeField]
		private Animation introFx;
		[SerializeField]
		private Animator characterFx;
		[SerializeField]
		private Animation scatterFeverFx;
		[SerializeField]
		private Animation bonusFeverFx;
		[SerializeField]
		private Animation backgroundFeverFx;

		public Animator CharacterFx
		{
			get { return characterFx; }
		}
		public Animation ScatterFeverFx
		{
			get { return scatterFeverFx; }
		}
		public Animation BonusFeverFx
		{
			get { return bonusFeverFx; }
		}
		public Animation BackgroundFeverFx
		{
			get { return backgroundFeverFx; }
		}
		public Animation IntroFx
		{
			get { return introFx; }
		}

		/// <summary>
		/// Handle of the looping spin sound, or null when none is playing; PlaySpinSound stops it
		/// before replacing it.
		/// </summary>
		private AudioSource spinPlayer;
		private AudioSource feverWheelSoundPlayer;
		[SerializeField]
		private bool feverSoundLoop = true;
		[SerializeField]
		private bool feverSoundFadeIn = true;

		#region Variable
		/// <summary>
		/// Post-incremented each time a fever is newly made in OnStopReel, so successive fevers in
		/// one spin play successive FeverMadeSound entries.
		/// </summary>
		public int FeverSoundIndex { get; set; }
		private SlotMachineLogic Logic
		{
			get { return SlotMachineLogic.Instance; }
		}
		private SlotMachine Machine
		{
			get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
		}
		private SlotMachineGRC Server
		{
			get { return SlotMachineGRC.Instance; }
		}
		public int StoppedReelCount { get; set; }
		#endregion

		#region unity function
		protected void Awake()
		{
			if (reels != null && reels.Length <= 0)
				NmDebug.DebugError("reels is empty");
			// Array order defines ReelIndex, which OnStopReel(SlotMachineReel) uses to find the
			// reels to the right of the one that stopped.
			for (int i = 0; i < reels.Length; ++i)
				reels[i].ReelIndex = i;
			if (lines != null && lines.Length <= 0)
				NmDebug.DebugError("lines is empty");
			if (prefabCard == null)
				NmDebug.DebugError("prefabCard is empty");
		}
		#endregion

		#region public function
		public void Reset()
		{
			StoppedReelCount = 0;
			FeverSoundIndex = 0;

			// These loops run to Logic's counts, not the array lengths, so Lines and Reels need at
			// least LineCount and ReelCount entries.
			for (var i = 0; i < Logic.LineCount; ++i)
				Lines[i].Reset();

			for (var i = 0; i < Logic.ReelCount; ++i)
				Reels[i].Reset();

			if (ScatterFeverFx != null)
				ScatterFeverFx.gameObject.SetActive(false);
			if (BonusFeverFx != null)
				BonusFeverFx.gameObject.SetActive(false);
			StopSounds();
		}

		private void OnDestroy()
		{
			StopSounds();
		}

		private void StopSounds()
		{
			PlayFeverSound(false, 0);
			PlaySpinSound(false);
		}

		public void UpdateRandom()
		{
			for (var i = 0; i < Reels.Length; ++i)
				Reels[i].UpdateRandom();
		}

		public void UpdateResult()
		{
			for (var i = 0; i < Reels.Length; ++i)
				Reels[i].UpdateResult();
		}

		public IEnumerator ShowIntro()
		{
			SoundSystem.Instance.PlaySound(Machine.IntroSound);
			PlayCharacter("Intro");

			if (IntroFx != null)
			{
				IntroFx.Play("REELPLAYER.Intro");
				// Cards start only after the whole intro clip plus IntroDelay has elapsed.
				yield return new WaitForSeconds(IntroFx.GetClip("REELPLAYER.Intro").length + Logic.IntroDelay);
			}

			var visibleCards = FindVisibleCards();
			float maxTime = 0.0f;
			for(int i = 0; i < Logic.RowCount; ++i)
			{
				for (int j = 0; j < Logic.ReelCount; ++j)
				{
					// Cards start in row-major order, IntroCardDelay apart, and maxTime keeps the
					// longest single card duration; the wait below counts from the last card's
					// start, not the first.
					maxTime = Mathf.Max(maxTime, visibleCards[i, j].ShowIntro());
                    yield return new WaitForSeconds(Logic.IntroCardDelay);
				}
			}
			yield return new WaitForSeconds(maxTime);

			for (int i = 0; i < Reels.Length; ++i)
				Reels[i].ShowIdleAnimation();
		}

		public void Show()
		{
			PlayCharacter("Intro");

			if (IntroFx != null)
				IntroFx.Play("REELPLAYER.Show");
		}

		public SlotMachineCard[,] FindVisibleCards()
		{
			// The result is indexed [row, reel], transposing each reel's VisibleCards, which must
			// hold at least RowCount cards.
			SlotMachineCard[,] cards = new SlotMachineCard[Logic.RowCount, Logic.ReelCount];
			for (int reel = 0; reel < Logic.ReelCount; ++reel)
			{
				SlotMachineCard[] reelCard = Reels[reel].VisibleCards;
				for (int row = 0; row < Logic.RowCount; ++row)
					cards[row, reel] = reelCard[row];
			}
			return cards;
		}

		public bool IsPlayReels()
		{
			for (var i = 0; i < Logic.ReelCount; ++i)
				if (Reels[i].IsPlay())
					return true;
			return false;
		}

		public void PlaySpinSound(bool play)
		{
			if (spinPlayer != null)
			{
				// Any current loop is stopped first, so calling this with true restarts the sound
				// instead of stacking a second loop.
				SoundSystem.Instance.StopSound(spinPlayer);
				spinPlayer = null;
			}

			if (play)
				spinPlayer = SoundSystem.Instance.PlaySound(Machine.SpinSound, 0.0f, true);
		}

		public void StopSpin()
		{
			for (var i = 0; i < Logic.ReelCount; ++i)
				Reels[i].Play(-1f, -1f, Reels[0].CurrentSpinCount + 1);
		}

		public void PlaySpin()
		{
			PlaySpinSound(true);

			if (Machine.FreeSpinState(Machine.State))
				PlayCharacter("FreeSpin");
			else
				PlayCharacter("Spin");
			
			for (var i = 0; i < Logic.ReelCount; ++i)
				Reels[i].Play(Logic.SpinDelay * i, Logic.CurrentSpinSpeed, int.MaxValue);
		}

		public void OnPlaySpin()
		{
            // The limit never falls behind a count already reached: with SpinCount 10 and reel 0
            // at 12, the limit is 13.
            var spinCount = Reels[0].CurrentSpinCount >= Logic.SpinCount ? Reels[0].CurrentSpinCount + 1: Logic.SpinCount;
			for (int i = 0; i < Logic.ReelCount; ++i)
			{
				bool feverScatter = Logic.ScatterCount(i) >= Logic.PayCount(10) - 1;
				bool feverBonus = Logic.BonusCount(i) >= Logic.PayCount(11) - 1;
				var reel = Reels[i];
				// A reel whose scatter or bonus count is one short of paying keeps an unlimited
				// count, and OnStopReel sets its limit later.
				reel.Play(-1f, -1f, (feverScatter || feverBonus) ? int.MaxValue : spinCount);
			}
		}

		public void OnStopReel(SlotMachineReel reel)
		{
			StoppedReelCount++;
			if (StoppedReelCount < Logic.ReelCount)
			{
				// The spin sound is stopped when any reel but the last stops.
				PlaySpinSound(false);
				OnStopReel(reel.ReelIndex);
			}
			else
			{
				// Cleared before OnResult so the next spin's stops count from zero.
				StoppedReelCount = 0;
				OnResult();
			}
		}
		#endregion

		#region private function
		private void OnStopReel(int reelIndex)
		{
			// Counts at reelIndex + 1 are compared with those at reelIndex below, so the vibration
			// and made sound fire only when the count grew between them.
			var scatterCount = Logic.ScatterCount(reelIndex + 1);
			var bonusCount = Logic.BonusCount(reelIndex + 1);

			var feverScatter = scatterCount >= Logic.PayCount(10) - 1;
			var feverBonus = bonusCount >= Logic.PayCount(11) - 1;

			for (int reel = 0; reel <= reelIndex; ++reel)
			{
				foreach (var card in Reels[reel].VisibleCards)
				{
					if (feverScatter)
					{
						if (card.Kind == (int)SlotMachineLogic.CardKind.Scatter)
						{
							card.ScatterFever(scatterCount);
						}
						
					}
					if (feverBonus)
					{
						if (card.Kind == (int)SlotMachineLogic.CardKind.Bonus)
						{
							card.BonusFever(bonusCount);
						}
					}
				}
			}

			if (feverScatter)
			{
				for (int i = reelIndex + 1; i < Logic.ReelCount; ++i)
				{
					var reel = Reels[i];
					// The float cast prevents integer division: with 5 reels and scatterCount 2,
					// the speed changes by 2/4 - 0.4 = 0.1. The next reel gets a limit
					// scatterCount + 1 spins past its current count, and the reels after it stay
					// unlimited until a later stop reaches them.
					reel.Play(-1f, Reels[i].CurrentSpinSpeed + (scatterCount / (float)(Logic.ReelCount - 1) - 0.4f),i == reelIndex + 1 ?  Reels[i].CurrentSpinCount + scatterCount + 1: int.MaxValue);
				}

				ShowBackgroundFever(true);
				ShowScatterFever(true, reelIndex + 1);
				if (Logic.ScatterCount(reelIndex) < scatterCount)
				{
					DrareVo.Common.ZalbeZaMono<DrareVo.Util.NmVibration>.Instance.Vibrate(100, 1);
					// FeverMadeSound needs one entry per fever made in a spin, because
					// FeverSoundIndex is reset only in Reset.
					SoundSystem.Instance.PlaySound(Machine.FeverMadeSound[FeverSoundIndex++]);
				}
			}

			if (feverBonus)
			{
				for (int i = reelIndex + 1; i < Logic.ReelCount; ++i)
				{
					var reel = Reels[i];
					reel.Play(-1f, Reels[i].CurrentSpinSpeed + (bonusCount / (float)(Logic.ReelCount - 1) - 0.4f), i == reelIndex + 1 ? Reels[i].CurrentSpinCount + bonusCount + 1 : int.MaxValue);
				}

				ShowBackgroundFever(true);
				ShowBonusFever(true, reelIndex + 1);
				if (Logic.BonusCount(reelIndex) < bonusCount)
				{
					DrareVo.Common.ZalbeZaMono<DrareVo.Util.NmVibration>.Instance.Vibrate(100, 1);
					SoundSystem.Instance.PlaySound(Machine.FeverMadeSound[FeverSoundIndex++]);
				}
			}
		}

		private void OnResult()
		{
			// Effects and fever sound close before the machine processes the result.
			ShowBonusFever(false, -1);
			ShowScatterFever(false, -1);
			ShowBackgroundFever(false);
			Machine.OnResult(true);
		}

		/// <summary>
		/// index picks the reel whose x position the effect moves to, so it must be a valid reel
		/// when show is true; -1 is passed only with false.
		/// </summary>
		public void ShowScatterFever(bool show, int index)
		{
			if (ScatterFeverFx == null)
				return;

			if (show)
			{
				ScatterFeverFx.gameObject.SetActive(true);
				ScatterFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, ScatterFeverFx.transform.localPosition.y, ScatterFeverFx.transform.localPosition.z);
				// Stopping first makes the queued Open clip play from its start, with Run queued
				// after it.
				ScatterFeverFx.Stop();
				ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				// The wheel sound index is the count above one short of paying: with PayCount 3
				// and ScatterCount 2 it is 0, the first wheel sound.
				int count = Logic.ScatterCount(index) - Logic.PayCount((int)SlotMachineLogic.CardKind.Scatter) + 1;
				PlayFeverSound(true, count);
			}
			else if (ScatterFeverFx.gameObject.activeSelf)
			{
				ScatterFeverFx.Play("REELPLAYER.Fever.Close");
				PlayFeverSound(false);
				// Scatter cards keep their fever state when a scatter win was made; otherwise
				// every visible scatter card is stopped.
				if (!Logic.IsMadeScatter())
				{
					for (int i = 0; i < Logic.ReelCount; ++i)
					{
						foreach (var card in Reels[i].VisibleCards)
						{
							if (card.Kind == (int)SlotMachineLogic.CardKind.Scatter)
							{
								card.StopFever();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same flow as ShowScatterFever, using bonus counts, the bonus effect and bonus cards.
		/// </summary>
		public void ShowBonusFever(bool show, int index)
		{
			if (BonusFeverFx == null)
				return;

			if (show)
			{
				BonusFeverFx.gameObject.SetActive(true);
				BonusFeverFx.transform.localPosition = new Vector3(Reels[index].transform.localPosition.x, BonusFeverFx.transform.localPosition.y, BonusFeverFx.transform.localPosition.z);
				BonusFeverFx.Stop();
				BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				int count = Logic.BonusCount(index) - Logic.PayCount((int)SlotMachineLogic.CardKind.Bonus) + 1;
				PlayFeverSound(true, count);
			}
			else if (BonusFeverFx.gameObject.activeSelf)
			{
				BonusFeverFx.Play("REELPLAYER.Fever.Close");
				PlayFeverSound(false);
				if (!Logic.IsMadeBonus())
				{
					for (int i = 0; i < Logic.ReelCount; ++i)
					{
						foreach (var card in Reels[i].VisibleCards)
						{
							if (card.Kind == (int)SlotMachineLogic.CardKind.Bonus)
							{
								card.StopFever();
							}
						}
					}
				}
			}
		}

		public void ShowBackgroundFever(bool show)
		{
			if (BackgroundFeverFx == null)
				return;

			if (show)
			{
				// The switch happens only from the normal clip, so repeated calls during a fever
				// do not restart the open animation.
				if (BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Normal"))
				{
					BackgroundFeverFx.Stop();
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Open");
					BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Run");
				}
			}
			else if (BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Fever.Run"))
			{
				BackgroundFeverFx.Stop();
				BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Close");
				BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Normal");
			}
		}

		public void PlayFeverSound(bool play, int wheelSoundIndex = 0)
		{
			if (play)
			{
				if (feverSoundLoop)
				{
					if (feverWheelSoundPlayer != null)
						SoundSystem.Instance.StopSound(feverWheelSoundPlayer, false);
				}

				if (Machine.FeverWheelSound != null)
				{
					// An index past the array plays no sound, and with looping on the previous
					// wheel sound has already been stopped.
					if (wheelSoundIndex < Machine.FeverWheelSound.Length)
						feverWheelSoundPlayer = SoundSystem.Instance.PlaySound(Machine.FeverWheelSound[wheelSoundIndex], 0.0f, feverSoundLoop, feverSoundFadeIn);
				}
			}
			else
			{
				if (feverSoundLoop)
				{
					if (feverWheelSoundPlayer != null)
					{
						SoundSystem.Instance.StopSound(feverWheelSoundPlayer, false);
						feverWheelSoundPlayer = null;
					}
				}
			}
		}

		public float ActivatePayLine(SlotMachineCard[,] resultCards)
		{
			float delay = 0.0f;
			for (int i = 0; i < Logic.ResultRank.Count; ++i)
			{
				SlotMachineLogic.RankInfo rnkinfo = Logic.ResultRank[i];
				if (rnkinfo.rank == SlotMachineLogic.Rank.Line)
				{
					for (int index = 0; index < rnkinfo.count; index++)
					{
						// LineRule[line, index] gives the row this line crosses on reel index;
						// only the first count reels of the line are activated.
						resultCards[Logic.LineRule[rnkinfo.line, index], index].Activate();
					}

					// Each winning line overwrites delay, so the last line's activation time is
					// returned, or 0.1 when there is no line win or that time is zero.
					delay = Lines[rnkinfo.line].Activate();
				}
			}

			return delay > 0.0f ? delay : 0.1f;
		}

		public void ShowPayLine(bool show)
		{
			for (var i = 0; i < Logic.LineCount; ++i)
			{
				// Lines at or past BetLineCount are reset even when showing.
				if (show && i < Machine.BetLineCount)
					Lines[i].Show(true);
				else
					Lines[i].Reset();
			}
		}

		public void PlayCharacter(string action)
		{
			if (CharacterFx != null)
			{
				// The character object is activated before the trigger is set.
				CharacterFx.gameObject.SetActive(true);
				CharacterFx.SetTrigger(action);
			}
		}
		#endregion
	}
}
