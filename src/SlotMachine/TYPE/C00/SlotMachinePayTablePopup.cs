/*
 * Shows the same pay table as a popup, with one label per row. It uses the same event wiring and
 * refresh as the pay table panel, chained with the popup base class's Awake, Start and OnDestroy.
 */
namespace SlotMachine.TYPE.C00
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using global::SlotMachine.Common;
	
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachinePayTablePopup")]
	public class SlotMachinePayTablePopup : PopupBase<SlotMachinePayTablePopup>
	{
		[SerializeField]
		UILabel[] rewardCards;
		
		public void Reset()
		{
			gameObject.SetActive(false);
		}

		private SlotMachineLogic Logic
		{
			get
			{
				return SlotMachineLogic.Instance;
			}
		}
		
		protected override void Awake()
		{
			base.Awake();
			
			Logic.InitPayTable += InitPayTable;
		}
		
		protected override void OnDestroy()
		{
			// Checks IsActive so that unsubscribing never creates a new logic object while the
			// scene tears down.
			if (SlotMachineLogic.IsActive)
			{
				Logic.InitPayTable -= InitPayTable;
			}
			base.OnDestroy();
		}
		
		protected override void Start()
		{
			UpdatePayTable();
			base.Start();
		}

		void InitPayTable(List<int> payTable)
		{
			UpdatePayTable();
		}
		
		void UpdatePayTable()
		{
			for (int i = 0; i < rewardCards.Length; ++i)
			{
				// Stops at the shorter of the label array and the pay table, and skips empty label
				// slots.
				if (i >= Logic.DisplayPayTable.Count)
				{
					break;
				}
				if (rewardCards[i] != null)
				{
					rewardCards[i].text = string.Format(SettingSystem.Instance.Localize("SlotMachine.C00.PayTable." + i), Logic.DisplayPayTable[i]);
				}
			}
		}
	}
}
