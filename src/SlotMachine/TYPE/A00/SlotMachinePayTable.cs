/*
 * Fills the pay table popup from the shared logic's PayTable. Each reward label lists its card's
 * nonzero payouts, from the largest match count down. The scatter label uses a localized format
 * for entry 10. Win-line objects are shown only up to the maximum bet line count. The tables
 * refresh at Start and again whenever the logic raises InitPayTable. The subscription is made in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;

namespace SlotMachine.TYPE.A00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachinePayTable")]
	public class SlotMachinePayTable : PopupBase<SlotMachinePayTable>, global::SlotMachine.Common.ISlotPayTable
	{
		#region inspector members
		[SerializeField] UILabel[]		rewardCards	= null;
		[SerializeField] UILabel		rewardScatter;

		[SerializeField] GameObject[]	winLines = null;
		#endregion
		#region public methods
		public void Reset()
		{
			gameObject.SetActive(false);
		}
		#endregion

		#region private members
		private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
		#endregion
		#region mono methods
		protected override void Awake()
		{
			base.Awake();

			Logic.InitPayTable += InitPayTable;
		}
		protected override void OnDestroy()
		{
			// Unsubscribes only while the logic is still active, so destroying the popup after the
			// logic is gone does not reach for it.
			if (SlotMachineLogic.IsActive) { Logic.InitPayTable -= InitPayTable; }
			base.OnDestroy();
		}
		protected override void Start()
		{
			UpdatePayTable();
			base.Start();
		}
		#endregion
		#region register events
		void InitPayTable(SlotMachineLogic.PayInfo[] payTable)
		{
			UpdatePayTable();
		}
		#endregion
		#region private methods
		void UpdatePayTable()
		{
			string info = string.Empty;
			// PayTable entry i feeds rewardCards label i, so PayTable needs at least as many
			// entries as there are labels, plus an entry 10 for the scatter.
			for (int i = 0; i < rewardCards.Length; i++) {
				info = string.Empty;
				// Index j stands for j+1 matching cards, and zero rewards are skipped; for
				// example, rewards {0,0,5,20,100} give the lines "5 : 100", "4 : 20" and "3 : 5".
				for (int j = Logic.PayTable[i].rewards.Length - 1; j >= 0; j--) {
					if (Logic.PayTable[i].rewards[j] > 0) {
						if (!string.IsNullOrEmpty(info)) { info += "\n"; }
						info += (j + 1) + " : " + Logic.PayTable[i].rewards[j].ToString();
					}
				}
				rewardCards[i].text = info;
			}
			info = string.Empty;
			for (int i = Logic.PayTable[10].rewards.Length - 1; i >= 0; i--) {
				if (Logic.PayTable[10].rewards[i] > 0) {
					if (!string.IsNullOrEmpty(info)) { info += "\n"; }
					// The localized format receives the match count and the reward as its first
					// two arguments.
					info	+= string.Format(SettingSystem.Instance.Localize("SlotMachine.PayTable.Card.10"), i + 1, Logic.PayTable[10].rewards[i].ToString());
				}
			}

			rewardScatter.text = info;

			// Lines at or beyond MaxBetLineCount are hidden, and a null array skips this step.
			for (int i = 0; winLines != null && i < winLines.Length; i++) {
				CommonTools.SetActive(winLines[i], i < Logic.MaxBetLineCount);
			}
		}
		#endregion
	}
}
