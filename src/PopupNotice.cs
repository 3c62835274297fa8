using System;
using System.Collections.Generic;
using App.Models;
using COMMUNITY;
using DataPool;
using DrareVo.Common;
using UnityEngine;
using System.Linq;

/// <summary>
/// Notice board filled from one server answer, listed newest first.
/// </summary>
public class PopupNotice : PopupBaseItemList<PopupNotice, PopupNoticeItem, int>
{
	[SerializeField]
	private UILabel newNoticeLabel;

	[SerializeField]
	private UILabel totalNoticeLabel;

	private const string LP = "[PopupNotice.";

	private int newNoticeCount;

	private int totalNoticeCount;

	/// <summary>
	/// Notice to open automatically after the list loads; -1 means none.
	/// </summary>
	private int viewNoticeSrl = -1;

	protected override void OnEnable()
	{
		ZalbeZa<Notice>.Instance.AddAnswerCallback(this, "OnNotice");
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		if (ZalbeZa<Notice>.IsActive)
		{
			ZalbeZa<Notice>.Instance.RemoveAnswerCallback(this, "OnNotice");
		}
		base.OnDisable();
	}

	protected override void Awake()
	{
		base.Awake();
		if (table == null)
		{
			table = list.GetComponent<UITable>();
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Initialize()
	{
		Reset();
		int gameLanguageEnum = MembershipInfo.GameLanguageEnum;
		string platform = ZalbeZa<ClientInfo>.Instance.Platform;
		ZalbeZa<Notice>.Instance.Request(gameLanguageEnum, platform);
	}

	private void Reset()
	{
		newNoticeCount = 0;
		totalNoticeCount = 0;
		viewNoticeSrl = -1;
		newNoticeLabel.text = "0";
		totalNoticeLabel.text = "0";
		if (dragPanel != null)
		{
			dragPanel.SetDragAmount(0f, 0f, false);
		}
	}

	public void setViewNotice(int idx)
	{
		viewNoticeSrl = idx;
	}

	private void OnNotice(object message)
	{
		Queue2 answer = message as Queue2;
		if (answer == null)
		{
			return;
		}
		// Capacity carries the result code; on failure the current list is kept.
		ResultCode resultCode = (ResultCode)answer.Capacity;
		if (resultCode != 0)
		{
			OnWarning("[PopupNotice.OnNotice] ERRCODE:" + resultCode);
		}
		else
		{
			Clear();
			if (answer.Tokens.Count <= 0)
			{
				newNoticeLabel.text = "0";
				totalNoticeLabel.text = "0";
				return;
			}
			// Sorted by Span descending, so a larger Span appears higher.
			List<MeasurementRecord> list = answer.Tokens.OrderByDescending((MeasurementRecord notice) => notice.Span).ToList();
			PopupNoticeItem popupNoticeItem = null;
			for (int i = 0; i < list.Count; i++)
			{
				MeasurementRecord record = list[i];
				// Only codes N and E are listed; other codes are skipped and not counted.
				if (record.Code == "N" || record.Code == "E")
				{
					PopupNoticeItem popupNoticeItem2 = AddItem();
					popupNoticeItem2.NoticeInfo = record;
					// The notice opened by default is counted as new here; its click then calls
					// ConfirmNotice, which takes it off again.
					if (viewNoticeSrl == record.Slot)
					{
						popupNoticeItem = popupNoticeItem2;
						newNoticeCount++;
					}
					else if (record.Count == 0)
					{
						newNoticeCount++;
					}
					totalNoticeCount++;
				}
			}
			// newNoticeLabel is not updated here; ConfirmNotice refreshes it when the auto-opened
			// notice is clicked.
			totalNoticeLabel.text = CommonTools.GetValidNotificationCount(totalNoticeCount);
			if (table != null)
			{
				table.Reposition();
			}
			if (popupNoticeItem != null)
			{
				popupNoticeItem.OnClick();
			}
		}
	}

	public void ConfirmNotice(int noticeSrl)
	{
		ZalbeZa<COMMUNITY.ConfirmNotice>.Instance.Request(noticeSrl);
		// Kept at zero or above even if a notice is confirmed twice.
		if (newNoticeCount > 0)
		{
			newNoticeCount--;
			newNoticeLabel.text = CommonTools.GetValidNotificationCount(newNoticeCount);
		}
		PopupSettings.Instance.ReadNotice(noticeSrl);
	}
}
