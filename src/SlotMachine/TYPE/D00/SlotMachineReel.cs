/*
 * Animates one reel column made of card panels. Play sets the speed and loop count and starts the
 * spin clips after a delay. The OnUpdateReel handlers refill panels with random slices of this
 * reel's strip and count completed loops. When the count reaches MaxSpinCount, panel 1 receives
 * the result column and the stop clip is queued. The OnStop handlers then play a sound, report to
 * the machine's ReelPlayer and clear the blur. CurrentSpinCount is -1 when idle, 0 from Play
 * onward, and rises by one per loop.
 */
using MiniJSON;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Extension;

using UnityEngine;

using SlotMachine.Common;

namespace SlotMachine.TYPE.D00 {
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineReel")]
	public class SlotMachineReel : MonoBehaviour {
		/// <summary>
		/// Only panel 1 ever shows the result. Panels 0 and 2 only receive random cards.
		/// </summary>
		[SerializeField] private CardPanel[] panels;

		[Serializable]
		public class CardPanel {
			public SlotMachineCard[] cards;
		}

		/// <summary>
		/// reelIndex picks this reel's column in ReelTable and ResultTable, so it must be set
		/// before any update runs.
		/// </summary>
		private int reelIndex = -1;
		private int maxSpinCount = -1;
		private int currentSpinCount = -1;
		private float currentSpinSpeed = 1;

		//--------------------------------------------------------------------------------
		#region ; Property
		//--------------------------------------------------------------------------------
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
		public int MaxSpinCount {
			get { return maxSpinCount; } set { maxSpinCount = value; }
		}
		public int CurrentSpinCount {
			get { return currentSpinCount; } set { currentSpinCount = value; }
		}
		public float CurrentSpinSpeed {
			get { return currentSpinSpeed; } set { currentSpinSpeed = value; }
		}
		public int ReelIndex {
			get { return reelIndex; } set { reelIndex = value; }
		}
		public int CardCount {
			// The count includes the buffer cards at both ends of panel 1.
			get { return panels[1].cards.Length; }
		}
		public SlotMachineCard[] VisibleCards {
			get {
				SlotMachineCard[] cards = panels[1].cards;
				SlotMachineCard[] list = new SlotMachineCard[SlotMachineLogic.Instance.RowCount];
				// Skips RowBuffer cards at each end. With RowBuffer 1, RowCount 3 and 5 cards, it
				// returns cards 1 to 3. Any slot the panel cannot fill stays null.
				for (int r = 0, k = Logic.RowBuffer; r < Logic.RowCount && k < cards.Length - Logic.RowBuffer; ++r, ++k) {
					list[r] = cards[k];
				}
				return list;
			}
		}
		#endregion
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		#region ; MonoBehaviour
		//--------------------------------------------------------------------------------
		protected void Awake() {
		}
		#endregion
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		#region ; Interface
		//--------------------------------------------------------------------------------
		// Reset
		public void Reset() {
			// -1 marks the reel as idle, so IsPlay turns false once the animation stops.
			CurrentSpinCount = -1;
			CurrentSpinSpeed = Logic.CurrentSpinSpeed;
			MaxSpinCount = Logic.SpinCount;
			for (int i = 0; i < panels.Length; ++i) {
				CardPanel panel = panels[i];
				for (int j = 0; j < panel.cards.Length; ++j) {
					// Coroutines cannot start on an inactive object, so card resets are skipped in
					// that case.
					if (this.gameObject.activeInHierarchy) {
						Coroutine ret = StartCoroutine(panel.cards[j].Reset());
					}
				}
			}
			this.GetComponent<Animation>().Stop();
		}

		// 플레이 중인지 확인
		public bool IsPlay() {
			// Returns true from a Play call until the first loop ends, even before any clip has
			// started, and also whenever a clip is playing.
			return (CurrentSpinCount == 0) || (this.GetComponent<Animation>().isPlaying == true);
		}

		// 플레이를 시작
		public void Play(float delay, float spinSpeed, int spinCount) {
			// A speed or count that is not positive keeps the earlier value. A negative delay
			// still applies the values but does not start the spin.
			if (spinSpeed > 0.0f) {
				CurrentSpinSpeed = spinSpeed;
			}
			if (spinCount > 0) {
				MaxSpinCount = spinCount;
			}
			if (delay >= 0.0f) {
				CurrentSpinCount = 0;
				// Invoke calls the parameterless overload by name after delay seconds.
				Invoke("Play", delay);
			}
		}
		private void Play() {
			Blur(true);

			// Both clips are queued, so the start clip follows whatever is playing and the loop
			// clip follows it, at the current speed.
			this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = CurrentSpinSpeed;
			this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
		}

		// 임시 카드 표시
		public void UpdateRandom() {
			for (int i = 0; i < panels.Length; ++i) {
				UpdateRandom(i);
			}
		}
		private void OnUpdateReel0() {
			UpdateRandom(0);
		}
		private void OnUpdateReel1() {
			// With MaxSpinCount 3, the first two calls queue another loop and the third call
			// queues the stop clip and places the result.
			++CurrentSpinCount;
			if (CurrentSpinCount < MaxSpinCount) {
				this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
				UpdateRandom(1);
			}
			else {
				this.GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Stop").speed = CurrentSpinSpeed;
				UpdateResult();
			}
		}
		private void OnUpdateReel2() {
			UpdateRandom(2);
		}

		private void UpdateRandom(int panelIndex) {
			// Starts at a random point in the strip and takes consecutive kinds, wrapping to 0.
			// With 20 strip cards, a start of 18 and 5 cards, it reads 18, 19, 0, 1, 2.
			int r = UnityEngine.Random.Range(0, Logic.ReelTableCardCount);
			SlotMachineCard[] cards = panels[panelIndex].cards;
			for (int i = 0; i < cards.Length; ++i, ++r) {
				if (r >= Logic.ReelTableCardCount) r = 0;
				cards[i].Kind = Logic.ReelTable.reels[reelIndex].kinds[r];
			}
		}

		// 결과셋 표시
		public void UpdateResult() {
			SlotMachineCard[] cards = panels[1].cards;
			// ResultTable is indexed by row and then by reel, and the buffer cards keep their
			// random kinds.
			for (int r = 0, k = Logic.RowBuffer; r < Logic.RowCount && k < cards.Length - Logic.RowBuffer; ++r, ++k) {
				cards[k].Kind = Logic.ResultTable[r, reelIndex];
				cards[k].IdleAnimation();
			}
		}

		// 정지할 ReelPlayer에 스크롤 정지를 통보
		IEnumerator OnStop1() {
			yield return null;
			SoundSystem.Instance.PlaySound(Machine.SpinStopSound, 0.0f, false, false, 1.0f);
		}
		IEnumerator OnStop2() {
			yield return null;
			// Reports this reel as stopped before clearing the blur on every card.
			Machine.ReelPlayer.OnStopReel(this);
			Blur(false);
		}

		// 블러 처리 (로우스피드 시 잔상이 보일 경우 아틀라스가 굉장히 심하게 늘어나는 곳이 있어서 브러시로 로우스피드 시 출력되는 잔상을 없애도록한다)
		private void Blur(bool on) {
			for (int i = 0; i < panels.Length; ++i) {
				for (int j = 0; j < panels[i].cards.Length; ++j) {
					panels[i].cards[j].Blur = on;
				}
			}
		}

		// 아이들 애니메이션 플레이 (결과 셋에 포함된 카드만 플레이 한다)
		public void ShowIdleAnimation() {
			SlotMachineCard[] cards = panels[1].cards;
			// Covers every card between the buffers without the RowCount limit that UpdateResult
			// applies.
			for (int k = Logic.RowBuffer; k < cards.Length - Logic.RowBuffer; ++k) {
				cards[k].IdleAnimation();			
			}
		}
		#endregion
		//--------------------------------------------------------------------------------
	}
}
