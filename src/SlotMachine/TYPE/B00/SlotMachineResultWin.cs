/*
 * Shows a win amount alongside an animation clip whose name the caller passes in. PlayResult sets
 * the amount, waits for the clip to finish and then calls Reset, which clears particles and hides
 * the panel. PlayTicker shows the clip and amount but neither waits nor hides.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineResultWin : MonoBehaviour, global::SlotMachine.Common.ISlotResultWin {
		[SerializeField] private UIMoneySpriteText rewardSpriteText;
		[SerializeField] private Animation showingFx;

		SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

		public void Awake() {
		}
		
		/// <summary>
		/// Zeroes the amount on every activation, so callers set Money only after SetActive(true)
		/// or it would be overwritten.
		/// </summary>
		protected virtual void OnEnable() {
			rewardSpriteText.Money = 0;
		}
		
        public void Reset()
        {
			// Clears child particles so leftover effects don't appear on the next showing.
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem> ()) {
				ps.Clear ();
			}

			rewardSpriteText.Reset();

			gameObject.SetActive(false);
		}

		public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount) {
			gameObject.SetActive(true);
			if (showingFx != null) {
				showingFx.Play (clipName);
			}
			rewardSpriteText.UpdateCount = updateCount;
			rewardSpriteText.Money = rewardMoney;
			
			// With no showingFx the coroutine resets in the same frame, so the amount is hidden
			// immediately.
			if (showingFx != null) {
				yield return null;
				while(showingFx.isPlaying) {
					yield return null;
				}
			}

			Reset ();
		}

		public void PlayTicker (string clipName, long rewardMoney)
		{
			gameObject.SetActive(true);
			if (showingFx != null) {
				showingFx.Play(clipName);
			}

			rewardSpriteText.Money = rewardMoney;
		}
	}
}
