/*
 * Runs one reel of the machine: three panels of cards moved by the reel's own Animation, where
 * panel 1 holds the cards that show the result. Play sets speed and spin count, then schedules
 * start and spin clips after a delay through Invoke. Each OnUpdateReel1 counts one spin and queues
 * another spin clip until MaxSpinCount is reached, then queues the stop clip and writes the
 * logic's result into panel 1. OnUpdateReel0 and OnUpdateReel2 refill their panels with random
 * kinds from this reel's strip. OnStop1 plays the stop sound, and OnStop2 reports the stop to the
 * machine's reel player, which may call Play again to retune reels still spinning.
 */
using System.Collections;
using UnityEngine;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineReel : MonoBehaviour
    {
        [System.Serializable]
        public class CardPanel
        {
            public SlotMachineCard[] cards = null;
        }

        [SerializeField]
        private CardPanel[] panels = null;

        /// <summary>
        /// Stays -1 until the reel player numbers its reels in Awake; it selects this reel's column
        /// in both the reel table and the result table.
        /// </summary>
        private int reelIndex = -1;

        /// <summary>
        /// MaxSpinCount is the number of OnUpdateReel1 steps before the stop clip is queued.
        /// </summary>
        private int maxSpinCount = -1;
        /// <summary>
        /// -1 after Reset means idle; 0 means Play has scheduled a start that may not have begun
        /// yet.
        /// </summary>
        private int currentSpinCount = -1;
        private float currentSpinSpeed = 1.0f;

        protected void Awake()
        {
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
                return SlotMachineBase.Instance as SlotMachine;
            }
        }

        public int MaxSpinCount
        {
            get
            {
                return this.maxSpinCount;
            }
            set
            {
                this.maxSpinCount = value;
            }
        }

        public int CurrentSpinCount
        {
            get
            {
                return this.currentSpinCount;
            }
            set
            {
                this.currentSpinCount = value;
            }
        }

        public float CurrentSpinSpeed
        {
            get
            {
                return this.currentSpinSpeed;
            }
            set
            {
                this.currentSpinSpeed = value;
            }
        }

        public int ReelIndex
        {
            get
            {
                return this.reelIndex;
            }
            set
            {
                this.reelIndex = value;
            }
        }

        /// <summary>
        /// Counts every card in panel 1, buffer cards above and below the visible rows included.
        /// </summary>
        public int CardCount
        {
            get
            {
                return this.panels[1].cards.Length;
            }
        }

        public SlotMachineCard[] VisibleCards
        {
            get
            {
                SlotMachineCard[] cards = this.panels[1].cards;
                SlotMachineCard[] array = new SlotMachineCard[Logic.RowCount];

                // Skips RowBuffer cards at each end of panel 1. With 7 cards, RowBuffer 2 and
                // RowCount 3, the visible cards are indices 2, 3 and 4; if the panel is too short,
                // the remaining slots stay null.
                for (int i = 0, j = Logic.RowBuffer; i < Logic.RowCount && j < (cards.Length - Logic.RowBuffer); i++, j++)
                {
                    array[i] = cards[j];
                }

                return array;
            }
        }

        /// <summary>
        /// Returns to the idle count of -1 and takes speed and spin count back from the logic's
        /// current settings before resetting every card on all three panels.
        /// </summary>
        public void Reset()
        {
            this.CurrentSpinCount = -1;
            this.CurrentSpinSpeed = Logic.CurrentSpinSpeed;
            this.MaxSpinCount = Logic.SpinCount;

            for (int i = 0; i < this.panels.Length; i++)
            {
                CardPanel panel = this.panels[i];

                for (int j = 0; j < panel.cards.Length; j++)
                {
                    panel.cards[j].Reset();
                }
            }

            this.GetComponent<Animation>().Stop();
        }

        /// <summary>
        /// While the count is 0 this reports true even before the delayed start has begun playing,
        /// so a reel waiting out its start delay still counts as spinning.
        /// </summary>
        public bool IsPlay()
        {
            bool keyFrame = true;

            if (this.CurrentSpinCount != 0)
            {
                return this.GetComponent<Animation>().isPlaying == keyFrame;
            }

            return true;
        }

        /// <summary>
        /// A speed or count of zero or less keeps the current value. A negative delay only changes
        /// speed and count without restarting, which lets the reel player retune a reel that is
        /// already spinning. A new speed takes effect on the next clip queued, since each clip's
        /// speed is set when it is queued.
        /// </summary>
        public void Play(float delay, float spinSpeed, int spinCount)
        {
            if (0 < spinSpeed)
            {
                this.CurrentSpinSpeed = spinSpeed;
            }

            if (0 < spinCount)
            {
                this.MaxSpinCount = spinCount;
            }

            if (0 <= delay)
            {
                this.CurrentSpinCount = 0;
                this.Invoke("Play", delay);
            }
        }

        /// <summary>
        /// Queues the start clip and then the spin clip, so the spin clip follows the start clip.
        /// </summary>
        private void Play()
        {
            this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = this.CurrentSpinSpeed;
            this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = this.CurrentSpinSpeed;
        }

        public void UpdateRandom()
        {
            for (int i = 0; i < this.panels.Length; i++)
            {
                this.UpdateRandom(i);
            }
        }

        private void OnUpdateReel0()
        {
            this.UpdateRandom(0);
        }

        /// <summary>
        /// With MaxSpinCount 3, the first two calls queue another spin, and the third queues the
        /// stop clip and places the result. With int.MaxValue the reel spins until a later Play
        /// lowers the limit.
        /// </summary>
        private void OnUpdateReel1()
        {
            this.CurrentSpinCount++;

            if (this.CurrentSpinCount < this.MaxSpinCount)
            {
                this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = this.CurrentSpinSpeed;
                this.UpdateRandom(1);
            }
            else
            {
                this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Stop").speed = this.CurrentSpinSpeed;
                this.UpdateResult();
            }
        }

        private void OnUpdateReel2()
        {
            this.UpdateRandom(2);
        }

        /// <summary>
        /// Starts at a random strip position and takes consecutive kinds, wrapping to 0. On a
        /// 20-card strip starting at 18, five cards get positions 18, 19, 0, 1 and 2, so the panel
        /// keeps the strip's order.
        /// </summary>
        private void UpdateRandom(int panelIndex)
        {
            int index = Random.Range(0, Logic.ReelTableCardCount);
            SlotMachineCard[] cards = this.panels[panelIndex].cards;

            for (int i = 0; i < cards.Length; i++)
            {
                if (index >= Logic.ReelTableCardCount)
                {
                    index = 0;
                }

                cards[i].Kind = Logic.ReelTable.reels[this.reelIndex].kinds[index];
                index++;
            }
        }

        /// <summary>
        /// Copies row i of this reel's result column into the visible slots of panel 1; buffer
        /// cards keep their random kinds.
        /// </summary>
        public void UpdateResult()
        {
            SlotMachineCard[] cards = this.panels[1].cards;
            
            for (int i = 0, j = Logic.RowBuffer; i < Logic.RowCount && j < (cards.Length - Logic.RowBuffer); i++, j++)
            {
                cards[j].Kind = Logic.ResultTable[i, this.reelIndex];
            }
        }

        /// <summary>
        /// Waits one frame before playing the machine's spin-stop sound.
        /// </summary>
        private IEnumerator OnStop1()
        {
            yield return null;

            // 소리 출력
            AudioSource source = SoundSystem.Instance.PlaySound(this.Machine.SpinStopSound, 0.0f, false, false, 1.0f);
        }

        /// <summary>
        /// Waits one frame, then reports the stop to the reel player, which counts stopped reels.
        /// </summary>
        private IEnumerator OnStop2()
        {
            yield return null;

            this.Machine.ReelPlayer.OnStopReel(this);
        }
    }
}
