/*
 * Runs one flying target of the slicing bonus game. The stage places it with Initialize while it
 * is held still and launches it with Firing. When SpriteSlicer2D reports a cut, it hides itself,
 * sends OnItemCut to its receiver, scatters its child pieces and slice effect, and destroys them
 * all once the effect ends. If it passes out through an object named Wall instead, it is removed
 * without a cut.
 */
using UnityEngine;

using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineBonusGameItem : MonoBehaviour
    {
        [SerializeField] private GameObject sliceEffect;

        private GameObject eventReceiver;
        private bool trap = false;

        private bool fire = false;

        public bool IsTrap { get { return trap; } }
        private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

        void Awake()
        {
            // The object's name becomes the bonus game's TargetName, the same kind of string
            // SlotMachineBonusGameSlice passes to SpriteSlicer2D.SliceAllSprites as its targetName
            // argument.
            name = Machine.BonusGame.TargetName;
        }

        /// <summary>
        /// Kinematic with zero gravity, the item stays where it is placed until Firing; fire is
        /// reset so any slice reported before launch is ignored.
        /// </summary>
        public void Initialize(GameObject eventReceiver, Vector3 pos, Vector3 rot, Vector3 scale, bool trap)
        {
            this.eventReceiver = eventReceiver;
            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Rigidbody2D>().gravityScale = 0;
            gameObject.transform.localPosition = pos;
            gameObject.transform.localRotation = new Quaternion(rot.x, rot.y, rot.z, 1);
            gameObject.transform.localScale = scale;
            this.trap = trap;

            fire = false;

            gameObject.SetActive(true);
        }

        public void Firing(Vector2 force, float rotate, float gravity)
        {
            fire = true;
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().gravityScale = gravity;
            GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().AddTorque(rotate);

            AudioSource source = SoundSystem.Instance.PlaySound(Machine.FireSound, 0.0f);
        }

        //Called by SpriteSlicer2D As "Message"
        void OnSpriteSliced(object message)
        {
            if (fire == false) return;

            gameObject.SetActive(false);

            eventReceiver.SendMessage("OnItemCut", gameObject);
            SoundSystem.Instance.PlaySound(IsTrap ? Machine.TrapCuttingSound : Machine.ObjCuttingSound, 0.0f);

            if (sliceEffect)
            {
                // The item is already inactive, so the slice effect is moved out under the parent
                // to stay visible.
                sliceEffect.transform.parent = transform.parent;
                sliceEffect.transform.localRotation = new Quaternion(0, 0, 0, 1);
                sliceEffect.SetActive(true);
            }

            SpriteSlicer2DSliceInfo info = message as SpriteSlicer2DSliceInfo;
            Vector2 dirVec = info.SliceExitWorldPosition - info.SliceEnterWorldPosition;
            dirVec.Normalize();
            for (int i = 0, max = transform.childCount; i < max; ++i)
            {
                // Reading child 0 each time works because each Slice call moves that child under
                // the parent, so the next one shifts to index 0. Pieces fly along the cut with an
                // impulse of 2 to 4 units, since the integer Random.Range excludes 5, and spin
                // scaled by the cut's x direction.
                SlotMachineBonusGameSliceItem child = transform.GetChild(0).GetComponent<SlotMachineBonusGameSliceItem>();
                if (child)
                {
                    child.Slice(transform.parent, dirVec * Random.Range(2, 5), dirVec.x * Random.Range(-360f, 360f));
                }
            }

            Animation[] animations = sliceEffect ? sliceEffect.GetComponentsInChildren<Animation>() : null;
            // Cleanup waits for the longest slice-effect clip but never less than 1 second: clips
            // of 0.6 and 1.4 give 1.4, and a lone 0.5 clip gives 1.0.
            float length = 1.0f;
            if (animations != null)
            {
                for (int i = 0; i < animations.Length; ++i)
                {
                    if (animations[i] != null)
                    {
                        length = Mathf.Max( length, animations[i].clip.length );
                    }
                }
            }

            // Invoking by the name Destroy runs the private parameterless method below, which then
            // uses the Object.Destroy overloads.
            Invoke("Destroy", length);
        }

        private void Destroy()
        {
            if (sliceEffect)
            {
                Destroy(sliceEffect);
            }

            Destroy(gameObject);
        }

        void OnTriggerExit2D(Collider2D col)
        {
            if (col.gameObject.name == "Wall")
            {
                // Leaving a Wall collider uncut breaks the combo unless the item is a trap, and
                // the item is removed after 0.7 seconds.
                if (trap == false) Machine.BonusGame.CancelCombo();
                Destroy(gameObject, 0.7f);
            }
        }
    }
}
