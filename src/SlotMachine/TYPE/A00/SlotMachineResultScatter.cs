/*
 * Displays the free-spin count from a scatter win. PlayResult shows the count, plays the intro
 * sound, then runs the open and close clips. PlayTicker only shows the count. A close click or the
 * Space key stops the open clip, which ends PlayResult's wait early, and Reset hides the panel
 * again.
 */
using SlotMachine.Common;
using System.Collections;
using UnityEngine;
namespace SlotMachine.TYPE.A00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineResultScatter")]
	public class SlotMachineResultScatter : MonoBehaviour, global::SlotMachine.Common.ISlotResultScatter
	{
		[SerializeField]
		private UISpriteText spriteText;
		[SerializeField]
		private UIButton startButton;
		[SerializeField]
		private Animation showingFx;
		/// <summary>
		/// The count most recently written by UpdateCount.
		/// </summary>
		public int LastCount
		{
			get;
			set;
		}
		private global::SlotMachine.TYPE.A00.SlotMachine Machine
		{
			get
			{
				return SlotMachineBase.Instance as global::SlotMachine.TYPE.A00.SlotMachine;
			}
		}
		public void Awake()
		{
		}
		public void Reset()
		{
			this.spriteText.Reset();
			if (this.startButton != null)
			{
				this.startButton.isEnabled = true;
			}
			base.gameObject.SetActive(false);
		}
		private void UpdateCount(int freeSpinCount)
		{
			this.LastCount = freeSpinCount;
			this.spriteText.Text = freeSpinCount.ToString();
		}
		public IEnumerator PlayResult(int freeSpinCount)
		{
			// A negative count shows nothing and ends at once.
			if (freeSpinCount < 0)
			{
				yield break;
			}
			base.gameObject.SetActive(true);
			this.UpdateCount(freeSpinCount);
			SoundSystem.Instance.PlaySound(this.Machine.ScatterFreeSpinIntroSound, 0f, false, false, 1f);
			// Without showingFx, the panel stays visible after the sound and is not closed here.
			if (this.showingFx == null)
			{
				yield break;
			}
			this.showingFx.Play("RESULT.Scatter.Open");
			do
			{
				yield return null;
			}
			while (this.showingFx.isPlaying);
			this.showingFx.Play("RESULT.Scatter.Close");
			yield return new WaitForSeconds(this.showingFx.GetClip("RESULT.Scatter.Close").length);
		}
		public void PlayTicker(int freeSpinCount)
		{
			// PlayTicker shows a negative count as 0 instead of skipping it.
			if (freeSpinCount < 0)
			{
				freeSpinCount = 0;
			}
			base.gameObject.SetActive(true);
			this.UpdateCount(freeSpinCount);
		}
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
		/// <summary>
		/// Space acts like a close click, once per key release.
		/// </summary>
		private void Update()
		{
			if (Input.GetKeyUp(KeyCode.Space))
			{
				this.OnClickClose(null);
			}
		}
	}
}
