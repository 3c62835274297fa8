/*
 * Passes a slice event on to another object as a Cutting message.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject eventReceiver = null;

        void OnSpriteSliced(object message)
        {
            // DontRequireReceiver means the call is skipped silently when no component on the
            // receiver has a Cutting method.
            eventReceiver.SendMessage("Cutting", SendMessageOptions.DontRequireReceiver);
        }
    }
}
