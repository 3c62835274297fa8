/*
 * Shows a win reward. PlayResult activates the object, plays the named clip on showingFx if
 * assigned, and sets the reward and update count on the money text. It then waits for the clip to
 * end and calls Reset, which clears child particles and the text and hides the object. PlayTicker
 * leaves the object shown and sets either Money or BaseMoney.
 */
using System.Collections;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineResultWin")]
	public class SlotMachineResultWin : MonoBehaviour
	{
		private SlotMachine Machine { get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; } }

		[SerializeField]
		private UIMoneySpriteText rewardSpriteText;

		[SerializeField]
		private Animation showingFx;

		public void Awake()
		{
		}

		protected virtual void OnEnable()
		{
			rewardSpriteText.Money = 0;
		}

		public void Reset()
		{
			var particles = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particles.Length; ++i)
			{
				particles[i].Clear();
			}

			rewardSpriteText.Reset();
			gameObject.SetActive(false);
		}

		public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
		{
			// Activation runs OnEnable, which zeroes Money before the reward is set below.
			gameObject.SetActive(true);

			if (showingFx != null)
			{
				showingFx.Play(clipName);
			}

			// 코인 보상 획득처리
			rewardSpriteText.UpdateCount = updateCount;
			rewardSpriteText.Money = rewardMoney;

			if (showingFx != null)
			{
				// With no showingFx the coroutine never yields and resets at once.
				while (showingFx.isPlaying)
				{
					yield return null;
				}
			}

			Reset();
		}

		public void PlayTicker(string clipName, long rewardMoney, bool isPlaying)
		{
			gameObject.SetActive(true);

			if (isPlaying)
			{
				if (rewardMoney > 0)
				{
					if (showingFx != null)
					{
						showingFx.Play(clipName);
					}
				}

				rewardSpriteText.Money = rewardMoney;
			}
			else
			{
				rewardSpriteText.BaseMoney = rewardMoney;
			}
		}
	}
}
