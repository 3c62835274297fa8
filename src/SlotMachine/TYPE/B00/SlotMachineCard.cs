/*
 * Shows one reel symbol and plays its card animations. Setting Kind picks the sprite and its draw
 * depth. The animation methods play a named clip on the card's Animation component and return the
 * clip length, so callers can time their sequences. Select, MadeScatter and MadeBonus also spawn a
 * per-kind animation prefab that hides the static symbol. Kind 11 switches to a second sprite and
 * prefab while the bonus icon reports a special game next. Reset clears particles, transform,
 * containers and any spawned prefab so the card can be reused.
 */
using UnityEngine;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineCard : MonoBehaviour
	{
		[SerializeField] private UISprite background = null;
		[SerializeField] private UISprite symbol = null;
		[SerializeField] private string symbolPrefix = "card.";
		[SerializeField] private GameObject selectContainer = null;
		[SerializeField] private GameObject feverContainer = null;
		[SerializeField] private GameObject animationContainer = null;
		
		/// <summary>
		/// -1 until Kind is set; PlayCardAnimation indexes the prefab array by this value, so Kind
		/// must be set before any method that spawns a prefab.
		/// </summary>
		private int kind = -1;
		private GameObject cardAnimation = null;
		
		protected void Awake()
		{
		}

		private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

		/// <summary>
		/// Size of the background as drawn, with its local scale applied.
		/// </summary>
		public Vector2 Size { get { return new Vector2(background.relativeSize.x * background.cachedTransform.localScale.x, background.relativeSize.y * background.cachedTransform.localScale.y); } }

		public int Kind
		{
			get { return kind; }
			set
			{
				kind = value;
				// Kind 5 gives the sprite name "card.05" with the default prefix.
				symbol.spriteName = symbolPrefix + kind.ToString("00");

				if(kind == 11) { if(Machine.BonusGameIcon.IsNextSpecialGame) symbol.spriteName += "-2"; }

				// Higher kinds are drawn above lower ones, for example kind 5 at depth 6.
				symbol.depth = kind + 1;
				symbol.MakePixelPerfect();
			}
		}

		public void Reset()
		{
			ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);

			for(int i = 0; i < particles.Length; i++)
				particles[i].Clear();

			// Assumes the card has an Animation component; unlike PlayDefaultAnimation, this does
			// not check for null.
			GetComponent<Animation>().Stop();

			transform.localScale = new Vector3(1f, 1f, 1f);
			transform.localRotation = Quaternion.identity;

			symbol.enabled = true;

			if(selectContainer != null)
				selectContainer.SetActive(false);

			if(feverContainer != null)
				feverContainer.SetActive(false);

			if(cardAnimation != null)
			{
				Destroy(cardAnimation);
				cardAnimation = null;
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

		public float Select()
		{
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

		public float ScatterFever(int count)
		{
			// Plays suffix "0" while the count is below PayCount(10) and "1" once it reaches it;
			// for example, with a pay count of 3, counts 1 and 2 play ".0" and 3 plays ".1".
			return PlayDefaultAnimation("REELPLAYER.Card.ScatterFever." + (count < SlotMachineLogic.Instance.PayCount(10) ? "0" : "1"));
		}

		public float BonusFever(int count)
		{
			return PlayDefaultAnimation("REELPLAYER.Card.BonusFever." + (count < SlotMachineLogic.Instance.PayCount(11) ? "0" : "1"));
		}
		
		public float PlayDefaultAnimation(string name)
		{
			// A missing Animation component or an unknown clip name returns 0, so callers waiting
			// on the result move on at once.
			if(GetComponent<Animation>() == null) return 0;

            AnimationClip clip = GetComponent<Animation>().GetClip(name);

			if(clip == null) return 0;

			bool result = GetComponent<Animation>().Play(name);

			return clip.length;
		}

		private void PlayCardAnimation()
		{
			// Destroys the previous prefab instance first, so a card holds at most one at a time.
			if(cardAnimation != null)
			{
				Destroy(cardAnimation);
				cardAnimation = null;
			}

			GameObject prefab = Machine.ReelPlayer.PrefabCardAnimation[Kind];

			// Kind 11 uses the next array entry, index 12, while a special game is next, matching
			// the "-2" sprite chosen in the Kind setter.
			if(Kind == 11) { if(Machine.BonusGameIcon.IsNextSpecialGame) prefab = Machine.ReelPlayer.PrefabCardAnimation[Kind + 1]; }

			if(prefab != null)
			{
				GameObject pc = (animationContainer != null ? animationContainer.gameObject : gameObject);

				// The static symbol is hidden only when a prefab exists; with a null entry the
				// sprite stays visible.
				symbol.enabled = false;
				cardAnimation = NGUITools.AddChild(pc, prefab);
			}
		}

		public void StopFever()
		{
			GetComponent<Animation>().Stop();

			if(feverContainer != null)
				feverContainer.SetActive(false);
		}
	}
}
