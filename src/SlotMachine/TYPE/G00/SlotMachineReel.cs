/*
 * Spins one reel through its animation clips, with handlers that refill panels 0 and 2 with random
 * kinds, count spin cycles, and write the final kinds into panel 1. Panel 1 holds the cards the
 * player sees, and RowBuffer cards at each end of it are skipped. Reset must run first so the
 * counters and speed come from the logic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DrareVo.Common;
using DrareVo.Util;

using SlotMachine.Common;

namespace SlotMachine.TYPE.G00
{
    public class SlotMachineReel : MonoBehaviour
    {
        [System.Serializable]
        public class CardPanel
        {
            public SlotMachineCard[] cards;
        }

        [SerializeField]
        CardPanel[] panels;

        /// <summary>
        /// Column of this reel in ReelTable and ResultTable; the reel player assigns it from the
        /// reel's array position.
        /// </summary>
        int reelIndex = -1;
        int maxSpinCount = -1;
        /// <summary>
        /// Play sets this to 0, and each OnUpdateReel1 adds one until it reaches maxSpinCount.
        /// </summary>
        int currentSpinCount = -1;
        float currentSpinSpeed = 1f;

        protected void Awake()
        {
            if(panels != null && panels.Length <= 0){}
        }

        SlotMachineSound Sound{ get{ return SlotMachineSound.Instance;}}
        SlotMachineLogic Logic{ get{ return SlotMachineLogic.Instance;}}
        SlotMachine Machine{ get{ return SlotMachineBase.Instance as SlotMachine;}}

        public int MaxSpinCount
        {
            get { return this.maxSpinCount; }
            set { this.maxSpinCount = value; }
        }

        public int CurrentSpinCount
        {
            get { return this.currentSpinCount; }
            set { this.currentSpinCount = value; }
        }

        public float CurrentSpinSpeed
        {
            get { return this.currentSpinSpeed; }
            set { this.currentSpinSpeed = value; }
        }


        public int ReelIndex
        {
            get { return reelIndex; }
            set { reelIndex = value; }
        }

        public int CardCount{ get{ return panels[1].cards.Length;}}
        /// <summary>
        /// With 5 cards, RowBuffer 1 and RowCount 3, it returns cards 1 to 3 of panel 1; if the
        /// panel is too short, the trailing entries stay null.
        /// </summary>
        public SlotMachineCard[] VisibleCards{
            get{
                SlotMachineCard[] source = panels[1].cards;
                SlotMachineCard[] retval = new SlotMachineCard[SlotMachineLogic.Instance.RowCount];
                for(int i = 0, j = Logic.RowBuffer; i < Logic.RowCount && j < source.Length - Logic.RowBuffer; i++, j++){
                    retval[i] = source[j];
                }
                return retval;
            }
        }

        public void Reset()
        {
            this.CurrentSpinCount = -1;
            this.CurrentSpinSpeed = Logic.CurrentSpinSpeed;
            this.MaxSpinCount = Logic.SpinCount;

            foreach(CardPanel panel in panels)
            {
                foreach (SlotMachineCard card in panel.cards)
                    card.Reset();
            }
        }

        /// <summary>
        /// The count stays 0 from Play until the first cycle ends, which keeps this true even
        /// during the Invoke delay.
        /// </summary>
        public bool IsPlay()
        {
            return (this.CurrentSpinCount == 0) || GetComponent<Animation>().isPlaying;
        }

        /// <summary>
        /// A speed or count of zero or less keeps the current value. A negative delay only updates
        /// these values on a running reel; any other delay resets the count and schedules the
        /// start.
        /// </summary>
        public void Play(float delay, float spinSpeed, int spinCount)
        {
            if(spinSpeed > 0)
                this.CurrentSpinSpeed = spinSpeed;
            if(spinCount > 0)
                this.MaxSpinCount = spinCount;

            if (delay >= 0)
            {
                this.CurrentSpinCount = 0;
                this.Invoke("Play", delay);
            }
        }

        void Play()
        {
			GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = this.CurrentSpinSpeed;
			GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = this.CurrentSpinSpeed;
        }

        public void UpdateRandom()
        {
            for(int i = 0; i < panels.Length; i++)
                UpdateRandom(i);
        }
        void OnUpdateReel0()
        {
            UpdateRandom(0);
        }
        /// <summary>
        /// Runs once per spin cycle: below MaxSpinCount it queues another spin and reshuffles panel
        /// 1, otherwise it queues the stop clip and writes the result, so raising MaxSpinCount
        /// beforehand lengthens the spin.
        /// </summary>
        void OnUpdateReel1()
        {           
            this.CurrentSpinCount++;
            if (this.CurrentSpinCount < this.MaxSpinCount)
            {
                GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = this.CurrentSpinSpeed;
				UpdateRandom(1);
            }
            else
            {
                GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Stop").speed = this.CurrentSpinSpeed;             
                UpdateResult();
            }
        }

		void OnUpdateReel2()
		{
			UpdateRandom(2);          
		}
       
        /// <summary>
        /// Fills the cards with consecutive kinds from a random offset, wrapping at
        /// ReelTableCardCount: offset 8 with 10 kinds and 4 cards gives 8, 9, 0, 1.
        /// </summary>
        void UpdateRandom(int panelIndex)
        {
            //Random
            int kindIndex = UnityEngine.Random.Range(0, Logic.ReelTableCardCount);
            SlotMachineCard[] cards = panels[panelIndex].cards;
            for (int i = 0; i < cards.Length; i++)
            {
                if (kindIndex >= Logic.ReelTableCardCount)
                    kindIndex = 0;


                cards[i].Kind = Logic.ReelTable.reels[reelIndex].kinds[kindIndex];
                kindIndex++;
                
            }
        }       
        
        //Result
        public void UpdateResult()
        {
            SlotMachineCard[] cards = panels[1].cards;            
            for(int i = 0, j = Logic.RowBuffer; i < Logic.RowCount && j < cards.Length - Logic.RowBuffer; i++, j++)
            {
                cards[j].Kind = Logic.ResultTable[i, this.reelIndex];
            }
        }

        IEnumerator OnStop1()
        {
            yield return null; 
            AudioSource temp = SoundSystem.Instance.PlaySound(Sound.SpinStopSound.clip, 0f, false, false, 1f);
        }

        IEnumerator OnStop2()
        {
            yield return null;
            Machine.ReelPlayer.OnStopReel(this);
        }
    }
}
