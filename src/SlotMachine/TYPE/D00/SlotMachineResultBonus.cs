using UnityEngine;
using System.Collections;
using SlotMachine;
using SlotMachine.Common;



namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// SlotMachineResultBonus
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineResultBonus")]
	public class SlotMachineResultBonus : MonoBehaviour, global::SlotMachine.Common.ISlotResultBonus
	{
		/// <summary>
		/// bonus game launching mode.
		/// </summary>
		public enum GameLaunchingMode
		{
			/// <summary>
			/// launch after opened.
			/// </summary>
			AfterOpen,
			/// <summary>
			/// launch after closed.
			/// </summary>
			AfterClose
		}



		[SerializeField]
		private GameLaunchingMode gameLaunchingMode = GameLaunchingMode.AfterClose;

		
		private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
		private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

		#region public interface
		/// <summary>
		/// Reset item
		/// </summary>
		public void Reset()
		{
			this.gameObject.SetActive(false);
			// Stopping by name only affects a coroutine started by name. Deactivating the object
			// above already ends every coroutine on this component.
			StopCoroutine("PlayResult");
		}
		
		/// <summary>
		/// play result sequence.
		/// </summary>
		/// <returns>The result.</returns>
		public IEnumerator PlayResult(bool playMode)
		{ 
			gameObject.SetActive(true);
			
			// play fx.
			bool playing = GetComponent<Animation>().Play("RESULT.Bonus.Open");

			// play intro sound.
			AudioSource source = SoundSystem.Instance.PlaySound(Machine.BonusShotIntroSound);

			// wait until playing done.
			while(GetComponent<Animation>().isPlaying)
			{
				// OnClickClose stops the animation, so a click ends this wait early and skips
				// straight to closing.
				yield return null;
			}

			// should we run game ?
			if(gameLaunchingMode == GameLaunchingMode.AfterOpen)
			{
				// The game is launched exactly once per result, either here or after the close
				// clip, depending on the launching mode.
				PlayGame(playMode);
			}

			// play close fx
			bool closing = GetComponent<Animation>().Play("RESULT.Bonus.Close");

			// wait the clip time.
			yield return new WaitForSeconds(GetComponent<Animation>().GetClip("RESULT.Bonus.Close").length);            

			// should we run game ?
			if(gameLaunchingMode == GameLaunchingMode.AfterClose)
			{
				PlayGame(playMode);
			}
			
			// Hides the pop-up once the close clip has had its full length.
			Reset();
		}
		
		/// <summary>
		/// play game depends playing mode.
		/// </summary>
		/// <param name="playMode">Play mode.</param>
		public void PlayGame(bool playMode)
		{
			// True mutes ambient sound and starts the bonus shot game. False only brings ambient
			// sound back.
			if(playMode)
			{
				// turn off ambient sound.
				if(Machine.AmbientSoundObject != null)
				{
					Machine.AmbientSoundObject.SetActive(false);
				}
				
				// run bonus shot game.
				Machine.BonusShot.PlayGame();
			}
			else
			{
				// turn on ambient sound.
				if(Machine.AmbientSoundObject != null)
				{
					Machine.AmbientSoundObject.SetActive(true);
				}
			}
		}
		#endregion

		#region events
		private void OnClickClose()
		{
			GetComponent<Animation>().Stop();
		}
		#endregion
	}
}
