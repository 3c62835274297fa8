/*
 * Drives the bowl cutting target: gauge calls set a spin speed that Update turns into whisk
 * rotation. Rising gauge sections raise the whisk speed and step the dough through Egg and Cocoa,
 * each step playing an insert animation and then colour tweens. Reset and StopAni return the spin
 * and whisk to rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineSpecialGameBowl : SlotMachineSpecialGameCuttingTarget
    {
        [SerializeField]
        private GameObject doughRot = null;
        [SerializeField]
        private GameObject[] doughObj = null;
        [SerializeField]
        private GameObject[] insert = null;
        [SerializeField]
        private DoughColor[] doughColor = null;
        [SerializeField]
        private GameObject chips = null;
        [SerializeField]
        private Animation whiskAni = null;

        /// <summary>
        /// The numeric values are used as indexes into insert, doughColor and
        /// SpecialGameChangeSound, so Normal (-1) never reaches those lookups.
        /// </summary>
        public enum DoughState
        {
            Normal = -1,
            Egg,
            Cocoa,
        }

        private DoughState doughState = DoughState.Normal;
        private bool whisking;
        private float speed;
        /// <summary>
        /// Rotation applied per frame, built up at speed per second and held between 0 and 10.
        /// </summary>
        private float rotTime;

        private SlotMachine Machine
        {
            get
            {
                // The cast yields null when the shared instance is not this slot machine's type.
                return SlotMachineBase.Instance as SlotMachine;
            }
        }

        public override void Reset()
        {
            doughState = DoughState.Normal;
            speed = 0.0f;
            rotTime = 0.0f;
            whisking = false;
            // The clip is started and then given speed 0, so the whisk is held at its first pose
            // until IncreaseGauge sets it moving.
            whiskAni.Play();
            whiskAni[whiskAni.clip.name].speed = 0.0f;

            for (int i = 0; i < insert.Length; ++i)
            {
                CommonTools.SetActive(insert[i], false);
            }

            for (int i = 0; i < doughObj.Length; ++i)
            {
                UISprite obj = doughObj[i].GetComponent<UISprite>();
                // Every dough sprite starts from the Egg entry's starting colours, so
                // doughColor[0].from needs one colour per dough object.
                obj.color = doughColor[0].from[i];
            }

            CommonTools.SetActive(chips, false);
        }

        void Update()
        {
            if (speed != 0.0f)
            {
                // At speed 2 the per-frame rotation climbs from 0 to the cap of 10 in five
                // seconds; at -2 it falls back to 0 at the same rate.
                rotTime += Time.deltaTime * speed;

                if (rotTime > 10.0f)
                {
                    rotTime = 10.0f;
                }
                else if (rotTime <= 0.0f)
                {
                    // Once a decrease has brought the spin to rest, the whisk animation is frozen
                    // and speed is zeroed, so Update does nothing further until the gauge rises
                    // again.
                    if (whisking)
                    {
                        whisking = false;
                        whiskAni[whiskAni.clip.name].speed = 0.0f;
                    }

                    rotTime = 0.0f;
                    speed = 0.0f;
                }

                doughRot.transform.Rotate(rotTime * new Vector3(0f, 0f, -1f));
            }
        }

        IEnumerator ChangeDough()
        {
            SoundSystem.Instance.PlaySound(Machine.SpecialGameChangeSound[(int)doughState]);

            CommonTools.SetActive(insert[(int)doughState], true);

            // The colour change waits until the insert animation finishes, so the dough changes
            // only after the ingredient has gone in.
            while (insert[(int)doughState].GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }

            for (int i = 0; i < doughObj.Length; ++i)
            {
                TweenColor obj = doughObj[i].GetComponent<TweenColor>();
                obj.from = doughColor[(int)doughState].from[i];
                obj.to = doughColor[(int)doughState].to[i];
                obj.Reset();
                obj.enabled = true;
            }

            // Chips show only for the Cocoa state.
            chips.SetActive((doughState == DoughState.Cocoa) ? true : false);
        }

        public override void IncreaseGauge(int gaugeSection)
        {
            speed = 2.0f;

            if (!whisking)
            {
                whisking = true;
                whiskAni[whiskAni.clip.name].speed = 1.0f;
            }
        }

        public override void DecreaseGauge(int gaugeSection)
        {
            speed = -2.0f;
        }

        public override void PlaySectionAni(bool increase, int gaugeSection)
        {
            // Section 0 plays the whisk at normal speed; higher sections use double the section,
            // so section 2 runs it at speed 4.
            whiskAni[whiskAni.clip.name].speed = (gaugeSection >= 1 ? gaugeSection * 2.0f : 1.0f);

            SoundSystem.Instance.PlaySound(Machine.SpecialGameChangeSound[Machine.SpecialGameChangeSound.Length - 1]);

            // Section n plays the clip numbered n+1, for example section 0 plays Speed1.
            GetComponent<Animation>().Play(string.Format("SPECIALGAME.Bowl.Speed{0}", gaugeSection + 1));

            // The state follows section minus one and advances one step per call: with Normal,
            // section 1 gives Egg; with Egg, section 2 gives Cocoa. Section 0, a repeated section,
            // or Cocoa leaves it unchanged.
            if (increase && !(doughState == DoughState.Cocoa || (gaugeSection - 1) == (int)doughState))
            {
                ++doughState;
                StartCoroutine(ChangeDough());
            }
        }

        public override void StopAni(bool end)
        {
            whisking = false;
            whiskAni[whiskAni.clip.name].speed = 0.0f;
            GetComponent<Animation>().Stop();
            rotTime = 0.0f;
            speed = 0.0f;

            // A stop that is not final only halts motion; the final stop also stops the whisk clip
            // and lets the base class finish.
            if (end)
            {
                whiskAni.Stop();
                base.StopAni(end);
            }
        }
    }
}
