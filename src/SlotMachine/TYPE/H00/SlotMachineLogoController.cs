/*
 * Plays a clip on the logo Animation. At Start it picks the clip from the inspector setting: None
 * stops the logo, Default plays the normal clip and Fever plays the fever clip. PlayDefault and
 * PlayFever can be called later to switch clips. Every play goes through PlayAnimation, which does
 * nothing when no Animation is assigned.
 */
using UnityEngine;

namespace SlotMachine.TYPE.H00 {
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineLogoController")]
    public class SlotMachineLogoController : MonoBehaviour, global::SlotMachine.Common.ISlotLogo {
        public enum PlayAutomatically {
            None,
            Default,
            Fever,
        }

        [SerializeField]
        private Animation logo;
        [SerializeField]
        private PlayAutomatically playAutomatically = PlayAutomatically.Default;

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start() {
            if (logo != null) {
                switch (playAutomatically) {
                case PlayAutomatically.None:
                    logo.Stop();
                    break;

                case PlayAutomatically.Default:
                    PlayDefault();
                    break;

                case PlayAutomatically.Fever:
                    PlayFever();
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the logo animation to the fever mode.
        /// </summary>
        public void PlayFever() {
            PlayAnimation("MACHINE.Logo.Fever");
        }

        /// <summary>
        /// Sets the logo animation to the normal mode.
        /// </summary>
        public void PlayDefault() {
            PlayAnimation("MACHINE.Logo");
        }

        /// <summary>
        /// Plays the clip by its name, so the clip names passed in must match clips on the logo
        /// Animation.
        /// </summary>
        protected void PlayAnimation(string clip) {
            if (logo != null) {
                logo.Play(clip);
            }
        }
    }
}
