using System.Collections.Generic;
using UnityEngine;

namespace SlotMachine.TYPE.C00
{
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.C00/SlotMachineLine")]
	public class SlotMachineLine : MonoBehaviour
	{
		bool keepShown = false;

		List<SlotMachineCard> reelCards = new List<SlotMachineCard>();
		List<SlotMachineCard> lineCards = new List<SlotMachineCard>();

		/// <summary>
		/// Order matters: reel cards are shown again before their line copies are destroyed, then
		/// the line hides.
		/// </summary>
		public void Reset ()
		{
			ResetAnimation();
			ResetReelCards();
			ResetLineCards();
			ResetLine();
		}

        public void ResetAnimation ()
        {
            if ( this.GetComponent<Animation>() != null )
            {
                this.GetComponent<Animation>().Stop(); // 자동으로 reset 한다
            }
        }

		public void ResetReelCards ()
		{
			for ( int i = 0 ; i < this.reelCards.Count ; i++ )
			{
				// Originals were hidden by SelectCard; showing them again undoes that.
				this.reelCards[i].gameObject.SetActive(true);
			}
			this.reelCards.Clear();
		}

		public void ResetLineCards ()
		{
			for ( int i = 0 ; i < this.lineCards.Count ; i++ )
			{
				Destroy(this.lineCards[i].gameObject);
			}
			this.lineCards.Clear();
		}

		public void ResetLine ()
		{
			this.keepShown = false;
			this.gameObject.SetActive(false);
		}


		/// <summary>
		/// Returns the clip length in seconds, or 0 when there is no Animation or clip, so callers
		/// can wait on it.
		/// </summary>
		public float Activate ()
		{
			this.gameObject.SetActive(true);
			return PlayAnimation("REELPLAYER.PayLine.Activate");
		}

		// resetPrevious 인 경우에만 다른 라인들의 ES 가 re-show 가 되며, 이 경우엔 show 가 반드시 먼저 되어야 하고, show animation 이 완전히 끝나기 전에 resetPrevious 가 되어야 한다
		// resetPrevious 인 경우, keep 의 값은 true 로 주어진다. 이미 keep 상태가 된 것은 다시 re-show 되지 않도록 해야 한다.
		// 결국 한번 비활성된 이후부터 keep 이 적용된다. 다른 라인에 부작용이 가지 않도록 한다.
		// 다른 것들도 ES 를 비활성시키고 맨 마지막에 re-show 할 정도로, 연출이 비정상적이어야 keep 이 적용되므로 그리 자주는 아니다.
		public float Show ( bool keep )
		{
			this.gameObject.SetActive(true);
			// With keep, the keep clip plays only on the first call after ResetLine; later calls
			// return 0 and leave the line as it is.
			if ( keep )
			{
				if ( this.keepShown == false )
				{
					this.keepShown = true;
					return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
			}
			else
			{
				return PlayAnimation("REELPLAYER.PayLine.Show");
			}
			return 0f;
		}

		public void SelectCard ( SlotMachineCard card )
		{
			this.gameObject.SetActive(true);

			// Copy is parented to this line but placed at the card's world position so it sits
			// over the original while the original is hidden.
			var lineCard = NGUITools.AddChild(this.gameObject, card.gameObject).GetComponent<SlotMachineCard>();

			lineCard.transform.position = card.transform.position;

			lineCard.Kind = card.Kind;

			var clipLength = lineCard.Select();

			card.gameObject.SetActive(false);

			this.reelCards.Add(card);
			this.lineCards.Add(lineCard);
		}

		public float PlayAnimation ( string name )
		{
			if ( this.GetComponent<Animation>() == null )
				return 0f;

			var clip = this.GetComponent<Animation>().GetClip(name);
			if ( clip == null )
				return 0f;

			this.GetComponent<Animation>().Stop(); // 자동으로 reset 한다
			var play = this.GetComponent<Animation>().Play(name);

			return clip.length;
		}
	}
}
