using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineBonusGame")]
	public class SlotMachineBonusGame : MonoBehaviour
	{
		//===========================================================================
		// Serialized Field		

		/// <summary>
		/// 보너스 릴 플레이어
		/// </summary>
		[SerializeField] private SlotMachineBonusReelPlayer bonusReelPlayer = null;

		//===========================================================================
		// Private Field		

		/// <summary>
		/// 심볼 모음 유무
		/// </summary>
		private bool spinCollectSymbol = false;

		/// <summary>
		/// 보너스 게임 실행 여부
		/// </summary>
		private bool playGame = false;

		//===========================================================================
		// MonoBehaviour		

		/// <summary>
		/// 초기화
		/// </summary>
		protected void Awake()
		{
			// Stays hidden until PlayGame sets playGame, so the bonus board is not visible at
			// scene load.
			if (playGame == false)
			{
				this.gameObject.SetActive(false);
			}
		}

		//===========================================================================
		// Property		

		/// <summary>
		/// 슬롯머신 로직
		/// </summary>
		private SlotMachineLogic Logic
		{
			get { return SlotMachineLogic.Instance; }
		}

		/// <summary>
		/// 슬롯머신
		/// </summary>
		private SlotMachine Machine
		{
			get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
		}

		/// <summary>
		/// 슬롯머신 서버
		/// </summary>
		private SlotMachineGRC Server
		{
			get { return SlotMachineGRC.Instance; }
		}

		/// <summary>
		/// 보너스 릴 플레이어
		/// </summary>
		public SlotMachineBonusReelPlayer BonusReelPlayer
		{
			get { return this.bonusReelPlayer; }
		}

		//===========================================================================
		// Method		

		/// <summary>
		/// 초기화
		/// </summary>
		public void Reset()
		{
			this.BonusReelPlayer.Reset();
		}

		/// <summary>
		/// 보너스 게임 시작
		/// </summary>
		public void PlayGame(bool isPlaying)
		{
			playGame = true;
			this.gameObject.SetActive(true);

			if (isPlaying == true)
			{
				// Live entry plays the start clip then the loop and shows random symbols; resuming
				// without it jumps straight to the loop and shows the stored result.
				bool playing = this.GetComponent<Animation>().Play("BonusGame.Start");				
				AnimationState playQueued = this.GetComponent<Animation>().PlayQueued("BonusGame.Play");
				this.BonusReelPlayer.UpdateRandom();
			}
			else
			{
				bool playing = this.GetComponent<Animation>().Play("BonusGame.Play");
				this.BonusReelPlayer.UpdateResult();
			}
		}

		/// <summary>
		/// 보너스 게임 종료
		/// </summary>
		public IEnumerator EndGame()
		{
			bool playing = this.GetComponent<Animation>().Play("BonusGame.End");
			// Waits the full end clip before resetting so the reels are not cleared while still
			// visible.
			yield return new WaitForSeconds(this.GetComponent<Animation>()["BonusGame.End"].clip.length);

			this.Reset();
			this.gameObject.SetActive(false);
			playGame = false;			
		}

		/// <summary>
		/// 심볼 모음 애니매이션 재생
		/// </summary>
		public IEnumerator PlaySpinCollectSymbols()
		{
			this.BonusReelPlayer.PlaySpin(this.Logic.CollectSymbolSpinDelay);

			spinCollectSymbol = true;

			// Polls each frame until OnStopReel clears the flag; if that callback never arrives
			// this coroutine never ends.
			while (spinCollectSymbol == true)
			{				
				yield return null;
			}

			yield return StartCoroutine(this.BonusReelPlayer.CollectSymbolIntroEffect());
		}

		/// <summary>
		/// 릴 정지
		/// </summary>
		public void OnStopReel()
		{
			spinCollectSymbol = false;
		}

		/// <summary>
		/// 모음 심볼 릴 정지
		/// </summary>
		public IEnumerator OnStopMainReel(int reelIndex)
		{
			yield return StartCoroutine(this.BonusReelPlayer.OnStopMainReel(reelIndex));
		}
		
		/// <summary>
		/// 보너스 게임 결과
		/// </summary>
		public IEnumerator OnResult()
		{
			yield return StartCoroutine(this.BonusReelPlayer.CollectSymbolMade());
			// Cleared only after the made effect finishes, so the effect sees the result state.
			this.BonusReelPlayer.ResetSymbolMade();
		}		
	}
}
