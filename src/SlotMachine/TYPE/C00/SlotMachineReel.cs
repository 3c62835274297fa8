/*
 * Drives one reel of the slot machine: it fills card panels with symbols from the logic's reel
 * tables, loops a spin animation and stops on the spin result. SlotMachineReelPlayer sets
 * ReelIndex, calls Reset and then Play(delay), and later OnPlaySpin once the spin answer is in.
 * Each OnUpdateReel1 call counts one loop and either queues another loop or queues the stop clip
 * and writes the result cards. OnStop2 passes the stop on to the reel player's OnStopReel
 * coroutine. CurrentSpinCount, MaxSpinCount and waitSpinAns form the state shared between these
 * steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SlotMachine.Common;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineReel")]
	public class SlotMachineReel : MonoBehaviour
	{
		/// <summary>
		/// Vertical shift added to the stored position when the result entry itself has kind 7,
		/// which the card fill always skips; UpdateResult otherwise puts the reel back at reelPos.
		/// </summary>
		[SerializeField]
		private float noneSymbolOffset = -65F;

		/// <summary>
		/// Panel 1 carries the result: CardCount, VisibleCard (its third card), Awake and
		/// UpdateResult all read it, so at least two panels must be assigned.
		/// </summary>
		[SerializeField]
		private CardPanel[] panels;
		[SerializeField]
		private AnimationClip spinStartAniClip;
		[SerializeField]
		private AnimationClip spinStopAniClip;
		[SerializeField]
		private AnimationClip spinAniClip;
		[SerializeField]
		private Animation waveAni;

		/// <summary>
		/// Set from the reel's position in SlotMachineReelPlayer's array; it selects this reel's
		/// row in every reel table and its entry in SpinResultReelIndices.
		/// </summary>
		private int reelIndex = -1;
		private int maxSpinCount = -1;
		/// <summary>
		/// -1 means idle, 0 means a start is scheduled, and higher values count finished spin
		/// loops.
		/// </summary>
		private int currentSpinCount = -1;
		private float currentSpinSpeed = 1.0f;
		/// <summary>
		/// While true, OnUpdateReel1 keeps looping even after MaxSpinCount is reached.
		/// </summary>
		private bool waitSpinAns = false;

		private Vector3 reelPos = Vector3.zero;

		/*
		 * Properties
		 */
        private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
        private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
		public int MaxSpinCount { get { return this.maxSpinCount; } set { this.maxSpinCount = value; } }
		public int CurrentSpinCount { get { return this.currentSpinCount; } set { this.currentSpinCount = value; } }
		public float CurrentSpinSpeed { get { return this.currentSpinSpeed; } set { this.currentSpinSpeed = value; } }
		public int ReelIndex { get { return this.reelIndex; } set { this.reelIndex = value; } }

		public int CardCount { get { return this.panels[1].cards.Length; } }
		public SlotMachineCard VisibleCard { get { return this.panels[1].cards[2]; } }

		/*
		 * Methods
		 */
		protected void Awake()
		{
			if (this.panels == null || this.panels.Length <= 0)
			{
				Debug.LogError("didn't found panels");
			}

			if (this.spinStartAniClip == null)
			{
				Debug.LogError("didn't found spinStartAniClip");
			}
			if (this.spinStopAniClip == null)
			{
				Debug.LogError("didn't found spinStopAniClip");
			}
			if (this.spinAniClip == null)
			{
				Debug.LogError("didn't found spinAniClip");
			}

            // Stored once, so the kind-7 offset is always applied from the layout position and
            // never adds up over several spins.
            this.reelPos = this.transform.localPosition;
            
			SlotMachineCard[] cards = this.panels[1].cards;
			for (int c = 0; c < cards.Length; ++c)
			{
                // The int overload of Random.Range excludes its upper bound, so the starting kinds
                // are 0 to 6.
                cards[c].Kind = UnityEngine.Random.Range(0, 7);
			}
		}

		[Serializable]
		public class CardPanel
		{
			public SlotMachineCard[] cards;
		}

		public void Reset()
		{
            this.waitSpinAns = false;
			this.CurrentSpinCount = -1;
            this.CurrentSpinSpeed = this.Logic.CurrentSpinSpeed;
			// Logic must already hold this round's per-reel loop counts, and reelIndex must be set
			// before this runs.
			this.MaxSpinCount = this.Logic.CurrentSpinCount[this.reelIndex];

			for (int p = 0; p < this.panels.Length; ++p)
			{
				CardPanel panel = this.panels[p];

                // 카드 값 리셋
				foreach (SlotMachineCard card in panel.cards)
				{
					card.Reset();
				}
			}

            // animation 리셋
			this.GetComponent<Animation>().Stop();
			if (this.waveAni != null)
			{
				this.waveAni.Stop();
			}
		}

		public bool IsPlay()
		{
			// A count of 0 is treated as playing, so a reel still waiting out its start delay is
			// not reported as stopped.
			return this.CurrentSpinCount == 0 || this.GetComponent<Animation>().isPlaying == true;
		}

		public void Play(float delay)
		{
			// A negative delay leaves the reel idle.
			if (delay >= 0)
			{
				this.CurrentSpinCount = 0;
				// Waits for the spin answer from the request on: an answer before the delayed start ends the wait.
				this.waitSpinAns = true;
				this.Invoke("Play", delay);
			}
		}

        private void Play()
        {
            // The start clip plays first, then one loop of the spin clip; each later loop is
            // queued one at a time by OnUpdateReel1.
            this.GetComponent<Animation>().PlayQueued(this.spinStartAniClip.name).speed = this.CurrentSpinSpeed;
            this.GetComponent<Animation>().PlayQueued(this.spinAniClip.name).speed = this.CurrentSpinSpeed;

            if (this.waveAni != null)
            {
                bool reelStart = this.waveAni.Play("REELPLAYER.Reel.Wave.Start");
                this.waveAni.PlayQueued("REELPLAYER.Reel.Wave." + this.ReelIndex.ToString());
            }
        }

		public void OnPlaySpin(int currentSpinCount)
		{
            this.waitSpinAns = false;
			this.CurrentSpinCount = currentSpinCount;
		}

		public void UpdateRandom()
		{
			for (int p = 0; p < this.panels.Length; ++p)
			{
				this.UpdateRandom(p);
			}
		}

		private void OnUpdateReel0()
		{
            this.UpdateRandom(0);
		}

		private void OnUpdateReel1()
		{
			// One more loop is finished; the reel stops only once the count reaches MaxSpinCount
			// and the answer has arrived.
			this.CurrentSpinCount += 1;

			if (this.CurrentSpinCount < this.MaxSpinCount || this.waitSpinAns == true)
            {
                this.GetComponent<Animation>().PlayQueued(this.spinAniClip.name).speed = this.CurrentSpinSpeed;
                this.UpdateRandom(1);
            }
            else
            {
                // The stop clip uses its own speed, and the result cards are written just as it is
                // queued, so they are in place as the reel slows down.
                this.GetComponent<Animation>().PlayQueued(this.spinStopAniClip.name).speed = this.Logic.CurrentSpinStopSpeed;
                this.UpdateResult();
            }
        }

        private void OnUpdateReel2()
		{
            this.UpdateRandom(2);
		}

        private void UpdateRandom(int panelIndex)
		{
            // Random filler always draws from table 0, starting at a random entry and taking
            // consecutive entries other than kind 7.
            int table = 0;
			int cardIndex = UnityEngine.Random.Range(0, this.Logic.ReelTableCardCount(table));

			// 카드 값 업데이트
            SlotMachineCard[] cards = this.panels[panelIndex].cards;
            for (int c = 0; c < cards.Length; ++c)
            {
                cardIndex = this.GetCardIndexExceptNoneSymbol(table, cardIndex);

                cards[c].Kind = Logic.ReelTables[table][this.reelIndex][cardIndex];

				cardIndex += 1;
            }
		}

		/// <summary>
		/// Puts the result entry on the third card. For a table of 10 entries with result index 0,
		/// two backward steps wrap to 9 and then 8, and the forward fill gives entries 8, 9 and
		/// then 0.
		/// </summary>
		public void UpdateResult()
		{
            SlotMachineCard[] cards = this.panels[1].cards;

            int table = this.Logic.SpinResultReelTableIndex;
            int cardIndex = this.Logic.SpinResultReelIndices[this.reelIndex];

            if (this.Logic.ReelTables[table][this.reelIndex][cardIndex] == 7)
            {
                this.transform.localPosition = new Vector3(this.reelPos.x, this.reelPos.y + this.noneSymbolOffset, this.reelPos.z);
            }
            else
            {
				this.transform.localPosition = this.reelPos;
			}
            
			// Steps back over two entries other than kind 7, so that the forward fill lands the
			// result on cards[2].
			for (int i = 0; i < 2; ++i)
			{
				cardIndex -= 1;
                cardIndex = this.GetCardIndexExceptNoneSymbol(table, cardIndex, true);
			}

			for (int c = 0; c < cards.Length; ++c)
			{
                cardIndex = this.GetCardIndexExceptNoneSymbol(table, cardIndex);

                cards[c].Kind = Logic.ReelTables[table][this.reelIndex][cardIndex];

                cardIndex += 1;
			}
		}

        /// <summary>
        /// Wraps the index into the table, then moves it one step at a time, forward or backward,
        /// until it finds an entry other than kind 7. At most tableLen entries are checked.
        /// </summary>
        private int GetCardIndexExceptNoneSymbol(int table, int cardIndex, bool reverse = false)
        {
			int tableLen = this.Logic.ReelTableCardCount(table);

			for (int i = 0; i < tableLen; ++i)
			{
				if (cardIndex >= tableLen)
				{
					cardIndex = 0;
				}
				if (cardIndex < 0)
				{
					cardIndex = tableLen - 1;
				}

                if(this.Logic.ReelTables[table][this.reelIndex][cardIndex] != 7)
				{
					break;
				}

				if (reverse)
			    {
				    cardIndex -= 1;
			    }
			    else
			    {
				    cardIndex += 1;
			    }
			}

            return cardIndex;
        }

        IEnumerator OnStop1()
		{
            // Plays the stop sound. The last reel also ends the looping spin sound.
            AudioSource scatterSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.SpinStopSound, 0, false, false, 1);

            if (this.reelIndex == this.Logic.ReelCount - 1)
            {
				this.Machine.ReelPlayer.PlaySpinSound(false);
            }

			if (this.waveAni != null)
			{
				this.waveAni.Stop();
			}

			// The scatter check runs one frame after the stop sound starts.
			yield return null;

            if (this.reelIndex < this.Logic.ReelCount - 1)
            {
				int table = this.Logic.SpinResultReelTableIndex;
                int cardIndex = this.Logic.SpinResultReelIndices[this.reelIndex];

                // The last reel is left out here; for the others, a result entry of kind 0 also
                // plays ScatterSymbolSound.
                if (this.Logic.ReelTables[table][this.reelIndex][cardIndex] == 0)
                {
                    scatterSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.ScatterSymbolSound, 0, false, false, 1);
                }
            }
        }

        IEnumerator OnStop2()
		{
			// Runs the reel player's stop handling as a coroutine owned by this reel.
			Coroutine reelStop = StartCoroutine(this.Machine.ReelPlayer.OnStopReel(this));
			yield return null;
		}
	}
}
