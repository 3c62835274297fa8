/*
 * Base for one group of pickable items in a bonus round. The owning game calls Show,
 * SetInteractive, OnResult, Reveal, OnRestore and PlayGame on it. Subclasses supply the pickable
 * count, the result, reveal and restore animations, and Initialize. GetRandomItem and GetPickIndex
 * map between item objects and their positions in items; the random choice skips Selected items.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using App.Models;

namespace SlotMachine.TYPE.G00 {
	public abstract class SlotMachineBonusGameGroup : MonoBehaviour {

		[SerializeField]
		protected List<SlotMachineBonusGameGroupItem> items;
		[SerializeField]
		protected Animation characterFx;

		protected SlotMachineLogic Logic {
			get { return SlotMachineLogic.Instance;}
		}

		protected SlotMachine Machine {
			get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
		}

		protected SlotMachineGRC Server {
			get { return SlotMachineGRC.Instance; }
		}
		/// <summary>Store OnResult() list so Reveal can use this</summary>
		[DefaultValue(null)]
		public List<NamedEntry> CurrentResultItems { get; set; }
		[DefaultValue(0)]
		public int CurrentStrikes { get; set; }
		[DefaultValue(0)]
		public int CurrentStage { get; set; }

		/// <summary>
		/// Clears the stage and strikes and hides the group.
		/// </summary>
		public virtual void Reset() {
			CurrentStage = 0;
			CurrentStrikes = 0;
			this.gameObject.SetActive(false);
		}

		public virtual void Show(bool show) {
			this.gameObject.SetActive(show);
			this.EnableItems(show);
		}

		/// <summary>
		/// Shows each non-null item, then enables or disables it.
		/// </summary>
		public virtual void EnableItems(bool enable) {
			for (int i = 0; i < items.Count; i++) {
				var item = items[i];
				if (item != null) {
					item.Show();
					item.Enable(enable);
				}
			}
		}

		/// <summary>Set Interactive of each item in items list</summary>
		public virtual void SetInteractive(bool value) {
			for (int i = 0; i < items.Count; i++) {
				var item = items[i];
				item.SetInteractive(value);
			}
		}

		/// <summary>Get picking count except Selected item</summary>
		public abstract int GetPickableCount();

		/// <summary>
		/// The integer Random.Range excludes its upper bound, so index falls in [0, count). The
		/// loop returns the index-th unselected item. For example, with A selected and B and C
		/// free, index 1 returns C. It returns null if the list runs out first.
		/// </summary>
		public virtual SlotMachineBonusGameGroupItem GetRandomItem() {
			int index = Random.Range(0, GetPickableCount());

			for (int i = 0; i < items.Count; i++) {
				if (items[i].Selected) continue;
				if (index == 0) return items[i];
				index--;
			}
			return null;
		}

		/// <summary>
		/// Compares by reference and returns -1 when pick is not in items.
		/// </summary>
		public virtual int GetPickIndex(SlotMachineBonusGameGroupItem pick) {
			for (int i = 0; i < items.Count; i++) {
				if (pick == items[i]) return i;
			}
			return -1;
		}

		public abstract IEnumerator Reveal(bool jackpot);
		public abstract IEnumerator OnResult(int index, int stage, List<NamedEntry> resultItems, long accLoot, int accMultiplier, int accStrikes);
		public abstract void OnRestore(int stage, List<NamedEntry> resultItems, long accLoot, int accMultiplier, int accStrikes);

		public abstract void Initialize();

		/// <summary>
		/// Initialize runs only in Playing mode.
		/// </summary>
		public virtual void PlayGame(SlotMachine.PlayMode playmode) {
			if (playmode == SlotMachine.PlayMode.Playing) {
				Initialize();
			}
		}
	}
}
