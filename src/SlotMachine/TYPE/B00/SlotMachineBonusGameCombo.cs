/*
 * Tracks the bonus game's running combo. Show increments it and picks an animation and sound by
 * cutline, opening the big frame above the middle cutline. Cancel turns the combo into extra
 * multiplier through UpdateMultiple, sends the combo total to the server and resets the count.
 * BigFrameClose animates the frame away.
 */
using UnityEngine;
using System.Collections;
using SlotMachine.Common;
using App.Models;

namespace SlotMachine.TYPE.B00
{
	public class SlotMachineBonusGameCombo : MonoBehaviour
	{

		#region Member
		[SerializeField]
		private GameObject						bigFrame;
		[SerializeField]
		private Animation						comboBreak;
		[SerializeField]
		private GameObject						countContainer;
		[SerializeField]
		private UISpriteText					count;
		[SerializeField]
		private GameObject						multipleContainer;
		[SerializeField]
		private UILabel							multipleLabel;

		/// <summary>
		/// The values index Machine.ComboSound, so their order must match that array.
		/// </summary>
		private enum Combo
		{
			Small,
			Middle,
			Big
		}
		#endregion
		
		#region Properties
		private SlotMachine Machine
		{
			get { return SlotMachineBase.Instance as SlotMachine; }
		}

		public int CurrentCombo 
		{ 
			set; 
			get; 
		}
		#endregion

		#region Functions
		public void Reset()
		{
			bigFrame.SetActive(false);

			CurrentCombo = 0;
			count.Text = CurrentCombo.ToString();
			countContainer.SetActive(false);
		}

		public void Show(Vector3 pos)
		{
			// 증가
			++CurrentCombo;

			// 컨테이너 오픈 검사
			if (false == countContainer.activeSelf)
			{
				countContainer.SetActive(true);
			}

			count.Text = CurrentCombo.ToString();	// 표시
			Animation ani = countContainer.GetComponent<Animation>();
			ani.Stop();

			// Example: with cutlines 5 and 10, combos 1 to 5 are small, 6 to 10 middle and 11 up
			// big.
			if (CurrentCombo <= SlotMachineLogic.Instance.ComboSmallCutline)
			{
				ani.Play("BONUSGAME.TotalCombo1");
				AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.ComboSound[(int)Combo.Small], 0f, false, false, 1f);
			}
			else if (CurrentCombo <= SlotMachineLogic.Instance.ComboMiddleCutline)
			{
				ani.Play("BONUSGAME.TotalCombo2");
				AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.ComboSound[(int)Combo.Middle], 0f, false, false, 1f);
			}
			else
			{
				ani.Play("BONUSGAME.TotalCombo3");
				AudioSource audioSource = SoundSystem.Instance.PlaySound(Machine.ComboSound[(int)Combo.Big], 0f, false, false, 1f);

				// 프레임 오픈
				if (false == bigFrame.activeInHierarchy)
				{
					bigFrame.SetActive(true);
				}
			}
		}

		public void Cancel(bool trap)
		{
			// With no combo, no multiplier is added and nothing is sent, but the trap animation
			// and frame close still run.
			if (CurrentCombo >= 1)	// 취소되면.
			{
				// 현재 콤보에 대한 추가배수를 계산 송출 결과에 반영한다.
				UpdateMultiple(SlotMachineLogic.Instance.GetBonusGameMultiple(CurrentCombo));

				{
					LineCounter req = new LineCounter();
					req.Total = CurrentCombo;

					// 추가 배수 해제

					CurrentCombo = 0;
					count.Text = CurrentCombo.ToString();
					countContainer.SetActive(false);
					// req already holds the combo total taken before the reset.
					GameNetwork.Send(GroupId.Reel, 16u, req);
				}
			}

			if (true == trap)
			{
				comboBreak.Stop();
				comboBreak.Play();
			}

			if (true == bigFrame.activeInHierarchy)
			{
				StartCoroutine(BigFrameClose());
			}
		}

		public void UpdateMultiple(int comboMultiple, bool bLast = false)
		{
			if (true == bLast)
			{
				countContainer.SetActive(false);
			}

			// Zero or negative values add nothing and show no animation.
			if (0 < comboMultiple)
			{
				Machine.BonusGame.Multiple += comboMultiple;
				multipleLabel.text = string.Format("X{0}", comboMultiple);
				StartCoroutine(RunComboAni(multipleContainer));
			}
		}

		private IEnumerator RunComboAni(GameObject target)
		{
			target.SetActive(true);
			Animation anim = target.GetComponent<Animation>();
			anim.Play();
			while (true == anim.isPlaying)
				yield return null;
			target.SetActive(false);
		}

		public IEnumerator BigFrameClose()
		{
			if (false == bigFrame.activeInHierarchy)
				yield break;

			Animation anim = bigFrame.GetComponent<Animation>();
			anim.Stop();
			anim.Play("BONUSGAME.Combo.Big.FrameClose");
			// Waits on the named clip only, so other clips on the frame do not delay it.
			while (true == anim.IsPlaying("BONUSGAME.Combo.Big.FrameClose"))
				yield return null;

			bigFrame.SetActive(false);
		}
		#endregion
	}
}
