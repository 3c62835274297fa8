/*
 * Fills the pay table popup from SlotMachineLogic.PayTable. Each card label lists its match counts
 * and payouts. The scatter label uses entry 10 with a localized format string. Win-line objects
 * are shown only up to MaxBetLineCount. The table refreshes at Start and again whenever the logic
 * raises InitPayTable, which Awake subscribes to. Reset hides the popup.
 */
using SlotMachine.Common;
using UnityEngine;

namespace SlotMachine.TYPE.H00 {
	[AddComponentMenu ("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachinePayTable")]
	public class SlotMachinePayTable : PopupBase<SlotMachinePayTable>, global::SlotMachine.Common.ISlotPayTable {
		[SerializeField]
		private UILabel[] rewardCards;
		[SerializeField]
		private UILabel rewardScatter;
		[SerializeField]
		private GameObject[] winLines;

		public void Reset() {
			gameObject.SetActive (false);
		}

		#region internal
		private SlotMachineLogic Logic {
			get {
				return SlotMachineLogic.Instance;
			}
		}

		protected override void Awake(){

			base.Awake ();

			// Assert
			if (rewardCards != null && rewardCards.Length <= 0) {
			}

			// Assert
			if (rewardScatter == null) {
			}

			Logic.InitPayTable += InitPayTable;
		}

		protected override void OnDestroy(){
			// Unsubscribes only while the logic reports itself active.
			if (SlotMachineLogic.IsActive) {
				Logic.InitPayTable -= InitPayTable;
			}

			base.OnDestroy ();
		}

		/// <summary>
		/// Refreshes the labels before the base popup start runs.
		/// </summary>
		protected override void Start(){
			UpdatePayTable ();

			base.Start ();
		}

		private void InitPayTable (SlotMachineLogic.PayInfo[] payTable) {
			UpdatePayTable ();
		}

		private void UpdatePayTable(){
			string rewardText = string.Empty;
			int i;
			// Label i shows PayTable[i], so rewardCards must not be longer than PayTable.
			for (i=0; i<rewardCards.Length; i++) {
				rewardText = string.Empty;
				int j;
				// Walks from the highest count down and skips zero payouts, with index j meaning
				// j+1 matching cards. For rewards {0,0,5,20,100} the label reads "5 : 100", "4 :
				// 20", "3 : 5".
				for (j=Logic.PayTable[i].rewards.Length-1; j>=0; j--) {
					if (Logic.PayTable[i].rewards[j] > 0) {
						if (!string.IsNullOrEmpty (rewardText)) {
							rewardText += "\n";
						}
						rewardText += (j + 1).ToString () + " : " + Logic.PayTable [i].rewards [j].ToString ();
					}
				}

				rewardCards[i].text = rewardText;
			}

			rewardText = string.Empty;
			// Entry 10 is the scatter. The localized format receives the card count and then the
			// payout.
			for (i=Logic.PayTable[10].rewards.Length-1; i>=0; i--) {
				if (Logic.PayTable[10].rewards[i] > 0) {
					if (!string.IsNullOrEmpty (rewardText)) {
						rewardText += "\n";
					}
					rewardText += string.Format (SettingSystem.Instance.Localize("SlotMachine.PayTable.Card.10"), i + 1, Logic.PayTable [10].rewards [i].ToString ());
				}
			}

			rewardScatter.text = rewardText;

			for (i=0; winLines != null && i<winLines.Length; i++) {
				CommonTools.SetActive (winLines[i], i < Logic.MaxBetLineCount);
			}
		}
		#endregion
	}
}
