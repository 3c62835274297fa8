/*
 * A single reel card. Setting Kind picks the symbol sprites by formatting the kind into name
 * patterns and sets their depth from it. The play methods run named clips on the card's Animation
 * and return their lengths so callers can wait. Select also spawns a per-kind animation prefab
 * from the machine's reel player, which Reset or a later Select destroys.
 */
using System;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineCard")]
	public class SlotMachineCard : MonoBehaviour
	{
		[SerializeField]
		private UISprite background;
		[SerializeField]
		private UISprite symbol;
		[SerializeField]
		private UISprite[] effectSymbols;
		[SerializeField]
		private GameObject selectContainer;
		[SerializeField]
		private GameObject feverContainer;
		[SerializeField]
		private GameObject animationContainer;
		/// <summary>
		/// Holds the instance spawned by PlayCardAnimation, so only one exists at a time.
		/// </summary>
		private GameObject cardAnimation;
		[SerializeField]
		private string symbolName = "Symbol.{0:D2}";
		[SerializeField]
		private string effectSymbolName = "Symbol.{0:D2}.Effect";
		/// <summary>
		/// Stays at -1 until Kind is first set.
		/// </summary>
		private int kind = -1;

		private SlotMachine Machine
		{
			get
			{
				return SlotMachine.Instance as SlotMachine;
			}
		}

		public Vector2 Size
		{
			get
			{
				// Multiplies the background's relative size by its local scale; for example,
				// 100x150 at scale 0.5 gives 50x75.
				return new Vector2(this.background.relativeSize.x * this.background.cachedTransform.localScale.x, this.background.relativeSize.y * this.background.cachedTransform.localScale.y);
			}
		}

		public int Kind
		{
			get
			{
				return this.kind;
			}
			set
			{
				this.kind = value;
				// With the default pattern, kind 3 gives the sprite name "Symbol.03" and a depth
				// of 4.
				this.symbol.spriteName = string.Format(this.symbolName, this.kind);
				this.symbol.depth = this.kind + 1;
				if (this.effectSymbols == null)
				{
					return;
				}
				for (int i = 0; i < this.effectSymbols.Length; i++)
				{
					this.effectSymbols[i].spriteName = string.Format(this.effectSymbolName, this.kind);
					this.effectSymbols[i].depth = this.kind + 1;
				}
			}
		}
		protected void Awake()
		{
		}

		/// <summary>
		/// Stops the animation, restores unit scale and identity rotation, re-enables the symbol,
		/// hides the select and fever containers, and destroys any spawned card animation.
		/// </summary>
		public void Reset()
		{
			base.GetComponent<Animation>().Stop();
			base.transform.localScale = new Vector3(1f, 1f, 1f);
			base.transform.localRotation = Quaternion.identity;
			this.symbol.enabled = true;
			if (this.selectContainer != null)
			{
				this.selectContainer.SetActive(false);
			}
			if (this.feverContainer != null)
			{
				this.feverContainer.SetActive(false);
			}
			if (this.cardAnimation != null)
			{
				UnityEngine.Object.Destroy(this.cardAnimation);
				this.cardAnimation = null;
			}
		}

		public float ShowIntro()
		{
			return this.PlayDefaultAnimation("REELPLAYER.Card.Intro");
		}

		public float Activate()
		{
			return this.PlayDefaultAnimation("REELPLAYER.Card.Activate");
		}

		public float Select()
		{
			this.PlayCardAnimation();
			return this.PlayDefaultAnimation("REELPLAYER.Card.Select");
		}

		public float SelectQueued()
		{
			// CompleteOthers queues this select after the current clips finish; the returned value
			// is the clip's length, not the wait before it starts.
			AnimationState animationState = base.GetComponent<Animation>().PlayQueued("REELPLAYER.Card.Select", QueueMode.CompleteOthers, PlayMode.StopSameLayer);
			return animationState.length;
		}

		public float ScatterFever(int count)
		{
			// A count below 2 plays ScatterFever.0; anything else plays ScatterFever.1.
			if (count < 2)
			{
				return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.0");
			}
			return this.PlayDefaultAnimation("REELPLAYER.Card.ScatterFever.1");
		}

		/// <summary>
		/// Returns 0 when the card has no Animation or no clip of that name, so callers waiting on
		/// the result do not wait at all.
		/// </summary>
		public float PlayDefaultAnimation(string name)
		{
			if (base.GetComponent<Animation>() == null)
			{
				return 0f;
			}
			AnimationClip animationClip = base.GetComponent<Animation>().GetClip(name);
			if (animationClip == null)
			{
				return 0f;
			}
			base.GetComponent<Animation>().Play(name);
			return animationClip.length;
		}

		private void PlayCardAnimation()
		{
			if (this.cardAnimation != null)
			{
				UnityEngine.Object.Destroy(this.cardAnimation);
				this.cardAnimation = null;
			}
			// The prefab is indexed by Kind, so Kind must be a valid index into
			// PrefabCardAnimation; a null entry means no extra animation is spawned.
			GameObject gameObject = this.Machine.ReelPlayer.PrefabCardAnimation[this.Kind];
			if (gameObject != null)
			{
				// Attaches the spawned animation under animationContainer when it is set,
				// otherwise under the card itself.
				GameObject parent = (this.animationContainer != null) ? this.animationContainer.gameObject : base.gameObject;
				this.cardAnimation = NGUITools.AddChild(parent, gameObject);
			}
		}

		/// <summary>
		/// Stops all clips and hides the fever container, without touching the transform or the
		/// symbol.
		/// </summary>
		public void StopFever()
		{
			base.GetComponent<Animation>().Stop();
			if (this.feverContainer != null)
			{
				this.feverContainer.SetActive(false);
			}
		}
	}
}
