/*
 * Drives one reel through its own Animation component. Play stores the speed and spin count, then
 * after a delay blurs the cards and queues the start and looping spin clips. Animation events on
 * those clips call OnUpdateReel0, OnUpdateReel1 and OnUpdateReel2 to refill the three card panels
 * with runs from this reel's strip in Logic.ReelTable. OnUpdateReel1 counts loops; at MaxSpinCount
 * it queues the stop clip and writes this reel's column of Logic.ResultTable into panel 1. OnStop2
 * then reports the stop to Machine.ReelPlayer and clears the blur.
 */
using UnityEngine;
using SlotMachine.Common;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SlotMachine.TYPE.H00 {
	[AddComponentMenu ("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineReel")]
	public class SlotMachineReel : MonoBehaviour {
		/// <summary>
		/// Panel 1 is the one that receives the result and whose cards are read as visible.
		/// </summary>
		[Serializable]
		public class CardPanel {
			public SlotMachineCard[] cards;
		}

		#region editor
		[SerializeField]
		private CardPanel[] panels;
		#endregion

		/// <summary>
		/// Indexes both ReelTable.reels and the ResultTable column, so it must be assigned before
		/// any update.
		/// </summary>
		private int reelIndex = -1;
		private int maxSpinCount = -1;
		/// <summary>
		/// Reset sets this to -1 (idle). Play sets it to 0, so IsPlay is true during the start
		/// delay.
		/// </summary>
		private int currentSpinCount = -1;
		private float currentSpinSpeed = 1f;

		#region UnityEngine
		protected void Awake () {

			// Assert
			if (panels == null || panels.Length <= 0) {
			}
		}

		#endregion

		#region internal
		private SlotMachineLogic Logic {
			get {
				return SlotMachineLogic.Instance;
			}
		}

		private SlotMachine Machine {
			get {
				return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine;
			}
		}
		#endregion

		public int MaxSpinCount {
			get {
				return maxSpinCount;
			}
			set {
				maxSpinCount = value;
			}
		}

		public int CurrentSpinCount {
			get {
				return currentSpinCount;
			}
			set {
				currentSpinCount = value;
			}
		}

		public float CurrentSpinSpeed {
			get {
				return currentSpinSpeed;
			}
			set {
				currentSpinSpeed = value;
			}
		}

		public int ReelIndex {
			get {
				return reelIndex;
			}
			set {
				reelIndex = value;
			}
		}

		public int CardCount {
			get {
				return panels[1].cards.Length;
			}
		}

		public SlotMachineCard[] VisibleCards {
			get {
				SlotMachineCard[] temp = panels [1].cards;
				SlotMachineCard[] result = new SlotMachineCard[SlotMachineLogic.Instance.RowCount];

				// Skips RowBuffer cards at each end. For example, with 5 cards, RowBuffer 1 and
				// RowCount 3, cards 1 to 3 are returned.
				for (int i = 0, j = Logic.RowBuffer; i < Logic.RowCount && j < temp.Length-Logic.RowBuffer; ++i, ++j) {
					result [i] = temp [j];
				}

				return result;
			}
		}

		public void Reset(){
			CurrentSpinCount = -1;
			CurrentSpinSpeed = Logic.CurrentSpinSpeed;
			MaxSpinCount = Logic.SpinCount;

			foreach (var panel in panels) {
				foreach (var card in panel.cards) {
					// StartCoroutine fails on an inactive GameObject, so card resets are skipped
					// while this reel is inactive.
					if (gameObject.activeInHierarchy) {
						card.StartCoroutine (card.Reset ());
					}
				}
			}

			GetComponent<Animation> ().Stop ();
		}

		public bool IsPlay(){
			return CurrentSpinCount == 0 || GetComponent<Animation> ().isPlaying == true;
		}

		/// <summary>
		/// A speed or count of zero or less keeps the previous value. A negative delay starts
		/// nothing.
		/// </summary>
		public void Play(float delay, float spinSpeed, int spinCount){
			if (spinSpeed > 0f) {
				CurrentSpinSpeed = spinSpeed;
			}

			if (spinCount > 0) {
				MaxSpinCount = spinCount;
			}

			if (delay >= 0f) {
				CurrentSpinCount = 0;
				// Invoke by name runs the parameterless Play overload after the delay.
				Invoke ("Play", delay);
			}
		}

		private void Play(){
			Blur (true);

			// Queued clips wait for the current ones. Speed is set on each returned state.
			GetComponent<Animation> ().PlayQueued ("REELPLAYER.Spin.Start").speed = CurrentSpinSpeed;
			GetComponent<Animation> ().PlayQueued ("REELPLAYER.Spin").speed = CurrentSpinSpeed;
		}

		public void UpdateRandom(){
			for (int i = 0; i < panels.Length; ++i) {
				UpdateRandom (i);
			}
		}

		#region called by animation
		private void OnUpdateReel0 () {
			UpdateRandom (0);
		}

		private void OnUpdateReel1 () {
			// Each Spin loop ends here. With MaxSpinCount 3, counts 1 and 2 requeue Spin, and
			// count 3 queues Stop.
			++CurrentSpinCount;

			if (CurrentSpinCount < MaxSpinCount) {
				GetComponent<Animation> ().PlayQueued ("REELPLAYER.Spin").speed = CurrentSpinSpeed;

				UpdateRandom (1);
			} else {
				GetComponent<Animation> ().PlayQueued ("REELPLAYER.Spin.Stop").speed = CurrentSpinSpeed;

				UpdateResult ();
			}
		}

		private void OnUpdateReel2 () {
			UpdateRandom (2);
		}

		private void UpdateRandom(int panelIndex){
			var panel = panels [panelIndex];

			// 사이클에서 시작하는 카드 인덱스
			int index = UnityEngine.Random.Range(0, Logic.ReelTableCardCount);

			for (int i = 0; i < panel.cards.Length; ++i, ++index) {
				// Wraps to the start of the strip. With 10 cards on the strip, a start index of 8
				// and 4 cards, the cards get kinds 8, 9, 0 and 1.
				if (index >= Logic.ReelTableCardCount) {
					index = 0;
				}
				panel.cards [i].Kind = Logic.ReelTable.reels [reelIndex].kinds [index];
			}
		}

		public void UpdateResult(){
			var panel = panels [1];

			// Row i lands on card i+RowBuffer, the same mapping that VisibleCards reads.
			for (int i = 0, j = Logic.RowBuffer; i < Logic.RowCount && j < panel.cards.Length-Logic.RowBuffer; ++i, ++j) {
				panel.cards [j].Kind = Logic.ResultTable [i, reelIndex];
				panel.cards [j].IdleAnimation ();
			}
		}

		IEnumerator OnStop1(){
			yield return null;

			SoundSystem.Instance.PlaySound (Machine.SpinStopSound, 0f, false, false, 1f);
		}

		private IEnumerator OnStop2(){
			yield return null;

			// The reel player is told about the stop before the blur is removed.
			Machine.ReelPlayer.OnStopReel (this);

			Blur (false);
		}
		#endregion

		private void Blur(bool on){
			foreach (var panel in panels) {
				for (int i = 0; i < panel.cards.Length; ++i) {
					panel.cards [i].Blur = on;
				}
			}
		}

		public void ShowIdleAnimation(){
			var panel = panels [1];

			// Only the non-buffer cards of panel 1 play the idle animation.
			for (int j = Logic.RowBuffer; j < panel.cards.Length-Logic.RowBuffer; ++j) {
				panel.cards [j].IdleAnimation ();
			}
		}
	}
}
