/*
 * Shows a win result. PlayResult activates the object, plays the named clip on the optional
 * Animation and writes the reward into whichever money text is assigned. As a coroutine, it then
 * waits for the clip to stop before Reset clears particles, resets the text and hides the object.
 * rewardText is used whenever it is assigned, and rewardSpriteText otherwise. OnClickClose stops
 * the clip, which ends a running PlayResult wait.
 */
using UnityEngine;
using System.Collections;
using DrareVo.Common;

namespace SlotMachine.TYPE.H00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineResultWin")]
	public class SlotMachineResultWin : MonoBehaviour, global::SlotMachine.Common.ISlotResultWin
	{
        [SerializeField]
        UIMoneyText rewardText;
        [SerializeField]
        UIMoneySpriteText rewardSpriteText;
        [SerializeField]
        Animation showingFx;


		public void Awake()
		{
		}

        /// <summary>
        /// Zeroes the shown amount on each enable, so a new result does not start from the previous
        /// value. If rewardText is unassigned, rewardSpriteText must be set.
        /// </summary>
        protected virtual void OnEnable()
        {
            if(rewardText != null)
            {
                rewardText.MoneyReset = 0;
            }
            else
            {
                rewardSpriteText.Money = 0;
            }
        }

        public void Reset()
        {
            // This clears the ParticleSystems found under this object, so leftover particles do
            // not show on the next activation.
            var particles = this.GetComponentsInChildren<ParticleSystem>();
            for(int i=0; i<particles.Length; i++)
            {
                particles[i].Clear();
            }

            if(rewardText != null)
            {
                rewardText.Reset();
            }
            else
            {
                rewardSpriteText.Reset();
            }

            this.gameObject.SetActive(false);
        }

        public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
        {
            this.gameObject.SetActive(true);

            if(showingFx != null)
            {
                bool ret = showingFx.Play(clipName);
            }

            if(rewardText != null)
            {
                rewardText.Money = rewardMoney;
            }
            else
            {
                // UpdateCount is set before Money so it is in place when the amount changes. It
                // exists only on the sprite-text path.
                rewardSpriteText.UpdateCount = updateCount;
                rewardSpriteText.Money = rewardMoney;
            }

            // With no Animation nothing is awaited, and the object is shown and reset in the same
            // frame.
            if(showingFx != null)
            {
                // 대단한 연출 시작..

                while(showingFx.isPlaying == true)
                {
                    // 끝나길 대기..
				
                    yield return null;
                }
            }

            Reset();	
        }

        /// <summary>
        /// Same display as PlayResult, but it returns at once and leaves the object active until
        /// Reset is called.
        /// </summary>
        public void PlayTicker(string clipName, long rewardMoney)
        {
            this.gameObject.SetActive(true);

            if(showingFx != null)
            {
                bool ret = showingFx.Play(clipName);
            }

            if(rewardText != null)
            {
                rewardText.Money = rewardMoney;
            }
            else
            {
                rewardSpriteText.Money = rewardMoney;
            }
        }

        private void OnClickClose()
        {
            bool bPlayAni;

            if(rewardText != null)
            {
                bPlayAni = rewardText.IsPlaying;
            }
            else
            {
                bPlayAni = rewardSpriteText.IsPlaying;
            }

            // With an Animation, stopping it lets PlayResult's wait loop end and reset the object.
            // With no Animation, Reset runs here directly.
            if(bPlayAni == false)
            {
                if(showingFx != null)
                {
                    showingFx.Stop();
                }
                else
                {
                    this.Reset();	
                }
            }
        }
    }
}
