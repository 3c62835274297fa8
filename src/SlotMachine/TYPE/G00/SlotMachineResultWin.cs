using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SlotMachine.Common;
using App.Models;

namespace SlotMachine.TYPE.G00
{
	/// <summary>
	/// Big, super and mega win ticker shown after a normal spin.
	/// </summary>
	public class SlotMachineResultWin : MonoBehaviour
	{
		[SerializeField] private UIMoneySpriteText	rewardSpriteText;
		[SerializeField] private Animation			showingFx;				//! 열기,닫기 애니메이션
		[SerializeField] private List<int>			rewardUpdateCount;		//! 증가 카운트
		[SerializeField] private bool				loopSound = false;		//! 루핑체크

		private SlotMachine			Machine		{ get { return SlotMachineBase.Instance as SlotMachine; } }
		private SlotMachineSound	Sound		{ get { return SlotMachineSound.Instance; } }
		

		//! 획득금액에 따른 카운트 업
		public int RewardUpdateCount(SlotMachineLogic.WinTableIndex index)
		{
			//! 비어 있으면 100배로
			if( null == rewardUpdateCount || rewardUpdateCount.Count <= (int)index )
				return 100;

			// Negative index values are not checked here and would throw.
			return rewardUpdateCount[(int)index];
		}

		protected virtual void OnEnable()
		{
			// Clears the ticker each time the object is enabled so a new result counts up from
			// zero.
			if (null != rewardSpriteText)
				rewardSpriteText.Money = 0;
		}

		//! 초기화
		public void Reset()
		{
			//! 붉은 글씨 파티클 제거
			ParticleSystem[] components = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem comp in components) {
				comp.Clear();	//! 화면에 조각들

			}

			if( null != rewardSpriteText )
				rewardSpriteText.Reset();

			gameObject.SetActive( false );
		}


		//! 결과 출력
		public IEnumerator PlayResult(long rewardMoney, SlotMachineLogic.WinTableIndex index)
		{
			gameObject.SetActive( true );

			string clipName = string.Empty;
			bool enableFx = false;
			AudioSource audioSource = null;

			//! fx enalbe 를 위해 캐스팅
			UIMoneySpriteTextFx moneyFx = rewardSpriteText as UIMoneySpriteTextFx;

            //! 배경음 변경
            Machine.PlayBGM(BgmTrack.BGM_Basic);

            // Any other index leaves clipName empty, so no clip plays and no sound starts; the
            // ticker still counts.
            switch ( index )
			{
				case SlotMachineLogic.WinTableIndex.MegaWin:

					//! [SOUND] win_big 사운드 재생
					audioSource = SoundSystem.Instance.PlaySound(Sound.MegaWinSound.clip, 0f, loopSound, false);

					clipName = "RESULT.Win.Mega";

					enableFx = true;
					break;

				case SlotMachineLogic.WinTableIndex.SuperWin:

					//! [SOUND] win_big 사운드 재생
					audioSource = SoundSystem.Instance.PlaySound(Sound.SuperWinSound.clip, 0f, loopSound, false);

					clipName = "RESULT.Win.Super";

					enableFx = true;
					break;

				case SlotMachineLogic.WinTableIndex.BigWin:

					//! [SOUND] win_big 사운드 재생
					audioSource = SoundSystem.Instance.PlaySound(Sound.BigWinSound.clip, 0f, loopSound, false);

					clipName = "RESULT.Win.Big";

					enableFx = false;
					break;
			}

			//! fx 연출 제어
			if (null != moneyFx) {
				moneyFx.EnableFx = enableFx;
			}

			if (null != showingFx && !string.IsNullOrEmpty(clipName)) {
				showingFx.Play(clipName);
			}

			//! Money Ticker에 카운트(set: 1 plus to increment speed to display)
			rewardSpriteText.UpdateCount = RewardUpdateCount(index);
			rewardSpriteText.Money = rewardMoney;

			if (null != showingFx) {
				while (showingFx.isPlaying) {
					yield return null;
				}
			}

			//! 효과음 종료
			if (null != audioSource)
				SoundSystem.Instance.StopSound(audioSource, true);

            //! 배경음 변경
            Machine.PlayBGM(BgmTrack.ReelPlay);

            // The BGM is switched back to the reel track before the screen hides.
            Reset();
		}


		//! 금액을 출력해야 됨.(스턴 등, 쿨링타임 등)
		public void PlayTicker(string clipName, long rewardMoney)
		{
			gameObject.SetActive(true);

			if (null != showingFx) {
				//! 연출: 출력창 > 스페셜플레이 및 게임종료
				if (null != showingFx.GetClip(clipName)) {
					showingFx.Play(clipName);
				}
			}
			if (null != rewardSpriteText)
				rewardSpriteText.Money = rewardMoney;
		}
	}
}
