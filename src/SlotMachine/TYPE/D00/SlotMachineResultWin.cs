using System.Collections;
using UnityEngine;
using SlotMachine.Common;

namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// 슬롯머신 획득 이펙트
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineResultWin")]
	public class SlotMachineResultWin : MonoBehaviour, global::SlotMachine.Common.ISlotResultWin
	{
		[SerializeField]
		private UIMoneyText			rewardText			= null;
		[SerializeField]
		private UIMoneySpriteText	rewardSpriteText	= null;
		[SerializeField]
		private Animation			showingFx			= null;

		/// <summary>
		/// 슬롯머신
		/// </summary>
		private SlotMachine Machine	{ get { return SlotMachineBase.Instance as SlotMachine; } }

		/// <summary>
		/// 초기화
		/// </summary>
		public void Awake()
		{
			// At least one money display must be assigned, because every later branch falls back
			// to rewardSpriteText whenever rewardText is null.
			if (rewardSpriteText == null && rewardText == null) ExceptionManager.ThrowException(eEXCEPTION.FAILED_NULL);
		}

		/// <summary>
		/// 활성화 이벤트
		/// </summary>
		protected virtual void OnEnable()
		{
			// Each showing starts from zero. rewardText takes priority, and the sprite text is
			// used only when rewardText is unassigned.
			if (rewardText != null)		rewardText.MoneyReset		= 0;
			else						rewardSpriteText.Money		= 0;
		}

		/// <summary>
		/// 시작 전 처리
		/// </summary>
		public void Reset()
		{
			ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particleSystems.Length; i++) particleSystems[i].Clear();

			if (rewardText != null) rewardText.Reset();
			else					rewardSpriteText.Reset();
			// Deactivating here means the next SetActive(true) runs OnEnable, which zeroes the
			// amount again.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 결과 재생
		/// </summary>
		public IEnumerator PlayResult(string clipName, long rewardMoney, int updateCount)
		{
			//UI 활성
			gameObject.SetActive(true);

			//보상 애니메이션
			if (showingFx != null) showingFx.Play(clipName);

			//보상금 표시
			if (rewardText != null)
			{
				rewardText.Money			= rewardMoney;
			}
			else
			{
				rewardSpriteText.UpdateCount	= updateCount;
				rewardSpriteText.Money			= rewardMoney;
			}

			//보상 애니메이션만 재생한다면
			if (showingFx != null) while (showingFx.isPlaying) yield return null;

			//보상 출력 끝
			Reset();
		}

		/// <summary>
		/// Ticker 재생
		/// </summary>
		public void PlayTicker(string clipName, long rewardMoney)
		{
			//UI 활성
			gameObject.SetActive(true);

			//보상 애니메이션
			if (showingFx != null)
			{
				// Unlike PlayResult, this never hides itself, so Reset must be called to close it.
				showingFx.Play(clipName);
			}

			//보상금 표시
			if (rewardText != null)		rewardText.Money			= rewardMoney;
			else						rewardSpriteText.Money		= rewardMoney;
		}
	}
}
