/*
 * Drives one clickable bonus-shot slot: Reset shows the button and hides every result container,
 * Select swaps the button for the selection marker, and ShowResult reveals a money, multiplier or
 * free-spin result. Each reveal hides the button, fills in its container and returns how long that
 * container's animation clip runs, or 2 seconds if it has none, so the caller can wait before
 * moving on. ShortCut lets keyboard keys stand in for a click.
 */
using UnityEngine;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineBonusShotItem : MonoBehaviour
	{
		[SerializeField] private UIButton clickButton = null;
		[SerializeField] private GameObject selectContainer = null;
		[SerializeField] private GameObject moneyContainer = null;
		[SerializeField] private UILabel moneyLabel = null;
		[SerializeField] private GameObject multipleContainer = null;
		[SerializeField] private UISpriteText multipleSpriteText = null;
		[SerializeField] private GameObject freeSpinContainer = null;
		[SerializeField] private UILabel freeSpinLabel = null;
		[SerializeField] private KeyCode[] shortCut = null;

		public void Awake()
		{
		}

		private SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }

		public void Reset()
		{
			// Clears the multiplier text before its container is hidden, so an earlier result
			// cannot show on the next reveal.
			multipleSpriteText.Reset();

			clickButton.gameObject.SetActive(true);
			clickButton.isEnabled = true;

			selectContainer.SetActive(false);
			moneyContainer.SetActive(false);
			multipleContainer.SetActive(false);
			freeSpinContainer.SetActive(false);
		}

		public bool ShortCut
		{
			get
			{
				// Reports true in the frame one of the listed keys is released; with no keys
				// configured it stays false.
				if(shortCut != null)
				{
					foreach(KeyCode kc in shortCut) if(Input.GetKeyUp(kc)) return true;
				}

				return false;
			}
		}

		public UIButton Button { get { return clickButton; } }

		public bool EnableButton
		{
			get { return clickButton.isEnabled; }
			set { clickButton.isEnabled = value; }
		}

		public bool IsYourButton(UIButton button) { return (clickButton == button); }

		public void ShowButton(bool show)
		{
			clickButton.gameObject.SetActive(show);
		}

		public void Select()
		{
			ShowButton(false);
			selectContainer.SetActive(true);
		}

		public float ShowResult(Matrix item)
		{
			// Only First values 0, 1 and 2 show anything; any other value changes nothing and
			// returns 0 seconds. Third carries the reward amount.
			switch(item.First)
			{
				case 0: return UpdateRewardMoney(item.Third);
				case 1: return UpdateRewardMultiple(item.Third);
				case 2: return UpdateRewardFreeSpin(item.Third);
			}

			return 0;
		}

		public float UpdateRewardMoney(long reward)
		{
			ShowButton(false);
			moneyContainer.SetActive(true);
			// The reward is a percentage of the total bet: with a bet of 1000 and a reward of 250,
			// 1000 * 2.5 gives 2500.
			moneyLabel.text = CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * (reward / 100.0)));

			return (moneyContainer.GetComponent<Animation>() != null && moneyContainer.GetComponent<Animation>().clip != null ? moneyContainer.GetComponent<Animation>().clip.length : 2f);
		}

		public float UpdateRewardMultiple(long reward)
		{
			ShowButton(false);
			multipleContainer.SetActive(true);
			// The reward is hundredths of a multiple, so 150 shows as "x1.5".
			multipleSpriteText.Text = "x" + (reward / 100f);

			return (multipleContainer.GetComponent<Animation>() != null && multipleContainer.GetComponent<Animation>().clip != null ? multipleContainer.GetComponent<Animation>().clip.length : 2f);
		}

		public float UpdateRewardFreeSpin(long reward)
		{
			ShowButton(false);
			freeSpinContainer.SetActive(true);
			// Free spins are shown as the raw count, with no scaling.
			freeSpinLabel.text = reward.ToString();

			return (freeSpinContainer.GetComponent<Animation>() != null && freeSpinContainer.GetComponent<Animation>().clip != null ? freeSpinContainer.GetComponent<Animation>().clip.length : 2f);
		}
	}
}
