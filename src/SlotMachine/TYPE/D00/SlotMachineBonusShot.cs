/*
 * Runs a timed bonus pick round. PlayGame or OnRestore shows the panel and starts a countdown. A
 * click or shortcut key sends the picked item index to the server and stops the countdown. The
 * server's answer comes back through the OnResult coroutine, which reveals items, adds their
 * values, and either restarts the countdown or closes the round and calls Machine.OnResult(true).
 * Money is kept as a percent of the total bet and the multiplier in hundredths, both starting at
 * 100. Setting the properties rather than the fields also refreshes the labels.
 */
using UnityEngine;
using App.Models;
using SlotMachine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Extension;

namespace SlotMachine.TYPE.D00 {
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineBonusShot")]
	public class SlotMachineBonusShot : MonoBehaviour {
		[SerializeField]
		private SlotMachineBonusShotItem[] rewardItems;
		
		[SerializeField]
		private Animation introFx;
		[SerializeField]
		private UILabel rewardMoneyLabel;
		[SerializeField]
		private UILabel rewardMultipleLabel;
		[SerializeField]
		private UILabel totalRewardLabel;
		
		[SerializeField]
		private UISprite counter;
		[SerializeField]
		private string counterSpritePrefix = "character.";
		[SerializeField]
		private UILabel counterLabel;
		[SerializeField]
		private UILabel totalCountLabel;
		
		[SerializeField]
		private SlotMachineUI timerUI;
		
		private int shotCount;
		private int totalCount;
		/// <summary>
		/// Percent of the total bet won so far; 100 means the bet itself.
		/// </summary>
		private long rewardMoney;
		/// <summary>
		/// Multiplier in hundredths; 100 means x1.
		/// </summary>
		private int rewardMultiple = 1;
		private long totalReward;
		
		private Coroutine timerCoroutine;
		private bool restoreTimer;
		
		protected void Awake() {
			if (rewardItems != null) {
				Debug.Assert(rewardItems.Length > 0, "'rewardItems' has no elements!! plz set 'Reward Items'");
			}
			
			Debug.Assert(counter != null || counterLabel != null, "'counter' or 'counterLabel' is NULL!! plz set 'counter' or 'counterLabel'");
		}
		private SlotMachineLogic Logic {
			get { return SlotMachineLogic.Instance; }
		}
		private SlotMachine Machine {
			get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
		}
		private SlotMachineGRC Server {
			get { return SlotMachineGRC.Instance; }
		}
		private int ShotCount {
			get { return shotCount; }
			// Shows the remaining shots as label text, or, when no label is set, as a sprite named
			// prefix plus count (3 gives "character.3" with the default prefix), resized with
			// MakePixelPerfect.
			set {
				shotCount = value;
				if (counterLabel != null) counterLabel.text = shotCount.ToString();
				else {
					counter.spriteName = counterSpritePrefix + shotCount;
					counter.MakePixelPerfect();
				}
			}
		}
		private int TotalCount {
			get { return totalCount; }
			set { 
				totalCount = value;
				if (totalCountLabel != null) totalCountLabel.text = totalCount.ToString();
			}
		}
		private long RewardMoney {
			get { return rewardMoney; }
			set {
				rewardMoney = value;
				// Shows the money share as an amount: with a total bet of 1000 and rewardMoney
				// 150, the label reads 1500, formatted.
				if (rewardMoneyLabel != null) rewardMoneyLabel.text = (Machine.TotalBetMoney * rewardMoney / 100L)
						.MoneyFormat();
			}
		}
		private int RewardMultiple {
			get { return rewardMultiple; }
			set {
				rewardMultiple = value;
				// Integer division, so 150 shows as 1 and 250 as 2.
				if (rewardMultipleLabel != null) rewardMultipleLabel.text = (rewardMultiple / 100).ToString();
			}
		}
		private long TotalReward {
			get { return totalReward; }
			set {
				totalReward = value;
				if (totalRewardLabel != null) {
					totalRewardLabel.text = totalReward.MoneyFormat();
				}
			}
		}
		
		public void Reset() {
			// Leaving ShotCount at 0 makes the next PlayGame ask Logic for a fresh shot count;
			// deactivating the object also runs OnDisable.
			ShotCount = 0;
			RewardMoney = 100L;
			RewardMultiple = 100;
			TotalReward = 0L;
			ResetItems();
			gameObject.SetActive(false);
			if (timerCoroutine != null) {
				StopCoroutine(timerCoroutine);
				timerCoroutine = null;
			}
		}
		
		public void ResetItems() {
			for (int i = 0; i < rewardItems.Length; i++) {
				rewardItems[i].Reset();
			}
		}
		
		public void PlayGame() {
			RewardMoney = 100L;
			RewardMultiple = 100;
			// With the starting values this is exactly the total bet.
			TotalReward = Machine.TotalBetMoney * rewardMoney / 100L * (rewardMultiple / 100);
			
			gameObject.SetActive(true);
			// Only a round started after Reset fetches the shot count; a nonzero count is kept,
			// and TotalCount records the starting number.
			if (ShotCount == 0) {
				long shotCount = Logic.RewardBonusShot();
				TotalCount = ShotCount = (int)shotCount;
			}
			ShowIntro();
			Machine.PlayBGM(ASSETS.SND.Snd_01_Basic_BonusShot);
		}
		
		private void ShowIntro() {
			float delay = 0f;
			if (introFx != null) {
				// The countdown is pushed back by the open clip's length so it begins after the
				// intro; without that clip it starts at once.
				if (introFx.GetClip("BONUSSHOT.Open") != null) {
					delay = introFx["BONUSSHOT.Open"].length;
					introFx.Play("BONUSSHOT.Open");
				}
			}
			StartTimer(delay);
		}
		
		private int FindItemIndexFromButton(UIButton button) {
			for (int i = 0; i < rewardItems.Length; i++) {
				if (rewardItems[i].IsYourButton(button)) {
					return i;
				}
			}
			return -1;
		}
		
		private void OnClickItem(GameObject button) {
			OnClickItem(button.GetComponent<UIButton>());
		}
		private void OnClickItem(UIButton button) {
			int itemIndex = FindItemIndexFromButton(button);
			--ShotCount;
			// On the last shot every button is locked so no further pick can be sent before the
			// result arrives; otherwise only the picked item is locked.
			if (ShotCount <= 0) {
				for (int i = 0; i < rewardItems.Length; i++) {
					rewardItems[i].EnableButton = false;
				}
			} else {
				rewardItems[itemIndex].EnableButton = false;
			}
			// The timer is stopped after sending so TimeOut cannot send a second request for this
			// shot.
			Server.SendToGRC(GroupId.SLO_01_NOMAL, SymbolSet.OutcomeKind.BONUS_KEEP_SHOT_REQ, new long[] { itemIndex });
			StopTimer();
		}
		
		/// <summary>
		/// Rebuilds a round already in progress: each row uses Count as the item index, is shown
		/// without the select animation, and its value is added in order, so the totals match the
		/// earlier picks.
		/// </summary>
		public void OnRestore(List<PaytableRow> bonusShotSelectedItems, int bonusShotCount, int totalShotCount) {
			if (Machine.AmbientSoundObject != null) {
				Machine.AmbientSoundObject.SetActive(false);
			}
			
			gameObject.SetActive(true);
			ShotCount = bonusShotCount;
			TotalCount = totalShotCount;
			RewardMoney = 100L;
			RewardMultiple = 100;
			Machine.PlayBGM(ASSETS.SND.Snd_01_Basic_BonusShot);
			
			for (int i = 0; i < bonusShotSelectedItems.Count; i++) {
				PaytableRow result = bonusShotSelectedItems[i];
				rewardItems[result.Count].EnableButton = false;
				rewardItems[result.Count].ShowButton(false);
				rewardItems[result.Count].ShowResult(result, false);
				UpdateReward(result);
			}
			// Restarts the full countdown with no intro delay.
			StartTimer();
		}
		
		public IEnumerator OnResult(PaytableRow selectedItem, List<PaytableRow> resultItems, int bonusShotCount) {
			StopTimer();
			PlayItemSound();
			ShotCount = bonusShotCount;
			
			// 선택한 결과 보여주기
			float waitTime = 0f;
			// An empty resultItems means only the picked item is revealed; otherwise resultItems
			// is read at the same index as rewardItems, entries with Count -1 are skipped, and the
			// wait is the longest reveal time.
			if (resultItems.Count == 0) {
				waitTime = rewardItems[selectedItem.Count].ShowResult(selectedItem);
			} else {
				for (int i = 0; i < rewardItems.Length; i++) {
					if (resultItems[i].Count != -1) {
						waitTime = Mathf.Max(rewardItems[i].ShowResult(resultItems[i]), waitTime);
					}
				}
			}
			yield return new WaitForSeconds(waitTime);
			
			// 결과 업데이트
			if (resultItems.Count == 0) {
				UpdateReward(selectedItem);
			} else {
				// Fields are reset directly so the totals come from summing this list alone, not
				// added onto earlier picks; labels refresh when UpdateReward sets the properties.
				rewardMoney = 100L; rewardMultiple = 100;
				for (int i = 0; i < rewardItems.Length; i++) {
					if (resultItems[i].Count != -1) {
						UpdateReward(resultItems[i]);
					}
				}
			}
			
			// With shots left, the countdown restarts and the coroutine ends; with none, the bonus
			// result plays and the round moves on to the full reveal.
			if (bonusShotCount <= 0) {
				Machine.ResultBonus.PlayGame(false);
				yield return new WaitForSeconds(1f);
			} else {
				StartTimer();
				yield break;
			}
			
			PlayItemSound(true);
			
			// 모두 결과 보여주기
			for (int i = 0; i < rewardItems.Length; i++) {
				// Items already revealed return 0 at once because of their selected flag, so only
				// the rest are shown, without the select animation.
				float showResultTime = rewardItems[i].ShowResult(resultItems[i], false);
			}
			// Reuses the longest reveal time from the first step, plus one second.
			yield return new WaitForSeconds(waitTime + 1f);
			
			// Intro 숨기기
			if (introFx != null && introFx.GetClip("BONUSSHOT.Close") != null) {
				introFx.Play("BONUSSHOT.Close");
				yield return new WaitForSeconds(introFx.GetClip("BONUSSHOT.Close").length);
			} else {
				gameObject.SetActive(false);
			}
			
			Machine.OnResult(true);
		}
		
		private void UpdateReward(PaytableRow item) {
			switch (item.Symbol) {
			// Symbol 0 adds to the money percent and 1 to the multiplier hundredths; any other
			// symbol changes neither, but the total is still recomputed.
			case 0:	// 머니
				RewardMoney += item.Min;
				break;
			case 1:	// 배수
				RewardMultiple += item.Min;
				break;
			}
			// With bet 1000, rewardMoney 150 and rewardMultiple 200: 1000*150/100 = 1500, times
			// 200/100 = 2, gives 3000; the multiplier factor is integer-divided first.
			TotalReward = Machine.TotalBetMoney * rewardMoney / 100L * (rewardMultiple / 100);
		}
		
		public void PlayItemSound(bool all = false) {
			SoundSystem.Instance.PlaySound(all ? Machine.ItemShowAllSound : Machine.ItemShowSound);
		}
		
		// 숏컷 처리
		private void Update() {
			// Only the first enabled item whose key was released this frame is clicked, so at most
			// one pick is sent per frame.
			foreach (SlotMachineBonusShotItem item in rewardItems) {
				if (item.EnableButton) {
					if (item.ShortCut) {
						OnClickItem(item.Button.gameObject);
						break;
					}
				}
			}
		}
		
		// 타이머 처리
		private void OnDisable() {
			// A running countdown is flagged so OnEnable starts a fresh full countdown when the
			// object comes back.
			if (timerCoroutine != null) restoreTimer = true;
			// StopTimer can play a sound through SoundSystem.Instance, so it only runs while the
			// sound system is active.
			if (SoundSystem.IsActive) StopTimer();
		}
		
		private void OnEnable() {
			if (restoreTimer) {
				restoreTimer = false;
				StartTimer();
			}
		}
		 
		private void TimeOut() {
			// Sends the same request a click sends, with -1 in place of an item index.
			Server.SendToGRC(GroupId.SLO_01_NOMAL, SymbolSet.OutcomeKind.BONUS_KEEP_SHOT_REQ, new long[] { -1L });
		}
		
		private void ShowTimer() {
			if (timerUI != null) {
				timerUI.Show(true);
				SoundSystem.Instance.PlaySound(Machine.TimerShowSound);
			}
		}

		private void StopTimer() {
			if (timerCoroutine != null) {
				StopCoroutine(timerCoroutine);
				// timerUI is used here with the same null check ShowTimer has.
				if (timerUI != null && timerUI.gameObject.activeSelf) {
					timerUI.Hide();
					SoundSystem.Instance.PlaySound(Machine.TimerHideSound);
				}
				timerCoroutine = null;
			}
		}

		private void StartTimer(float delay = 0f) {
			// Stopping first keeps a single countdown running.
			StopTimer();
			timerCoroutine = StartCoroutine(_StartTimer(delay));
		}
		
		private IEnumerator _StartTimer(float delay) {
			// TimeOut fires 15.5 seconds plus delay after the start: 9.5 s before the timer shows,
			// then six ticks at 0.5, 1.5, 2.5, 3.5, 4.5 and 5.5 s after it, and 0.5 s more.
			yield return new WaitForSeconds(9.5f + delay);
			
			ShowTimer();
			yield return new WaitForSeconds(0.5f);
			SoundSystem.Instance.PlaySound(Machine.TimerTickSound);
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySound(Machine.TimerTickSound);
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySound(Machine.TimerTickSound);
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySound(Machine.TimerTickSound);
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySound(Machine.TimerTickSound);
			yield return new WaitForSeconds(1f);
			SoundSystem.Instance.PlaySound(Machine.TimerTickSound);
			yield return new WaitForSeconds(0.5f);
			TimeOut();
		}
	}
}
