/*
 * Shows a free-spin count on a result panel. PlayResult runs the open and close clips around the
 * count, while PlayTicker just shows the number. A close click or the Space key stops the open
 * clip early and disables the start button; Reset enables the button again and hides the panel.
 */
using System.Collections;
using SlotMachine.Common;
using UnityEngine;

namespace SlotMachine.TYPE.H00 {
	/// <summary>
	/// @brief	GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineResultScatter
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineResultScatter")]
	public class SlotMachineResultScatter : MonoBehaviour, global::SlotMachine.Common.ISlotResultScatter {
		[SerializeField]
		UISpriteText	spriteText;

		[SerializeField]
		UIButton		startButton;

		[SerializeField]
		Animation		showingFx;

		public int LastCount { get; set; }
		
		SlotMachine Machine
		{
			get { return SlotMachineBase.Instance as SlotMachine;  }
		}
		
		public void Awake() {
		}
		
		public void Reset() {
			spriteText.Reset();
			
			if (startButton != null) {
				startButton.isEnabled = true;
			}
			
			gameObject.SetActive( false );
		}
        
		private void UpdateCount(int freeSpinCount) {
			LastCount = freeSpinCount;
			spriteText.Text = freeSpinCount.ToString();
		}

		public IEnumerator PlayResult(int freeSpinCount) {
			// A negative count shows nothing; without showingFx, the panel stays up with the count
			// and no animation.
			if (freeSpinCount < 0) {
				yield break;
			}
			gameObject.SetActive(true);
			UpdateCount(freeSpinCount);

			AudioSource playedOpenSound = SoundSystem.Instance.PlaySound( Machine.ScatterFreeSpinIntroSound, 0f, false );

			if (showingFx == null) {
				yield break;
			}

			showingFx.Play("RESULT.Scatter.Open");

			// Loops each frame until the open clip stops, on its own or through OnClickClose.
			do {
				yield return null;
			} while( showingFx.isPlaying );

			bool close = showingFx.Play( "RESULT.Scatter.Close" );
			yield return new WaitForSeconds( showingFx.GetClip( "RESULT.Scatter.Close" ).length );
		}

		/// <summary>
		/// Unlike PlayResult, a negative count becomes 0 here, and no sound or animation plays.
		/// </summary>
		public void PlayTicker(int freeSpinCount) {
			if (freeSpinCount < 0) {
				freeSpinCount = 0;
			}

			gameObject.SetActive( true );
			UpdateCount(freeSpinCount);		
		}

		void OnClickClose( GameObject button ) {
			if (startButton != null) {
				startButton.isEnabled = false;
			}

			if (showingFx != null) {
				showingFx.Stop();
			}
		}
		
		/// <summary>
		/// Releasing the Space key acts like the close button.
		/// </summary>
		void Update() {
			if (Input.GetKeyUp( KeyCode.Space )) {
				OnClickClose(null);
			}
		}
	}
}
