/*
 * Shows the free-spin count won from scatter symbols. PlayResult writes the count, plays the intro
 * sound, then plays the open clip and waits until it stops before playing the close clip for its
 * full length. PlayTicker only writes the count, with no sound or animation. Pressing close or
 * releasing Space stops the open clip, which lets PlayResult continue early.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineResultScatter : MonoBehaviour, global::SlotMachine.Common.ISlotResultScatter {
		[SerializeField] private UISpriteText spriteText;
		[SerializeField] private UIButton startButton;
		[SerializeField] private Animation showingFx;
 
		/// <summary>
		/// Holds the last count written by UpdateCount, whichever method wrote it.
		/// </summary>
		public int LastCount { get; set; }
        SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

		public void Awake() {
		}

        public void Reset()
        {
			// Reset re-enables the start button that OnClickClose disables, ready for the next
			// result.
			spriteText.Reset();

			if (startButton != null) {
				startButton.isEnabled = true;
			}

            gameObject.SetActive(false);
        }

		private void UpdateCount(int freeSpinCount){
            LastCount = freeSpinCount;

            spriteText.Text = freeSpinCount.ToString();
		}

		public IEnumerator PlayResult (int freeSpinCount)
		{
			// A negative count shows nothing at all, while PlayTicker clamps it instead: for -3,
			// PlayResult exits at once but PlayTicker displays 0.
			if (freeSpinCount < 0) {
				yield break;
			}

			gameObject.SetActive (true);
			UpdateCount (freeSpinCount);
			SoundSystem.Instance.PlaySound (Machine.ScatterFreeSpinIntroSound, 0f, false, false, 1f);
			if (showingFx != null) {
				showingFx.Play ("RESULT.Scatter.Open");
				// Waits one frame, then polls until the open clip ends, either on its own or when
				// OnClickClose stops it.
				yield return null;

				while (showingFx.isPlaying) {
					yield return null;
				}

				showingFx.Play ("RESULT.Scatter.Close");
				// Waits the close clip's length instead of polling isPlaying.
				yield return new WaitForSeconds (showingFx.GetClip ("RESULT.Scatter.Close").length);
			}
		}

		public void PlayTicker (int freeSpinCount)
		{
			if (freeSpinCount < 0) {
				freeSpinCount = 0;
			}

			gameObject.SetActive (true);
			UpdateCount (freeSpinCount);
		}

        /// <summary>
        /// Disables the start button and stops the animation, ending PlayResult's wait on the open
        /// clip.
        /// </summary>
        private void OnClickClose(GameObject button)
        {
			if (startButton != null) {
				startButton.isEnabled = false;
			}

			if (showingFx != null) {
				showingFx.Stop ();
			}
		}

		private void Update()
        {
			// Releasing Space is handled like a close click and is checked every frame while the
			// panel is active.
			if (Input.GetKeyUp(KeyCode.Space))
            {
				OnClickClose(null);
			}
		}
	}
}
