/*
 * Turns vertical drag input into a lever rotation about its local x axis, clamped between minAngle
 * and maxAngle. Each amount is measured from the rest rotation captured in Awake. Dragging stops
 * any running return tween and plays lever sounds. Moving past spinEnableAngle arms a spin, which
 * is fired on release if the machine allows it. Release starts the Restore coroutine, which eases
 * the lever back to rest. Every frame the shadow is moved in proportion to the rotation amount.
 */
using System.Collections;
using SlotMachine.Common;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
    public class SlotMachineLever : MonoBehaviour
    {
        [SerializeField] GameObject lever;
        [SerializeField] private Animation leverGuideAni;

        [SerializeField] private GameObject leverShadow;
        /// <summary>
        /// Shadow offset per degree of rotation amount; at 10 degrees the shadow shifts by (1.2,
        /// -18) from its rest position.
        /// </summary>
        [SerializeField] private Vector2 leverShadowMoveFactor = new Vector2(0.12f, -1.8f);
        [SerializeField] private float leverShadowShowAngle = 60;

        private AudioSource leverDownSoundPlayer;
        private AudioSource leverUpSoundPlayer;

        [SerializeField] float dragFactor = 0.34f;
        [SerializeField] float minAngle = -20;
        [SerializeField] float maxAngle = 80;
        [SerializeField] float restoreTime = 1f;
        [SerializeField] iTween.EaseType restoreEasyType = iTween.EaseType.easeOutBack;

        [SerializeField] float spinEnableAngle = 90f;
        bool enableLeverSpin = false;
        
        /// <summary>
        /// Degrees the lever must move past the last down-sound point before the down sound is
        /// started or replayed.
        /// </summary>
        [SerializeField] private float leverDownSoundPlayRotationAmount = 5f;

        private Vector3 leverRotation = Vector3.zero;
        private Vector3 leverShadowPos = Vector3.zero;
        /// <summary>
        /// Rotation at which the down sound was last triggered; it is moved up to the current
        /// rotation on each trigger.
        /// </summary>
        Vector3 leverDownSoundPlayRotation = Vector3.zero;

        private SlotMachine Machine => SlotMachineBase.Instance as SlotMachine;

        void Awake ()
        {
            // Rest rotation, captured once; LeverRotationAmount and Restore both measure against
            // it.
            leverRotation = this.lever.transform.localEulerAngles;
            leverDownSoundPlayRotation = leverRotation;
            if (leverShadow != null)
                leverShadowPos = leverShadow.transform.localPosition;
        }

        private void OnDestroy()
        {
            if (leverDownSoundPlayer != null)
                leverDownSoundPlayer.Stop();

            if (leverUpSoundPlayer != null)
                leverUpSoundPlayer.Stop();
        }

        void Update()
        {
            UpdateLeverShadow();
        }

        /// <summary>
        /// Restore is stopped and started by name, so only one return tween runs at a time. An
        /// armed spin is disarmed on release even when the machine refuses to spin.
        /// </summary>
        void OnPress ( bool isPressed )
        {
            if (isPressed == false)
            {
                StopCoroutine("Restore");
                var coroutine = StartCoroutine("Restore");

                if (enableLeverSpin)
                {
                    if (Machine.IsEnableSpin)
                    {
                        Machine.OnClickSpin();
                        DrareVo.Util.NmVibration.Instance.Vibrate(100L);
                    }

                    enableLeverSpin = false;
                }
            }
        }

        void OnDrag ( Vector2 delta )
        {
            // Any drag hides the guide animation, even when no lever is assigned.
            CommonTools.SetActive(leverGuideAni, false);

            if (this.lever == null)
                return;

            // Dragging cancels the up sound from a previous release, so it can't overlap a new
            // pull.
            if (leverUpSoundPlayer != null)
            {
                leverUpSoundPlayer.Stop();
                leverUpSoundPlayer = null;
            }

            StopCoroutine("Restore");
            // Stops the return tween so it doesn't fight the drag for the lever's rotation.
            iTween.Stop(this.lever);

            Vector3 rot = this.lever.transform.localEulerAngles;

            // Example: delta.y of -10 gives -3.4 degrees; at a screen height of 480 this is scaled
            // by 640/480 to about -4.53.
            float en = delta.y * this.dragFactor;

            // Nexus 4, droid pro size, CGTL
            if ( Screen.height < 640 )
            {
                // Guards the division against a zero screen height.
                if ( Screen.height > 0 )
                {
                    en *= ( 640 / (float)Screen.height );
                }
            }

            rot.x += en;

            // Wrapping maps 350 to -10, so the clamp compares signed angles rather than raw 0 to
            // 360 Euler values.
            rot.x = NGUIMath.WrapAngle(rot.x);
            if ( rot.x < this.minAngle )
            {
                rot.x = this.minAngle;
            }
            if ( rot.x > this.maxAngle )
            {
                rot.x = this.maxAngle;
            }

            this.lever.transform.localEulerAngles = rot;
            
            // 레버 다운 사운드 플레이
            if (delta.y < 0)
            {
                // Only downward drags count, and only after moving more than the threshold since
                // the last trigger, so the sound isn't restarted on every small delta.
                if (LeverDownSoundPlayRotationAmount() > leverDownSoundPlayRotationAmount)
                {

                    if (leverDownSoundPlayer == null)
                    {
                        leverDownSoundPlayer = SoundSystem.Instance.PlaySound(Machine.LeverDownSound, 0.00001f);
                    }
                    else if (!leverDownSoundPlayer.isPlaying)
                    {
                        leverDownSoundPlayer.Play();
                    }
                    leverDownSoundPlayRotation = lever.transform.localEulerAngles;
                }
            }
            
            // The enable-spin sound plays only on the transition into the armed state, not on
            // every drag event past the angle.
            if (LeverRotationAmount() > spinEnableAngle)
            {
                if (enableLeverSpin ==  false)
                {
                    var sound = SoundSystem.Instance.PlaySound(Machine.LeverEnableSpinSound);
                }

                enableLeverSpin = true;
            }
        }

        float LeverRotationAmount ()
        {
            // Absolute difference of wrapped x angles, so rotation in either direction from rest
            // counts; it returns 0 when no lever is set.
            return this.lever != null ? Mathf.Abs(NGUIMath.WrapAngle(this.lever.transform.localEulerAngles.x) - NGUIMath.WrapAngle(this.leverRotation.x)) : 0;
        }

        float LeverDownSoundPlayRotationAmount()
        {
            return this.lever != null ? Mathf.Abs(NGUIMath.WrapAngle(this.lever.transform.localEulerAngles.x) - NGUIMath.WrapAngle(this.leverDownSoundPlayRotation.x)) : 0;
        }

        IEnumerator Restore ()
        {
            if (leverDownSoundPlayer != null)
            {
                leverDownSoundPlayer.Stop();
                leverDownSoundPlayer = null;
            }

            if (lever == null)
                yield break;

            iTween.Stop(lever);
            // Snaps y and z to rest before tweening, so only x is animated back.
            lever.transform.localEulerAngles = new Vector3(lever.transform.localEulerAngles.x, leverRotation.y, leverRotation.z);
            iTween.RotateTo(this.lever, iTween.Hash("islocal", true, "x", this.leverRotation.x, "time", this.restoreTime, "easeType", this.restoreEasyType));

            // 레버가 위로 회전하는 사운드
            if (LeverRotationAmount() > 5)
            {
                if (leverUpSoundPlayer == null)
                    leverUpSoundPlayer = SoundSystem.Instance.PlaySound(Machine.LeverUpSound, 0.00001f);
            }

            // After the tween time, the exact rest rotation is set so the lever ends at rest
            // whatever value the eased tween left.
            yield return new WaitForSeconds(restoreTime);
            lever.transform.localEulerAngles = leverRotation;


        }

        void UpdateLeverShadow()
        {
            if (leverShadow != null)
            {
                var angle = LeverRotationAmount();

                // The shadow is shown and slid only below the show angle; at larger amounts it is
                // hidden.
                if (angle < leverShadowShowAngle)
                {
                    leverShadow.SetActive(true);
                    leverShadow.transform.localPosition = new Vector3(this.leverShadowPos.x + (angle * leverShadowMoveFactor.x),
                                                                      this.leverShadowPos.y + (angle * leverShadowMoveFactor.y),
                                                                      this.leverShadowPos.z);
                }
                else
                {
                    leverShadow.SetActive(false);
                }
            }
        }

    }
}
