/*
 * Runs a pick-style bonus round as a Unity component. A result enters through OnResult, which
 * stores the accumulated loot, multiplier and strikes, shows the picked value, waits for the
 * active group's reveal animation, then refreshes the dashboard labels; when the machine state is
 * BG_FINAL it plays the exit and hands control back to the machine. Picks arrive through OnPick,
 * or from the idle timer, which passes a random unselected item to Picking, which subclasses
 * implement. The Interactive setter links group input to that timer. Reset, PlayGame and OnRestore
 * set up the shared values and labels for a fresh, started or resumed round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using App.Models;

namespace SlotMachine.TYPE.G00 {
	/// <summary>
	/// Slot machine bonus game, used \ Bonus game containing groups, \ Winnings. <br/>
	/// SlotMachine base bonus game.
	/// </summary>
	public abstract class SlotMachineBonusGame : MonoBehaviour {

		#region Logic
		/// <summary>
		/// These properties read the singletons on each access; Machine is null whenever the base
		/// instance is not a SlotMachine, because of the as cast.
		/// </summary>
		protected SlotMachineLogic Logic {
			get { return SlotMachineLogic.Instance; }
		}

		protected SlotMachine Machine {
			get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
		}

		protected SlotMachineGRC Server {
			get { return SlotMachineGRC.Instance; }
		}

		protected SlotMachineSound Sound {
			get { return SlotMachineSound.Instance; }
		}
		#endregion

		#region Reset

		/// <summary>
		/// Seconds of idle time before the timer is shown. CurrentTimeout is the delay the next
		/// ResetTimer uses: OnPick restores it to timeout, and OnTimeout lowers it to 1 so later
		/// automatic picks follow quickly.
		/// </summary>
		[SerializeField]
		protected float timeout = 10f;
		protected float CurrentTimeout { get; set; }

		/// <summary>
		/// Clears the accumulated values, puts every label back to "0x", "0" or the strike limit,
		/// resets every group, selects group 0, stops the timer and hides the object. If groups is
		/// empty, SetActiveGroup fails and ActiveGroup keeps its previous value.
		/// </summary>
		public virtual void Reset() {
			var Logic = SlotMachineLogic.Instance;
			AccumulatedLoot = 0;
			AccumulatedMultiplier = 0;
			AccumulatedStrikes = 0;
			CurrentTimeout = timeout;

			if (this.winnings != null) {
				for (int i = 0; i < this.winnings.Length; i++) {
					this.winnings[i].Reset();
				}
			}

			if (this.multiplier != null) {
				for (int i = 0; i < this.multiplier.Length; i++)
					this.multiplier[i].text = "0x";
			}
			if (this.strikes != null) {
				for (int i = 0; i < this.strikes.Length; i++)
					this.strikes[i].text = "0";
			}
			if (this.strikeLimit != null) {
				for (int i = 0; i < this.strikeLimit.Length; i++)
					this.strikeLimit[i].text = Logic.BonusStrikeoutCount.ToString();
			}
			if (this.timer != null) this.timer.Reset();

			for (int i = 0; i < groups.Count; i++)
				this.groups[i].Reset();
			SetActiveGroup(0);
			StopTimer();
			this.gameObject.SetActive(false);
		}
		#endregion

		[SerializeField]
		protected List<SlotMachineBonusGameGroup> groups;

		/// <summary>Current showing group</summary>
		[DefaultValue(null)]
		public SlotMachineBonusGameGroup ActiveGroup { get; set; }

		[DefaultValue(false)]
		public bool Jackpot { get; set; }

		[DefaultValue(0)]
		public long AccumulatedLoot { get; set; }

		[DefaultValue(0)]
		public int AccumulatedMultiplier { get; set; }

		[DefaultValue(0)]
		public int AccumulatedStrikes { get; set; }

		/// <summary>
		/// Returns false and leaves ActiveGroup unchanged on a null list or an out-of-range index;
		/// with 3 groups, index 3 fails.
		/// </summary>
		protected bool SetActiveGroup(int active) {
			if (this.groups == null || active < 0 || active >= this.groups.Count) return false;
			this.ActiveGroup = this.groups[active];
			return true;
		}

		/// <summary>
		/// The reset animation plays only when showing, so hiding leaves showingFx as it is.
		/// </summary>
		public virtual void Show(bool show) {
			this.gameObject.SetActive(show);

			if (this.ActiveGroup != null) this.ActiveGroup.Show(show);
			if (show) {
				if (this.showingFx != null) this.showingFx.Play("BONUS.GAME.Reset");
			}
		}
	
		[SerializeField]
		protected UIMoneySpriteText[] winnings;
		[SerializeField]
		protected UILabel[] multiplier;
		[SerializeField]
		protected UILabel[] strikes;
		[SerializeField]
		protected UILabel[] strikeLimit;
		[SerializeField]
		protected UILabel winningsFx;
		[SerializeField]
		protected UILabel multiplierFx;

		protected bool interactive;
		/// <summary>Toggle for interactivity</summary>
		public virtual bool Interactive {
			get { return this.interactive; }
			// Pushes the flag to the active group. Setting true restarts the countdown from
			// CurrentTimeout, even if it was already true; setting false cancels the countdown and
			// hides the timer.
			set {
				this.interactive = value;

				if (this.ActiveGroup != null) this.ActiveGroup.SetInteractive(value);
				if (this.interactive) {
					ResetTimer();
				} else {
					StopTimer();
				}
			}
		}

		/// <summary>Get the reward</summary>
		public virtual long Reward {
			// For example, loot 500 with multiplier 3 gives 1500; after Reset the multiplier is 0,
			// so the reward is 0.
			get { return this.AccumulatedLoot * this.AccumulatedMultiplier; }
		}

		/// <summary>
		/// Sets the amount on every display, then waits while only the first one is still
		/// animating, so a caller that yields on this waits out that animation.
		/// </summary>
		public virtual IEnumerator UpdateWinnings() {
			if (this.winnings != null && this.winnings.Length > 0) {
				for (int i = 0; i < this.winnings.Length; i++)
					this.winnings[i].Money = this.AccumulatedLoot;

				while (this.winnings[0].IsPlaying) yield return null;
			}
		}

		/// <summary>
		/// Writes the label text and yields one frame; it finishes at once when the array is null
		/// or empty.
		/// </summary>
		public virtual IEnumerator UpdateMultiplier() {
			if (this.multiplier != null && this.multiplier.Length > 0) {
				for (int i = 0; i < this.multiplier.Length; i++)
					this.multiplier[i].text = this.AccumulatedMultiplier + "x";
				yield return null;
			}
		}

		public virtual IEnumerator UpdateStrikes() {
			if (this.strikes != null && this.strikes.Length > 0) {
				for (int i = 0; i < this.strikes.Length; i++)
					this.strikes[i].text = this.AccumulatedStrikes.ToString();
				yield return null;
			}
		}

		/// <summary>
		/// These labels show the value of the single pick, not the accumulated totals.
		/// </summary>
		public virtual void UpdateWinningFx(long reward) {
			if (this.winningsFx != null) this.winningsFx.text = CommonTools.MoneyFormat(reward, MoneyType.Normal, true, false);
		}

		public virtual void UpdateMultiplierFx(long reward) {
			if (this.multiplierFx != null) this.multiplierFx.text = reward + "x";
		}

		/// <summary>
		/// Restores the full timeout before passing the pick on, so a manual pick gives the player
		/// the whole delay again.
		/// </summary>
		protected void OnPick(GameObject pick) {
			this.CurrentTimeout = this.timeout;
			Picking(pick.GetComponent<SlotMachineBonusGameGroupItem>());
		}

		/// <summary>
		/// Handles a chosen item, whether the player or the timeout chose it.
		/// </summary>
		protected abstract void Picking(SlotMachineBonusGameGroupItem item);

		[SerializeField]
		protected Animation dashboardFx;
		[SerializeField]
		protected Animation showingFx;
		[SerializeField]
		protected Animation characterFx;
		
		/// <summary>
		/// Handle when the grid result.
		/// </summary>
		/// <param name="index">Which item should be revealed</param>
		/// <param name="resultItems">Result items containt the number to reveal</param>
		/// <param name="stage">The current stage of this group</param>
		/// <param name="accLoot">The accumulated loot</param>
		/// <param name="accMultiplier">The accumulated multiplier</param>
		/// <param name="accStrikes">The accumulated strikes</param>
		public virtual IEnumerator OnResult(int index, List<NamedEntry> resultItems, int stage, long accLoot, int accMultiplier, int accStrikes) {
			// Category codes matched against item.Category. A category outside these codes skips
			// both switches and updates no effect or dashboard label.
			const int MONEY_SM = 2;
			const int HIKE_UP = 3;
			const int STRIKEOUT = 4;
			const int JACKPOT = 5;

			// Turning input off also stops the timer, so no automatic pick can fire during the
			// reveal.
			this.Interactive = false;
			// Reveal the grid with animation
			// When revealing finished, check update the winning money and multiplier

			this.AccumulatedLoot = accLoot;
			this.AccumulatedMultiplier = accMultiplier;
			this.AccumulatedStrikes = accStrikes;
			// index must be a valid position in resultItems.
			var item = resultItems[index];
			this.Jackpot = item.Category == JACKPOT;
			// Read before the reveal, so the final-result decision uses the state at the time the
			// result arrived.
			var complete = this.Machine.State == BgmTrack.BG_FINAL;

			// Update Winning Fx UI
			switch (item.Category) {
				case MONEY_SM:
				case JACKPOT:
					// The loot effect shows bet times weight; for example, a bet of 100 with
					// weight 5 shows 500. HIKE_UP shows the weight itself, such as "2x".
					this.UpdateWinningFx(Machine.TotalBetMoney * item.Weight);
					break;
				case HIKE_UP:
					this.UpdateMultiplierFx(item.Weight);
					break;
			}

			// Lets the effect labels render before the group's reveal coroutine starts.
			yield return new WaitForEndOfFrame();

			// Update UI
			yield return this.StartCoroutine(this.ActiveGroup.OnResult(index, stage, resultItems, accLoot, accMultiplier, accStrikes));

			// Update dashboard when done revealing
			this.Interactive = !complete;
			// Input comes back, and the timer restarts, only when the round is not complete. Each
			// case plays its dashboard animation and waits for its label update.
			switch (item.Category) {
				case HIKE_UP:
					if (this.dashboardFx != null) this.dashboardFx.Play("BONUS.GAME.Dashboard.Multiplier");
					yield return this.StartCoroutine(this.UpdateMultiplier());
					break;
				case JACKPOT:
					if (this.dashboardFx != null) this.dashboardFx.Play("BONUS.GAME.Dashboard.Jackpot");
					yield return this.StartCoroutine(this.UpdateWinnings());
					break;
				case STRIKEOUT:
					if (this.dashboardFx != null) this.dashboardFx.Play("BONUS.GAME.Dashboard.Strike");
					yield return this.StartCoroutine(this.UpdateStrikes());
					break;
				case MONEY_SM:
					if (this.dashboardFx != null) this.dashboardFx.Play("BONUS.GAME.Dashboard.Loot");
					yield return this.StartCoroutine(this.UpdateWinnings());
					break;
			}

			// Final result: the group reveals the remaining items with the jackpot flag, the exit
			// animation plays, and the machine returns to normal play mode.
			if (complete) {
				yield return this.StartCoroutine(this.ActiveGroup.Reveal(this.Jackpot));

				if (this.showingFx != null) {
					this.showingFx.Play("BONUS.GAME.Exit");
					// The do-while yields at least one frame before it first checks isPlaying.
					do yield return null; while (this.showingFx.isPlaying);
				}
		
				// Notify parent instead
				Machine.OnResult(SlotMachine.PlayMode.Playing);
			}
		}

		/// <summary>
		/// Resumes a saved round: it sets the values, hides the spin UI and reels, plays the
		/// restore animations and restores the chosen group. An invalid group index is logged and
		/// the previous ActiveGroup is kept. Input is enabled only in state BG, and the label
		/// coroutines run without being awaited.
		/// </summary>
		public virtual void OnRestore(int group, int stage, List<NamedEntry> resultItems, long accLoot, int accMultiplier, int accStrikes) {
			this.gameObject.SetActive(true);

			this.AccumulatedLoot = accLoot;
			this.AccumulatedMultiplier = accMultiplier;
			this.AccumulatedStrikes = accStrikes;
		
			if (this.Machine.UISpin != null) this.Machine.UISpin.Show(false);
			if (this.Machine.ReelPlayer != null) this.Machine.ReelPlayer.Show(false);

			if (this.Machine.UIBonusGame != null) this.Machine.UIBonusGame.Run();

			if (this.characterFx != null) characterFx.Play("BONUS.TRANSITION.Restore");
			if (this.showingFx != null) this.showingFx.Play("BONUS.GAME.Restore");

			if (!SetActiveGroup(group)) Debug.LogError("Cannot get the active group index=" + group);
			if (this.ActiveGroup != null) this.ActiveGroup.OnRestore(stage, resultItems, accLoot, accMultiplier, accStrikes);
			this.Interactive = this.Machine.State == BgmTrack.BG;
			var wcoroutine = this.StartCoroutine(UpdateWinnings());
			StartCoroutine(UpdateMultiplier());
			var scoroutine = this.StartCoroutine(UpdateStrikes());

			Machine.PlayMachineFx(BgmTrack.BG);
		}

		/// <summary>
		/// The instructions animation and the group's Initialize run only in Playing mode. The
		/// labels always show the current accumulated values.
		/// </summary>
		public virtual void PlayGame(SlotMachine.PlayMode playmode) {
			this.gameObject.SetActive(true);

			if (playmode == SlotMachine.PlayMode.Playing) {
				if (this.showingFx != null) this.showingFx.Play("BONUS.GAME.Instructions");
			}

			if (this.Machine.UIBonusGame != null) this.Machine.UIBonusGame.Run();

			var wcoroutine = this.StartCoroutine(UpdateWinnings());
			var mcoroutine = this.StartCoroutine(UpdateMultiplier());
			var scoroutine = this.StartCoroutine(UpdateStrikes());

			if (this.ActiveGroup != null) this.ActiveGroup.PlayGame(playmode);
			Machine.PlayBGM(BgmTrack.BG);
		}

		#region Timer

		/// <summary>
		/// Holds the running ShowTimer so StopTimer can cancel it.
		/// </summary>
		protected Coroutine timerCoroutine;
		[SerializeField]
		protected SlotMachineUI timer;

		protected virtual void StopTimer() {
			if (this.timerCoroutine != null) {
				this.StopCoroutine(this.timerCoroutine);
				this.timerCoroutine = null;
			}

			if (this.timer != null) this.timer.Show(false);
		}

		/// <summary>
		/// Stopping first ensures that only one countdown runs at a time.
		/// </summary>
		protected virtual void ResetTimer() {
			this.StopTimer();
			this.timerCoroutine = this.StartCoroutine(this.ShowTimer(this.CurrentTimeout));
		}

		/// <summary>
		/// Waits the delay, shows the timer, waits until its ShowingFx animation ends, then forces
		/// a pick. With no timer, no automatic pick ever happens.
		/// </summary>
		protected virtual IEnumerator ShowTimer(float showDelay) {
			if (this.timer != null) {
				yield return new WaitForSeconds(showDelay);
				this.timer.Show(true);
				do yield return null; while (this.timer.ShowingFx.isPlaying);
				this.OnTimeout();
			}
		}

		/// <summary>
		/// Picks a random unselected item and shortens the next delay to 1 second before handling
		/// it.
		/// </summary>
		protected virtual void OnTimeout() {
			if (this.ActiveGroup == null) return;
			var pick = this.ActiveGroup.GetRandomItem();
			if (pick == null) return;

			this.CurrentTimeout = 1f;
			this.Picking(pick);
		}
		#endregion

		#region Input Event for Testing only
		/// <summary>
		/// The Space key makes a random pick through OnPick, which also restores the full timeout.
		/// </summary>
		protected virtual void Update() {
			if (Input.GetKeyUp(KeyCode.Space)) {
				var pick = this.ActiveGroup.GetRandomItem();
				if (pick != null) this.OnPick(pick.gameObject);
			}
		}
		#endregion

		public virtual void PlaySoundFX(AudioClip sound) {
			AudioSource source = SoundSystem.Instance.PlaySound(sound, 0f, false, false, 1f);
		}
		/// <summary>
		/// Enabling input also starts the timer countdown.
		/// </summary>
		public virtual void TriggerBegin() {
			Interactive = true;
		}
		public virtual void TriggerCharacterAnimation(string clip) {
			if (this.characterFx != null) characterFx.Play(clip);
		}
		public virtual void TriggerPlaySound(AudioClip sound) {
			PlaySoundFX (sound);
		}
	}
}
