/*
 * Shows or hides the UI object. The "UI.Open" clip plays only when the object changes from hidden
 * to shown and showingFx is assigned.
 */
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineUI")]
	public class SlotMachineUI : MonoBehaviour
	{
		[SerializeField]
		private Animation showingFx;

		public void Reset()
		{
			gameObject.SetActive(false);
		}

		public void Show(bool show)
		{
			if (show != gameObject.activeSelf)
			{
				gameObject.SetActive(show);

				if (show)
				{
					if (showingFx != null)
					{
						showingFx.Play("UI.Open");
					}
				}
			}
		}
	}
}
