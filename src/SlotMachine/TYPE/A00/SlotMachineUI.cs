/*
 * Shows or hides a UI panel. The open animation plays only when Show turns the panel on from
 * hidden.
 */
using UnityEngine;
using SlotMachine.Common;
namespace SlotMachine.TYPE.A00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineUI")]
    public class SlotMachineUI : MonoBehaviour
    {
        [SerializeField]
        private Animation              showingFx;

        public void Reset()
        {
            gameObject.SetActive(false);
        }

        public void Show( bool show )
        {
            // Repeated calls with the current state do nothing, so the open clip is not restarted.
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
