using UnityEngine;
using System.Collections;
using App.Models;
using SlotMachine.Common;

namespace SlotMachine.TYPE.H00
{
	/// <summary>
	/// The H00 bonus shot: the player picks shot buttons one at a time; each pick goes to the
	/// server (BONUS_SHOT_REQ with the button index) and its answer shows the prize. When no picks
	/// are left the round closes and the machine goes on with its result.
	/// </summary>
	[AddComponentMenu("GALVELIO/SLOTMACHINE/TYPE.H00/SlotMachineBonusShot")]
	public class SlotMachineBonusShot : MonoBehaviour
	{
		[SerializeField] UIButton[] shotButtons;
		[SerializeField] UILabel[] shotLabels;
		[SerializeField] Animation introFx;

		SlotMachine Machine { get { return SlotMachineBase.Instance as SlotMachine; } }
		SlotMachineGRC Server { get { return SlotMachineGRC.Instance; } }

		public void Reset()
		{
			for (int i = 0; shotLabels != null && i < shotLabels.Length; i++)
			{
				if (shotLabels[i] != null) shotLabels[i].text = string.Empty;
			}
			EnableButtons(true);
			gameObject.SetActive(false);
		}

		void EnableButtons(bool enable)
		{
			for (int i = 0; shotButtons != null && i < shotButtons.Length; i++)
			{
				if (shotButtons[i] != null) CommonTools.SetButtonEnable(shotButtons[i], enable);
			}
		}

		public void PlayGame()
		{
			gameObject.SetActive(true);
			EnableButtons(true);
			if (introFx != null && introFx.GetClip("BONUSSHOT.Open") != null) introFx.Play("BONUSSHOT.Open");
		}

		void OnClickShot(GameObject button)
		{
			UIButton picked = button.GetComponent<UIButton>();
			int index = System.Array.IndexOf(shotButtons, picked);
			if (index < 0) return;
			// One pick at a time: the buttons wait for the answer.
			EnableButtons(false);
			Server.SendToGRC(GroupId.EPG_SLOT, SymbolSet.OutcomeKind.BONUS_SHOT_REQ, index);
		}

		/// <summary>
		/// item.Count is the picked index; Symbol 0 is money (Min in hundredths of the total bet),
		/// 1 a multiple (Min in hundredths).
		/// </summary>
		public IEnumerator OnResult(PaytableRow item, int shotCount)
		{
			if (shotLabels != null && item.Count >= 0 && item.Count < shotLabels.Length && shotLabels[item.Count] != null)
			{
				shotLabels[item.Count].text = item.Symbol == 0
					? CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * (item.Min / 100.0)), MoneyCurrency.None, MoneyType.Normal, true, false)
					: "X" + (item.Min / 100f);
			}
			yield return new WaitForSeconds(1f);

			if (shotCount > 0)
			{
				EnableButtons(true);
				if (shotButtons != null && item.Count >= 0 && item.Count < shotButtons.Length) CommonTools.SetButtonEnable(shotButtons[item.Count], false);
				yield break;
			}

			if (introFx != null && introFx.GetClip("BONUSSHOT.Close") != null)
			{
				introFx.Play("BONUSSHOT.Close");
				yield return new WaitForSeconds(introFx.GetClip("BONUSSHOT.Close").length);
			}
			Machine.ResultBonus.PlayGame(false);
			Reset();
			Machine.OnResult(true);
		}
	}
}
