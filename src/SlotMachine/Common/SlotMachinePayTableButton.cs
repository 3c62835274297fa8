/*
 * Component type with no members, used to find and load the pay-table button prefab.
 */
using UnityEngine;
using DrareVo.Common;

namespace SlotMachine.Common
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/Common/SlotMachinePayTableButton")]
	public class SlotMachinePayTableButton : MonoBehaviour
	{
	}
}
