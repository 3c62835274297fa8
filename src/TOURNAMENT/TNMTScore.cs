/*
 * Shows the tournament reward amount with either a money text or a sprite money text, using
 * rewardText whenever it is assigned. From Awake to OnDestroy it follows the data pool's score
 * events: a set score is shown directly, and a changed score plays the ticker clip. PlayResult
 * runs a result clip and hides the object when the clip ends, and Reset clears particles and text
 * and deactivates the object.
 */
namespace TOURNAMENT {
using System.Collections;
using DrareVo.Common;
using UnityEngine;


public class TNMTScore : MonoBehaviour {
	#region properties
		[SerializeField]
		private UIMoneySpriteText rewardSpriteText;
		[SerializeField]
		private UIMoneyText rewardText;
		[SerializeField]
	    private Animation showingFx;
	#endregion

	#region unity system methods
	    private void Awake() {
			ZalbeZa<TNMTDataPool>.Instance.onChangeScore += OnChangeScore;
			ZalbeZa<TNMTDataPool>.Instance.onSetScore += OnSetScore;
		}
		
		/// <summary>
		/// Each removal is guarded by IsActive, so nothing on the pool is touched when IsActive is
		/// false.
		/// </summary>
		private void OnDestroy() {
			if(ZalbeZa<TNMTDataPool>.IsActive) {
				ZalbeZa<TNMTDataPool>.Instance.onChangeScore -= OnChangeScore;
			}
			
			if(ZalbeZa<TNMTDataPool>.IsActive) {
				ZalbeZa<TNMTDataPool>.Instance.onSetScore -= OnSetScore;
			}
		}
		
		/// <summary>
		/// Shows the pool's current score on every enable, so a score set while the object was
		/// disabled still appears.
		/// </summary>
		private void OnEnable() {
			OnSetScore(ZalbeZa<TNMTDataPool>.Instance.Score);
		}
	#endregion

	#region private methods
		private void OnChangeScore(long score) {
			PlayTicker("RESULT.Win.Ticker", score);
		}
		
		private void OnSetScore(long score) {
			if(rewardText != null) {
				rewardText.MoneyReset = score;
			} else {
				rewardSpriteText.BaseMoney = score;
			}
		}

		public void Reset() {
			var particles = GetComponentsInChildren<ParticleSystem>();
			
			for(int step = 0; step < particles.Length; ++step) {
				particles[step].Clear();
			}
			
			if(rewardText != null) {
				rewardText.Reset();
			} else {
				rewardSpriteText.Reset();
			}
			
			gameObject.SetActive(false);
		}

		/// <summary>
		/// With an animation, this coroutine waits until the clip stops and then calls Reset;
		/// without one, it resets in the same frame. updateCount is used only by the sprite text.
		/// </summary>
		public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount) {
	        gameObject.SetActive(true);
	        
	        if(showingFx != null) {
		        showingFx.Play(clipName);
	        }
	        
	        if(rewardText != null) {
				rewardText.Money = rewardMoney;
			} else {
				rewardSpriteText.UpdateCount = updateCount;
		        rewardSpriteText.Money = rewardMoney;
			}
	        
	        if(showingFx != null) {
                while(showingFx.isPlaying) {
                	yield return null;
				}
			}
			
			Reset();
	    }
	    
	    /// <summary>
	    /// Unlike PlayResult, this leaves the object active after the clip.
	    /// </summary>
	    public void PlayTicker(string clipName, long rewardMoney) {
	        gameObject.SetActive(true);
	        
	        if(showingFx != null) {
		        bool isPlay = showingFx.Play(clipName);
	        }
	        
			if(rewardText != null) {
				rewardText.Money = rewardMoney;
			} else {
		        rewardSpriteText.Money = rewardMoney;
			}
	    }
	    
	    /// <summary>
	    /// Ignored while the money text is still counting. Stopping showingFx ends the wait in a
	    /// running PlayResult, which then resets; without an animation, the reset happens here.
	    /// </summary>
	    private void OnClickClose() {
			bool isPlaying = false;
			
			if(rewardText != null) {
				isPlaying = rewardText.IsPlaying;
			} else {
				isPlaying = rewardSpriteText.IsPlaying;
			}
			
			if(!isPlaying) {
				if(showingFx != null) {
					showingFx.Stop();
				} else {
					Reset();
				}
			}
	    }
	#endregion
}
}
