/*
 * Runs the pick-a-reward bonus. PlayGame shows the board and, on a fresh start, takes the shot
 * count from Logic.RewardBonusShot and plays the opening animation. Each click or shortcut spends
 * a shot, locks the picked item (or every item on the last shot) and sends its index to the
 * server. OnResult then reveals the pick, and once no shots remain it reveals every item, closes
 * and reports to the machine. OnRestore rebuilds a board that is already in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineBonusShot : MonoBehaviour
	{
		[SerializeField] SlotMachineBonusShotItem[] rewardItems;
		[SerializeField] Animation introFx;
		[SerializeField] string counterSpritePrefix = "character.";
		[SerializeField] UISprite counter;
		
		private int shotCount;
		
		private SlotMachineLogic Logic { get { return SlotMachineLogic.Instance; } }
        private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
		private SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }
		
		private int ShotCount { 
			get 
			{ 
				return shotCount;
			}
			set
			{
				shotCount = value;
				// Setting the count also swaps the counter sprite to the prefix plus the count, so
				// 3 shows character.3 with the default prefix.
				counter.spriteName = counterSpritePrefix+shotCount;
				counter.MakePixelPerfect();
			}
		}
		
		protected void Awake()
		{
		}
		
		public void Reset()
		{
			ShotCount = 0;
			ResetItems();

			gameObject.SetActive(false);
		}
		
		public void ResetItems()
		{
            for (int i = 0; i < rewardItems.Length; ++i)
            {
                rewardItems[i].Reset();
            }
		}
		
		public void PlayGame()
		{
            gameObject.SetActive(true);
			
			// A nonzero count, as left by OnRestore, skips drawing a new count and the intro.
			if (ShotCount == 0) 
			{
                ShotCount = (int)Logic.RewardBonusShot();

                ShowIntro(1.0f);
			}

            Machine.PlayBGM(BackgroundMusic.BONUS_SHOT);
		}
		
		private void ShowIntro(float speed)
		{
            if (introFx != null)
            {
				introFx["BONUSSHOT.Open"].speed = speed;
				bool result = introFx.Play("BONUSSHOT.Open"); 
            }
		}
		private int FindItemIndexFromButton(UIButton button)
		{
			for (int i = 0; i<rewardItems.Length; i++)
			{
				if (rewardItems[i].IsYourButton(button))
				{
					return i;
				}
			}
			return -1;				
		}
		
		private void OnClickItem(GameObject button)
		{
			OnClickItem(button.GetComponent<UIButton>());
		}
		private void OnClickItem(UIButton button)
		{
			int idx = FindItemIndexFromButton(button);

			ShotCount--;
			// On the last shot every button is locked; otherwise only the picked one is locked, so
			// the same item cannot be picked twice.
			if (ShotCount <= 0)
			{
                for (int i = 0; i < rewardItems.Length; ++i)
                {
                    rewardItems[i].EnableButton = false;
                }
			}
			else
			{
				rewardItems[idx].EnableButton = false;
			}
			rewardItems[idx].Select();
			
			Server.SendToGRC( GroupId.BONUS_SHOT,	// bonus shot
				Reply.ReplyKind.BonusShotReq,
				idx );									// index of selected item
		}
		
		public void OnRestore( List<Matrix> bonusShotSelectedItems, int bonusShotCount )
		{
			gameObject.SetActive(true);
			Machine.UISpin.gameObject.SetActive(false);
			Machine.UIFreeSpin.gameObject.SetActive(true);
			ShotCount = bonusShotCount;
			
			for (int i = 0; i < bonusShotSelectedItems.Count; i++ )
			{
				Matrix selectedItem = bonusShotSelectedItems[i]; 
				// Matrix.Second is the item index; earlier picks are locked and their results
				// shown again.
				rewardItems[selectedItem.Second].EnableButton = false;
				rewardItems[selectedItem.Second].Select();
				float flipTime =rewardItems[selectedItem.Second].ShowResult(selectedItem);
			}		
			
			// A restored board plays the opening at the largest float speed instead of the normal
			// speed of 1.
			ShowIntro(float.MaxValue);
		}
		
		public IEnumerator OnResult( Matrix selectedItem, List<Matrix> resultItems, int bonusShotCount )
		{
            PlayItemSound(selectedItem);
			float flipTime = rewardItems[selectedItem.Second].ShowResult(selectedItem);
			
			yield return new WaitForSeconds(flipTime);
			
			// When no shots are left, every item is revealed, with resultItems[i] belonging to
			// rewardItems[i]. The wait reuses the picked item's flip time plus 1 second.
			if (bonusShotCount <= 0)
			{
				for (int i = 0; i < rewardItems.Length; i++)
				{
					float totalFlipTime = rewardItems[i].ShowResult(resultItems[i]);
				}
				
				yield return new WaitForSeconds(flipTime+1.0f);
				
				if (introFx != null)
				{
					introFx.Play("BONUSSHOT.Close");
					yield return new WaitForSeconds(introFx.GetClip("BONUSSHOT.Close").length);
				}
				
				Machine.OnResult(true);
			}
		}
		public void PlayItemSound( Matrix item)
		{
            // First selects how Third is judged: kind 0 plays the worse sound at 0, kind 1 below
            // 100, and kind 2 below 0. Any other kind plays nothing.
            switch (item.First)
            {
                case 0:
                    SoundSystem.Instance.PlaySound( item.Third == 0 ? Machine.WorseItemSound : Machine.BetterItemSound, 0.0f);
					break;
				case 1:
					SoundSystem.Instance.PlaySound( item.Third < 100 ? Machine.WorseItemSound : Machine.BetterItemSound, 0.0f);
					break;
				case 2:
					SoundSystem.Instance.PlaySound( item.Third < 0 ? Machine.WorseItemSound : Machine.BetterItemSound, 0.0f);
					break;
			}
		}

		void Update()
		{
            for (int i = 0; i < rewardItems.Length; ++i)
            {
                if (rewardItems[i].EnableButton)
                {
                    if (rewardItems[i].ShortCut)
                    {
                        OnClickItem(rewardItems[i].Button.gameObject);
                        // An enabled item reporting ShortCut counts as a click, and the break
                        // handles at most one such click per frame.
                        break;
                    }
                }
            }//for
		}
	}
}
