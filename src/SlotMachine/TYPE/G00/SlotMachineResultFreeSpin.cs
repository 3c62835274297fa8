using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SlotMachine.Common;

namespace SlotMachine.TYPE.G00
{
	/// <summary>
	/// Result screen for a free-spin round: shows the loot total and multiplier, then plays a close
	/// clip chosen by how large Loot * Multiplier is against the total bet.
	/// </summary>
	public class SlotMachineResultFreeSpin : MonoBehaviour
	{
		[SerializeField] private UILabel			multiplierText;			//! 배수
		[SerializeField] private UIMoneySpriteText	lootText;				//! 프리스핀 누적금액
		[SerializeField] private Animation			showingFx;				//! 열기,닫기 애니메이션
		[SerializeField] private List<int>			rewardUpdateCount;		//! 증가 카운트
		[SerializeField] private bool				loopSound = false;		//! 루핑체크

		//! 프리스핀 누적금액
		private long		loot = 0;
		private long Loot
		{
			get { return loot; }
			set { loot = value; }
		}
		
		//! 배수
		private long		multiplier = 0;
		private long Multiplier
		{
			get { return multiplier; }
			set { multiplier = value; }
		}

		//! 획득금액
		private long Reward { get { return (Loot * Multiplier);} }

		//! 슬롯 게임 정보
		private SlotMachineLogic	Logic		{ get { return SlotMachineLogic.Instance; } }
		private SlotMachine			Machine		{ get { return SlotMachineBase.Instance as SlotMachine; } }
		private SlotMachineSound	Sound		{ get { return SlotMachineSound.Instance; } }


		//! 획득금액에 따른 카운트 업
		public int RewardUpdateCount(SlotMachineLogic.WinTableIndex index)
		{
			int nIndex = (int)index;
			// Out-of-range indexes, including negative ones, return 1 and never reach the list
			// read below; this check also runs before the null check, so a null list throws here.
			if( nIndex < 0 || rewardUpdateCount.Count <= nIndex )
				return 1;

			//! 비어 있으면 100배로
			if( null == rewardUpdateCount || rewardUpdateCount.Count <= nIndex )
				return 100;

			// The list is indexed by the WinTableIndex value, so its order in the inspector must
			// follow that enum.
			return rewardUpdateCount[nIndex];
		}

		//! 초기화
		public void Reset()
		{
			if( null != lootText )
				lootText.Reset();
			if( null != multiplierText )
				multiplierText.text = string.Empty;

			gameObject.SetActive( false );
		}

		//! 결과출력
		public IEnumerator PlayResult(long loot, long multiplier)
		{
			// Activated before anything else so the coroutine's yields and the animations run;
			// every path ends in Reset, which deactivates it again.
			gameObject.SetActive( true );
			Loot = loot;
			Multiplier = multiplier;

			bool bEnableFx = false;
			string szShowingFx = string.Empty;
			AudioSource audioSource = null;

			//! fx 제어를 위해 캐스팅
			UIMoneySpriteTextFx lootTextFx = lootText as UIMoneySpriteTextFx;

			//! 최대금액별 처리
			SlotMachineLogic.WinTableIndex eRewardCountIndex = SlotMachineLogic.WinTableIndex.BigWin;
			//! Mega Win
			if (Logic.IsMegaWin(Machine.TotalBetMoney, Reward)) {

				bEnableFx = true;

				szShowingFx		= "RESULT.FreeSpins.Close.MegaWin";
				eRewardCountIndex = SlotMachineLogic.WinTableIndex.MegaWin;

				//! Reeel 효과음 재생(매가위니)
				audioSource = SoundSystem.Instance.PlaySound(Sound.MegaWinSound.clip, 0f, loopSound, false);
			}
			//! Super Win
			else if (Logic.IsSuperWin(Machine.TotalBetMoney, Reward)) {

				// Only mega and super wins turn on the ticker fx; big win and plain win leave it
				// off.
				bEnableFx = true;

				szShowingFx		= "RESULT.FreeSpins.Close.SuperWin";
				eRewardCountIndex = SlotMachineLogic.WinTableIndex.SuperWin;

				//! Reel 효과음 재생(슈퍼위니)
				audioSource = SoundSystem.Instance.PlaySound(Sound.SuperWinSound.clip, 0f, loopSound, false);
			}
			//! Big Win
			else if (Logic.IsBigWin(Machine.TotalBetMoney, Reward)) {

				bEnableFx = false;

				szShowingFx		= "RESULT.FreeSpins.Close.BigWin";
				eRewardCountIndex = SlotMachineLogic.WinTableIndex.BigWin;

				//! Reel 효과음 재생(빅위니)
				audioSource = SoundSystem.Instance.PlaySound(Sound.BigWinSound.clip, 0f, loopSound, false);
			}
			//! win
			else if (Reward > Machine.TotalBetMoney) {

				bEnableFx = false;

				szShowingFx		= "RESULT.FreeSpins.Close";
				// A plain win (reward above the total bet but under the big-win threshold) takes
				// the Nothing entry of rewardUpdateCount and still plays the big-win sound.
				eRewardCountIndex = SlotMachineLogic.WinTableIndex.Nothing;

				//! Reel 효과음 재생(기본) ( 기획 변경 : win일때도 효과음 나야 된다함)
				audioSource = SoundSystem.Instance.PlaySound(Sound.BigWinSound.clip, 0f, loopSound, false);
			}
			//! no win
			else {
				//! Reel 효과음 없음
				Reset();
				// A reward at or below the total bet shows nothing: the screen is reset and no
				// sound is started.
				yield break;
			}

			//! Money Ticker에 카운트(set: 1 plus to increment speed to display)
			if (null != lootText)
				lootText.UpdateCount = RewardUpdateCount(eRewardCountIndex);
			//! Fx 설정
			if (null != lootTextFx)
				lootTextFx.EnableFx = bEnableFx;

			//! 결과 애니메이션
			if (null != showingFx) {

				//! 연출: 모니터 열림
				showingFx.Play("RESULT.FreeSpins.Open");

				//! 화면열림 대기
				while (showingFx.isPlaying) {
					yield return null;
				}
			}

			//! 모니터 수치 증가
			if ( null != lootText )
			{
				//! 누적금액 카운트가 끝날때까지 대기
				while (lootText.IsPlaying)
				{
					yield return null;
				}
			}
            
			// The close clip is the one picked by win tier, so it plays only after the open clip
			// and the ticker have both finished.
			if (null != showingFx) {
				//! 연출: 모니터 닫힘
				showingFx.Play(szShowingFx);

				//! 모니터 닫기 대기
				while (showingFx.isPlaying) {
					yield return null;
				}
			}

			//! 효과음 종료
			if (null != audioSource)
				SoundSystem.Instance.StopSound(audioSource, true);

			// The loop sound is stopped before Reset; if loopSound is set and this coroutine is
			// stopped early, the sound keeps playing.
			Reset();
		}


		//! 결과 요약 정보 갱신
		public void UpdateSummary()
		{
			if (null != lootText)
				lootText.Money = Loot;

			if (null != multiplierText) {
				// Example: a multiplier of 3 shows as "3x".
				multiplierText.text = Multiplier + "x";
			}
		}


		//! 획득금액 갱신
		public virtual void UpdateReward()
		{
			if (null != lootText) {
				// Shows the product, e.g. loot 500 with multiplier 3 shows 1500, set as text
				// directly rather than through Money.
				lootText.Text = CommonTools.MoneyFormat(Reward, lootText.MoneyCurrency, lootText.MoneyType);
			}
		}


		//! 결과 상황에 따른 효과음 출력
		public virtual void PlaySoundFX(AudioClip sound)
		{
			AudioSource audioSource = SoundSystem.Instance.PlaySound(sound, 0.0f, false, false);
		}



		//! 결과 UI 종료
		void OnClickClose()
		{
			if (null != showingFx && showingFx.isPlaying) {
				foreach( AnimationState state in showingFx )
				{
					if ( showingFx.IsPlaying(state.name) ) {
						// Jumping the clip to its end lets the waiting loops in PlayResult finish
						// on the next frame instead of waiting out the clip.
						state.time = state.length;
						break;
					}
				}
			}

			if ( null != lootText && lootText.IsPlaying )
				lootText.StopPlaying( true );
		}
	}
}
