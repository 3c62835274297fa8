/*
 * Shows the bonus result panel and passes control to the next stage through the shared machine
 * singleton. When playMode is true it plays the bonus intro sound, closes the reels and starts
 * either the special game or the bonus game. When it is false it hides both games, reopens the
 * reels and shows the room bar money.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineResultBonus : MonoBehaviour, global::SlotMachine.Common.ISlotResultBonus {
		
		public enum GameLaunchingMode : int {
			AfterOpen, 
			AfterClose,
		}
		
		
        SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
        /// <summary>
        /// The as cast yields null when the singleton is not this B00 SlotMachine type.
        /// </summary>
        SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

        public void Reset()
        {
            gameObject.SetActive(false);
            StopCoroutine("PlayResult");
        }
		
		/// <summary>
		/// Reset deactivates this panel right after PlayGame hands off, so the coroutine ends after
		/// its single one-frame yield.
		/// </summary>
		public IEnumerator PlayResult(bool playMode) {
			gameObject.SetActive(true);
			if (playMode == true) {
				SoundSystem.Instance.PlaySound(Machine.BonusGameIntroSound, 0f, false, false, 1f);
			}
			PlayGame(playMode);
            Reset();
			yield return null;
		}
		
		private void PlayGame(bool playMode) {
			if (playMode == true) {
				Machine.ReelPlayer.Close();
				// IsRunSpecialGame takes priority, so the bonus game starts only when it is false.
				if (Machine.IsRunSpecialGame == true) {
					Machine.SpecialGame.PlayGame();
				}
				else {
					Machine.BonusGame.PlayGame();	
				}
			}
			else {
				// Either game may be unassigned, so each is hidden only if present.
				if (Machine.BonusGame != null) {
					Machine.BonusGame.gameObject.SetActive(false);
				}
				if (Machine.SpecialGame != null) {
					Machine.SpecialGame.gameObject.SetActive(false);
				}
				Machine.ReelPlayer.Open();
				
				Machine.gameObject.GetComponentInChildren<GameRoomBar>().ShowMoney(true);
			}	
		}
		
        private void OnClickClose()
        {
            GetComponent<Animation>().Stop();
        }
	}
}
