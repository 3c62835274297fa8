/*
 * Shows a panel with a free-spin count. PlayResult opens it with a sound and an open clip, then
 * plays the close clip and calls Reset when that ends. PlayTicker only shows the panel and updates
 * the count. The close button or the space key stops the open clip, which ends PlayResult's wait
 * early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SlotMachine.Common;

namespace SlotMachine.TYPE.C00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineResultScatter")]
    public class SlotMachineResultScatter : MonoBehaviour
    {
        [SerializeField]
        private UISpriteText spriteText;
        [SerializeField]
        private UIButton startButton;
        [SerializeField]
        private Animation showingFx;

        public int LastCount { get; set; }

        private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

        public void Awake()
        {
            if (this.spriteText == null)
            {
                Debug.LogError("spriteText is null");
            }
        }

        public void Reset()
        {
            // Re-enables the start button and hides the panel, ready for the next showing.
            this.spriteText.Reset();

            if (this.startButton != null)
            {
                this.startButton.isEnabled = true;
            }

            this.gameObject.SetActive(false);
        }

        private void UpdateCount(int freeSpinCount)
        {
            this.LastCount = freeSpinCount;

            this.spriteText.Text = freeSpinCount.ToString();
        }

        public IEnumerator PlayResult(int freeSpinCount)
        {
			// A negative count shows nothing. Without showingFx the panel stays visible, because
			// no Reset is scheduled.
			if (freeSpinCount >= 0)
			{
                this.gameObject.SetActive(true);
                this.UpdateCount(freeSpinCount);

                AudioSource scatterSoundPlayer = SoundSystem.Instance.PlaySound(this.Machine.ScatterFreeSpinIntroSound, 0, false, false, 1);
                
				if (this.showingFx != null)
				{
                    bool s = this.showingFx.Play("RESULT.Scatter.Open");

                    do
                    {
						yield return null;
                    }
                    while (this.showingFx.isPlaying);

                    bool e = this.showingFx.Play("RESULT.Scatter.Close");
                    // Reset runs by name once the close clip has had time to finish, hiding the
                    // panel.
                    this.Invoke("Reset", this.showingFx.GetClip("RESULT.Scatter.Close").length);
				}
            }
    	}

		public void PlayTicker(int freeSpinCount)
		{
            // Negative counts show as 0.
            freeSpinCount = 0 <= freeSpinCount ? freeSpinCount : 0;

			this.gameObject.SetActive(true);
            
			this.UpdateCount(freeSpinCount);
		}

        /// <summary>
        /// Disables the button so the close can't be repeated, and stops the open clip so
        /// PlayResult moves on to closing.
        /// </summary>
        private void OnClickClose(GameObject button)
        {
            if (this.startButton != null)
            {
                this.startButton.isEnabled = false;
            }

			if (this.showingFx != null)
			{
				this.showingFx.Stop();
			}
		}
        
        void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				OnClickClose(null);
			}
		}
	}
}
