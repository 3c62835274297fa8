/*
 * Shows the bonus result panel as an open-then-close animation on this object's Animation, and
 * launches the bonus game after either the open clip or the close clip, as gameLaunchingMode
 * selects. PlayResult is a coroutine and ends by calling Reset to hide the panel.
 */
using System.Collections;
using SlotMachine.Common;
using UnityEngine;

namespace SlotMachine.TYPE.H00 {
	/// <summary>
	/// @brief	GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineResultBonus
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineResultBonus")]
	public class SlotMachineResultBonus : MonoBehaviour, global::SlotMachine.Common.ISlotResultBonus {
		public enum GameLaunchingMode {
			AfterOpen,
			AfterClose
		}
		[SerializeField]
		GameLaunchingMode gameLaunchingMode	= GameLaunchingMode.AfterClose;
		
		SlotMachineLogic Logic
		{
			get { return SlotMachineLogic.Instance; }
		}

        SlotMachine Machine 
		{
			get { return SlotMachineBase.Instance as SlotMachine;  }
		}

		/// <summary>
		/// Deactivating the object also halts coroutines on it; StopCoroutine by name only affects
		/// a PlayResult started through its string name.
		/// </summary>
		public void Reset() {
			gameObject.SetActive(false);
			StopCoroutine("PlayResult");
		}

		public IEnumerator PlayResult(bool playMode)
		{
			gameObject.SetActive(true);
			bool open = GetComponent<Animation>().Play( "RESULT.Bonus.Open" );

			AudioSource playedOpenSound = SoundSystem.Instance.PlaySound( Machine.BonusShotIntroSound, 0f, false );

			// Waits a frame at a time until the open clip stops, either on its own or through
			// OnClickClose.
			do {
				yield return null;
			} while( GetComponent<Animation>().isPlaying );

			if (gameLaunchingMode == GameLaunchingMode.AfterOpen) {
				PlayGame(playMode);
			} 

			bool close = GetComponent<Animation>().Play( "RESULT.Bonus.Close" );
			yield return new WaitForSeconds( GetComponent<Animation>().GetClip( "RESULT.Bonus.Close" ).length );

			if (gameLaunchingMode == GameLaunchingMode.AfterClose) {
				PlayGame(playMode);
			} 

			Reset();
		}
      
		/// <summary>
		/// true mutes the ambient object and starts Machine.BonusShot's game; false only turns the
		/// ambient object back on.
		/// </summary>
		public void PlayGame(bool playMode)
		{
            if (playMode)
			{
				if( Machine.AmbientSoundObject != null )
					Machine.AmbientSoundObject.SetActive( false );

				Machine.BonusShot.PlayGame();
			}
            else
			{
				if( Machine.AmbientSoundObject != null )
					Machine.AmbientSoundObject.SetActive( true );
            }
		}
        
		void OnClickClose()
		{
			GetComponent<Animation>().Stop();
		}
	}
}
