/*
 * Fills a pay table popup from the shared SlotMachineLogic. It subscribes to InitPayTable in Awake
 * and renders in Start, so the labels are built at startup and again whenever the logic raises
 * that event. Each UpdatePayTable pass rewrites the per-card labels, the scatter label and which
 * win-line objects are shown. It unsubscribes in OnDestroy only while the logic singleton is still
 * active.
 */
using System.Extension;
using System.Security.Cryptography;

using UnityEngine;

using SlotMachine.Common;

namespace SlotMachine.TYPE.D00 {
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachinePayTable")]
	public class SlotMachinePayTable : PopupBase<SlotMachinePayTable>, global::SlotMachine.Common.ISlotPayTable {
		[SerializeField] private UILabel[] rewardCards;
		[SerializeField] private UILabel rewardScatter;
		[SerializeField] private GameObject[] winLines;
		/// <summary>
		/// Hides the popup's GameObject. Unity also sends a message with this name when the
		/// component is added or reset in the editor.
		/// </summary>
		public void Reset() {
			this.gameObject.SetActive(false);
		}

		private SlotMachineLogic Logic {
			get {
				return SlotMachineLogic.Instance;
			}
		}

		//--------------------------------------------------------------------------------
		#region ; MonoBehaviour
		//--------------------------------------------------------------------------------
		protected override void Awake() {
			base.Awake();

			Logic.InitPayTable += InitPayTable;
		}
		protected override void OnDestroy() {
			// IsActive is checked first, so teardown does not reach through Instance after the
			// logic is gone.
			if (SlotMachineLogic.IsActive) {
				Logic.InitPayTable -= InitPayTable;
			}
			base.OnDestroy();
		}
		protected override void Start() {
			UpdatePayTable();
			base.Start();
		}
		#endregion
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		#region ; Interface
		//--------------------------------------------------------------------------------
		#endregion
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		#region ; Event Function
		//--------------------------------------------------------------------------------
		private void InitPayTable(SlotMachineLogic.PayInfo[] payTable) {
			// The argument is ignored, because the rebuild reads Logic.PayTable directly.
			UpdatePayTable();
		}
		#endregion
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		#region ; Core Function
		//--------------------------------------------------------------------------------
		private void UpdatePayTable() {
			string payTableText = string.Empty;
			// Label i shows PayTable[i], so the pay table must have at least as many entries as
			// rewardCards.
			for (int i = 0; i < rewardCards.Length; ++i) {
				payTableText = string.Empty;
				// Rewards are walked from last to first, so the highest match count comes first,
				// and index j stands for j+1 matching cards. With rewards {0,0,5,20,100} the label
				// reads 5 : 100, then 4 : 20, then 3 : 5, and zero rewards are skipped.
				for (int j = Logic.PayTable[i].rewards.Length - 1; j >= 0; --j) {
					if (Logic.PayTable[i].rewards[j] > 0) {
						if (string.IsNullOrEmpty(payTableText) == false) {
							payTableText += "\n";
						}
						payTableText += (j+1).ToString() + " : " + Logic.PayTable[i].rewards[j].ToString();
					}
				}
				rewardCards[i].text = payTableText;
			}

			// Scatter와 Wild를 포함
			payTableText = string.Empty;
			// Entry 10 is read separately and formatted through a localized template that takes
			// the count and the reward as its two arguments.
			for (int k = Logic.PayTable[10].rewards.Length - 1; k >= 0; --k) {
				if (Logic.PayTable[10].rewards[k] > 0) {
					if (string.IsNullOrEmpty(payTableText) == false) {
						payTableText += "\n";
					}
					payTableText += string.Format(SettingSystem.Instance.Localize("SlotMachine.PayTable.Card.10"), k+1, Logic.PayTable[10].rewards[k].ToString());
				}
			}
			rewardScatter.text = payTableText;

			// MaxLineCount에 따라 중에 연결은 선은 숨김
			for (int i = 0; winLines != null && i < winLines.Length; ++i) {
				// A line stays visible only while its index is below MaxBetLineCount. With 20 line
				// objects and a maximum of 9, indices 0 to 8 are shown.
				CommonTools.SetActive(winLines[i], i < Logic.MaxBetLineCount);
			}
		}
		#endregion
		//--------------------------------------------------------------------------------
	}
}
