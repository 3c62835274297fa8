/*
 * Drives one reel card: its symbol sprite is chosen from its kind, and named clips on its
 * Animation component are played for intro, activate, select, scatter or bonus fever and idle.
 * Each play method returns the clip length so callers can wait for it. Select, MadeScatter and
 * MadeBonus also spawn a per-kind prefab from the machine's reel player and hide the symbol
 * sprite. IdleAnimation starts a separate loop that spawns a per-kind idle prefab and shows it at
 * random intervals in place of the symbol, with an optional fade-out. Reset is a coroutine that
 * restores the card and removes both spawned instances.
 */
using UnityEngine;
using System.Collections;

namespace SlotMachine.TYPE.A00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineCard")]
    public class SlotMachineCard : MonoBehaviour {
        [SerializeField]
        private UISprite background;
        [SerializeField]
        private UISprite symbol;
        [SerializeField]
        private string symbolPrefix = "card.";
        [SerializeField]
        private GameObject selectContainer;
        [SerializeField]
        private GameObject feverContainer;
        [SerializeField]
        private GameObject animationContainer;
        [SerializeField]
        private GameObject idleContainer;

        /// <summary>
        /// Stays -1 until Kind is assigned, and the prefab arrays are indexed by it, so Kind must
        /// be set before Select, MadeScatter, MadeBonus or IdleAnimation.
        /// </summary>
        private int kind = -1;
        private GameObject cardAnimation;
        private GameObject cardIdleAnimation;
        /// <summary>
        /// Idle loop state. PlayCardIdleAnimation sets it, UpdateIdleAnimation reads it, and Reset
        /// clears it.
        /// </summary>
        private float cardIdleAnimationLength = 0f;
        private Coroutine cardIdleAnimationCoroutine;
        /// <summary>
        /// Only filled when the reel player's idle fade-out time is positive at spawn time, and the
        /// fade code checks it for null.
        /// </summary>
        private UISprite[] cardIdleSprite = null;
        private UIMeshBlur blur;

        // ----------------------------------------------------------------

        protected void Awake() {
            if(symbol != null) {
                // Looked up once. If the symbol has no UIMeshBlur, Blur reads false and writes are
                // ignored.
                blur = symbol.gameObject.GetComponent<UIMeshBlur>();
            }
        }

        private SlotMachineLogic Logic {
            get {
                return SlotMachineLogic.Instance;
            }
        }

        private SlotMachine Machine {
            get {
                // Null when the shared base instance is not this SlotMachine type.
                return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine;
            }
        }

        /// <summary>
        /// Each axis is the background's relative size times its local scale, so an x relative size
        /// of 2 with x scale 50 gives a width of 100.
        /// </summary>
        public Vector2 Size {
            get {
                return new Vector2(
                    (this.background.relativeSize.x * this.background.cachedTransform.localScale.x),
                    (this.background.relativeSize.y * this.background.cachedTransform.localScale.y)
                );
            }
        }

        public int Kind {
            get {
                return this.kind;
            }
            set {
                this.kind = value;
                // With the default prefix, kind 3 gives sprite "card.03" and depth 4, so higher
                // kinds draw above lower ones.
                this.symbol.spriteName = this.symbolPrefix + this.kind.ToString("00");
                this.symbol.depth = this.kind + 1;
                // Resizes the sprite to the new image's native size, since images of different
                // kinds may differ in size.
                this.symbol.MakePixelPerfect();
            }
        }

        public UISprite Symbol {
            get {
                return this.symbol;
            }
        }

        public bool Blur {
            get {
                if(this.blur != null) {
                    return this.blur.Blur;
                }
                return false;
            }
            set {
                if(this.blur != null) {
                    this.blur.Blur = value;
                }
            }
        }

        // ----------------------------------------------------------------

        public IEnumerator Reset() {
            // Particle Reset
            ParticleSystem[] particles = this.GetComponentsInChildren<ParticleSystem>(true);
            // The true argument includes inactive children, so effects under hidden containers are
            // cleared too.
            for(int i = 0; i < particles.Length; i++) {
                particles[i].Clear();
            }

            // Idle only restarts the idle clip if it is not already playing.
            this.Idle();

            this.transform.localScale = new Vector3(1f, 1f, 1f);
            this.transform.localRotation = Quaternion.identity;

            // PlayCardAnimation and the idle loop disable the symbol, so it is turned back on
            // here.
            this.symbol.enabled = true;

            if(this.selectContainer != null) {
                this.selectContainer.SetActive(false);
            }

            if(this.feverContainer != null) {
                this.feverContainer.SetActive(false);
            }

            if(this.cardAnimation != null) {
                Destroy(this.cardAnimation);
                this.cardAnimation = null;
            }

            // Stopping the loop first keeps it from toggling the symbol or the idle instance while
            // the card resets.
            if(this.cardIdleAnimationCoroutine != null) {
                this.StopCoroutine(this.cardIdleAnimationCoroutine);
                this.cardIdleAnimationCoroutine = null;
            }

            // The idle instance is destroyed one frame later. It is destroyed only if no new loop
            // was started in that frame, because PlayCardIdleAnimation sets the coroutine field
            // when it spawns a fresh instance.
            yield return null;            
            

            if(this.cardIdleAnimationCoroutine == null) {
                if(this.cardIdleAnimation != null) {
                    Destroy(this.cardIdleAnimation);
                    this.cardIdleAnimation = null;
                }
            }
        }

        /// <summary>
        /// Returns 0 when the Animation component or the clip is missing, so a caller waiting on it
        /// continues at once.
        /// </summary>
        public float ShowIntro() {
            return this.PlayDefaultAnimation("REELPLAYER.Card.Intro");
        }

        public float Activate() {
            return this.PlayDefaultAnimation("REELPLAYER.Card.Activate");
        }

        public void IdleAnimation() {
            this.PlayCardIdleAnimation();
        }

        /// <summary>
        /// The symbol is re-enabled and the idle container hidden first. PlayCardAnimation then
        /// hides the symbol again if a per-kind prefab exists.
        /// </summary>
        public float Select() {
            this.DisableCardIdleAnimation();

            this.PlayCardAnimation();
            return this.PlayDefaultAnimation("REELPLAYER.Card.Select");
        }

        public float MadeScatter() {
            this.PlayCardAnimation();
            return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2");
        }

        public float MadeBonus() {
            this.PlayCardAnimation();
            return this.PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2");
        }

        public float ScatterFever(int count) {
            // The threshold comes from the logic's PayCount for 10. With a threshold of 3, a count
            // of 2 plays clip .0 and counts of 3 or more play clip .1.
            if(count < SlotMachineLogic.Instance.PayCount(10)) {
                return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
            } else {
                return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
            }
        }

        public float BonusFever(int count) {
            // Same split as ScatterFever, using PayCount for 11: counts below it play clip .0,
            // others play clip .1.
            if(count < SlotMachineLogic.Instance.PayCount(11)) {
                return this.PlayDefaultAnimation("REELPLAYER.Card.BonusFever.0");
            } else {
                return this.PlayDefaultAnimation("REELPLAYER.Card.BonusFever.1");
            }
        }

        public void Idle() {
            // If the card has no idle clip, every clip is stopped. Otherwise the idle clip starts
            // at a random time between 0 and its length, so cards started together are out of
            // phase.
            AnimationClip clip = this.GetComponent<Animation>().GetClip("REELPLAYER.Card.Idle");
            if(clip == null) {
                this.GetComponent<Animation>().Stop();
            } else {
                if(this.GetComponent<Animation>().IsPlaying("REELPLAYER.Card.Idle") == false) {
                    this.PlayDefaultAnimation("REELPLAYER.Card.Idle", Random.Range(0f, clip.length));
                }
            }
        }

        // ----------------------------------------------------------------

        public float PlayDefaultAnimation(string name, float start = .0f) {
            if(this.GetComponent<Animation>() == null) {
                return 0f;
            }

            AnimationClip clip = this.GetComponent<Animation>().GetClip(name);
            if(clip == null) {
                return 0f;
            }

            // Play with its default mode stops the other clips on the same layer.
            bool r = this.GetComponent<Animation>().Play(name);
            // A start of exactly 0 leaves the clip at the time Play gives it.
            if(start != 0f) {
                this.GetComponent<Animation>()[name].time = start;
            }

            // Returns the full clip length even when playback started at an offset.
            return clip.length;
        }

        private void PlayCardAnimation() {
            // Clear Exist
            if(this.cardAnimation != null) {
                Destroy(this.cardAnimation);
                this.cardAnimation = null;
            }

            // Looks up the per-kind prefab. If that entry is null, nothing spawns and the symbol
            // stays visible.
            GameObject cardAnimation = this.Machine.ReelPlayer.PrefabCardAnimation[this.Kind];
            if(cardAnimation != null) {
                GameObject parent = (this.animationContainer != null) ? this.animationContainer.gameObject : this.gameObject;

                // Symbol Compentent Disable
                this.symbol.enabled = false;

                // Instantiates the prefab as a child of the container, or of the card itself when
                // no container is set.
                this.cardAnimation = NGUITools.AddChild(parent, cardAnimation);
            }
        }

        private void PlayCardIdleAnimation() {
            // These two early exits leave any previous idle loop and instance untouched. The later
            // exits happen after both are removed, leaving the card with no idle animation.
            if(this.Machine.ReelPlayer.PrefabCardIdleAnimation == null) {
                return;
            }

            if(this.idleContainer == null) {
                return;
            }

            if(this.cardIdleAnimationCoroutine != null) {
                this.StopCoroutine(this.cardIdleAnimationCoroutine);
                this.cardIdleAnimationCoroutine = null;
            }

            if(this.cardIdleAnimation != null) {
                Destroy(this.cardIdleAnimation);
                this.cardIdleAnimation = null;
            }

            // Kinds beyond the end of the idle prefab array get no idle animation.
            if(this.Kind >= this.Machine.ReelPlayer.PrefabCardIdleAnimation.Length) {
                return;
            }

            GameObject preAnimation = this.Machine.ReelPlayer.PrefabCardIdleAnimation[this.Kind];
            if(preAnimation == null) {
                return;
            }

            this.cardIdleAnimation = NGUITools.AddChild(this.idleContainer, preAnimation);
            if(this.Machine.ReelPlayer.CardIdleFadeOutTime > 0f) {
                this.cardIdleSprite = this.cardIdleAnimation.GetComponentsInChildren<UISprite>();
            }
            // The loop waits this long per showing, so the prefab root needs an Animation with a
            // default clip.
            this.cardIdleAnimationLength = this.cardIdleAnimation.GetComponent<Animation>().clip.length;

            // The instance starts hidden, and the loop shows it after the first random wait.
            this.cardIdleAnimation.SetActive(false);
            this.cardIdleAnimationCoroutine = this.StartCoroutine(this.UpdateIdleAnimation());
        }

        /// <summary>
        /// Repeats forever until stopped. Each cycle waits a random interval, shows the idle
        /// instance, hides the symbol for one clip length, and then brings the symbol back while
        /// the instance is faded or hidden.
        /// </summary>
        private IEnumerator UpdateIdleAnimation() {
            // Fade Reset
            if(this.Machine.ReelPlayer.CardIdleFadeOutTime > 0f) {
                if(this.cardIdleSprite != null) {
                    for(int i = 0; i < this.cardIdleSprite.Length; i++) {
                        this.cardIdleSprite[i].color = Color.white;
                    }
                }
            }

            // Wait for random time
            yield return new WaitForSeconds(Random.Range(this.Machine.ReelPlayer.CardIdleIntervalMin, this.Machine.ReelPlayer.CardIdleIntervalMax));

            while(true) {
                // Show Idle
                this.cardIdleAnimation.SetActive(true);

                // The symbol is hidden one frame after the idle instance is activated.
                yield return null;

                // Hide Card
                this.symbol.enabled = false;                

                // Wait for idle animation played
                yield return new WaitForSeconds(this.cardIdleAnimationLength);

                // Show Card
                this.symbol.enabled = true;                

                // Hide Idle
                if(this.Machine.ReelPlayer.CardIdleFadeOutTime > 0f && this.cardIdleSprite != null) {
                    // Alpha runs from 1 down to 0. It drops by frame time divided by the fade
                    // time, so a fade time of 0.5 s at 60 fps takes about 30 frames.
                    float fadeOutTime = 1f;

                    while(fadeOutTime > 0f) {
                        fadeOutTime -= (Time.deltaTime / this.Machine.ReelPlayer.CardIdleFadeOutTime);
                        for(int i = 0; i < this.cardIdleSprite.Length; i++) {
                            this.cardIdleSprite[i].color = new Color(1f, 1f, 1f, fadeOutTime);
                        }

                        yield return null;
                    }

                    // Colors go back to opaque white after hiding, so the next showing starts
                    // fully visible.
                    this.cardIdleAnimation.SetActive(false);

                    // Fade Reset
                    for(int i = 0; i < this.cardIdleSprite.Length; i++) {
                        this.cardIdleSprite[i].color = Color.white;
                    }
                } else {
                    yield return null;

                    this.cardIdleAnimation.SetActive(false);
                }

                // The next wait uses the reel player's min and max interval, read again on every
                // cycle.
                yield return new WaitForSeconds(Random.Range(this.Machine.ReelPlayer.CardIdleIntervalMin, this.Machine.ReelPlayer.CardIdleIntervalMax));
            }
        }

        /// <summary>
        /// Only hides the idle container and shows the symbol. The idle loop coroutine keeps
        /// running.
        /// </summary>
        public void DisableCardIdleAnimation() {
            this.symbol.enabled = true;

            if(this.idleContainer != null) {
                this.idleContainer.SetActive(false);
            }
        }

        /// <summary>
        /// Brings the idle clip back and hides the fever container. Spawned card animations are
        /// left in place.
        /// </summary>
        public void StopFever() {
            this.Idle();

            if(this.feverContainer != null) {
                this.feverContainer.SetActive(false);
            }
        }
    }
}
