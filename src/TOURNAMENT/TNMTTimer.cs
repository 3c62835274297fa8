/*
 * Drives a countdown slider and a looping tick sound. It listens for remaining-time events from
 * TNMTGameMain and starts the timer with that time. Stopping or destruction hides the slider and
 * stops the sound. OnSliderChange turns the slider value into remaining time and, when
 * updateDataPool is set, writes it to the data pool.
 */
namespace TOURNAMENT {
using DrareVo.Common;
using System;
using UnityEngine;
	
public class TNMTTimer : MonoBehaviour {
    #region properties
        [SerializeField]
        private UITimeSlider timerSlider;
        [SerializeField]
        private AudioClip timerSound;
        [SerializeField]
        private bool updateDataPool;
        
        private AudioSource timerSoundPlayer;
        private float totalTime;
    #endregion
	    
    #region unity system methods
	    /// <summary>
	    /// Subscribes only if TNMTGameMain is active when Start runs.
	    /// </summary>
	    private void Start() {
			if(TNMTGameMain.IsActive) {
				TNMTGameMain.Instance.onSetRemainTime += OnSetRemainTime;
			}
			
			CommonTools.SetActive(timerSlider, false);
	    }
	    
	    private void OnSetRemainTime(long remainTime) {
	    	StartTimer(remainTime);
	    }

        private void Update() {
        }
        
        private void OnDestroy() {
			if(TNMTGameMain.IsActive) {
				TNMTGameMain.Instance.onSetRemainTime -= OnSetRemainTime;
			}
			
        	StopTimer();
        }
	#endregion
	
	#region public methods
    	public void StartTimer(float totalTime) {
    		StartTimer(totalTime, totalTime);
    	}
    	
        /// <summary>
        /// The slider gets the total and the time already spent, e.g. 60 total and 45 remaining
        /// gives ShowSlider(60, 15).
        /// </summary>
        public void StartTimer(float totalTime, float remainTime) {
        	CommonTools.SetActive(gameObject, true);
			this.totalTime = totalTime;
			
			CommonTools.SetActive(timerSlider, true);
			if(timerSlider != null) {
	        	timerSlider.ShowSlider(totalTime, totalTime - remainTime);
			}

			// The AudioSource from the first start is kept and replayed later instead of
			// requesting a new one.
			if(timerSoundPlayer == null) {
				timerSoundPlayer = SoundSystem.Instance.PlaySound(timerSound, 0, true);
			} else {
				if(!timerSoundPlayer.isPlaying) {
					timerSoundPlayer.Play();
				}
			}
        }
        
        public void StopTimer() {
			CommonTools.SetActive(timerSlider, false);
			
			if(timerSoundPlayer != null) {
				timerSoundPlayer.Stop();
			}
        }
        
        private void OnTimeOut() {
        	StopTimer();
        }
        
        private void OnSliderChange(float value) {
	        // The cast truncates toward zero, e.g. a total of 60 at value 0.5 gives 30.
	        long remainTime = (long)(totalTime * value);
        	
        	if(updateDataPool) {
        		ZalbeZa<TNMTDataPool>.Instance.RemainTime = remainTime;
        	}
        }
        
        /// <summary>
        /// The first field is time / 60 and the second time % 60, both padded to two digits, so 125
        /// becomes "02:05".
        /// </summary>
        public static string TimeString(long time) {
        	int hour = (int)time / 60;
            int min = (int)time % 60;
                
            return System.String.Format("{0:D2}:{1:D2}", hour, min);
        }
	#endregion
}
}
