using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DrareVo.Common;
using DataPool;

/// <summary>
/// Settings popup. Its notice tab (PopupNotice) reports each notice the player opens; the tab's
/// badge shows how many stored notices are still unread (Count 0).
/// </summary>
public class PopupSettings : PopupBase<PopupSettings>
{
	[SerializeField]
	UILabel newNoticeLabel;

	protected override void OnEnable()
	{
		UpdateNewNotice();
		base.OnEnable();
	}

	public void ReadNotice(int noticeSrl)
	{
		MeasurementRecord notice;
		if (ZalbeZa<ClientInfo>.Instance.NoticeInfoData.TryGetValue(noticeSrl, out notice))
		{
			notice.Count = 1;
		}
		UpdateNewNotice();
	}

	void UpdateNewNotice()
	{
		int count = 0;
		foreach (KeyValuePair<int, MeasurementRecord> kv in ZalbeZa<ClientInfo>.Instance.NoticeInfoData)
		{
			if (kv.Value.Count == 0)
				count++;
		}

		if (newNoticeLabel != null)
		{
			CommonTools.SetActive(newNoticeLabel.gameObject, count > 0);
			newNoticeLabel.text = CommonTools.GetValidNotificationCount(count);
		}
	}
}
