/*
 * Keeps exactly one of the serialized images visible, picking it at random each time the object is
 * enabled after hiding all of them.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineRandomButtonImage : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] randomImage = null;

        void Awake()
        {
            Reset();
        }

        void Reset()
        {
            for (int i = 0; i < randomImage.Length; ++i)
            {
                CommonTools.SetActive(randomImage[i], false);
            }
        }

        void OnEnable()
        {
            Reset();
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to
            // Length-1 can be chosen; the array needs at least one entry.
            CommonTools.SetActive(randomImage[Random.Range(0, randomImage.Length)], true);
        }
    }
}
