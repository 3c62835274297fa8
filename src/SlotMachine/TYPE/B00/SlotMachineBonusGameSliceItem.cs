/*
 * Flings one cut piece: it moves under the given parent, becomes dynamic with half gravity, gets
 * an impulse and a torque, and is destroyed 1.5 seconds later.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineBonusGameSliceItem : MonoBehaviour
    {
        private Vector3 oldLocalPos;

        public void Slice(Transform parent, Vector2 force, float rotate)
        {
            transform.parent = parent;
            gameObject.SetActive(true);

            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().gravityScale = 0.5f;
            GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().AddTorque(rotate);
            Destroy(gameObject, 1.5f);
        }
	}
}
