/*
 * Drives the reel view for this machine: it spins the serialized reels, reacts as each one stops,
 * and hands the finished spin to the machine. PlaySpin starts every reel with no stop target.
 * OnPlaySpin then gives each reel a finite spin count. OnStopReel(SlotMachineReel) runs once per
 * stopped reel, and after the last one OnResult clears the fever effects and calls
 * Machine.OnResult. Between stops, a scatter or bonus count one short of its pay count starts a
 * "fever": the remaining reels get a new speed and spin count, effects move over the next reel,
 * and a looping fever sound plays. StoppedReelCount, FeverSoundIndex and the two AudioSource
 * fields carry this state across calls, and Reset clears it.
 */
using DrareVo.Common;
using DrareVo.Util;
using SlotMachine.Common;
using System.Collections;
using UnityEngine;
namespace SlotMachine.TYPE.A00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineReelPlayer")]
	public class SlotMachineReelPlayer : MonoBehaviour, global::SlotMachine.Common.ISlotReelPlayer<SlotMachineCard, SlotMachineLine>
	{
		/// <summary>
		/// Array order is the column order: Awake writes each reel's position into ReelIndex, and
		/// FindVisibleCards uses the same order for the grid's reel axis.
		/// </summary>
		[SerializeField]
		private SlotMachineReel[] reels;
		/// <summary>
		/// Indexed by pay-line number; Reset and ShowPayLine loop over Logic.LineCount, not this
		/// array's length.
		/// </summary>
		[SerializeField]
		private SlotMachineLine[] lines;
		[SerializeField]
		private GameObject prefabCard;
		[SerializeField]
		private GameObject[] prefabCardAnimation;
		[SerializeField]
		private float cardIdleIntervalMin;
		[SerializeField]
		private float cardIdleIntervalMax;
		[SerializeField]
		private float cardIdleFadeOutTime;
		[SerializeField]
		private GameObject[] prefabCardIdleAnimation;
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
		/// <summary>
		/// Looping spin sound. It is non-null only between PlaySpinSound(true) and the next
		/// PlaySpinSound call.
		/// </summary>
		private AudioSource spinPlayer;
		/// <summary>
		/// Looping fever sound. While it is non-null, PlayFeverSound(true) does not start a second
		/// copy.
		/// </summary>
		private AudioSource feverWheelSoundPlayer;
		/// <summary>
		/// Index into Machine.FeverMadeSound. It is post-incremented each time a fever count grows,
		/// and Reset sets it back to 0.
		/// </summary>
		public int FeverSoundIndex
		{
			get;
			set;
		}
		/// <summary>
		/// Counts the reels stopped in the current spin; OnStopReel sets it back to 0 after the
		/// last reel.
		/// </summary>
		public int StoppedReelCount
		{
			get;
			set;
		}
		public SlotMachineReel[] Reels
		{
			get
			{
				return this.reels;
			}
		}
		public SlotMachineLine[] Lines
		{
			get
			{
				return this.lines;
			}
		}
		public GameObject PrefabCard
		{
			get
			{
				return this.prefabCard;
			}
		}
		public float CardIdleIntervalMin
		{
			get
			{
				return this.cardIdleIntervalMin;
			}
		}
		public float CardIdleIntervalMax
		{
			get
			{
				return this.cardIdleIntervalMax;
			}
		}
		public float CardIdleFadeOutTime
		{
			get
			{
				return this.cardIdleFadeOutTime;
			}
		}
		public GameObject[] PrefabCardAnimation
		{
			get
			{
				return this.prefabCardAnimation;
			}
		}
		public GameObject[] PrefabCardIdleAnimation
		{
			get
			{
				return this.prefabCardIdleAnimation;
			}
		}
		public Animator CharacterFx
		{
			get
			{
				return this.characterFx;
			}
		}
		public Animation ScatterFeverFx
		{
			get
			{
				return this.scatterFeverFx;
			}
		}
		public Animation BonusFeverFx
		{
			get
			{
				return this.bonusFeverFx;
			}
		}
		public Animation BackgroundFeverFx
		{
			get
			{
				return this.backgroundFeverFx;
			}
		}
		public Animation IntroFx
		{
			get
			{
				return this.introFx;
			}
		}
		private SlotMachineLogic Logic
		{
			get
			{
				return SlotMachineLogic.Instance;
			}
		}
		private global::SlotMachine.TYPE.A00.SlotMachine Machine
		{
			get
			{
				return SlotMachineBase.Instance as global::SlotMachine.TYPE.A00.SlotMachine;
			}
		}
		private SlotMachineGRC Server
		{
			get
			{
				return SlotMachineGRC.Instance;
			}
		}
		/// <summary>
		/// Gives each reel its column index, which OnStopReel(SlotMachineReel) later reads back.
		/// </summary>
		protected void Awake()
		{
			for (int i = 0; i < this.reels.Length; i++)
			{
				this.reels[i].ReelIndex = i;
			}
		}
		public void Reset()
		{
			this.StoppedReelCount = 0;
			this.FeverSoundIndex = 0;
			for (int i = 0; i < this.Logic.LineCount; i++)
			{
				this.Lines[i].Reset();
			}
			for (int j = 0; j < this.Logic.ReelCount; j++)
			{
				this.Reels[j].Reset();
			}
			if (this.ScatterFeverFx != null)
			{
				this.ScatterFeverFx.gameObject.SetActive(false);
			}
			if (this.BonusFeverFx != null)
			{
				this.BonusFeverFx.gameObject.SetActive(false);
			}
			this.StopSounds();
		}
		private void OnDestroy()
		{
			this.StopSounds();
		}
		private void StopSounds()
		{
			this.PlayFeverSound(false);
			this.PlaySpinSound(false);
		}
		public void UpdateRandom()
		{
			for (int i = 0; i < this.Reels.Length; i++)
			{
				this.Reels[i].UpdateRandom();
			}
		}
		public void UpdateResult()
		{
			for (int i = 0; i < this.Reels.Length; i++)
			{
				this.Reels[i].UpdateResult();
			}
		}
		/// <summary>
		/// Waits for the intro clip plus Logic.IntroDelay, then starts each card's intro row by row
		/// with IntroCardDelay between cards. For example, 3 rows by 5 reels at 0.1 s take 1.5 s.
		/// It then waits for the longest card intro and one more frame before starting the idle
		/// animations.
		/// </summary>
		public IEnumerator ShowIntro()
		{
			SoundSystem.Instance.PlaySound(this.Machine.IntroSound, 0f, false, false, 1f);
			this.PlayCharacter("Intro");
			if (this.IntroFx != null)
			{
				this.IntroFx.Play("REELPLAYER.Intro");
				yield return new WaitForSeconds(this.IntroFx.GetClip("REELPLAYER.Intro").length + this.Logic.IntroDelay);
			}
			SlotMachineCard[,] cards = this.FindVisibleCards();
			float maxDelay = 0f;
			for (int row = 0; row < this.Logic.RowCount; row++)
			{
				for (int reel = 0; reel < this.Logic.ReelCount; reel++)
				{
					maxDelay = Mathf.Max(maxDelay, cards[row, reel].ShowIntro());
					yield return new WaitForSeconds(this.Logic.IntroCardDelay);
				}
			}
			yield return new WaitForSeconds(maxDelay);
			yield return null;
			for (int idleReel = 0; idleReel < this.Reels.Length; idleReel++)
			{
				this.Reels[idleReel].ShowIdleAnimation();
			}
		}
		public void Show()
		{
			this.PlayCharacter("Intro");
			if (this.IntroFx != null)
			{
				this.IntroFx.Play("REELPLAYER.Show");
			}
		}
		/// <summary>
		/// Turns the per-reel column arrays into a [row, reel] grid. For example, row 0 of reel 2
		/// lands in array[0, 2].
		/// </summary>
		public SlotMachineCard[,] FindVisibleCards()
		{
			SlotMachineCard[,] array = new SlotMachineCard[this.Logic.RowCount, this.Logic.ReelCount];
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				SlotMachineCard[] visibleCards = this.Reels[i].VisibleCards;
				for (int j = 0; j < this.Logic.RowCount; j++)
				{
					array[j, i] = visibleCards[j];
				}
			}
			return array;
		}
		public bool IsPlayReels()
		{
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				if (this.Reels[i].IsPlay())
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Always stops the previous loop first, so at most one spin sound plays at a time.
		/// </summary>
		public void PlaySpinSound(bool play)
		{
			if (this.spinPlayer != null)
			{
				SoundSystem.Instance.StopSound(this.spinPlayer, false);
				this.spinPlayer = null;
			}
			if (play)
			{
				this.spinPlayer = SoundSystem.Instance.PlaySound(this.Machine.SpinSound, 0f, true, false, 1f);
			}
		}
		/// <summary>
		/// Every reel gets the same target, reel 0's current count plus one, so all reels stop
		/// after one more turn of reel 0.
		/// </summary>
		public void StopSpin()
		{
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				this.Reels[i].Play(-1f, -1f, this.Reels[0].CurrentSpinCount + 1);
			}
		}
		/// <summary>
		/// Reel i starts after i * SpinDelay (with 0.1, reel 4 starts at 0.4 s). int.MaxValue
		/// leaves each reel without a stop target until OnPlaySpin or StopSpin sets one.
		/// </summary>
		public void PlaySpin()
		{
			this.PlaySpinSound(true);
			if (this.Machine.FreeSpinState(this.Machine.State))
			{
				this.PlayCharacter("FreeSpin");
			}
			else
			{
				this.PlayCharacter("Spin");
			}
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				this.Reels[i].Play((float)i * this.Logic.SpinDelay, this.Logic.CurrentSpinSpeed, int.MaxValue);
			}
		}
		public void OnPlaySpin()
		{
			// If reel 0 has already passed Logic.SpinCount, the target is one more than its
			// current count; otherwise it is SpinCount. With SpinCount 10, a current count of 12
			// gives 13 and a count of 4 gives 10.
			int spinCount = (this.Reels[0].CurrentSpinCount >= this.Logic.SpinCount) ? (this.Reels[0].CurrentSpinCount + 1) : this.Logic.SpinCount;
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				// A reel whose scatter or bonus count is within one of the pay count keeps
				// int.MaxValue, so it only gets a finite target from OnStopReel when the reel
				// before it stops.
				bool scatterFever = this.Logic.ScatterCount(i) >= this.Logic.PayCount(10) - 1;
				bool bonusFever = this.Logic.BonusCount(i) >= this.Logic.PayCount(11) - 1;
				this.Reels[i].Play(-1f, -1f, (scatterFever || bonusFever) ? int.MaxValue : spinCount);
			}
		}
		/// <summary>
		/// Before the last reel, each stop cuts the spin sound and runs the fever check for that
		/// column. The last stop skips the fever check and goes straight to the result.
		/// </summary>
		public void OnStopReel(SlotMachineReel reel)
		{
			this.StoppedReelCount++;
			if (this.StoppedReelCount < this.Logic.ReelCount)
			{
				this.PlaySpinSound(false);
				this.OnStopReel(reel.ReelIndex);
			}
			else
			{
				this.StoppedReelCount = 0;
				this.OnResult();
			}
		}
		private void OnStopReel(int reelIndex)
		{
			// Counts at reelIndex + 1 include the reel that just stopped; the counts at reelIndex,
			// checked further down, exclude it.
			int scatterCount = this.Logic.ScatterCount(reelIndex + 1);
			int bonusCount = this.Logic.BonusCount(reelIndex + 1);
			// Fever begins one symbol short of the pay count. For example, with PayCount(10) = 3,
			// two scatters start it.
			bool scatterFever = scatterCount >= this.Logic.PayCount(10) - 1;
			bool bonusFever = bonusCount >= this.Logic.PayCount(11) - 1;
			// Only cards on reels that have stopped, up to and including this one, get the fever
			// effect.
			for (int i = 0; i <= reelIndex; i++)
			{
				SlotMachineCard[] visibleCards = this.Reels[i].VisibleCards;
				for (int j = 0; j < visibleCards.Length; j++)
				{
					SlotMachineCard slotMachineCard = visibleCards[j];
					if (scatterFever && slotMachineCard.Kind == 10)
					{
						slotMachineCard.ScatterFever(scatterCount);
					}
					if (bonusFever && slotMachineCard.Kind == 11)
					{
						slotMachineCard.BonusFever(bonusCount);
					}
				}
			}
			if (scatterFever)
			{
				for (int k = reelIndex + 1; k < this.Logic.ReelCount; k++)
				{
					float delay = -1f;
					// Speed changes by count / (ReelCount - 1) - 0.4. With 5 reels, a count of 2
					// adds 0.1 and a count of 1 subtracts 0.15.
					float speed = this.Reels[k].CurrentSpinSpeed + ((float)scatterCount / (float)(this.Logic.ReelCount - 1) - 0.4f);
					int spinCount;
					// Only the next reel gets a finite target, its current count + scatterCount +
					// 1. Later reels stay unbounded until their own neighbour stops.
					if (k == reelIndex + 1)
					{
						spinCount = this.Reels[k].CurrentSpinCount + scatterCount + 1;
					}
					else
					{
						spinCount = int.MaxValue;
					}
					this.Reels[k].Play(delay, speed, spinCount);
				}
				this.ShowBackgroundFever(true);
				this.ShowScatterFever(true, reelIndex + 1);
				// The fever vibration and sound fire only when this reel added a scatter, not when
				// an earlier fever simply carries on.
				if (this.Logic.ScatterCount(reelIndex) < scatterCount)
				{
					ZalbeZaMono<NmVibration>.Instance.Vibrate(100L, 1);
					SoundSystem.Instance.PlaySound(this.Machine.FeverMadeSound[this.FeverSoundIndex++], 0f, false, false, 1f);
				}
			}
			// Same steps as the scatter fever. If both apply, these Play calls come last and set
			// the final speed and count.
			if (bonusFever)
			{
				for (int l = reelIndex + 1; l < this.Logic.ReelCount; l++)
				{
					float delay = -1f;
					float speed = this.Reels[l].CurrentSpinSpeed + ((float)bonusCount / (float)(this.Logic.ReelCount - 1) - 0.4f);
					int spinCount;
					if (l == reelIndex + 1)
					{
						spinCount = this.Reels[l].CurrentSpinCount + bonusCount + 1;
					}
					else
					{
						spinCount = int.MaxValue;
					}
					this.Reels[l].Play(delay, speed, spinCount);
				}
				this.ShowBackgroundFever(true);
				this.ShowBonusFever(true, reelIndex + 1);
				if (this.Logic.BonusCount(reelIndex) < bonusCount)
				{
					ZalbeZaMono<NmVibration>.Instance.Vibrate(100L, 1);
					SoundSystem.Instance.PlaySound(this.Machine.FeverMadeSound[this.FeverSoundIndex++], 0f, false, false, 1f);
				}
			}
		}
		/// <summary>
		/// Closes all three fever effects before the machine handles the result.
		/// </summary>
		private void OnResult()
		{
			this.ShowBonusFever(false, -1);
			this.ShowScatterFever(false, -1);
			this.ShowBackgroundFever(false);
			this.Machine.OnResult(true);
		}
		/// <summary>
		/// Showing moves the effect over the reel at index, keeping its own y and z, and restarts
		/// Open followed by Run. Hiding skips the effect if it is already inactive and ignores
		/// index. When no scatter win was made, it also stops the fever state on kind-10 cards.
		/// </summary>
		public void ShowScatterFever(bool show, int index)
		{
			if (this.ScatterFeverFx == null)
			{
				return;
			}
			if (show)
			{
				this.ScatterFeverFx.gameObject.SetActive(true);
				this.ScatterFeverFx.transform.localPosition = new Vector3(this.Reels[index].transform.localPosition.x, this.ScatterFeverFx.transform.localPosition.y, this.ScatterFeverFx.transform.localPosition.z);
				this.ScatterFeverFx.Stop();
				this.ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				this.ScatterFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				this.PlayFeverSound(true);
			}
			else if (this.ScatterFeverFx.gameObject.activeSelf)
			{
				this.ScatterFeverFx.Play("REELPLAYER.Fever.Close");
				this.PlayFeverSound(false);
				if (!this.Logic.IsMadeScatter())
				{
					for (int i = 0; i < this.Logic.ReelCount; i++)
					{
						SlotMachineCard[] visibleCards = this.Reels[i].VisibleCards;
						for (int j = 0; j < visibleCards.Length; j++)
						{
							if (visibleCards[j].Kind == 10)
							{
								visibleCards[j].StopFever();
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Same flow as ShowScatterFever, for bonus cards of kind 11 and Logic.IsMadeBonus.
		/// </summary>
		public void ShowBonusFever(bool show, int index)
		{
			if (this.BonusFeverFx == null)
			{
				return;
			}
			if (show)
			{
				this.BonusFeverFx.gameObject.SetActive(true);
				this.BonusFeverFx.transform.localPosition = new Vector3(this.Reels[index].transform.localPosition.x, this.BonusFeverFx.transform.localPosition.y, this.BonusFeverFx.transform.localPosition.z);
				this.BonusFeverFx.Stop();
				this.BonusFeverFx.PlayQueued("REELPLAYER.Fever.Open");
				this.BonusFeverFx.PlayQueued("REELPLAYER.Fever.Run");
				this.PlayFeverSound(true);
			}
			else if (this.BonusFeverFx.gameObject.activeSelf)
			{
				this.BonusFeverFx.Play("REELPLAYER.Fever.Close");
				this.PlayFeverSound(false);
				if (!this.Logic.IsMadeBonus())
				{
					for (int i = 0; i < this.Logic.ReelCount; i++)
					{
						SlotMachineCard[] visibleCards = this.Reels[i].VisibleCards;
						for (int j = 0; j < visibleCards.Length; j++)
						{
							if (visibleCards[j].Kind == 11)
							{
								visibleCards[j].StopFever();
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Switches only from BG.Normal to fever and from BG.Fever.Run back to normal, so repeated
		/// calls in the same state do nothing.
		/// </summary>
		public void ShowBackgroundFever(bool show)
		{
			if (this.BackgroundFeverFx == null)
			{
				return;
			}
			if (show)
			{
				if (this.BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Normal"))
				{
					this.BackgroundFeverFx.Stop();
					this.BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Open");
					this.BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Run");
				}
			}
			else if (this.BackgroundFeverFx.IsPlaying("REELPLAYER.BG.Fever.Run"))
			{
				this.BackgroundFeverFx.Stop();
				this.BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Fever.Close");
				this.BackgroundFeverFx.PlayQueued("REELPLAYER.BG.Normal");
			}
		}
		public void PlayFeverSound(bool play)
		{
			if (play)
			{
				if (this.feverWheelSoundPlayer == null)
				{
					this.feverWheelSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.FeverWheelSound, 0f, true, true, 1f);
				}
			}
			else if (this.feverWheelSoundPlayer != null)
			{
				SoundSystem.Instance.StopSound(this.feverWheelSoundPlayer, false);
				this.feverWheelSoundPlayer = null;
			}
		}
		public float ActivatePayLine(SlotMachineCard[,] resultCards)
		{
			float duration = 0f;
			for (int i = 0; i < this.Logic.ResultRank.Count; i++)
			{
				SlotMachineLogic.RankInfo rankInfo = this.Logic.ResultRank[i];
				if (rankInfo.rank == SlotMachineLogic.Rank.Line)
				{
					for (int j = 0; j < rankInfo.count; j++)
					{
						resultCards[this.Logic.LineRule[rankInfo.line, j], j].Activate();
					}
					duration = this.Lines[rankInfo.line].Activate();
				}
			}
			return (duration > 0f) ? duration : 0.1f;
		}
		public void ShowPayLine(bool show)
		{
			for (int i = 0; i < this.Logic.LineCount; i++)
			{
				if (show && i < this.Machine.BetLineCount)
				{
					this.Lines[i].Show(true);
				}
				else
				{
					this.Lines[i].Reset();
				}
			}
		}
		/// <summary>
		/// Activates the character object first so the trigger reaches an active Animator.
		/// </summary>
		public void PlayCharacter(string action)
		{
			if (this.CharacterFx != null)
			{
				this.CharacterFx.gameObject.SetActive(true);
				this.CharacterFx.SetTrigger(action);
			}
		}
	}
}
