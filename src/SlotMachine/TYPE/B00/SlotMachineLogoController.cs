/*
 * Plays the slot machine logo animation. On Start it stops the logo, plays the default clip or
 * plays the fever clip, as chosen in the inspector. Other code can later switch between the two
 * clips through PlayDefault and PlayFever.
 */
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
    public class SlotMachineLogoController : MonoBehaviour, global::SlotMachine.Common.ISlotLogo
    {
        public enum PlayAutomatically
        {
            None = 0,

            Default = 1,

            Fever = 2
        }

        [SerializeField]
        private Animation logo = null;

        [SerializeField]
        private PlayAutomatically playAutomatically = PlayAutomatically.Default;

        private void Start()
        {
            if (this.logo != null)
            {
                switch (this.playAutomatically)
                {
                    case PlayAutomatically.None:
                        this.logo.Stop();

                        break;
                    case PlayAutomatically.Default:
                        this.PlayDefault();

                        break;
                    case PlayAutomatically.Fever:
                        this.PlayFever();

                        break;
                }
            }
        }

        public void PlayFever()
        {
            this.PlayAnimation("MACHINE.Logo.Fever");
        }

        public void PlayDefault()
        {
            this.PlayAnimation("MACHINE.Logo");
        }

        /// <summary>
        /// When no Animation is assigned this does nothing, so PlayDefault and PlayFever are
        /// harmless on a machine without a logo.
        /// </summary>
        protected void PlayAnimation(string clip)
        {
            if (this.logo != null)
            {
                this.logo.Play(clip);
            }
        }
    }
}
