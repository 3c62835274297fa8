/*
 * Shows the finish stage, plays the opening animation for the cutting result and hands the final
 * multiplier to its finish target.
 */
using SlotMachine.Common;
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameFinish : MonoBehaviour
    {
        [SerializeField] SlotMachineSpecialGameFinishTarget finishTarget = null;

        public void Reset()
        {
            if(finishTarget != null)
                finishTarget.Reset();

            gameObject.SetActive(false);
        }

        public void Run(int cuttingResult)
        {
            gameObject.SetActive(true);

            // Negative results play no animation; a result of 2 plays SPECIALGAME.Finish.Open2.
            if(cuttingResult >= 0)
            {
                bool Dummy = GetComponent<Animation>().Play(string.Format("SPECIALGAME.Finish.Open{0}", cuttingResult));
            }
        }

        public float GameOver(int finishMultiple)
        {
            return finishTarget.OnFinish(finishMultiple);
        }
    }
}
