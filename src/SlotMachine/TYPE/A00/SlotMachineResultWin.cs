/*
 * Shows a win amount with an optional animation. PlayResult shows the object, plays the named
 * clip, sets the money on rewardText or, if that is unassigned, on rewardSpriteText. It then waits
 * for the clip to stop before Reset clears child particles, resets the text and hides the object.
 * PlayTicker shows and sets the amount the same way but neither waits nor hides. One of the two
 * text fields must be assigned, because the fallback branches use rewardSpriteText unchecked.
 */
using UnityEngine;
using SlotMachine.Common;
using System.Collections;

namespace SlotMachine.TYPE.A00 {

    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineResultWin")]
    public class SlotMachineResultWin : MonoBehaviour, global::SlotMachine.Common.ISlotResultWin
    {
        [SerializeField]
        private UIMoneyText rewardText;

        [SerializeField]
        private UIMoneySpriteText rewardSpriteText;
		
        [SerializeField]
        private Animation showingFx;
		
        /// <summary>
        /// Uses an as cast of the shared slot singleton, so this is null when that instance is
        /// another type.
        /// </summary>
        private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
        public void Awake()
        {
            if (rewardSpriteText == null)
            {
                if (rewardText == null)
                {
                }
            }
        }

        protected virtual void OnEnable()
        {
            // Clears the displayed amount each time the object is enabled, before PlayResult or
            // PlayTicker sets a new one.
            if (rewardText != null)
                rewardText.MoneyReset = 0;
            else
                rewardSpriteText.Money = 0;
        }

        public void Reset()
        {
			ParticleSystem[] listParticle = GetComponentsInChildren<ParticleSystem>();

            for (int nParInfo=0; nParInfo<listParticle.Length; ++nParInfo)
            {
				listParticle[nParInfo].Clear();            
            }
			if (rewardText != null)
                rewardText.Reset();
            else
                rewardSpriteText.Reset();

            gameObject.SetActive(false);
        }

        public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
        {
            gameObject.SetActive(true);

            if (showingFx != null)
            {
                showingFx.Play(clipName);
            }

			if( rewardText != null ) {
				rewardText.Money = rewardMoney;
			} else {
				// The update count is set before Money so the sprite text has it when the amount
				// changes.
				rewardSpriteText.UpdateCount = updateCount;
				rewardSpriteText.Money = rewardMoney;
			}

            if (showingFx != null)
            {
                // Polls once per frame. Without showingFx the coroutine resets immediately after
                // setting the amount.
                while (showingFx.isPlaying)
                    yield return null;
            }

            Reset();
        }

        public void PlayTicker(string clipName, long rewardMoney)
        {
            gameObject.SetActive(true);

            if (showingFx != null)
            {
                showingFx.Play(clipName);
            }

            if (rewardText != null)
            {
                rewardText.Money = rewardMoney;
            }
            else
            {
                rewardSpriteText.Money = rewardMoney;
            }
        }
    }
}
