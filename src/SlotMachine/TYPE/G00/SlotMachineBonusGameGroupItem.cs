/*
 * A pickable bonus-game item that holds a payout label, a multiplier label, a button and animation
 * effects, and tracks whether it has been picked (Selected) or hidden (Hidden). Enable(true)
 * resets both flags and plays a setup clip. Show, Hide and Reveal then change its state at once.
 * The coroutines Payout, Multiplier, Strike and Jackpot each turn off the button, mark the item
 * selected, play a named clip and wait for that clip to stop before calling Enable(false). Each
 * coroutine stores its playsound argument in PlaySound, which later calls to PlaySoundFX or
 * TriggerPlaySound check before playing anything.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;

namespace SlotMachine.TYPE.G00 {
    public class SlotMachineBonusGameGroupItem : MonoBehaviour {

        #region PROPERTIES

        protected SlotMachineLogic Logic {
            get { return SlotMachineLogic.Instance; }
        }

        /// <summary>
        /// Payout and Jackpot read TotalBetMoney through this cast of the shared base instance.
        /// </summary>
        protected SlotMachine Machine {
            get { return SlotMachineBase.Instance as SlotMachine; }
        }

        /// <summary>
        /// Set by Reveal and every coroutine, and cleared only by Enable(true); while it is true,
        /// SetInteractive keeps the button off.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool Selected { get; set; }

        /// <summary>
        /// Set by Hide and Strike, and cleared by Show and Enable(true); when it is already true,
        /// Hide and Reveal skip their labels and effects.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool Hidden { get; set; }

        [System.ComponentModel.DefaultValue(false)]
        public bool PlaySound { get; set; }

        #endregion

        #region UNITY INTERFACES

        [SerializeField]
        protected UILabel payout;

        [SerializeField]
        protected UILabel multiplier;

        [SerializeField]
        protected GameObject button;

        [SerializeField]
        protected Animation showingFx;

        [SerializeField]
        protected GameObject hidingFx;

        /// <summary>
        /// Start time inside the setup clip, so a larger value skips more of the clip's beginning.
        /// </summary>
        [SerializeField]
        protected float setupDelay;

        #endregion

        #region EVENT TRIGGERS

        public void SetInteractive(bool value) {
            // A picked or hidden item stays off whatever value is passed; for example, Selected
            // true with value true still disables the button.
            this.EnableButton(this.Selected || this.Hidden ? false : value);
        }

        public void EnableButton(bool enable) {
            if (this.button != null)
                SlotMachineTools.EnableButton(this.button, enable);
        }

        /// <summary>
        /// Only Enable(true) resets the flags and replays setup from setupDelay; Enable(false) just
        /// turns off the button, so an item that finished a coroutine stays Selected.
        /// </summary>
        public void Enable(bool enable) {
            this.EnableButton(enable);

            if (enable) {
                this.Selected = false;
                this.Hidden = false;

                if (this.showingFx != null) {
                    this.showingFx["BONUS.GAME.Item.Setup"].time = this.setupDelay;
                    this.showingFx.Play("BONUS.GAME.Item.Setup");
                }
            }
        }

        public void Show() {
            this.gameObject.SetActive(true);
            this.Hidden = false;
        }

        public void Hide() {
            this.EnableButton(false);

            // Repeated Hide calls play the hide effects only once, but the button is disabled and
            // Hidden is set on every call.
            if (!this.Hidden) {
                if (this.showingFx != null) {
                    this.showingFx.Play("BONUS.GAME.Item.Hide");
                }

                // Optional game object.
                if (this.hidingFx != null) {
                    // Particle fx.
                    if (this.hidingFx.GetComponent<ParticleSystem>() != null) {
                        this.hidingFx.GetComponent<ParticleSystem>().Play();
                    }
                    // Animation fx.
                    if (this.hidingFx.GetComponent<Animation>() != null) {
                        this.hidingFx.GetComponent<Animation>().Play();
                    }
                }
            }

            this.Hidden = true;
        }

        public void Reveal(string value) {
            this.EnableButton(false);

            // The same string goes to both labels; on a hidden item only the button and Selected
            // change.
            if (!this.Hidden) {
                if (this.payout != null) {
                    this.payout.text = value;
                }

                if (this.multiplier != null) {
                    this.multiplier.text = value;
                }

                if (this.showingFx != null) {
                    this.showingFx.Play("BONUS.GAME.Item.Reveal");
                }
            }

            this.Selected = true;
        }

        public void StopAnimation() {
            if (this.showingFx != null)
                this.showingFx.Stop();
        }

        public IEnumerator Payout(int reward, bool show, bool playsound) {
            this.EnableButton(false);
            this.Selected = true;

            if (this.payout != null) {
                // The reward is scaled by the total bet, so reward 5 with TotalBetMoney 20 shows
                // 100 formatted as money.
                this.payout.text = CommonTools.MoneyFormat(this.Machine.TotalBetMoney * reward, MoneyType.Normal);
            }

            if (this.showingFx != null) {
                // Simplify script execution.
                this.PlaySound = playsound;

                // Show/Hide display.
                this.showingFx.Play(show ? "BONUS.GAME.Item.Payout.Show" : "BONUS.GAME.Item.Payout.Hide");

                // Waiting for animation to stop.
                while (this.showingFx.isPlaying) {
                    // Waits one frame per pass, so the caller's yield resumes only after the clip
                    // stops; if Play started nothing, isPlaying is false and the loop ends at
                    // once.
                    yield return null;
                }
            }

            // Leaves Selected true, so SetInteractive keeps this item off until Enable(true).
            this.Enable(false);
        }

        public IEnumerator Multiplier(int reward, bool show, bool playsound) {
            this.EnableButton(false);
            this.Selected = true;

            if (this.multiplier != null) {
                // The multiplier is shown as the bare number plus x, so reward 3 displays 3x.
                this.multiplier.text = reward + "x";
            }

            if (this.showingFx != null) {
                // Simplify script execution.
                this.PlaySound = playsound;

                // Show/Hide display.
                bool exec = this.showingFx.Play(show ? "BONUS.GAME.Item.Multiplier.Show" : "BONUS.GAME.Item.Multiplier.Hide");

                // Waiting for animation to stop.
                while (this.showingFx.isPlaying) {
                    yield return null;
                }
            }

            this.Enable(false);
        }

        public IEnumerator Strike(bool show, bool playsound) {
            this.EnableButton(false);
            this.Selected = true;
            // Strike also marks the item hidden, so later Hide or Reveal calls skip their effects.
            this.Hidden = true;

            if (this.showingFx != null) {
                // Simplify script execution.
                this.PlaySound = playsound;

                // Show/Hide display.
                bool exec = this.showingFx.Play(show ? "BONUS.GAME.Item.Strike.Show" : "BONUS.GAME.Item.Strike.Hide");

                // Waiting for animation to stop.
                while (this.showingFx.isPlaying) {
                    yield return null;
                }
            }

            this.Enable(false);
        }

        public IEnumerator Jackpot(int reward, bool show, bool playsound) {
            this.EnableButton(false);
            this.Selected = true;

            if (this.payout != null) {
                this.payout.text = CommonTools.MoneyFormat(this.Machine.TotalBetMoney * reward, MoneyType.Normal);
            }

            if (this.showingFx != null) {
                // Simplify script execution.
                this.PlaySound = playsound;

                // Show/Hide display.
                bool exec = this.showingFx.Play(show ? "BONUS.GAME.Item.Jackpot.Show" : "BONUS.GAME.Item.Jackpot.Hide");

                // Waiting for animation to stop.
                while (this.showingFx.isPlaying) {
                    yield return null;
                }
            }

            this.Enable(false);
        }

        /// <summary>
        /// Plays only when the last coroutine run on this item was given playsound true.
        /// </summary>
        public void PlaySoundFX(AudioClip sound) {
            if (this.PlaySound)
                SoundSystem.Instance.PlaySound(sound);
        }

        /// <summary>
        /// Same gate as PlaySoundFX, which it calls directly.
        /// </summary>
        public void TriggerPlaySound(AudioClip sound) {
            this.PlaySoundFX(sound);
        }

        #endregion
    }
}
