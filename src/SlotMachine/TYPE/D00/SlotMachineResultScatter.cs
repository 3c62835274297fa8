/*
 * Shows the free-spin count won from scatter symbols by playing an open animation with an intro
 * sound, then waiting until that animation ends or a close click stops it, then playing the close
 * animation. The count goes to the label when one is assigned, otherwise to the sprite text, and
 * is kept in LastCount. PlayResult leaves the object active, and Reset clears the count and hides
 * it.
 */
using UnityEngine;
using System.Collections;
using SlotMachine;
using SlotMachine.Common;

namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// SlotMachineResultScatter
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineResultScatter")]
	public class SlotMachineResultScatter : MonoBehaviour, global::SlotMachine.Common.ISlotResultScatter
	{
		[SerializeField]
		private UISpriteText	spriteText;
		[SerializeField]
		private UILabel			countLabel;

		[SerializeField]
		private UIButton		startButton;

		[SerializeField]
		private Animation showingFx;

		public void Awake()
		{
			if(spriteText == null && countLabel == null)
			{
				return;
			}
		}
		
		/// <summary>
		/// Holds the last count shown by PlayResult or PlayTicker, including a zero from a clamped
		/// ticker value.
		/// </summary>
		public int LastCount { get; set; }

		private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

		#region public interface
		/// <summary>
		/// Reset item
		/// </summary>
		public void Reset()
		{
			if(countLabel != null)
			{
				countLabel.text = "0";
			}
			else
			{
				spriteText.Reset();
			}
			
			if(startButton != null)
			{
				startButton.isEnabled = true;
			}
			
			this.gameObject.SetActive(false);
		}
		
		private void UpdateCount(int freeSpinCount)
		{
			LastCount = freeSpinCount;

			if(countLabel != null)
			{
				countLabel.text = freeSpinCount.ToString();
			}
			else
			{
				spriteText.Text = freeSpinCount.ToString();
			}
		}
		
		/// <summary>
		/// play result sequence.
		/// </summary>
		/// <returns>The result.</returns>
		public IEnumerator PlayResult(int freeSpinCount)
		{ 
			// A negative count ends the sequence before the object is shown, and LastCount keeps
			// its previous value.
			if(freeSpinCount < 0)
			{
				yield break;
			}
			
			gameObject.SetActive(true);
			
			// update count.
			UpdateCount(freeSpinCount);

			// play intro sound.
			AudioSource source = SoundSystem.Instance.PlaySound(Machine.ScatterFreeSpinIntroSound);

			// play fx.
			if(showingFx != null)
			{
				showingFx.Play("RESULT.Scatter.Open");
			}
			else
			{
				// Without an animation the count stays on screen, and neither the outro sound nor
				// the close step runs.
				yield break;
			}
			
			// wait until playing done.
			while(showingFx.isPlaying)
			{
				// OnClickClose stops the animation, which ends this wait early and moves straight
				// on to the close step.
				yield return null;
			}

			// play outro sound.
			source = SoundSystem.Instance.PlaySound(Machine.ScatterFreeSpinIntroEndSound);

			// play close fx
			showingFx.Play("RESULT.Scatter.Close");
			
			// wait the clip time.
			yield return new WaitForSeconds(showingFx.GetClip("RESULT.Scatter.Close").length);

			yield break;
		}

		/// <summary>
		/// play ticker.
		/// </summary>
		/// <param name="freeSpinCount"></param>
		public void PlayTicker(int freeSpinCount)
		{
			if(freeSpinCount < 0)
			{
				// Unlike PlayResult, a negative count here is shown as zero, so -3 displays 0.
				freeSpinCount = 0;
			}

			gameObject.SetActive(true);
			
			// update count.
			UpdateCount(freeSpinCount);
		}
		#endregion
		
		#region events	
		private void OnClickClose(GameObject button)
		{
			if(startButton != null)
			{
				// The button stays disabled until Reset enables it again.
				startButton.isEnabled = false;
			}
			
			if(showingFx != null)
			{
                showingFx.Stop();
            }
		}
		#endregion
		
		#region test code
		private void Update()
		{
            if(Input.GetKeyUp(KeyCode.Space))
            {
                OnClickClose(null);
            }
		}
		#endregion
	}
}
