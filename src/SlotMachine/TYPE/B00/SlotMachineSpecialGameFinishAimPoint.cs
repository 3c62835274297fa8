/*
 * Moves the aim marker back and forth along x while Run is set and records the name of the last
 * trigger collider it entered, which finish targets read to grade the stop.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameFinishAimPoint : MonoBehaviour
    {
        [SerializeField]
        private float speed = 3.0f;
        private bool left = true;

        public bool Run
        {
            set;
            get;
        }

        public void Reset()
        {
            Run = false;
            left = true;
            // Placing it at the right edge while facing left makes every run start by moving left.
            transform.localPosition = new Vector3(360f, transform.localPosition.y, transform.localPosition.z);
        }

        public string CollisionObjName
        {
            set;
            get;
        }

        void Update()
        {
            if(Run)
            {
                // Direction flips only once the marker reaches or passes plus or minus 360, so it
                // can overshoot by up to one frame's step before turning.
                if(transform.localPosition.x <= -360.0f)
                {
                    left = false;
                }
                else if(transform.localPosition.x >= 360.0f)
                {
                    left = true;
                }

                transform.Translate((left ? Vector3.left : Vector3.right) * Time.deltaTime * speed);
            }
        }

        void OnTriggerEnter(Collider grade)
        {
            // The name persists after the marker leaves, so it is the most recently entered
            // trigger, not necessarily the current one.
            CollisionObjName = grade.name;
        }
    }
}
