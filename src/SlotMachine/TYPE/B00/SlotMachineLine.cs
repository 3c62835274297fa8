/*
 * Shows one pay line and the cards that form it. Showing and activating turn the line's GameObject
 * on and play a named clip, returning its length. SelectCard clones a reel card onto the line,
 * plays the clone's select animation and hides the original. Reset stops the clip, re-enables the
 * hidden reel cards, destroys the clones and hides the line.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineLine : MonoBehaviour
	{
		/// <summary>
		/// Set by the first Show(true) and cleared only by ResetLine, so the keep clip plays once
		/// per reset.
		/// </summary>
		private bool keepShown = false;
		/// <summary>
		/// The original reel cards hidden by SelectCard, kept so ResetReelCards can show them
		/// again.
		/// </summary>
		private List<SlotMachineCard> reelCards = new List<SlotMachineCard>();
		/// <summary>
		/// Clones this line owns; ResetLineCards destroys them.
		/// </summary>
		private List<SlotMachineCard> lineCards = new List<SlotMachineCard>();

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
			for(int i = 0; i < reelCards.Count; i++)
				reelCards[i].gameObject.SetActive(true);

			reelCards.Clear();
		}

		public void ResetLineCards()
        {
            for(int i = 0; i < lineCards.Count; i++)
				Destroy(lineCards[i].gameObject);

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

			if(keep)
			{
				if(!keepShown)
				{
					keepShown = true;

					// Later Show(true) calls while kept skip the clip and return 0 seconds.
					return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
			}
			else
			{
                return PlayAnimation("REELPLAYER.PayLine.Show");
			}

			return 0;
		}

		public void SelectCard(SlotMachineCard card)
        {
            gameObject.SetActive(true);

			SlotMachineCard lineCard = NGUITools.AddChild(gameObject, card.gameObject).GetComponent<SlotMachineCard>();
			// The clone keeps the original card's screen x and y, with z fixed at -0.5.
			lineCard.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -0.5f);
			// Setting Kind again makes the clone recompute its sprite and depth, including the
			// kind-11 variant.
			lineCard.Kind = card.Kind;

			float time = lineCard.Select();

			card.gameObject.SetActive(false);
			
			reelCards.Add(card);
			lineCards.Add(lineCard);
		}

		public float PlayAnimation(string name)
		{
			if(GetComponent<Animation>() == null) return 0;

            AnimationClip clip = GetComponent<Animation>().GetClip(name);

            if(clip == null) return 0;

			// Stopping first restarts the clip from the beginning if it is already playing.
			GetComponent<Animation>().Stop();
			
			bool result = GetComponent<Animation>().Play(name);

			return clip.length;
		}
	}
}
