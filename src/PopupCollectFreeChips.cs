using UnityEngine;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>
/// "Collect free chips" popup. It holds the free-chip buttons (PopupFreeChipItem) and the reward
/// missions (RewardMissionItem*), which follow ContentsInfo themselves; opening the popup asks the
/// server for the current free-chip state so they refresh.
/// </summary>
public class PopupCollectFreeChips : PopupBase<PopupCollectFreeChips>
{
	const string TrackEventName = "무료 칩 모으기 팝업";

	protected override void OnEnable()
	{
		PopupFreeChipItem.TrackEventCategory = TrackEventName;
		ZalbeZaMono<UserTracking>.Instance.BeginGroupEvent(TrackEventName);

		NmZalderenMonoSingleton<SequenceContents>.Instance.GetFreeChipInfo();

		base.OnEnable();
	}

	public override void OnClose()
	{
		ZalbeZaMono<UserTracking>.Instance.EndGroupEvent(TrackEventName, false);
		PopupFreeChipItem.TrackEventCategory = string.Empty;

		base.OnClose();
	}
}
