/*
 * Runs the oven finish round. Reset hides every result child and lights the stop button, and
 * OnClickStop turns the light off after the base stop. OnFinish plays the finish clip, then a
 * coroutine plays the graded result clip once it ends. The returned time covers both clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameOven : SlotMachineSpecialGameFinishTarget
    {
        [SerializeField]
        private GameObject finalResult = null;
        [SerializeField]
        private GameObject buttonLight = null;
        
        void Awake()
        {
            Reset();
        }

        public override void Reset()
        {
            base.Reset();

            for (int i = 0; i < finalResult.transform.childCount; ++i)
            {
                CommonTools.SetActive(finalResult.transform.GetChild(i).gameObject, false);
            }

            CommonTools.SetActive(buttonLight, true);
        }

        public override void OnClickStop()
        {
            base.OnClickStop();

            CommonTools.SetActive(buttonLight, false);
        }

        public override float OnFinish(int finishMultiple)
        {
            base.OnFinish(finishMultiple);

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
                    // A Bad grade is split further: a gauge that last touched Bad-Rare plays Bad1,
                    // and any other collider plays Bad2.
                    if (finishGauge.CollisionObjName == "Bad-Rare")
                    {
                        clipName += "Bad1";
                    }
                    else
                    {
                        clipName += "Bad2";
                    }
                    break;
            }

            finish.Play(finishClipName);
            float clipLen = finish.GetClip(finishClipName).length;

            // The result clip is started only after the finish clip stops, so the two play one
            // after the other rather than together.
            StartCoroutine(ShowReulst(finishMultiple, clipName));

            // The wait returned to the caller is the finish clip length plus the chosen result
            // clip length, matching that sequence.
            return clipLen + finalResult.GetComponent<Animation>().GetClip(clipName).length;
        }

        IEnumerator ShowReulst(int finishMultiple, string clipName)
        {
            while (finish.IsPlaying(finishClipName))
            {
                yield return null;
            }

            finalResult.GetComponent<Animation>().Play(clipName);
            multiple.text = string.Format("X{0}", finishMultiple);
        }

        public override void OnClickTestStop(GameObject obj)
        {
        }
    }
}
