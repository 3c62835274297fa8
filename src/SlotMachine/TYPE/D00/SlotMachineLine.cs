using UnityEngine;
using System.Collections.Generic;

namespace SlotMachine.TYPE.D00
{
	/// <summary>
	/// 슬롯게임 페이라인
	/// 
	/// 반드시 애니메이션도 넣어주세요
	/// - REELPLAYER.PayLine.Show
	/// - REELPLAYER.PayLine.Show.Keep
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineLine")]
	public class SlotMachineLine : MonoBehaviour
	{
		/// <summary>
		/// 유지중
		/// </summary>
		private bool keepShown = false;

		/// <summary>
		/// 릴 카드 (해제해주기 위해서 필요)
		/// </summary>
		private List<SlotMachineCard> reelCards = new List<SlotMachineCard>();

		/// <summary>
		/// 라인 카드
		/// </summary>
		private List<SlotMachineCard> lineCards = new List<SlotMachineCard>();

		/// <summary>
		/// 리셋
		/// </summary>
		public void Reset()
		{
			// 일단 중지
			this.ResetAnimation();

			// 카드 흩트리기
			this.ResetReelCards();

			// 라인 카드 파괴
			this.ResetLineCards();

			// 라인 다시 설정
			this.ResetLine();
		}

		/// <summary>
		/// 애니메이션 리셋
		/// </summary>
		public void ResetAnimation()
		{
			// The Animation component is optional; without it the line just skips stopping.
			if (this.GetComponent<Animation>() != null)
			{
				this.GetComponent<Animation>().Stop();
			}
		}

		/// <summary>
		/// 릴 카드 흩트리기
		/// </summary>
		public void ResetReelCards()
		{
			for (int i = 0; i < this.reelCards.Count; ++i)
			{
				// Reel cards hidden while shown on the line are re-activated before the list is
				// cleared.
				this.reelCards[i].gameObject.SetActive(true);
			}
			this.reelCards.Clear();
		}

		/// <summary>
		/// 라인 카드 파괴
		/// </summary>
		public void ResetLineCards()
		{
			for (int i = 0; i < this.lineCards.Count; ++i)
			{
				// Line cards are copies owned by this line, so they are destroyed rather than
				// reactivated.
				Destroy(this.lineCards[i].gameObject);
			}
			this.lineCards.Clear();
		}

		/// <summary>
		/// 라인 비활성화
		/// </summary>
		public void ResetLine()
		{
			this.keepShown = false;
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// 발동 준비
		/// </summary>
		public float Activate()
		{
			this.gameObject.SetActive(true);
			return this.PlayAnimation("REELPLAYER.PayLine.Activate");
		}

		/// <summary>
		/// 보여주기
		/// </summary>
		/// <param name='keep'>유지</param>
		public float Show(bool keep)
		{
			this.gameObject.SetActive(true);
			if (keep)
			{
				// A kept line plays its keep animation only once until ResetLine clears keepShown;
				// repeat calls return 0.
				if (!this.keepShown)
				{
					this.keepShown = true;
					return this.PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
			}
			else
			{
				return this.PlayAnimation("REELPLAYER.PayLine.Show");
			}

			return 0f;
		}

		/// <summary>
		/// 카드 선택
		/// </summary>
		/// <param name='card'>선택한 카드</param>
		public void SelectCard(SlotMachineCard card)
		{
			this.gameObject.SetActive(true);

			// The card is cloned under the line and placed at z -1 so the copy draws in front of
			// the reels.
			SlotMachineCard node = NGUITools.AddChild(this.gameObject, card.gameObject).GetComponent<SlotMachineCard>();
			node.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -1f);
			node.Kind = card.Kind;
			float time = node.Select();

			// The original is remembered so ResetReelCards can restore it; the copy so
			// ResetLineCards can destroy it.
			this.reelCards.Add(card);
			this.lineCards.Add(node);
		}

		/// <summary>
		/// 라인 채우기
		/// </summary>
		public float PlayAnimation(string name)
		{
			if (this.GetComponent<Animation>() == null)
			{
				return 0f;
			}

			AnimationClip clip = this.GetComponent<Animation>().GetClip(name);
			if (clip == null)
			{
				return 0f;
			}

			// Stopping first makes a repeated call restart the clip rather than continue it.
			this.GetComponent<Animation>().Stop();
			this.GetComponent<Animation>().Play(name);

			return clip.length;
		}
	}
}
