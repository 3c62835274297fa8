using UnityEngine;
using DrareVo.Common;

/// <summary>
/// Cheer-up note over the free-chips popup while the "tour all games" mission is not done yet:
/// how many games are played out of all, and the reward waiting.
/// </summary>
public class PopupCheerupPlayGame : PopupBase<PopupCheerupPlayGame>
{
	[SerializeField]
	UILabel message;

	[SerializeField]
	UILabel reward;

	protected override void OnEnable()
	{
		AllGamePlayInfo info = ZalbeZa<ContentsInfo>.Instance.AllGamePlayInfoData;
		if (info != null)
		{
			message.text = string.Format(SettingSystem.Instance.Localize("Popup.Cheerup.PlayGame"), info.countNotPlaySSN, info.countPlaySSN + info.countNotPlaySSN);
			reward.text = CommonTools.MoneyFormat(info.targetReward, MoneyType.Normal, true, false);
		}

		base.OnEnable();
	}
}
