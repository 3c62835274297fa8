/*
 * Drives one reel of the collect-symbol bonus: panels of cards whose symbols are drawn from the
 * shared Logic.CollectionSymbols list. Play(delay) marks the reel as pending with a spin count of
 * 0 and later queues the start and spin clips. Each OnUpdateReel1 call then counts a spin and
 * either queues another spin with fresh random cards, or queues the stop clip and writes the
 * reel's result into the middle panel. OnStop1 and OnStop2 play the stop sound and report back to
 * the bonus reel player. Reset loads the speed and spin limit from the logic; without it
 * MaxSpinCount stays -1 and the first OnUpdateReel1 stops the reel at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineBonusReel")]
    public class SlotMachineBonusReel : MonoBehaviour
    {
        //===========================================================================
        // Serializable Class

        /// <summary>
        /// 카드 판
        /// </summary>
        [Serializable]
        public class CardPanel
        {
            /// <summary>
            /// Cards of one panel. Panel 1 is the one the result lands on, and its card 2 is the
            /// visible card.
            /// </summary>
            public SlotMachineBonusCard[] cards = null;
        }

        // Serialized Field
        /// <summary>
        /// 릴 인덱스
        /// </summary>
        [SerializeField] private int reelIndex = -1;

        /// <summary>
        /// 카드 판
        /// </summary>
        [SerializeField] private CardPanel[] panels = null;

        /// <summary>
        /// 시작 애니메이션
        /// </summary>
        [SerializeField] private AnimationClip spinStartAniClip = null;

        /// <summary>
        /// 정지 애니메이션
        /// </summary>
        [SerializeField] private AnimationClip spinStopAniClip = null;

        /// <summary>
        /// 회전 애니메이션
        /// </summary>
        [SerializeField] private AnimationClip spinAniClip = null;

        /// <summary>
        /// 웨이브 애니매이션
        /// </summary>
        [SerializeField] private Animation waveAni = null;

        //===========================================================================
        // Private Field

        /// <summary>
        /// 최대 회전수
        /// </summary>
        private int maxSpinCount = -1;

        /// <summary>
        /// 현재 회전수
        /// </summary>
        private int currentSpinCount = -1;

        /// <summary>
        /// 현재 속도
        /// </summary>
        private float currentSpinSpeed = 1.0f;

        //===========================================================================
        // MonoBehaviour

        /// <summary>
        /// 초기화
        /// </summary>
        protected void Awake()
        {
        }

        //===========================================================================
        // Property

        /// <summary>
        /// 슬롯머신 로직
        /// </summary>
        private SlotMachineLogic Logic
        {
            get { return SlotMachineLogic.Instance; }
        }

        /// <summary>
        /// 슬롯머신
        /// </summary>
        private SlotMachine Machine
        {
            get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
        }

        /// <summary>
        /// 최대 회전수
        /// </summary>
        public int MaxSpinCount
        {
            get { return maxSpinCount; }
            set { maxSpinCount = value; }
        }

        /// <summary>
        /// 회전 횟수
        /// </summary>
        public int CurrentSpinCount
        {
            get { return currentSpinCount; }
            set { currentSpinCount = value; }
        }

        /// <summary>
        /// 회전 속도
        /// </summary>
        public float CurrentSpinSpeed
        {
            get { return currentSpinSpeed; }
            set { currentSpinSpeed = value; }
        }

        /// <summary>
        /// 릴 인덱스
        /// </summary>
        public int ReelIndex
        {
            get { return reelIndex; }
        }

        /// <summary>
        /// 카드 갯수
        /// </summary>
        public int CardCount
        {
            // Counts only the middle panel (index 1), so other panels with a different number of
            // cards are not reflected here.
            get { return this.panels[1].cards.Length; }
        }

        /// <summary>
        /// 보이는 카드
        /// </summary>
        public SlotMachineBonusCard VisibleCard
        {
            // Card 2 of panel 1 is where UpdateResult places this reel's result symbol.
            get { return this.panels[1].cards[2]; }
        }

        //===========================================================================
        // Method

        /// <summary>
        /// 초기화
        /// </summary>        
        public void Reset()
        {
            // -1 means idle; Play sets 0 and OnUpdateReel1 counts up from there.
            this.CurrentSpinCount = -1;
            this.CurrentSpinSpeed = this.Logic.CollectSymbolSpinSpeed;
			// Per-reel spin limit indexed by reelIndex, so the serialized reelIndex must be a
			// valid index into this array.
			this.MaxSpinCount = this.Logic.CollectSymbolSpinCount[reelIndex];

			for (int i = 0; i < panels.Length; ++i)
            {
                CardPanel panel = panels[i];

                for (int j = 0; j < panel.cards.Length; ++j)
                {
                    panel.cards[j].Reset();
                }
            }

            // With the animation stopped and the count back at -1, IsPlay reports false after a
            // reset.
            this.GetComponent<Animation>().Stop();

            if (this.waveAni != null)
            {
                this.waveAni.Stop();
            }
        }       

        /// <summary>
        /// 재생 중 여부 체크
        /// </summary>        
        public bool IsPlay()
        {
            // A count of 0 covers the wait between Play(delay) and the delayed start, when no clip
            // is running yet; once OnUpdateReel1 has counted a spin, only the animation state
            // decides.
            return (this.CurrentSpinCount == 0) || (this.GetComponent<Animation>().isPlaying == true);
        }

        /// <summary>
        /// 재생
        /// </summary>
        public void Play(float delay)
        {
            // A negative delay leaves the reel untouched, so the spin count and IsPlay stay as
            // they were.
            if (delay < 0.0f)
            {
                return;
            }

            this.CurrentSpinCount = 0;
            // Schedules the parameterless Play below to run after delay seconds.
            this.Invoke("Play", delay);
        }

        /// <summary>
        /// 재생
        /// </summary>
        private void Play()
        {
            // Both clips are queued so the spin follows the start clip, each at the speed Reset
            // took from the logic.
            this.GetComponent<Animation>().PlayQueued(spinStartAniClip.name).speed = this.CurrentSpinSpeed;
            this.GetComponent<Animation>().PlayQueued(spinAniClip.name).speed = this.CurrentSpinSpeed;
            
            if (this.waveAni != null)
            {
                this.waveAni.Play("REELPLAYER.Reel.Wave.Start");
                // The follow-up wave clip is chosen per reel by appending ReelIndex to its name,
                // so reel 2 queues REELPLAYER.Reel.Wave.2.
                AnimationState playQueued = this.waveAni.PlayQueued("REELPLAYER.Reel.Wave." + this.ReelIndex);
            }
        }

        /// <summary>
        /// 모든 심볼 갱신
        /// </summary>
        public void UpdateRandom()
        {
            for (int i = 0; i < panels.Length; ++i)
            {
                this.UpdateRandom(i);
            }
        }

        /// <summary>
        /// 릴 1 업데이트
        /// </summary>
        private void OnUpdateReel0()
        {
            this.UpdateRandom(0);
        }

        /// <summary>
        /// 릴 2 업데이트
        /// </summary>
        private void OnUpdateReel1()
        {
            this.CurrentSpinCount++;

            // With MaxSpinCount 3, the count goes 0 to 1 and 1 to 2, and each of those calls
            // requeues the spin clip; the call that reaches 3 takes the stop path.
            if (this.CurrentSpinCount < this.MaxSpinCount)
            {
                // 다시 회전
                this.GetComponent<Animation>().PlayQueued(spinAniClip.name).speed = this.CurrentSpinSpeed;
                this.UpdateRandom(1);
                return;
            }

            // 정지
            this.GetComponent<Animation>().PlayQueued(this.spinStopAniClip.name).speed = this.Logic.CollectSymbolSpinStopSpeed;
            // The stop clip runs at the logic's stop speed, and the result is written while it is
            // queued.
            this.UpdateResult();
        }

        /// <summary>
        /// 릴 3 업데이트
        /// </summary>
        private void OnUpdateReel2()
        {
            this.UpdateRandom(2);
        }

        /// <summary>
        /// 카드 갱신
        /// </summary>
        private void UpdateRandom(int panelIndex)
        {
            // 랜덤 섞기
            this.Logic.CollectionSymbols.Sort(delegate (int x, int y)
            {
                // The comparer returns -1 or 1 at random and never 0, shuffling the list in place.
                // Every reel sorts the same Logic list, so each call reorders what other reels
                // read next.
                if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
                {
                    return -1;
                }

                else
                {
                    return 1;
                }
            });

            SlotMachineBonusCard[] cards = panels[panelIndex].cards;

            for (int i = 0; i < cards.Length; ++i)
            {
                // CollectionSymbols must hold at least as many entries as the panel has cards;
                // setting Kind also refreshes the card's sprites and payout label.
                cards[i].Kind = this.Logic.CollectionSymbols[i];
            }
        }

        /// <summary>
        /// 결과 심볼
        /// </summary>
        public void UpdateResult()
        {
            // 릴스 업데이트
            SlotMachineBonusCard[] cards = panels[1].cards;
            // The result symbol for this reel comes from the logic's spin result, indexed by
            // reelIndex.
            int kind = Logic.SpinResult.result[this.reelIndex];
            cards[2].Kind = kind;
            // Moving the result to list index 2 lets the loop below give card 2 the result again
            // while the other cards get the remaining symbols. For example, [5,1,3,7,2] with
            // result 7 becomes [5,1,3,2] and then [5,1,7,3,2]. If the result is not in the list,
            // nothing is removed and the list grows by one.
            bool removeFlag = Logic.CollectionSymbols.Remove(kind);
            Logic.CollectionSymbols.Insert(2, kind);

            for (int i = 0; i < cards.Length; ++i)
            {
                cards[i].Kind = Logic.CollectionSymbols[i];
            }
        }

        /// <summary>
        /// 정지
        /// </summary>
        private IEnumerator OnStop1()
        {
            AudioSource playSound = SoundSystem.Instance.PlaySound(this.Machine.CollectSymbolSpinStopSound);

            // Only the last reel stops the shared spin sound, so the sound keeps playing until the
            // final reel halts.
            if (this.reelIndex == this.Logic.ReelCount - 1)
            {
                this.Machine.BonusGame.BonusReelPlayer.PlaySpinSound(false);
            }

            if (this.waveAni != null)
            {
                this.waveAni.Stop();
            }

            yield return null;
        }

        /// <summary>
        /// 정지
        /// </summary>
        private IEnumerator OnStop2()
        {
            // Hands this reel to the bonus reel player so it can react to the stop.
            this.Machine.BonusGame.BonusReelPlayer.OnStopReel(this);
            yield return null;
        }
    }
}
