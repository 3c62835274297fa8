/*
 * Drives one reel made of three card panels: panel 1 holds the visible rows and the final result,
 * and the other panels are refilled with random cards as they scroll. Play sets the spin count to
 * zero and, after a delay, turns on blur and queues the start and spin clips. Animation events
 * then refresh the panels, and each OnUpdateReel1 counts one loop. It queues another spin loop
 * until MaxSpinCount is reached, then queues the stop clip and writes this reel's ResultTable
 * column into panel 1. OnStop2 reports the stop to the machine's reel player and clears the blur.
 * Reset reloads speed and count from the logic before the next spin.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;

namespace SlotMachine.TYPE.A00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineReel")]
	public class SlotMachineReel : MonoBehaviour
	{
		#region inspector members
		[SerializeField] CardPanel[]	panels = null;
		#endregion
		#region mono methods
		protected void Awake()
		{
		}
		#endregion
		[System.Serializable] public class CardPanel
		{
			public SlotMachineCard[]	cards;
		}
		#region private members
		/// <summary>
		/// This is the column this reel reads in the logic's reel table and result table, so it
		/// must be set before any random fill or result write.
		/// </summary>
		private int			reelIndex = -1;
		private int			maxSpinCount = -1;
		/// <summary>
		/// A value of -1 means the reel is idle; Play sets it to 0 and each finished spin loop adds
		/// one.
		/// </summary>
		private int			currentSpinCount = -1;
		private float		currentSpinSpeed = 1;

		private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
		private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

		public int MaxSpinCount { get { return maxSpinCount; } set { maxSpinCount = value; } }
		public int CurrentSpinCount { get { return currentSpinCount; } set { currentSpinCount = value; } }
		public float CurrentSpinSpeed { get { return currentSpinSpeed; } set { currentSpinSpeed = value; } }

		public int ReelIndex { get { return reelIndex; } set { reelIndex = value; } }

		public int CardCount { get { return panels[1].cards.Length; } }

		public SlotMachineCard[] VisibleCards
		{
			get
			{
				SlotMachineCard[]	cards		= panels[1].cards;
				SlotMachineCard[]	result		= new SlotMachineCard[SlotMachineLogic.Instance.RowCount];

				// Skips RowBuffer hidden cards at each end of panel 1; for example, with RowBuffer
				// 1, RowCount 3 and 5 cards, it returns cards 1 to 3. If the panel is too short,
				// the trailing entries stay null.
				for (int i = 0, j = Logic.RowBuffer; i < Logic.RowCount && j < cards.Length - Logic.RowBuffer; i++, j++) {
					result[i] = cards[j];
				}
				return result;
			}
		}

		#endregion

		#region public methods
		public void Reset()
		{
			CurrentSpinCount = -1;
			CurrentSpinSpeed = Logic.CurrentSpinSpeed;
			MaxSpinCount = Logic.SpinCount;
			for (int i = 0; i < panels.Length; i++) {
				CardPanel				panel = panels[i];
				for (int j = 0; j < panel.cards.Length; j++) {
					if (gameObject.activeInHierarchy) {
						// Card resets run as coroutines, which can only start while this object is
						// active in the hierarchy.
						StartCoroutine(panel.cards[j].Reset());
					}
				}
			}
			GetComponent<Animation>().Stop();
		}
		public bool IsPlay()
		{
			// A count of 0 keeps the reel reported as playing from the Play call until the first
			// loop ends, which covers the Invoke delay before any clip is queued.
			return CurrentSpinCount == 0 ? true : GetComponent<Animation>().isPlaying == true;
		}
		public void Play(float delay, float spinSpeed, int spinCount)
		{
			// A non-positive speed or count keeps the values set by Reset; a negative delay only
			// updates these values and starts nothing.
			if (spinSpeed > 0) { CurrentSpinSpeed = spinSpeed; }
			if (spinCount > 0) { MaxSpinCount = spinCount; }
			if (delay >= 0.0f) {
				CurrentSpinCount = 0;
				// Invoke by name calls the private parameterless Play below.
				Invoke("Play", delay);
			}
		}
		#endregion
		#region private methods
		void Play()
		{
			Blur(true);
			GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Start").speed = CurrentSpinSpeed;
			GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
		}
		#endregion
		public void UpdateRandom()
		{
			for (int i = 0; i < panels.Length; i++) {
				UpdateRandom(i);
			}
		}
		#region event receiver
		void OnUpdateReel0()
		{
			UpdateRandom(0);
		}
		void OnUpdateReel1()
		{
			// For example, with MaxSpinCount 3, the first and second calls queue another loop, and
			// the third call queues the stop clip and writes the result.
			CurrentSpinCount++;
			if (CurrentSpinCount < MaxSpinCount) {
				GetComponent<Animation>().PlayQueued("REELPLAYER.Spin").speed = CurrentSpinSpeed;
				UpdateRandom(1);
			} else {
				GetComponent<Animation>().PlayQueued("REELPLAYER.Spin.Stop").speed = CurrentSpinSpeed;
				UpdateResult();
			}
		}

		void OnUpdateReel2()
		{
			UpdateRandom(2);
		}

		void UpdateRandom(int panelIndex)
		{
			// Starts at a random offset in this reel's strip and fills the cards in order,
			// wrapping to 0, so the panel shows a contiguous slice of the strip.
			int						checkCount = UnityEngine.Random.Range(0, Logic.ReelTableCardCount);
			SlotMachineCard[]		cards = panels[panelIndex].cards;
			for (int i = 0; i < cards.Length; i++) {
				if (checkCount >= Logic.ReelTableCardCount) { checkCount = 0;}
				cards[i].Kind = Logic.ReelTable.reels[reelIndex].kinds[checkCount];
				checkCount++;
			}
		}

		public void UpdateResult()
		{
			SlotMachineCard[]	cards = panels[1].cards;
				
			for (int i = 0,j = Logic.RowBuffer; i < Logic.RowCount && j < cards.Length - Logic.RowBuffer; ++i,++j) {
				// ResultTable is indexed [row, reel], so each reel takes its own column.
				cards[j].Kind = Logic.ResultTable[i, reelIndex];
				cards[j].IdleAnimation();
			}
		}

		IEnumerator OnStop1()
		{
			yield return null;
			AudioSource	snd = SoundSystem.Instance.PlaySound(Machine.SpinStopSound, 0.0f, false, false, 1.0f);
		}

		IEnumerator OnStop2()
		{
			yield return null;
			// Hands the stopped reel to the reel player, then removes the blur turned on when the
			// spin began.
			Machine.ReelPlayer.OnStopReel(this);
			Blur(false);
		}
		#endregion

		void Blur(bool on)
		{
			for (int i = 0; i < panels.Length; i++) {
				for (int j = 0; j < panels[i].cards.Length; j++) {
					panels[i].cards[j].Blur = on;
				}
			}
		}
		public void ShowIdleAnimation()
		{
			SlotMachineCard[]				cards = panels[1].cards;

			// Only the rows between the RowBuffer margins get the idle animation.
			for (int i = Logic.RowBuffer; i < cards.Length - Logic.RowBuffer; i++) {
				cards[i].IdleAnimation();
			}
		}
	}
}
