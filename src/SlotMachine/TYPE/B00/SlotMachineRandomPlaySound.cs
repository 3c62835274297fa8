/*
 * Plays randomly chosen clips through SoundSystem in a self-rescheduling chain. Play starts the
 * chain and Stop cancels any pending call.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineRandomPlaySound : MonoBehaviour
    {
        [SerializeField]
        private AudioClip[] sound = null;
        [SerializeField]
        private float min = 2f;
        [SerializeField]
        private float max = 5f;

        public void Play()
        {
            Stop();
            // Stop first drops any pending call, so calling Play twice does not start two chains;
            // the first sound comes after a random delay between min and max.
            Invoke("RandomPlaySound", Random.Range(min, max));
        }

        void RandomPlaySound()
        {
            // With no clips it returns without rescheduling, which ends the chain.
            if (sound.Length <= 0)
            {
                return;
            }

            int rand = Random.Range(0, sound.Length);
            AudioSource source = SoundSystem.Instance.PlaySound(sound[rand]);
            // The clip's length is added to both bounds, so silence follows the clip; for a 1.5s
            // clip with min 2 and max 5, the next one starts 3.5 to 6.5 seconds later.
            Invoke("RandomPlaySound", Random.Range(min + sound[rand].length, max + sound[rand].length));
        }

        public void Stop()
        {
            CancelInvoke("RandomPlaySound");
        }
    }
}
