/*
 * Sets a local position when created and removes its own GameObject when asked.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameBlood : MonoBehaviour
    {
        public void Initialize(Vector3 pos)
        {
            transform.localPosition = pos;
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
