/*
 * Runs a staged special game. PlayGame plays an optional intro, then the default animation and
 * special background music. Closing the guide popup starts the cutting stage. OnCuttingResult
 * moves on to the finish stage after two seconds, and OnResult waits for the finish and close
 * animations before reporting to the machine. The reconnect methods resume using separate clips.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;
using App.Models;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineSpecialGame : MonoBehaviour {
		public long RewardSpecialGame { get; set; }
		
		[SerializeField] private GameObject guidePopup;
		
		[SerializeField] private SlotMachineSpecialGameCutting cutting;
		[SerializeField] private SlotMachineSpecialGameFinish finish;
		
		[SerializeField] private UIMoneySpriteText reward;
		
		[SerializeField] private Animation intro;
		
		SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
		
		/// <summary>
		/// Clears the stored reward and both stages. The panel alpha and the popup are reset only
		/// when an intro is assigned.
		/// </summary>
		public void Reset() {
			RewardSpecialGame = 0;
			reward.Money = 0;
			reward.Reset();
			
			cutting.Reset();
			finish.Reset();
			
			if (intro != null) {
				GetComponent<UIPanel>().alpha = 0f;
				CommonTools.SetActive(guidePopup, false);
			}
			CommonTools.SetActive(reward.gameObject, false);
			

			gameObject.SetActive(false);
		}
		
		public void PlayGame() {
			gameObject.SetActive(true);
			StartCoroutine("ShowIntro");
		}
		
		public void PlayBGM() {
            Machine.PlayBGM(BackgroundMusic.BGM_SPECIAL);
		}
		
		public void PlayStartSoundForZombieSlot() {// zombie slot
			if (Machine.SpecialGameIntroSound != null) {
				SoundSystem.Instance.PlaySound(Machine.SpecialGameIntroSound, 0f, false, false, 1f);
			}
		}
		
		/// <summary>
		/// Without an intro this goes straight to the default clip and the background music in the
		/// same frame.
		/// </summary>
		private IEnumerator ShowIntro() {
			if (intro != null) {
				SoundSystem.Instance.PlaySound(Machine.IntroSound, 0f, false, false, 1f);
				
				intro.Play("SPECIALGAME.Intro");
				
				while (intro.IsPlaying("SPECIALGAME.Intro")) {
					// yield return 0 waits one frame, just like null.
					yield return 0;
				}
			}

			GetComponent<Animation>().Play();
			PlayBGM();
		}
       
        private void OnClickGuidePopupClose()
        {
            // With no popup assigned, nothing here starts the cutting stage.
            if (guidePopup != null)
            {
                StartCoroutine(CloseGuidePopup());
			}
			
        }
        
		private IEnumerator CloseGuidePopup() {
			guidePopup.GetComponent<Animation>().Play("SPECIALGAME.Popup.Close");
			
			while (guidePopup.GetComponent<Animation>().isPlaying) {
				yield return 0;
			}

			// Cutting starts only after the popup's close clip has finished playing.
			cutting.Run();
		}
		
		/// <summary>
		/// Skips the intro and music and jumps to the reconnect clip after closing the reels.
		/// </summary>
		public void ReconnectGame() {
			Machine.ReelPlayer.Close();
			
			gameObject.SetActive(true);
			GetComponent<Animation>().Play("SPECIALGAME.Reconnect");
		}
		public void ReconnectGameForZombieSlot() {
			StartCoroutine(PlayReconnectIntro());
		}
		private IEnumerator PlayReconnectIntro() {
			// Plays the reconnect intro, then the music and the Reconnect1 clip.
			intro.Play("SPECIALGAME.ReconnectIntro");

			while (intro.IsPlaying("SPECIALGAME.ReconnectIntro")) {
				yield return 0;
			}

			PlayBGM();
			GetComponent<Animation>().Play("SPECIALGAME.Reconnect1");
		}
		
		public void RunFinishStage() {
			// Passes the cutting stage's result into the finish stage.
			finish.Run(cutting.CuttingResult);
		}
		
		/// <summary>
		/// Pauses a fixed two seconds, then hides the cutting stage and runs the finish stage.
		/// </summary>
		public IEnumerator OnCuttingResult(long rewardSpecialGameCutting) {
			yield return new WaitForSeconds(2f);
			
			CommonTools.SetActive(cutting.gameObject, false);
			RunFinishStage();
		}
		
		/// <summary>
		/// Total delay is GameOver's returned seconds plus the close clip's length: for example, 3
		/// s plus 1.5 s gives Machine.OnResult(true) after about 4.5 s.
		/// </summary>
		public IEnumerator OnResult(long rewardSpecialGame, int finishMultiple) {
			RewardSpecialGame = rewardSpecialGame;
			
			yield return new WaitForSeconds(finish.GameOver(finishMultiple));
			
			GetComponent<Animation>().Play("SPECIALGAME.Close");
			yield return new WaitForSeconds(GetComponent<Animation>().GetClip("SPECIALGAME.Close").length);
			
			Machine.OnResult(true);
		}
	}
}
