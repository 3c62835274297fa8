/*
 * Drives one reel card's visuals: the symbol sprite chosen by Kind, named clips on the card's
 * Animation component, and spawned prefab effects for selection and idle flourishes. Each
 * clip-playing method returns the clip length, or 0 if the clip is missing, so callers can wait
 * that long. Prefabs come from the machine's ReelPlayer, indexed by Kind, so Kind must be set
 * before Select, MadeScatter, MadeBonus or IdleAnimation. Spawned effects are tracked in fields
 * and destroyed by Reset or by the next spawn, which also re-enables the symbol these effects
 * hide.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;

namespace SlotMachine.TYPE.H00
{
    [AddComponentMenu ("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineCard")]
    public class SlotMachineCard : MonoBehaviour
	{
		#region Private

		[SerializeField] private UISprite background;

        [SerializeField] private UISprite symbol;
		[SerializeField] private string symbolPrefix = "card.";

		[SerializeField] private GameObject selectContainer;
		[SerializeField] private GameObject feverContainer;
		[SerializeField] private GameObject animationContainer;

        [SerializeField] private GameObject idleContainer;
        /// <summary>
        /// Effect spawned by PlayCardAnimation; it replaces the symbol sprite while alive.
        /// </summary>
        private GameObject cardAnimation = null;

        private GameObject cardIdleAnimation = null;
        /// <summary>
        /// Length of the idle prefab's default clip, used as how long the symbol stays hidden per
        /// idle cycle.
        /// </summary>
        private float cardIdleAnimationLength;
        private Coroutine cardIdleAnimationCoroutine = null;
        /// <summary>
        /// Filled only when CardIdleFadeOutTime is positive; these sprites have their alpha faded
        /// after each idle cycle.
        /// </summary>
        private UISprite[] cardIdleSprite = null;
        private UIMeshBlur blur;

        protected void Awake()
		{
			// Cached here because the Blur property only reads or writes the blur when this
			// component exists.
			if(symbol != null) blur = symbol.gameObject.GetComponent<UIMeshBlur>();
		}

		private SlotMachineLogic Logic
		{
			get
			{
				return SlotMachineLogic.Instance;
			}
		}
		private SlotMachine Machine
		{
			get
			{
				return SlotMachineBase.Instance as SlotMachine;
			}
		}


		#endregion

		#region Public

		public Vector2 Size
		{
			get
			{
				// Background size in local units, e.g. relativeSize (1,1) with scale (120,160)
				// gives (120,160).
				return new Vector2(background.relativeSize.x * background.cachedTransform.localScale.x,
				                   background.relativeSize.y * background.cachedTransform.localScale.y);
			}
		}

		public int Kind
		{
			get
			{
				return kind;
			}
			set
			{
				kind = value;
				// Builds the sprite name from the prefix and a two-digit kind, e.g. kind 3 gives
				// "card.03" with depth 4, so higher kinds draw above lower ones.
				symbol.spriteName = symbolPrefix + kind.ToString("00");
				symbol.depth = kind + 1;
				symbol.MakePixelPerfect();
			}
		}
		private int kind = -1;

		public UISprite Symbol
		{
			get
			{
				return symbol;
			}
		}

		public bool Blur
		{
			get
			{
				if(blur != null) return blur.Blur;
				return false;
			}
			set
			{
				if(blur != null)
				{
					blur.Blur = value;
				}
			}
		}

		/// <summary>
		/// Coroutine that returns the card to its resting state; it takes one frame, after which
		/// the idle effect object is destroyed.
		/// </summary>
		public IEnumerator Reset()
		{
			// Passing true also clears particle systems on inactive children.
			ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
			for(int i = 0; i < particleSystems.Length; ++i)
			{
				particleSystems[i].Clear();
			}
            Idle();

            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localRotation = Quaternion.identity;
			symbol.enabled = true;
			if(selectContainer != null) selectContainer.SetActive(false);
			if(feverContainer != null) feverContainer.SetActive(false);
			if(cardAnimation != null)
			{
				Destroy(cardAnimation);
				cardAnimation = null;
			}
            if (cardIdleAnimationCoroutine != null)
            {
                StopCoroutine(cardIdleAnimationCoroutine);
                cardIdleAnimationCoroutine = null;
            }

            yield return 0;

            if (cardIdleAnimationCoroutine == null)
            {
                if (cardIdleAnimation != null)
                {
                    Destroy(cardIdleAnimation);
                    cardIdleAnimation = null;
                }
            }
        }

		public float ShowIntro()
		{
			return PlayDefaultAnimation("REELPLAYER.Card.Intro");
		}

		public float Activate()
		{
			return PlayDefaultAnimation("REELPLAYER.Card.Activate");
		}

		public void IdleAnimation()
		{
			PlayCardIdleAnimation();
		}

		public float Select()
		{
            DisableCardIdleAnimation();

            PlayCardAnimation();
			return PlayDefaultAnimation("REELPLAYER.Card.Select");
		}

		public float MadeScatter()
		{
            PlayCardAnimation();
			return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.2");
		}

		public float MadeBonus()
		{
            PlayCardAnimation();
			return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.2");
		}

		/// <summary>
		/// Picks variant 0 while count is below PayCount(10) and variant 1 once it reaches it.
		/// </summary>
		public float ScatterFever(int count)
		{
			if(count < SlotMachineLogic.Instance.PayCount(10))
			{
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
			}
			else
			{
				return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
			}
		}

		/// <summary>
		/// Same split as ScatterFever, using PayCount(11).
		/// </summary>
		public float BonusFever(int count)
		{
			if(count < SlotMachineLogic.Instance.PayCount(11))
			{
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.0");
			}
			else
			{
				return PlayDefaultAnimation("REELPLAYER.Card.BonusFever.1");
			}
		}

		/// <summary>
		/// Stops all clips if the card has no idle clip; otherwise starts it only when not already
		/// playing, at a random time so cards sharing the clip play out of phase.
		/// </summary>
		public void Idle()
		{
			AnimationClip clip = GetComponent<Animation>().GetClip("REELPLAYER.Card.Idle");
			if(clip == null)
			{
				GetComponent<Animation>().Stop();
			}
			else
			{
				if(!GetComponent<Animation>().IsPlaying("REELPLAYER.Card.Idle"))
				{
					float length = PlayDefaultAnimation("REELPLAYER.Card.Idle", Random.Range(0, clip.length));
				}
			}
		}

		/// <summary>
		/// Returns the full clip length even when start is past zero, and 0 when the Animation
		/// component or the named clip is missing.
		/// </summary>
		public float PlayDefaultAnimation(string name, float start = 0.0f)
		{
			if(GetComponent<Animation>() == null) return 0.0f;

			AnimationClip clip = GetComponent<Animation>().GetClip(name);
			if(clip == null)
			{
				return 0.0f;
			}

            bool play = GetComponent<Animation>().Play(name);

			// Time is set after Play because Play starts the clip from its beginning.
			if(start != 0.0f) GetComponent<Animation>()[name].time = start;

			return clip.length;
		}

		
		#region Private

		/// <summary>
		/// Replaces any earlier effect, then spawns the prefab for the current Kind under
		/// animationContainer, or under the card itself, and hides the symbol.
		/// </summary>
		private void PlayCardAnimation()
		{
			if(cardAnimation != null)
			{
				Destroy(cardAnimation);
				cardAnimation = null;
			}
			
			GameObject prefab = Machine.ReelPlayer.PrefabCardAnimation[Kind];
			
			if(prefab != null)
			{
                GameObject parent;
                if (animationContainer != null)
                {
                    parent = animationContainer.gameObject;
                }
                else
                {
                    parent = gameObject;
                }

                symbol.enabled = false;
				cardAnimation = NGUITools.AddChild (parent, prefab);
            }
		}

        /// <summary>
        /// Restarts the idle flourish: stops the running loop, destroys the old instance, and
        /// leaves no effect if the Kind has no prefab.
        /// </summary>
        private void PlayCardIdleAnimation()
        {
			if(Machine.ReelPlayer.PrefabCardIdleAnimation == null) return;
			if(idleContainer == null) return;

			if(cardIdleAnimationCoroutine != null)
            {
                StopCoroutine(cardIdleAnimationCoroutine);
                cardIdleAnimationCoroutine = null;
            }

            if (cardIdleAnimation != null)
            {
                Destroy(cardIdleAnimation);
                cardIdleAnimation = null;
            }

            if (Kind >= Machine.ReelPlayer.PrefabCardIdleAnimation.Length) return;
            GameObject prefab = Machine.ReelPlayer.PrefabCardIdleAnimation[Kind];

            if (prefab == null) return;

            cardIdleAnimation = NGUITools.AddChild(idleContainer, prefab);
            if (Machine.ReelPlayer.CardIdleFadeOutTime > 0.0f) cardIdleSprite = cardIdleAnimation.GetComponentsInChildren<UISprite>();
            cardIdleAnimationLength = cardIdleAnimation.GetComponent<Animation>().clip.length;
            // Kept inactive until the loop's first random delay has passed.
            cardIdleAnimation.SetActive(false);

            cardIdleAnimationCoroutine = StartCoroutine(UpdateIdleAnimation());
        }

        /// <summary>
        /// Loops forever until stopped: wait a random interval, show the effect and hide the symbol
        /// for one clip length, then fade or simply hide the effect.
        /// </summary>
        private IEnumerator UpdateIdleAnimation()
        {
            if (Machine.ReelPlayer.CardIdleFadeOutTime > 0.0f)
            {
                if (cardIdleSprite != null)
                {
                    // Makes the sprites fully opaque before the first showing.
                    for (int i = 0; i < cardIdleSprite.Length; ++i) cardIdleSprite[i].color = Color.white;
                }
            }

            yield return new WaitForSeconds(Random.Range(Machine.ReelPlayer.CardIdleIntervalMin, Machine.ReelPlayer.CardIdleIntervalMax));
            while (true)
            {
                cardIdleAnimation.SetActive(true);
                // Symbol is hidden one frame after the effect is activated, so the card is never
                // left blank for a frame.
                yield return null;
                symbol.enabled = false;
                yield return new WaitForSeconds(cardIdleAnimationLength);
                symbol.enabled = true;

                if (Machine.ReelPlayer.CardIdleFadeOutTime > 0.0f && cardIdleSprite != null)
                {
                    float t = 1.0f;
                    while (t > 0.0f)
                    {
                        // Alpha falls from 1 to 0 over CardIdleFadeOutTime, e.g. 0.5 s at 60 fps
                        // lowers t by about 0.033 per frame, about 30 frames.
                        t -= Time.deltaTime / Machine.ReelPlayer.CardIdleFadeOutTime;
                        for (int i = 0; i < cardIdleSprite.Length; ++i) cardIdleSprite[i].color = new Color(1.0f, 1.0f, 1.0f, t);
                        yield return null;
                    }
                    cardIdleAnimation.SetActive(false);
                    // Restores opacity so the next activation starts visible.
                    for (int i = 0; i < cardIdleSprite.Length; ++i) cardIdleSprite[i].color = Color.white;
                }
                else
                {
                    yield return null;
                    cardIdleAnimation.SetActive(false);
                }
                yield return new WaitForSeconds(Random.Range(Machine.ReelPlayer.CardIdleIntervalMin, Machine.ReelPlayer.CardIdleIntervalMax));
            }
        }

        /// <summary>
        /// Hides the whole idle container and shows the symbol; Select calls this before spawning
        /// its own effect.
        /// </summary>
        public void DisableCardIdleAnimation()
        {
            symbol.enabled = true;
            if(idleContainer != null)
            {
                idleContainer.SetActive(false);
            }
        }

		public void StopFever()
		{
			Idle ();
			if(feverContainer != null) feverContainer.SetActive(false);
		}
		#endregion

		#endregion
	}

}
