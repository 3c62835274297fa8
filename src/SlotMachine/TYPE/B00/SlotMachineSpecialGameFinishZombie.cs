/*
 * Runs the zombie finish round: enabling it places the target gauge at a random x, starts the aim
 * marker and shows the attack object. OnClickStop stops the marker, grades the hit from the
 * collider name it last touched and sends the grade over the network. OnFinish then plays the
 * matching result effect and shows the multiplier.
 */
using UnityEngine;
using App.Models;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameFinishZombie : SlotMachineSpecialGameFinishTarget
    {
        [SerializeField]
        private float minX = -210.0f;
        [SerializeField]
        private float maxX = 210.0f;

        [SerializeField]
        private Animation finalResultFx = null;
        [SerializeField]
        private GameObject attack = null;
        [SerializeField]
        private Transform gauge = null;
        [SerializeField]
        private SlotMachineSpecialGameFinishAimPoint aimPoint = null;

        void Awake()
        {
            Reset();
        }

        public override void OnEnable()
        {
            if (gauge != null)
            {
                // Random.Range with float bounds includes both ends, so the gauge lands anywhere
                // from minX to maxX; Awake's Reset has already placed it once.
                gauge.localPosition = new Vector3(Random.Range(minX, maxX), gauge.localPosition.y, gauge.localPosition.z);
            }

            if (aimPoint != null)
            {
                aimPoint.Run = true;
            }

            if (attack != null)
            {
                attack.SetActive(true);
            }
        }

        public override void Reset()
        {
            base.Reset();

            if (gauge != null)
            {
                gauge.localPosition = new Vector3(Random.Range(minX, maxX), gauge.localPosition.y, gauge.localPosition.z);
            }

            if (aimPoint != null)
            {
                aimPoint.Reset();
            }
        }

        public override void OnClickStop()
        {
            CommonTools.SetEnable(stopButton, false);
            aimPoint.Run = false;

            // Only colliders named exactly Perfect or Good earn those grades; any other name, or
            // none, counts as Bad.
            switch (aimPoint.CollisionObjName)
            {
                case "Perfect":
                    result = Result.Perfect;
                    break;
                case "Good":
                    result = Result.Good;
                    break;
                default:
                    result = Result.Bad;
                    break;
            }

            TimerState q = new TimerState();
            // The grade is sent as its enum value in the Ticks field, using group QBONUS and
            // message id 13.
            q.Ticks = (int)result;

            if (false == GameNetwork.Send(GroupId.QBONUS, 13u, q))
            {
                
            }
        }

        /// <summary>
        /// Returns the result effect's clip length, not the base value, so the caller waits for the
        /// effect clip to end.
        /// </summary>
        public override float OnFinish(int finishMultiple)
        {
            float clipLen = base.OnFinish(finishMultiple);

            string clipName = "SPECIALGAME.Result.";

            switch (result)
            {
                case Result.Good:
                    clipName += "Good";
                    break;
                case Result.Perfect:
                    clipName += "Perfect";
                    break;
                default:
                    clipName += "Bad";
                    break;
            }

            if (attack != null)
            {
                attack.SetActive(false);
            }

            finalResultFx.Play(clipName);
            // A multiplier of 3 is shown as X3.
            multiple.text = string.Format("X{0}", finishMultiple);

            return finalResultFx.GetClip(clipName).length;
        }

        public override void OnClickTestStop(GameObject obj)
        {
           
        }
    }
}
