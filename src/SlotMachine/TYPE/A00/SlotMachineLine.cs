/*
 * Shows a pay line over the reels. Selecting a card clones it as a child of the line, drawn in
 * front, and plays the clone's select animation, while the original reel card and the clone are
 * both remembered. Activate and Show make the line visible and play named clips, returning their
 * lengths. Reset stops the animation, reactivates the remembered reel cards, destroys the clones
 * and hides the line.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SlotMachine.TYPE.A00
{
    [AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineLine")]
    public class SlotMachineLine : MonoBehaviour {
        /// <summary>
        /// Makes Show(true) play its keep clip only once until ResetLine clears it.
        /// </summary>
        private bool keepShown = false;

        /// <summary>
        /// Original reel cards and their clones are kept in matching order, one pair per SelectCard
        /// call.
        /// </summary>
        private List<SlotMachineCard> reelCards = new List<SlotMachineCard>();
        private List<SlotMachineCard> lineCards = new List<SlotMachineCard>();

        // ----------------------------------------------------------------

        public void Reset() {
            this.ResetAnimation();
            this.ResetReelCards();
            this.ResetLineCards();
            this.ResetLine();
        }
        

        public void ResetAnimation() {
            if(this.GetComponent<Animation>() != null) {
                this.GetComponent<Animation>().Stop();
            }
        }

        public void ResetReelCards() {
            for(int i = 0; i < this.reelCards.Count; i++) {
                this.reelCards[i].gameObject.SetActive(true);
            }

            this.reelCards.Clear();
        }

        public void ResetLineCards() {
            for(int i = 0; i < this.lineCards.Count; i++) {
                // Destroys only the clones. The reel cards themselves are kept and reactivated by
                // ResetReelCards.
                Destroy(this.lineCards[i].gameObject);
            }

            this.lineCards.Clear();
        }

        public void ResetLine() {
            this.keepShown = false;

            this.gameObject.SetActive(false);
        }

        // ----------------------------------------------------------------

        public float Activate() {
            this.gameObject.SetActive(true);

            return this.PlayAnimation("REELPLAYER.PayLine.Activate");
        }

        public float Show(bool keep) {
            this.gameObject.SetActive(true);

            // A first Show(true) returns the keep clip length, a second returns 0 without playing,
            // and Show(false) always plays the plain show clip.
            if(keep == true) {
                if(this.keepShown == false) {
                    this.keepShown = true;

                    return this.PlayAnimation("REELPLAYER.PayLine.Show.Keep");
                }
            } else {
                return this.PlayAnimation("REELPLAYER.PayLine.Show");
            }

            return 0f;
        }

        public void SelectCard(SlotMachineCard card) {
            this.gameObject.SetActive(true);

            // Clones the whole card object under the line and places it at the card's world x and
            // y with z set to -1.
            SlotMachineCard lineCard = NGUITools.AddChild(this.gameObject, card.gameObject).GetComponent<SlotMachineCard>();
            lineCard.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -1f);
            // Reassigning Kind refreshes the clone's sprite name, depth and size.
            lineCard.Kind = card.Kind;
            lineCard.Select();

            this.reelCards.Add(card);
            this.lineCards.Add(lineCard);
        }

        public float PlayAnimation(string name) {
            if(this.GetComponent<Animation>() == null) {
                return 0f;
            }

            AnimationClip clip = this.GetComponent<Animation>().GetClip(name);
            if(clip == null) {
                return 0f;
            }

            // Every clip is stopped first, including clips on other layers, before the named clip
            // plays.
            this.GetComponent<Animation>().Stop();
            this.GetComponent<Animation>().Play(name);

            return clip.length;
        }
    }
}
