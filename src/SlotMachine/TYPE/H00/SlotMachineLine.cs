/*
 * Pay line object that plays its own named clips and shows selected cards by placing copies of
 * them on the line. SelectCard records each source card and its copy; Reset stops clips,
 * reactivates the sources, destroys the copies and hides the line. Each play method activates the
 * line first and returns the clip length, or 0 if nothing played.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SlotMachine.TYPE.H00
{
    [AddComponentMenu ("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineLine")]
    public class SlotMachineLine : MonoBehaviour
	{
		#region Private

		/// <summary>
		/// Set by the first Show(true) so the keep clip plays only once until ResetLine.
		/// </summary>
		private bool keepShown = false;
		private List<SlotMachineCard> reelCards = new List<SlotMachineCard>();
		private List<SlotMachineCard> lineCards = new List<SlotMachineCard>();

		#endregion

		#region Public

        /// <summary>
        /// Stops clips before the line object is deactivated by ResetLine.
        /// </summary>
        public void Reset()
		{
			ResetAnimation();
			ResetReelCards();
			ResetLineCards();
			ResetLine();
		}

		public void ResetAnimation()
		{
			if(GetComponent<Animation>() != null) GetComponent<Animation>().Stop();
		}

		public void ResetReelCards()
		{
			for(int i = 0; i < reelCards.Count; ++i)
			{
				reelCards[i].gameObject.SetActive(true);
			}
			reelCards.Clear();
		}

		public void ResetLineCards()
		{
			for(int i = 0; i < lineCards.Count; ++i)
			{
				Destroy(lineCards[i].gameObject);
			}
			lineCards.Clear();
		}

		public void ResetLine()
		{
			keepShown = false;
			gameObject.SetActive(false);
		}

		public float Activate()
		{
			gameObject.SetActive(true);
			return PlayAnimation("REELPLAYER.PayLine.Activate");
		}

		public float Show(bool keep)
		{
			gameObject.SetActive(true);
			if(keep == true)
			{
				if(keepShown == false)
				{
					keepShown = true;
					return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
			}
			else
			{
				return PlayAnimation("REELPLAYER.PayLine.Show");
			}

			return 0.0f;
		}

		public void SelectCard(SlotMachineCard card)
		{
			gameObject.SetActive(true);
			// The copy is a child of the line; z of -1 places it in front of the reel card at the
			// same x and y.
			SlotMachineCard lineCard = NGUITools.AddChild(gameObject, card.gameObject).GetComponent<SlotMachineCard>();
			lineCard.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -1.0f);
			// Setting Kind refreshes the copy's sprite and selects which effect prefab Select
			// spawns.
			lineCard.Kind = card.Kind;
			float selectLength = lineCard.Select();

			reelCards.Add(card);
			lineCards.Add(lineCard);
		}

		public float PlayAnimation(string name)
		{
			if(GetComponent<Animation>() == null) return 0.0f;

			AnimationClip clip = GetComponent<Animation>().GetClip(name);
			if(clip == null) return 0.0f;

			// Stopping first ensures only the requested clip plays.
			GetComponent<Animation>().Stop();
			bool result = GetComponent<Animation>().Play(name);

			return clip.length;
		}

		#endregion
	}
}
