/*
 * Coordinates all reels of one spin: it starts them with staggered delays, passes them the spin
 * answer, and handles each reel as it stops. After a reel stops it checks the scatter and wild
 * counts to drive fever effects, and it can extend later reels' loop counts. When every reel has
 * stopped it hands the result to the machine. It also owns the looping spin and fever sounds,
 * which it stops on Reset and when destroyed. Reel counts are taken from Logic.ReelCount, so the
 * reels array must be at least that long.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SlotMachine.Common;

namespace SlotMachine.TYPE.C00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineReelPlayer")]
    public class SlotMachineReelPlayer : MonoBehaviour
    {
        [SerializeField]
		private SlotMachineReel[] reels;
        [SerializeField]
        private SlotMachineLine[] lines;
        [SerializeField]
        private GameObject prefabCard;
        [SerializeField]
        private GameObject[] prefabCardAnimation;
        [SerializeField]
        private Animation introFx;
        [SerializeField]
        private Animator characterFx;
        [SerializeField]
        private Animation[] scatterFeverFxs;

        /// <summary>
        /// Handles of looping sounds. Each is kept only while its sound plays, so stopping can be
        /// repeated without harm.
        /// </summary>
        private AudioSource spinPlayer;
        private AudioSource feverWheelSoundPlayer;

		/// <summary>
		/// Position in Machine.FeverMadeSound of the next fever sound; it goes back to 0 on Reset.
		/// </summary>
		public int FeverSoundIndex { get; set; }
        public int StoppedReelCount { get; set; }
		public SlotMachineReel[] Reels { get { return this.reels; } }
        public SlotMachineLine[] Lines { get { return this.lines; } }
        public GameObject PrefabCard { get { return this.prefabCard; } }
        public GameObject[] PrefabCardAnimation { get { return this.prefabCardAnimation; } }
		public Animator CharacterFx { get { return this.characterFx; } }
        public Animation[] ScatterFeverFxs { get { return this.scatterFeverFxs; } }
        public Animation IntroFx { get { return this.introFx; } }

        private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
        private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
        private SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

		/*
         * Methods
         */
		protected void Awake()
		{
            if (this.reels == null || this.reels.Length <= 0)
            {
                Debug.LogError("didn't found reels");
            }
            for (int i = 0; i < this.reels.Length; ++i)
            {
				// A reel's index is its array slot, so the array order must match the order of the
				// reel tables.
				this.reels[i].ReelIndex = i;
            }

            if (this.lines == null || this.lines.Length <= 0)
            {
                Debug.LogError("didn't found lines");
            }

            if (this.prefabCard == null)
            {
                Debug.LogError("didn't found prefab card");
            }
		}

        public void Reset()
        {
            this.StoppedReelCount = 0;
            this.FeverSoundIndex = 0;

			// Loops use Logic's counts rather than array lengths, so Lines and Reels must hold at
			// least LineCount and ReelCount entries.
			for (int i = 0; i < this.Logic.LineCount; ++i)
			{
                this.Lines[i].Reset();
			}

			for (int i = 0; i < this.Logic.ReelCount; ++i)
			{
				this.Reels[i].Reset();
			}

            if (this.ScatterFeverFxs != null)
            {
                for (int i = 0; i < this.ScatterFeverFxs.Length; ++i)
                {
                    this.ScatterFeverFxs[i].gameObject.SetActive(false);
                }
            }
            this.StopSounds();
        }

        private void OnDestroy()
        {
            StopSounds();
        }

        private void StopSounds()
        {
            this.PlayFeverSound(false);
            this.PlaySpinSound(false);
        }

        public void UpdateRandom()
        {
            for (int n = 0; n < this.Reels.Length; ++n)
            {
                this.Reels[n].UpdateRandom();
            }
        }

        public void UpdateResult()
        {
            for (int n = 0; n < this.Reels.Length; ++n)
            {
                this.Reels[n].UpdateResult();
            }
        }

		public IEnumerator ShowIntro()
		{
            // The wait lasts as long as the longer of the intro sound and the intro clip. It is
            // zero if there is neither.
            float length = this.Machine.IntroSound != null ? this.Machine.IntroSound.length : 0;

            AudioSource introSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.IntroSound, 0, false, false, 1);
            
			if (this.IntroFx != null)
			{
				this.IntroFx.Play("REELPLAYER.Intro");
				length = Mathf.Max(this.IntroFx.GetClip("REELPLAYER.Intro").length, length);
			}

            yield return new WaitForSeconds(length);
		}

        public void Show()
		{
		}

        /// <summary>
        /// Collects the middle result card of each reel, whatever its kind.
        /// </summary>
        public SlotMachineCard[] FindVisibleCards()
        {
            SlotMachineCard[] resultCards = new SlotMachineCard[this.Logic.ReelCount];

			for (int r = 0; r < this.Logic.ReelCount; ++r)
			{
				resultCards[r] = this.Reels[r].VisibleCard;
			}

            return resultCards;
        }

        public SlotMachineCard[] FindMadeCards()
        {
            App.Models.IntListGroup reelTable = this.Logic.ReelTables[this.Logic.SpinResultReelTableIndex];
            SlotMachineCard[] resultCards = new SlotMachineCard[this.Logic.ReelCount];

            for (int r = 0; r < this.Logic.ReelCount; ++r)
            {
                // Reads the result kind straight from the result table, so a kind-7 entry is still
                // seen as 7 here even though the reel shows the next entry.
                int cardType = reelTable[r][this.Logic.SpinResultReelIndices[r]];
                SlotMachineCard card = null;

                // Which kinds count as made depends on LineRule: 6 or 1 for the first pair of
                // rules, only 6 for the second pair, only 0 for the next rule, and any kind but 7
                // otherwise. Reels that don't match get null.
                if (this.Logic.LineRule == SlotMachineLogic.cb.df || this.Logic.LineRule == SlotMachineLogic.cb.dg)
                {
                    if (cardType == 6 || cardType == 1)
                    {
                        card = this.Reels[r].VisibleCard;
                    }
                }
                else if (this.Logic.LineRule == SlotMachineLogic.cb.dh || this.Logic.LineRule == SlotMachineLogic.cb.di)
                {
                    if (cardType == 6)
                    {
                        card = this.Reels[r].VisibleCard;
                    }
                }
                else if (this.Logic.LineRule == SlotMachineLogic.cb.dk)
                {
                    if (cardType == 0)
                    {
                        card = this.Reels[r].VisibleCard;
                    }
                }
                else
                {
                    if (cardType != 7)
                    {
                        card = this.Reels[r].VisibleCard;
                    }
                }

                resultCards[r] = card;
            }

            return resultCards;
        }

        public bool IsPlayReels()
        {
			for (int r = 0; r < this.Logic.ReelCount; ++r)
            {
                if (this.Reels[r].IsPlay() == true)
                {
                    return true;
                }
            }
            return false;
        }

        public void PlaySpinSound(bool play)
        {
            // The current spin sound is always stopped first, so true restarts it and false only
            // stops it.
            if (this.spinPlayer != null)
            {
                SoundSystem.Instance.StopSound(this.spinPlayer, false);
                this.spinPlayer = null;
            }

            if (play)
            {
                this.spinPlayer = SoundSystem.Instance.PlaySound(this.Machine.SpinSound, this.Machine.SpinSoundDelay, true, false, 1);
            }
        }

		/// <summary>
		/// Adds the largest number of loops left to every reel, so each reel has reached its maximum
		/// and stops at its next loop once the spin answer is in.
		/// </summary>
		public void StopSpin()
		{
            int spinCount = 0;
			for (int r = 0; r < this.Logic.ReelCount; ++r)
			{
				// Starting from 0 means a reel already past its maximum never lowers the amount.
				// Example: max 10 and 12 with counts 3 and 4 give 7 and 8 left, so 8 is added,
				// making the counts 11 and 12.
				spinCount = System.Math.Max(this.Reels[r].MaxSpinCount - this.Reels[r].CurrentSpinCount, spinCount);
			}

			for (int r = 0; r < this.Logic.ReelCount; ++r)
			{
				this.Reels[r].CurrentSpinCount += spinCount;
			}
		}

        public void PlaySpin()
        {
            this.PlaySpinSound(true);

			for (int r = 0; r < this.Logic.ReelCount; ++r)
			{
				// Reel r starts SpinDelay × r seconds late; with a delay of 0.2 the reels start at
				// 0, 0.2 and 0.4.
				this.Reels[r].Play(this.Logic.SpinDelay * r);
			}
        }

        public void OnPlaySpin()
        {
            // All reels take reel 0's count, capped at one below its maximum so that at least one
            // more loop runs. Count 5 of max 10 gives 5; count 12 gives 9.
            int spinCount = this.Reels[0].CurrentSpinCount < this.Reels[0].MaxSpinCount ? this.Reels[0].CurrentSpinCount : this.Reels[0].MaxSpinCount - 1;

			for (int r = 0; r < this.Logic.ReelCount; ++r)
			{
				this.Reels[r].OnPlaySpin(spinCount);
			}
        }

        public IEnumerator OnStopReel(SlotMachineReel reel)
        {
            // This counter also ends the round: every reel calls in once, and the call that
            // reaches ReelCount triggers OnResult.
            this.StoppedReelCount += 1;
            if (this.StoppedReelCount < this.Logic.ReelCount)
            {
                // The fever check runs for every stop but the last, because only the stops before
                // it have reels left to extend.
                this.OnStopReel(reel.ReelIndex);
			}

            if (this.Machine.IsFreeSpinState())
            {
                // In free-spin state each stop waits for the bonus game's own handling before the
                // round may end.
                Coroutine mainReelStop = StartCoroutine(this.Machine.BonusGame.OnStopMainReel(reel.ReelIndex));
                yield return mainReelStop;
            }

            if (this.StoppedReelCount >= this.Logic.ReelCount)
            {
				// The count is cleared before OnResult, so a new round starts counting from zero.
				this.StoppedReelCount = 0;
                this.OnResult();
            }
        }

		private void OnStopReel(int reelIndex)
		{
			// Counts are read for reelIndex + 1. A scatter fever needs at least one scatter and a
			// wild fever at least two wilds.
			int scatterCount = this.Logic.ScatterCount(reelIndex + 1);
			int wildCount = this.Logic.WildCount(reelIndex + 1);
			bool isScatterFever = scatterCount >= 1;
			bool isWildFever = wildCount >= 2;

			int table = this.Logic.SpinResultReelTableIndex;
			int[] reelIndices = this.Logic.SpinResultReelIndices.ToArray();
			// Every reel stopped so far is checked again. Its middle card is set to fever when its
			// result kind matches an active fever (0 for scatter, 1 for wild), and is cleared
			// otherwise.
			for (int r = 0; r <= reelIndex; ++r)
			{
				if ((isScatterFever && this.Logic.ReelTables[table][r][reelIndices[r]] == 0) || (isWildFever && this.Logic.ReelTables[table][r][reelIndices[r]] == 1))
				{
                    this.Reels[r].VisibleCard.ScatterFever(scatterCount);
				}
				else
				{
                    this.Reels[r].VisibleCard.StopFever();
				}
			}

            // The fever effect over the reel that just stopped is closed, since that reel is no
            // longer spinning.
            this.ShowScatterFever(false, reelIndex);

			if (isScatterFever || isWildFever)
			{
				for (int r = reelIndex + 1; r < this.Logic.ReelCount; ++r)
				{
                    // Later reels get FeverAddSpinCount more loops, so they spin longer while a
                    // fever is on.
                    this.Reels[r].MaxSpinCount += this.Logic.FeverAddSpinCount;
				}

				this.ShowScatterFever(true, reelIndex + 1);

                // Vibration and a fever sound happen only when this reel raised a count compared
                // with the counts for reelIndex, so a fever that only carries on stays quiet.
                if ((isScatterFever && this.Logic.ScatterCount(reelIndex) < scatterCount) ||
                    (isWildFever && this.Logic.WildCount(reelIndex) < wildCount))
                {
                    DrareVo.Common.ZalbeZaMono<DrareVo.Util.NmVibration>.Instance.Vibrate(100, 1);

					// Sounds run through FeverMadeSound in order; once the array is used up,
					// further rises play nothing.
					if (this.FeverSoundIndex < this.Machine.FeverMadeSound.Length)
					{
						SoundSystem.Instance.PlaySound(this.Machine.FeverMadeSound[this.FeverSoundIndex++], 0, false, false, 1);
					}
                }
			}
		}

        private void OnResult()
        {
            this.PlayFeverSound(false);

            // Closes the last fever effect, clears fever from every middle card and then reports
            // the result.
            this.ShowScatterFever(false, this.Logic.ReelCount - 1);
			for (int r = 0; r < this.Logic.ReelCount; ++r)
			{
                this.Reels[r].VisibleCard.StopFever();
			}

            this.Machine.OnResult(true);
        }

		public void ShowScatterFever(bool show, int index)
		{
            // Indices beyond the effect array are ignored, so a call for reelIndex + 1 past the
            // last reel does nothing.
            if (this.ScatterFeverFxs == null || index >= this.ScatterFeverFxs.Length || this.ScatterFeverFxs[index] == null)
                return;
			if (show)
			{
                this.ScatterFeverFxs[index].gameObject.SetActive(true);

                // Stopping first restarts the open clip even if the effect is already running; the
                // run clip is queued after it. The fever loop sound starts only if it isn't
                // playing yet.
                this.ScatterFeverFxs[index].Stop();
                AnimationState animOpen = this.ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Open");
                this.ScatterFeverFxs[index].PlayQueued("REELPLAYER.Fever.Run");

                this.PlayFeverSound(true);
            }
            else if (this.ScatterFeverFxs[index].gameObject.activeSelf)
			{
                // Hiding only plays the close clip on an active effect; the object stays active
                // until Reset deactivates it.
                bool s = this.ScatterFeverFxs[index].Play("REELPLAYER.Fever.Close");
            }
		}

        public void PlayFeverSound(bool play)
        {
            if (play)
            {
                // Only one fever loop can play at a time.
                if (this.feverWheelSoundPlayer == null)
                {
                    this.feverWheelSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.FeverWheelSound, 0, true, true, 1);
                }
            }
            else if (this.feverWheelSoundPlayer != null)
            {
                SoundSystem.Instance.StopSound(this.feverWheelSoundPlayer, false);
                this.feverWheelSoundPlayer = null;
            }
        }

		public float ActivatePayLine(SlotMachineCard[] resultCards)
		{
            float length = 0;

			// When Logic reports a made line, the made cards and the first line are activated.
			if (this.Logic.IsMadeLine())
			{
                for (int r = 0; r < resultCards.Length; ++r)
				{
					if (resultCards[r] != null)
					{
                        float cardLength = resultCards[r].Activate();
                    }
				}

                length = this.Lines[0].Activate();
            }

            // Returns how long the first line's activation takes, or 0.1 when no line is made or
            // that length isn't positive.
            return length > 0 ? length : 0.1F;
		}
	}
}
