/*
 * Drives the bonus reels as a group. It starts them with staggered delays and a looping spin
 * sound, forces them to stop, and counts per-reel stop callbacks so the bonus game is notified
 * once, after the last reel halts. When the spin result's symbol on a reel matches a card visible
 * on the bonus reels, the collect-symbol sequences mark that card Collected, play select and fever
 * animations, and add its Money to the win ticker. Spin result, reel tables and reel count come
 * from the SlotMachineLogic singleton, while sound clips and delays come from the SlotMachine
 * singleton.
 */
using App.Models;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineBonusReelPlayer")]
	public class SlotMachineBonusReelPlayer : MonoBehaviour
	{
		[SerializeField]
		private SlotMachineBonusReel[] reels;
		[SerializeField]
		private Animation[] scatterFeverFxs;
		/// <summary>
		/// Holds the looping spin sound returned by SoundSystem. It is null when no spin sound is
		/// playing, so PlaySpinSound can stop the previous one before starting another.
		/// </summary>
		private AudioSource spinPlayer;
		/// <summary>
		/// Holds the looping fever wheel sound. A non-null value means it is playing, which
		/// PlayFeverSound uses to avoid starting a second copy.
		/// </summary>
		private AudioSource feverWheelSoundPlayer;

		public int FeverSoundIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Counts the reels that have reported stopping in the current spin.
		/// OnStopReel(SlotMachineBonusReel) returns it to zero once it reaches Logic.ReelCount.
		/// </summary>
		public int StoppedReelCount
		{
			get;
			set;
		}

		public SlotMachineBonusReel[] Reels
		{
			get
			{
				return reels;
			}
		}

		public Animation[] ScatterFeverFxs
		{
			get
			{
				return scatterFeverFxs;
			}
		}

		private SlotMachineLogic Logic
		{
			get
			{
				return SlotMachineLogic.Instance;
			}
		}

		private SlotMachine Machine
		{
			get
			{
				return SlotMachine.Instance as SlotMachine;
			}
		}

		private SlotMachineGRC Server
		{
			get
			{
				return SlotMachineGRC.Instance;
			}
		}
		protected void Awake()
		{
		}

		/// <summary>
		/// Clears both counters, resets each reel up to Logic.ReelCount, hides every fever effect
		/// and stops both looping sounds. The reels array must hold at least ReelCount entries.
		/// </summary>
		public void Reset()
		{
			this.StoppedReelCount = 0;
			this.FeverSoundIndex = 0;
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				this.Reels[i].Reset();
			}
			// The effects array is optional, so a null array skips the hiding step.
			if (this.ScatterFeverFxs != null)
			{
				for (int j = 0; j < this.ScatterFeverFxs.Length; j++)
				{
					this.ScatterFeverFxs[j].gameObject.SetActive(false);
				}
			}
			this.StopSounds();
		}

		/// <summary>
		/// Stops the looping sounds when this component is destroyed so they do not keep playing
		/// after it is gone.
		/// </summary>
		private void OnDestroy()
		{
			this.StopSounds();
		}

		private void StopSounds()
		{
			this.PlayFeverSound(false);
			this.PlaySpinSound(false);
		}

		/// <summary>
		/// UpdateRandom and UpdateResult walk the whole Reels array, while most other methods here
		/// stop at Logic.ReelCount.
		/// </summary>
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
		/// Returns one card per reel, index-aligned with Reels, for the first ReelCount reels.
		/// </summary>
		public SlotMachineBonusCard[] FindVisibleCards()
		{
			SlotMachineBonusCard[] array = new SlotMachineBonusCard[this.Logic.ReelCount];
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				array[i] = this.Reels[i].VisibleCard;
			}
			return array;
		}

		/// <summary>
		/// Returns true as soon as any reel reports it is still playing, and false only when none
		/// does.
		/// </summary>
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
		/// Any current spin sound is stopped first, so passing true restarts the loop rather than
		/// layering a second one, and passing false only stops it.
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
				this.spinPlayer = SoundSystem.Instance.PlaySound(this.Machine.CollectSymbolSpinSound, this.Machine.SpinSoundDelay, true, false, 1f);
			}
		}

		/// <summary>
		/// Adds the largest number of loops left to every reel, so each reel has reached its maximum
		/// and stops at its next loop. For example, counts 1, 0, 2 of maxima 1, 2, 3 become 3, 2, 4.
		/// </summary>
		public void StopSpin()
		{
			int num = 0;
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				// num ends as the largest remaining loop count. A reel already past its maximum
				// gives a negative value, which Max against the starting 0 discards.
				num = Math.Max(this.Reels[i].MaxSpinCount - this.Reels[i].CurrentSpinCount, num);
			}
			for (int j = 0; j < this.Logic.ReelCount; j++)
			{
				this.Reels[j].CurrentSpinCount += num;
			}
		}

		/// <summary>
		/// Reel i starts after delay * i seconds; for example, a delay of 0.2 with three reels
		/// starts them at 0, 0.2 and 0.4.
		/// </summary>
		public void PlaySpin(float delay)
		{
			this.PlaySpinSound(true);
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				this.Reels[i].Play(delay * (float)i);
			}
		}

		/// <summary>
		/// Looks up the kind the spin result placed on this main reel, choosing the table by
		/// SpinResultReelTableIndex and the slot by SpinResultReelIndices. Every bonus reel whose
		/// visible card shows that kind gets a select animation plus four queued repeats and a show
		/// sound. The coroutine waits one second only if at least one card matched.
		/// </summary>
		public IEnumerator OnStopMainReel(int reelIndex)
		{
			int spinResultReelTableIndex = this.Logic.SpinResultReelTableIndex;
			int slotIndex = this.Logic.SpinResultReelIndices[reelIndex];
			int kind = this.Logic.ReelTables[spinResultReelTableIndex][reelIndex][slotIndex];
			bool isStop = false;
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				if (this.Reels[i].VisibleCard.Kind == kind)
				{
					AudioSource audioSound = SoundSystem.Instance.PlaySound(this.Machine.CollectSymbolShowSound, 0f, false, false, 1f);
					// Collected marks the cards that CollectSymbolMade and ResetSymbolMade act on
					// later.
					this.Reels[i].VisibleCard.Collected = true;
					float timeSelect = this.Reels[i].VisibleCard.Select();
					float timeSelect_ = this.Reels[i].VisibleCard.SelectQueued();
					float timeSelect__ = this.Reels[i].VisibleCard.SelectQueued();
					float timeSelect_2 = this.Reels[i].VisibleCard.SelectQueued();
					float timeSelect_3 = this.Reels[i].VisibleCard.SelectQueued();
					isStop = true;
				}
			}
			if (isStop)
			{
				yield return new WaitForSeconds(1f);
			}
			yield break;
		}

		/// <summary>
		/// Plays the show sound, opens the fever effect for each reel index up to ReelCount, holds
		/// them for Logic.CollectSymbolShowEffectTime seconds, then closes them.
		/// </summary>
		public IEnumerator CollectSymbolIntroEffect()
		{
			AudioSource audioSound = SoundSystem.Instance.PlaySound(this.Machine.CollectSymbolShowSound, 0f, false, false, 1f);

			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				this.ShowScatterFever(true, i);
			}
			yield return new WaitForSeconds(this.Logic.CollectSymbolShowEffectTime);
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				this.ShowScatterFever(false, i);
			}
			yield break;
		}

		public IEnumerator CollectSymbolMade()
		{
			// The whole sequence runs only when the last entry of the spin result's nyl list has a
			// positive Seed. Last requires that list to be non-empty.
			if (this.Logic.SpinResult.nyl.Last<ReelSpinExtended>().Seed > 0L)
			{
				yield return new WaitForSeconds(0.5f);
				// Bonus reels are handled in order, and only those whose card is Collected. For
				// each one, its fever effect is shown; then, for every main reel whose result kind
				// equals that card's kind, the bonus card at the same index is animated and the
				// collected card's Money is added once. For example, if main reels 0 and 2 match a
				// collected card worth 100, totalWin is 200.
				for (int m = 0; m < this.Logic.ReelCount; m++)
				{
					for (int i = 0; i < this.Logic.ReelCount; i++)
					{
						// All visible cards are reset at the start of every m iteration, whether
						// or not reel m is collected.
						this.Machine.ReelPlayer.Reels[i].VisibleCard.Reset();
					}
					if (this.Reels[m].VisibleCard.Collected)
					{
						this.ShowScatterFever(true, m);
						float timeFever = this.Reels[m].VisibleCard.ScatterFever(2);
						AudioSource audioSound = SoundSystem.Instance.PlaySound(this.Machine.CollectSymbolMadeSound, 0f, false, false, 1f);
						yield return new WaitForSeconds(0.7f);
						// totalWin restarts at zero for each collected card, so each ticker run
						// shows only that card's win.
						long totalWin = 0L;
						for (int i = 0; i < this.Logic.ReelCount; i++)
						{
							int spinResultReelTableIndex = this.Logic.SpinResultReelTableIndex;
							int slotIndex = this.Logic.SpinResultReelIndices[i];
							int kind = this.Logic.ReelTables[spinResultReelTableIndex][i][slotIndex];
							if (kind == this.Reels[m].VisibleCard.Kind)
							{
								float timeSelect = this.Machine.ReelPlayer.Reels[i].VisibleCard.Select();
								float timeSelect_ = this.Machine.ReelPlayer.Reels[i].VisibleCard.SelectQueued();
								float timeSelect__ = this.Machine.ReelPlayer.Reels[i].VisibleCard.SelectQueued();
								float timeSelect_2 = this.Machine.ReelPlayer.Reels[i].VisibleCard.SelectQueued();
								AudioSource audioSound3 = SoundSystem.Instance.PlaySound(this.Machine.CollectSymbolMoneySound, 0f, false, false, 1f);
								yield return new WaitForSeconds(0.6f);
								totalWin += this.Reels[m].VisibleCard.Money;
							}
						}
						this.Machine.ResultScatterWinTicker.PlayTicker("RESULT.Win.Ticker", totalWin, true);
						yield return new WaitForSeconds(1f);
					}
				}
				// A final reset of every visible card runs after all reels have been processed.
				for (int j = 0; j < this.Logic.ReelCount; j++)
				{
					this.Machine.ReelPlayer.Reels[j].VisibleCard.Reset();
				}
			}
			yield break;
		}

		/// <summary>
		/// Closes the fever effect and stops card fever only for Collected cards; it does not clear
		/// the Collected flag.
		/// </summary>
		public void ResetSymbolMade()
		{
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				if (this.Reels[i].VisibleCard.Collected)
				{
					this.ShowScatterFever(false, i);
					this.Reels[i].VisibleCard.StopFever();
				}
			}
		}

		/// <summary>
		/// Receives every stop before the last one and does nothing with it.
		/// </summary>
		private void OnStopReel(int reelIndex)
		{
		}

		/// <summary>
		/// Runs once after the last reel stops. It stops the fever sound, closes the fever effect
		/// for the last reel index only, stops card fever on every reel, then hands off to the
		/// bonus game.
		/// </summary>
		private void OnStopReel()
		{
			this.PlayFeverSound(false);
			this.ShowScatterFever(false, this.Logic.ReelCount - 1);
			for (int i = 0; i < this.Logic.ReelCount; i++)
			{
				this.Reels[i].VisibleCard.StopFever();
			}
			this.Machine.BonusGame.OnStopReel();
		}

		/// <summary>
		/// With three reels, the first two calls go to the per-reel overload, and the third resets
		/// the count to 0 and runs the all-stopped handler. This relies on each reel reporting
		/// exactly once per spin.
		/// </summary>
		public void OnStopReel(SlotMachineBonusReel reel)
		{
			this.StoppedReelCount++;
			if (this.StoppedReelCount < this.Logic.ReelCount)
			{
				this.OnStopReel(reel.ReelIndex);
				return;
			}
			this.StoppedReelCount = 0;
			this.OnStopReel();
		}

		/// <summary>
		/// Returns silently when the effects array is null, too short for the index, or holds a
		/// null at that slot.
		/// </summary>
		public void ShowScatterFever(bool show, int index)
		{
			if (this.ScatterFeverFxs != null)
			{
				if (index >= this.ScatterFeverFxs.Length)
				{
					return;
				}
				if (this.ScatterFeverFxs[index] == null)
				{
					return;
				}
			}
			else
			{
				return;
			}
			// Showing activates the object, stops any running clip, queues Open then Run, and
			// starts the fever loop. Hiding plays Close only if the object is active and leaves it
			// active.
			if (show)
			{
				this.ScatterFeverFxs[index].gameObject.SetActive(true);
				this.ScatterFeverFxs[index].Stop();
				this.ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Open");
				AnimationState animationState = this.ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Run");
				this.PlayFeverSound(true);
				return;
			}
			if (this.ScatterFeverFxs[index].gameObject.activeSelf)
			{
				this.ScatterFeverFxs[index].Play("REELPLAYER.Fever.Close");
			}
		}

		/// <summary>
		/// Passing true starts the fever loop only if none is held, and passing false stops and
		/// clears it, so repeated calls with the same value add nothing.
		/// </summary>
		public void PlayFeverSound(bool play)
		{
			if (play)
			{
				if (this.feverWheelSoundPlayer == null)
				{
					this.feverWheelSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.CollectSymbolFeverWheelSound, 0f, true, true, 1f);
				}
			}
			else if (this.feverWheelSoundPlayer != null)
			{
				SoundSystem.Instance.StopSound(this.feverWheelSoundPlayer, false);
				this.feverWheelSoundPlayer = null;
			}
		}
	}
}
