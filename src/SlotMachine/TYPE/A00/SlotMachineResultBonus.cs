/*
 * Plays the bonus-result banner and then switches the screen to either the bonus game or the
 * reels. PlayResult plays the open clip until the Animation stops, which OnClickClose can cause
 * early, then plays the close clip and waits its length. PlayGame runs before or after the close
 * clip, as gameLaunchingMode sets. Reset hides the banner at the end.
 */
using SlotMachine.Common;
using System.Collections;
using UnityEngine;
namespace SlotMachine.TYPE.A00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineResultBonus")]
	public class SlotMachineResultBonus : MonoBehaviour, global::SlotMachine.Common.ISlotResultBonus
	{
		public enum GameLaunchingMode
		{
			AfterOpen,
			AfterClose
		}
		/// <summary>
		/// AfterOpen switches screens while the close clip is still playing; AfterClose switches
		/// only after the clip's full length.
		/// </summary>
		[SerializeField]
		private SlotMachineResultBonus.GameLaunchingMode gameLaunchingMode = SlotMachineResultBonus.GameLaunchingMode.AfterClose;
		private SlotMachineLogic Logic
		{
			get
			{
				return SlotMachineLogic.Instance;
			}
		}
		private global::SlotMachine.TYPE.A00.SlotMachine Machine
		{
			get
			{
				return SlotMachineBase.Instance as global::SlotMachine.TYPE.A00.SlotMachine;
			}
		}
		public void Reset()
		{
			base.gameObject.SetActive(false);
			// Stopping by name only affects a coroutine that was started with the "PlayResult"
			// string.
			base.StopCoroutine("PlayResult");
		}
		public IEnumerator PlayResult(bool playMode)
		{
			base.gameObject.SetActive(true);
			base.GetComponent<Animation>().Play("RESULT.Bonus.Open");
			// The loop ends as soon as the Animation stops playing, whether the clip finished or
			// OnClickClose stopped it.
			do
			{
				yield return null;
			}
			while (base.GetComponent<Animation>().isPlaying);
			if (this.gameLaunchingMode == SlotMachineResultBonus.GameLaunchingMode.AfterOpen)
			{
				this.PlayGame(playMode);
			}
			base.GetComponent<Animation>().Play("RESULT.Bonus.Close");
			yield return new WaitForSeconds(base.GetComponent<Animation>().GetClip("RESULT.Bonus.Close").length);
			if (this.gameLaunchingMode == SlotMachineResultBonus.GameLaunchingMode.AfterClose)
			{
				this.PlayGame(playMode);
			}
			this.Reset();
		}
		/// <summary>
		/// True hides the spin UI and reels and starts the bonus game. False does the reverse and
		/// replays the reel player's Show animation.
		/// </summary>
		private void PlayGame(bool playMode)
		{
			if (playMode)
			{
				this.Machine.UISpin.gameObject.SetActive(false);
				this.Machine.ReelPlayer.gameObject.SetActive(false);
				this.Machine.BonusGame.gameObject.SetActive(true);
				this.Machine.BonusGame.PlayGame();
			}
			else
			{
				this.Machine.UISpin.gameObject.SetActive(true);
				this.Machine.BonusGame.gameObject.SetActive(false);
				this.Machine.ReelPlayer.gameObject.SetActive(true);
				this.Machine.ReelPlayer.Show();
			}
		}
		private void OnClickClose()
		{
			base.GetComponent<Animation>().Stop();
		}
	}
}
