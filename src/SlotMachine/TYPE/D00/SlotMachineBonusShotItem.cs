/*
 * Drives one pick slot of the bonus round: its button, a selection highlight, and a panel showing
 * either a money amount or a multiplier. ShowResult picks the panel from the row's Symbol (0
 * money, 1 multiplier). It starts a coroutine that plays the highlight, shows the panel and hides
 * the button, and returns the seconds this takes so the caller can wait. The selected flag makes
 * later ShowResult calls return 0 until Reset clears it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Extension;
using UnityEngine;
using App.Models;
using SlotMachine;

namespace SlotMachine.TYPE.D00 {
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.D00/SlotMachineBonusShotItem")]
	public class SlotMachineBonusShotItem : MonoBehaviour
	{
		[SerializeField]
		private UIButton clickButton;								// 아이템 클릭 버튼
		
		[SerializeField]
		private GameObject selectContainer;						// 선택 표시
		
		[SerializeField]
		private GameObject moneyContainer;						// 결과 머니 표시
		[SerializeField]
		private UILabel moneyLabel;
		
		[SerializeField]
		private GameObject multipleContainer;					// 결과 배수 표시
		[SerializeField]
		private UILabel multipleLabel;
		
		[SerializeField]
		private KeyCode[] shortCut;
		
		private bool selected;
		/// <summary>
		/// Length of the select container's clip, read in Awake; it stays 0 without an Animation,
		/// so there is no highlight delay.
		/// </summary>
		private float selectAnimationTime;
		
		public void Awake() {
			if (clickButton == null) { Debug.LogError("아이템 클릭 버튼 설정이 잘못되었음. clickButton"); }
			if (selectContainer == null) { Debug.LogError("아이템 선택 표시 설정이 잘못되었음. selectContainer"); }
			if (moneyContainer == null) { Debug.LogError("결과 머니 표시 설정이 잘못되었음. moneyContainer"); }
			if (multipleContainer == null) { Debug.LogError("결과 배수 표시 설정이 잘못되었음. multipleContainer"); }
			if (moneyLabel == null) { Debug.LogError("결과 머니 표시 설정이 잘못되었음. moneyLabel"); }
			if (multipleLabel == null) { Debug.LogError("결과 배수 표시 설정이 잘못되었음. multiplyLabel"); }
			Animation ani = selectContainer.GetComponent<Animation>();
			if (ani != null) {
				selectAnimationTime = ani.clip.length;
			}
		}
		
		private SlotMachine Machine {
			get { return global::SlotMachine.Common.SlotMachineBase.Instance as SlotMachine; }
		}
		
		// 리셋
		public void Reset() {
			// Restores the button, hides every result display and clears selected so the item can
			// be revealed again.
			clickButton.gameObject.SetActive(true);
			clickButton.isEnabled = true;
			selectContainer.SetActive(false);
			moneyContainer.SetActive(false);
			multipleContainer.SetActive(false);
			selected = false;
		}

		// 숏컷
		public bool ShortCut {
			get {
				// True only in the frame one of the keys is released; a null array means no
				// shortcut.
				if (shortCut != null) foreach (KeyCode key in shortCut) {
					if (UnityEngine.Input.GetKeyUp(key)) return true;
				}
				return false;
			}
		}
		
		// 클릭 관련 처리
		public UIButton Button {
			get { return clickButton; }
		}
		
		/// <summary>
		/// Toggles interactivity only; the button stays visible, unlike ShowButton.
		/// </summary>
		public bool EnableButton {
			get { return clickButton.isEnabled; }
			set { clickButton.isEnabled = value; }
		}
		
		public bool IsYourButton(UIButton button) {
			return clickButton == button;
		}
		
		// 부모 버튼 그룹의 각 버튼 보이기/감추기
		public void ShowButton(bool show) {
			clickButton.gameObject.SetActive(show);
		}
		
		// 결과 표시한다. (총 소요 시간을 리턴하도록 한다.)
		public float ShowResult(PaytableRow item, bool showSelect = true) {
			// Already revealed items return 0 and change nothing; symbols other than 0 and 1 also
			// return 0.
			if (selected) return 0f;

			switch (item.Symbol)
			{
			case 0: 	// 머니
				return UpdateRewardMoney(item.Min, showSelect);

			case 1: 	// 배수
				return UpdateRewardMultiple(item.Min, showSelect);
			}
			return 0f;
		}
		
		// 머니를 표시한다
		public float UpdateRewardMoney(long reward, bool showSelect) {
			selected = true;
			// reward is a percent of the total bet: a bet of 1000 and a reward of 50 give 500,
			// truncated to a whole amount.
			moneyLabel.text = ((long)(Machine.TotalBetMoney * (reward / 100.0))).MoneyFormat();
			Coroutine co = StartCoroutine(_UpdateRewardMoney(showSelect));

			float waitTime = 0f;
			// The returned time is the panel clip's length, or 2 seconds without one, plus the
			// highlight time when it is shown; the coroutine is started and not awaited here.
			if (moneyContainer.GetComponent<Animation>() != null && moneyContainer.GetComponent<Animation>().clip != null) {
				waitTime = moneyContainer.GetComponent<Animation>().clip.length;
			} else {
				waitTime = 2f;
			}

			return waitTime + (showSelect ? selectAnimationTime : 0f);
		}
		
		// 머니 표시
		private IEnumerator _UpdateRewardMoney(bool showSelect) {
			if (showSelect) {
				selectContainer.SetActive(true);
				yield return new WaitForSeconds(selectAnimationTime);
			}
			
			moneyContainer.SetActive(true);
			// One frame passes after the panel shows before the button is hidden.
			yield return null;
			
			ShowButton(false);
		}

		// 배수를 표시한다
		public float UpdateRewardMultiple(long reward, bool showSelect) {
			selected = true;
			// reward is in hundredths: 150 shows as x1.5.
			multipleLabel.text = "x" + (((float) reward) / 100f).ToString();
			Coroutine co = StartCoroutine(_UpdateRewardMultiple(showSelect));

			float waitTime = 0f;
			// Same timing rule as the money panel: clip length or 2 seconds, plus the highlight
			// time when shown.
			if (multipleContainer.GetComponent<Animation>() != null && multipleContainer.GetComponent<Animation>().clip != null) {
				waitTime = multipleContainer.GetComponent<Animation>().clip.length;
			} else {
				waitTime = 2f;
			}
			
			return waitTime + (showSelect ? selectAnimationTime : 0f);
		}
		
		// 배수 표시
		private IEnumerator _UpdateRewardMultiple(bool showSelect) {
			if (showSelect) {
				selectContainer.SetActive(true);
				yield return new WaitForSeconds(selectAnimationTime);
			}
			
			multipleContainer.SetActive(true);
			yield return null;

			ShowButton(false);
		}
	}
}
