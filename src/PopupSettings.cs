using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DrareVo.Common;
using DataPool;
using DrareVo.Network;

/// <summary>
/// Settings popup. Its switches keep the settings that the code reads (each switch is named after
/// its SettingSystem.SettingTypes; the frame rate switches after a GraphicFrameRateStr value); the
/// push switch asks the server and keeps what it answers; the language list and log out.
/// Its notice tab (PopupNotice) reports each notice the player opens; the tab's
/// badge shows how many stored notices are still unread (Count 0).
/// </summary>
public class PopupSettings : PopupBase<PopupSettings>
{
	[SerializeField]
	UILabel newNoticeLabel;
	[SerializeField]
	UICheckbox[] switches;
	[SerializeField]
	UICheckbox[] frameRates;
	[SerializeField]
	UICheckbox push;
	[SerializeField]
	PopupNotice notice;

	protected override void OnEnable()
	{
		UpdateNewNotice();
		// The switches show the saved settings.
		string value;
		foreach (UICheckbox s in switches)
			s.isChecked = SettingSystem.Instance.GetProfile(Setting(s), out value) == "True";
		foreach (UICheckbox s in frameRates)
			s.isChecked = SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.GraphicFrame, out value) == s.name;
		push.isChecked = PushServiceInfo.IsPushEnabled;
		SequenceContents.Instance.Callback.AddCallback("OnSetPush", OnSetPush);
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		if (SequenceContents.IsActive)
			SequenceContents.Instance.Callback.RemoveCallback("OnSetPush", OnSetPush);
		base.OnDisable();
	}

	static SettingSystem.SettingTypes Setting(UICheckbox s)
	{
		return (SettingSystem.SettingTypes)System.Enum.Parse(typeof(SettingSystem.SettingTypes), s.name);
	}

	/// <summary>A switch turned (UICheckbox's message): its setting is saved, and SoundSystem follows it.</summary>
	void OnSwitch(bool state)
	{
		UICheckbox s = UICheckbox.current;
		string value;
		if (System.Array.IndexOf(frameRates, s) >= 0)
		{
			string rate = SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.GraphicFrame, out value);
			if (state && rate != s.name)
			{
				SettingSystem.Instance.SetProfile(SettingSystem.SettingTypes.GraphicFrame, s.name);
				SettingSystem.Instance.ChangeGraphicFrameRate(s.name);
			}
		}
		else if (System.Array.IndexOf(switches, s) >= 0 && SettingSystem.Instance.GetProfile(Setting(s), out value) != state.ToString())
		{
			SettingSystem.Instance.SetProfile(Setting(s), state.ToString());
		}
	}

	/// <summary>The push switch (UICheckboxPush's message on a drag, the button's on a touch): the server is asked.</summary>
	void OnClickPush(GameObject go)
	{
		NmZalderenMonoSingleton<SequenceContents>.Instance.SetPush(push.isChecked);
	}

	/// <summary>The server's answer to the push switch: the saved setting follows it; the switch shows it.</summary>
	void OnSetPush(object message)
	{
		Dictionary<string, object> body = message as Dictionary<string, object>;
		if (body != null && body.ContainsKey("push"))
			SettingSystem.Instance.SetProfile(SettingSystem.SettingTypes.Push, (body["push"].ToString() == "Y").ToString());
		push.isChecked = PushServiceInfo.IsPushEnabled;
	}

	void OnClickNotice()
	{
		CommonTools.SetActive(notice.gameObject, true);
		notice.Initialize();
	}

	void OnClickLogout()
	{
		OnClose();
		Sequence.Instance.Logout();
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
