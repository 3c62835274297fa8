using UnityEngine;
using DrareVo.Common;

/// <summary>
/// Cheer-up note over the free-chips popup while the level mission is not reached yet: the
/// level to reach and its reward.
/// </summary>
public class PopupCheerupLevel : PopupBase<PopupCheerupLevel>
{
	[SerializeField]
	UILabel message;

	[SerializeField]
	UILabel reward;

	protected override void OnEnable()
	{
		LevelMissionInfo info = ZalbeZa<ContentsInfo>.Instance.LevelMissionInfoData;
		if (info != null)
		{
			message.text = string.Format(SettingSystem.Instance.Localize("Popup.Cheerup.Level"), info.targetLevel);
			reward.text = CommonTools.MoneyFormat(info.targetReward, MoneyType.Normal, true, false);
		}

		base.OnEnable();
	}
}
