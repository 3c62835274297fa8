/*
 * Fills the labels of a pay table panel with localized text built from the logic's
 * DisplayPayTable. It subscribes to the logic's InitPayTable event in Awake, refreshes once in
 * Start and again whenever the table is reassigned.
 */
namespace SlotMachine.TYPE.C00
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using global::SlotMachine.Common;
	
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachinePayTable")]
	public class SlotMachinePayTable : MonoBehaviour
	{
		[SerializeField]
		PayLable[] rewardCards;
		
		public void Reset()
		{
			// Unity calls Reset when the component is added or reset in the editor, so the panel
			// starts hidden.
			gameObject.SetActive(false);
		}

		private SlotMachineLogic Logic
		{
			get
			{
				return SlotMachineLogic.Instance;
			}
		}
		
		void Awake()
		{
			Logic.InitPayTable += InitPayTable;
		}
		
		void OnDestroy()
		{
			if (SlotMachineLogic.IsActive)
			{
				// Checks IsActive first because Instance would create a new logic object during
				// teardown.
				Logic.InitPayTable -= InitPayTable;
			}
		}
		
		void Start()
		{
			UpdatePayTable();
		}

		void InitPayTable(List<int> payTable)
		{
			UpdatePayTable();
		}
		
		void UpdatePayTable()
		{
			for (int i = 0; i < rewardCards.Length; ++i)
			{
				// Rows with no matching pay table value are left unchanged.
				if (i >= Logic.DisplayPayTable.Count)
				{
					break;
				}
				
				if (rewardCards[i].labels != null)
				{
					for (int j = 0; j < rewardCards[i].labels.Length; ++j)
					{
						if (rewardCards[i].labels[j] != null)
						{
							// Row i uses the localization key ending in its index. Example: row 2
							// formats the text for key "SlotMachine.C00.PayTable.2" with
							// DisplayPayTable[2].
							rewardCards[i].labels[j].text = string.Format(SettingSystem.Instance.Localize("SlotMachine.C00.PayTable." + i), Logic.DisplayPayTable[i]);
						}
					}
				}
			}
		}
		
		[System.Serializable]
		public class PayLable
		{
			public UILabel[] labels;
		}
	}
}
