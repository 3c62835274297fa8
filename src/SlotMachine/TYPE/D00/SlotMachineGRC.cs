using UnityEngine;
using System;
using System.Collections;
using App.Models;

namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// 슬롯머신 네트워크
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineGRC")]
	public class SlotMachineGRC : MonoBehaviour
	{
		/// <summary>
		/// 공유 인스턴스
		/// </summary>
		private static SlotMachineGRC instance = null;

		/// <summary>
		/// 공유 인스턴스
		/// </summary>
		public static SlotMachineGRC Instance
		{
			get
			{
				if (instance == null)
				{
					// Reuses an existing component in the scene first and only creates a new
					// object if none exists.
					instance = FindObjectOfType(typeof(SlotMachineGRC)) as SlotMachineGRC;
					if (instance == null)
					{
						GameObject go = new GameObject("SlotMachineGRC");
						instance = go.AddComponent<SlotMachineGRC>();
					}
				}

				return instance;
			}
		}

		/// <summary>
		/// 초기화
		/// </summary>
		protected void Awake()
		{

			// The first instance to wake wins; later instances do not replace it.
			if (instance == null)
			{
				instance = this;
			}
		}

		/// <summary>
		/// 파괴됐음
		/// </summary>
		private void OnDestroy()
		{
			// Clearing on destroy lets the next access find or create a fresh instance.
			if (instance == this)
			{
				instance = null;
			}
		}

		/// <summary>
		/// 로컬 서버를 사용하는지
		/// </summary>
		public bool UseLocalServer
		{
			get
			{
				// Always false, so every handler forwards to GameNetwork and the artificial delay
				// is never applied.
				return false;
			}
		}

		/// <summary>
		/// 로컬 서버 가상 지연 시간
		/// </summary>
		public float NetworkDelay
		{
			get
			{
				return 0f;
			}
		}

		/// <summary>
		/// GRC로 송신하는 신호
		/// </summary>
		/// <param name='groupID'>송신하려는 그룹ID</param>
		/// <param name='tagID'>송신하려는 메시지ID</param>
		/// <param name='value'>송신하려는 메시지 내용</param>
		public void SendToGRC(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			// Sending goes through a coroutine so a local-server delay can be waited before
			// dispatch.
			Coroutine t = this.StartCoroutine(OnSendToGRC(groupID, tagID, value));
		}

		/// <summary>
		/// GRC로 송신하는 신호
		/// </summary>
		/// <param name='groupID'>송신하려는 그룹ID</param>
		/// <param name='tagID'>송신하려는 메시지ID</param>
		/// <param name='value'>송신하려는 메시지 내용</param>
		private IEnumerator OnSendToGRC(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			if (UseLocalServer == true)
			{
				yield return new WaitForSeconds(this.NetworkDelay);
			}

			// Only the SLO_01_NOMAL group is handled; other groups and unlisted tags are dropped
			// without sending.
			if (groupID == GroupId.SLO_01_NOMAL)
			{
				switch (tagID)
				{
					// 리셋
					case SymbolSet.OutcomeKind.INIT_BET_NTF:
					// INIT_BET_NTF and GAME_OVER_NTF both trigger the reset path.
					case SymbolSet.OutcomeKind.GAME_OVER_NTF:
						OnRcvResetReq(groupID, tagID, value);
						break;
					// 배팅 통지
					case SymbolSet.OutcomeKind.BETTING_NTF:
						OnRcvBettingNtf(groupID, tagID, value);
						break;
					// BonusGame 데이터에서 배팅 할 수 있는지 확인
					case SymbolSet.OutcomeKind.SPIN_REQ:
						OnRcvSpinReq(groupID, tagID, value);
						break;
					// 보너스 
					case SymbolSet.OutcomeKind.BONUS_KEEP_SHOT_REQ:
						OnRcvBonusShotReq(groupID, tagID, value);
						break;
				}
			}
		}

		/// <summary>
		/// 리셋 요청을 수신했습니다.
		/// </summary>
		/// <param name='groupID'>송신하려는 그룹ID</param>
		/// <param name='tagID'>송신하려는 메시지ID</param>
		/// <param name='value'>송신하려는 메시지 내용</param>
		private void OnRcvResetReq(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			if (!this.UseLocalServer)
			{
				bool r0 = GameNetwork.Send(groupID, (uint)tagID);
				// 리셋은 금고 데이터도 다시 요청
				bool r1 = GameNetwork.Send(GroupId.SLO_02_NOMAL, (uint)SymbolSet.jc.SAFEBOX_REQ, new Int32[] { 0 });
			}
		}

		/// <summary>
		/// 배팅 통지를 수신했습니다.
		/// </summary>
		/// <param name='groupID'>송신하려는 그룹ID</param>
		/// <param name='tagID'>송신하려는 메시지ID</param>
		/// <param name='value'>송신하려는 메시지 내용</param>
		private void OnRcvBettingNtf(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			// Betting expects at least two values, rank then bet; both are narrowed to int when
			// sent.
			long rank = value[0];
			long bet = value[1];
			if (!this.UseLocalServer)
			{
				GameNetwork.Send(groupID, (uint)tagID, (int)rank, (int)bet);
			}
		}

		/// <summary>
		/// BonusGame 데이터에서 배팅 할 수 있는지 확인
		/// </summary>
		/// <param name='groupID'>송신하려는 그룹ID</param>
		/// <param name='tagID'>송신하려는 메시지ID</param>
		/// <param name='value'>송신하려는 메시지 내용</param>
		private void OnRcvSpinReq(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			if (!this.UseLocalServer)
			{
				bool r = GameNetwork.Send(groupID, (uint)tagID);
			}
		}

		/// <summary>
		/// 보너스 샷 요청을 수신했습니다.
		/// </summary>
		/// <param name='groupID'>송신하려는 그룹ID</param>
		/// <param name='tagID'>송신하려는 메시지ID</param>
		/// <param name='value'>송신하려는 메시지 내용</param>
		private void OnRcvBonusShotReq(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			// Bonus shot expects at least one value, the count.
			int count = (int)value[0];
			if (!this.UseLocalServer)
			{
				bool r = GameNetwork.Send(groupID, (uint)tagID, count);
			}
		}

		/// <summary>
		/// 스핀 소비 통지를 수신했습니다.
		/// </summary>
		/// <param name='groupID'>송신하려는 그룹ID</param>
		/// <param name='tagID'>송신하려는 메시지ID</param>
		/// <param name='value'>송신하려는 메시지 내용</param>
		private void OnRcvSpinConsumeNtf(GroupId groupID, SymbolSet.OutcomeKind tagID, params long[] value)
		{
			int count = (int)value[0];
			if (!this.UseLocalServer)
			{
				bool r = GameNetwork.Send(groupID, (uint)tagID, count);
			}
		}
	}
}
