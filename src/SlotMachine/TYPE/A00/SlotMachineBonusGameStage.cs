using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Models;

namespace SlotMachine.TYPE.A00
{
	/// <summary>
	/// One stage (planet) of the A00 bonus game: locked until the ship reaches it, then the
	/// player picks one of its items; the pick goes to the server (ReelPlayerBonusGameReq with
	/// the item index) and the answer reveals every item of the stage.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.A00/SlotMachineBonusGameStage")]
	public class SlotMachineBonusGameStage : MonoBehaviour
	{
		[SerializeField]
		private SlotMachineBonusGameItem[] items;

		[SerializeField]
		private Animation stageFx;

		private bool enableStage = false;

		private SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

		/// <summary>
		/// Whether the stage may be started (click or space key).
		/// </summary>
		public bool EnableStage { get { return enableStage; } set { enableStage = value; } }

		public void Reset()
		{
			enableStage = false;
			for (int i = 0; i < items.Length; i++)
			{
				items[i].Reset();
				items[i].EnableButton = false;
			}
		}

		/// <summary>
		/// Plays the unlock clip and returns its length.
		/// </summary>
		public float UnlockStage()
		{
			return PlayAnimation("BONUSGAME.Stage.Unlock");
		}

		public float LockStage()
		{
			return PlayAnimation("BONUSGAME.Stage.Lock");
		}

		/// <summary>
		/// Opens the items for a pick.
		/// </summary>
		public void StartGame()
		{
			for (int i = 0; i < items.Length; i++)
			{
				items[i].Reset();
				items[i].EnableButton = true;
			}
		}

		private void OnClickItem(GameObject button)
		{
			UIButton picked = button.GetComponent<UIButton>();
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].IsYourButton(picked))
				{
					SelectItem(i);
					return;
				}
			}
		}

		private void SelectItem(int index)
		{
			// One pick per stage: every item locks until the answer.
			for (int i = 0; i < items.Length; i++)
			{
				items[i].EnableButton = false;
			}
			items[index].Select();
			Server.SendToGRC(GroupId.ReelPlayer, Envelope.EnvelopeKind.ReelPlayerBonusGameReq, index);
		}

		/// <summary>
		/// Reveals the picked item, then the others, and waits out the longest reveal.
		/// </summary>
		public IEnumerator OnResult(int index, List<Metrics2> resultItems)
		{
			float wait = 0f;
			if (index >= 0 && index < items.Length && index < resultItems.Count)
			{
				wait = items[index].ShowResult(resultItems[index]);
			}
			yield return new WaitForSeconds(wait);

			wait = 0f;
			for (int i = 0; i < items.Length && i < resultItems.Count; i++)
			{
				if (i != index) wait = Mathf.Max(wait, items[i].ShowResult(resultItems[i]));
			}
			yield return new WaitForSeconds(wait);
		}

		private void Update()
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].EnableButton && items[i].ShortCut)
				{
					SelectItem(i);
					break;
				}
			}
		}

		private float PlayAnimation(string clipName)
		{
			if (stageFx == null || stageFx.GetClip(clipName) == null) return 0f;
			stageFx.Play(clipName);
			return stageFx.GetClip(clipName).length;
		}
	}
}
