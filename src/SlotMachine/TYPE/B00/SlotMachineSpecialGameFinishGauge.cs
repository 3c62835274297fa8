/*
 * Drives a gauge bar whose scale swings back and forth along one axis between gaugeMin and
 * gaugeMax on every frame while the bar-move sound plays. Stop freezes the bar and silences the
 * sound. OnTriggerEnter records the name of the last collider the gauge entered in
 * CollisionObjName.
 */
using SlotMachine.Common;
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameFinishGauge : MonoBehaviour
    {
        [SerializeField] Transform movingGauge = null;
        [SerializeField] float gaugeMin = 43;
        [SerializeField] float gaugeMax = 380;
        [SerializeField] float maxGaugeSpeed = 13;
        [SerializeField] Type type = Type.Vertical;

        /// <summary>
        /// Read only in OnEnable to set the sound's pitch, so Reset's value of 1.6 takes effect at
        /// the next enable.
        /// </summary>
        public float pitch = 0.4f;

        private bool increase = true;

        public bool IsVertical { get { return type == Type.Vertical; } }

        private bool moveGauge = true;

        private SlotMachine Machine { get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; } }

        public string CollisionObjName { get; set; }

        private AudioSource barMovePlayer;

        public void Reset()
        {
            increase = true;
            moveGauge = true;
            pitch = 1.6f;

            if(type == Type.Vertical)
                movingGauge.localScale = new Vector3(movingGauge.localScale.x, gaugeMin, movingGauge.localScale.z);
            else
                movingGauge.localScale = new Vector3(gaugeMin, movingGauge.localScale.y, movingGauge.localScale.z);                
        }

        void OnEnable()
        {
            barMovePlayer = SoundSystem.Instance.PlaySound(Machine.SpecialGameBarMoveSound, 0.0f, true);

            if(barMovePlayer != null)
                barMovePlayer.pitch = pitch;
        }

        void OnDisable()
        {
            if(barMovePlayer != null)
                SoundSystem.Instance.StopSound(barMovePlayer);
        }

        void Update()
        {
            if(moveGauge)
            {
                // Vertical bars animate localScale.y and Horizontal bars animate localScale.x.
                float gaugeScale = type == Type.Vertical ? movingGauge.localScale.y : movingGauge.localScale.x; 

                // Steps are a fixed amount per frame rather than per second, and the direction
                // flips only after a bound is passed. With the defaults, 43 + 26 × 13 = 381
                // overshoots 380, and then 26 steps down return to 43.
                if(increase)
                {
                    gaugeScale += maxGaugeSpeed;
                    if(gaugeScale >= gaugeMax)
                        increase = false;
                }
                else
                {
                    gaugeScale -= maxGaugeSpeed;
                    if(gaugeScale <= gaugeMin)
                        increase = true;
                }

                if(type == Type.Vertical)
                    movingGauge.localScale = new Vector3(movingGauge.localScale.x, gaugeScale, movingGauge.localScale.z);                
                else
                    movingGauge.localScale = new Vector3(gaugeScale, movingGauge.localScale.y, movingGauge.localScale.z);
            }
        }

        public void Stop()
        {
            moveGauge = false;

            if(barMovePlayer != null)
                SoundSystem.Instance.StopSound(barMovePlayer);
        }

        /// <summary>
        /// Only the name is kept, and Reset does not clear it, so it holds the last collider
        /// entered until another trigger replaces it.
        /// </summary>
        void OnTriggerEnter(Collider grade)
        {
            CollisionObjName = grade.gameObject.name;
        }

        public enum Type
        {
            Horizontal = 0,
            Vertical = 1
        }
    }
}
