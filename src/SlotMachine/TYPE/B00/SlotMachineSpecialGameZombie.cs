/*
 * Drives a boss target in a slicing special game, with up to three attack animations tied to gauge
 * sections. PlaySectionAni and PlayFinishAni record each attack played in playAni, so it plays
 * once per round, and GetCuttingResult counts those flags. Each slice starts a short colour flash
 * that Update runs, and spawns a blood effect at a random point in the collider's bounding box.
 * Reset clears the flags and the flash between rounds.
 */
using System;
using UnityEngine;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineSpecialGameZombie : SlotMachineSpecialGameCuttingTarget
	{
		private const int MaxAttackCount = 3;

		private Animation attackAni;

		[SerializeField]
		private GameObject[] prefabBlood;

		[SerializeField]
		private Color attackColor = Color.red;

		private UISprite[] sprites;

		/// <summary>
		/// One flag per attack, indexed by gauge section minus one.
		/// </summary>
		private bool[] playAni = new bool[3];

		private int changeCount;

		private float updateTime;

		/// <summary>
		/// Index 0 holds the lowest x and y of the collider points, index 1 the highest;
		/// OnSpriteSliced picks blood positions inside this box.
		/// </summary>
		private Vector2[] minMax = new Vector2[2];

		private SlotMachine Machine
		{
			get
			{
				return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine;
			}
		}

		private void Awake()
		{
			if (this.attackAni == null)
			{
				this.attackAni = base.GetComponent<Animation>();
			}
			if (this.sprites == null)
			{
				this.sprites = base.GetComponentsInChildren<UISprite>();
			}
			PolygonCollider2D component = base.GetComponent<PolygonCollider2D>();
			for (int i = 0; i < component.points.Length; i++)
			{
				this.minMax[0].x = Mathf.Min(this.minMax[0].x, component.points[i].x);
				this.minMax[0].y = Mathf.Min(this.minMax[0].y, component.points[i].y);
				this.minMax[1].x = Mathf.Max(this.minMax[1].x, component.points[i].x);
				this.minMax[1].y = Mathf.Max(this.minMax[1].y, component.points[i].y);
			}
		}

		public override void Reset()
		{
			for (int i = 0; i < this.playAni.Length; i++)
			{
				this.playAni[i] = false;
			}
			this.changeCount = 0;
			this.updateTime = 0f;
		}

		private void Update()
		{
			// changeCount counts down one step every 0.1 seconds. From 4 the colours go attack,
			// white, attack, white, so a flash lasts about 0.4 seconds and ends on white.
			if (this.changeCount > 0)
			{
				this.updateTime += Time.deltaTime;
				if (this.updateTime >= 0.1f)
				{
					this.updateTime = 0f;
					Color color = ((this.changeCount % 2 != 0) ? Color.white : this.attackColor);
					for (int i = 0; i < this.sprites.Length; i++)
					{
						// Sprites with zero alpha keep their colour, so hidden parts stay hidden.
						if (this.sprites[i].color.a != 0f)
						{
							this.sprites[i].color = color;
						}
					}
					this.changeCount--;
				}
			}
		}

		private void OnEnable()
		{
			if (this.attackAni != null)
			{
				this.attackAni.Play("SPECIALGAME.Bosszombie.Show");
				this.attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
			}
		}

		public override void PlaySectionAni(bool increase, int gaugeSection)
		{
			// Decreases are ignored. gaugeSection is 1-based and must be 1 to 3; for example, 2
			// sets playAni[1] and plays "attack2".
			if (increase)
			{
				if (this.playAni[gaugeSection - 1])
				{
					return;
				}
				SoundSystem.Instance.PlaySound(this.Machine.SpecialGameChangeSound[this.Machine.SpecialGameChangeSound.Length - 1], 0f, false, false, 1f);
				this.playAni[gaugeSection - 1] = true;
				if (this.attackAni.IsPlaying("SPECIALGAME.Bosszombie.loop"))
				{
					this.attackAni.Stop();
				}
				string text = string.Format("SPECIALGAME.Bosszombie.attack{0}", gaugeSection);
				this.attackAni.PlayQueued(text, QueueMode.PlayNow);
				this.attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
			}
		}

		public override void PlayFinishAni()
		{
			// Shares the last flag with section 3, so it does nothing if that attack has already
			// played.
			if (this.playAni[this.playAni.Length - 1])
			{
				return;
			}
			SoundSystem.Instance.PlaySound(this.Machine.SpecialGameChangeSound[this.Machine.SpecialGameChangeSound.Length - 1], 0f, false, false, 1f);
			this.playAni[this.playAni.Length - 1] = true;
			if (this.attackAni.IsPlaying("SPECIALGAME.Bosszombie.loop"))
			{
				this.attackAni.Stop();
			}
			this.attackAni.Play("SPECIALGAME.Bosszombie.attack3");
			this.attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
		}

		public override void StopAni(bool end)
		{
			if (end)
			{
				this.attackAni.PlayQueued("SPECIALGAME.Bosszombie.loop");
				base.StopAni(end);
			}
		}

		public override int GetCuttingResult()
		{
			int num = 0;
			// Gives 0 to 3, one for each attack played since Reset.
			for (int i = 0; i < this.playAni.Length; i++)
			{
				if (this.playAni[i])
				{
					num++;
				}
			}
			return num;
		}

		protected override void OnSpriteSliced(object message)
		{
			base.OnSpriteSliced(message);
			// A slice during a running flash does not restart it.
			if (this.changeCount <= 0)
			{
				this.changeCount = 4;
				this.updateTime = 0f;
			}
			GameObject gameObject = NGUITools.AddChild(base.gameObject, this.prefabBlood[UnityEngine.Random.Range(0, this.prefabBlood.Length)]);
			SlotMachineSpecialGameBlood component = gameObject.GetComponent<SlotMachineSpecialGameBlood>();
			float num = UnityEngine.Random.Range(this.minMax[0].x, this.minMax[1].x);
			float num2 = UnityEngine.Random.Range(this.minMax[0].y, this.minMax[1].y);
			component.Initialize(new Vector3(num, num2, -1f));
		}
	}
}
