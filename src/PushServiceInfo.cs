using System;
using System.Collections.Generic;
using App.Models;
using DrareVo.Common;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Push notification state: the device token, the on/off setting and the data of the last push
/// that opened the app. Off Android there is no push service, so nothing waits for a
/// registration result.
/// </summary>
public static class PushServiceInfo
{
	/// <summary>Serials of opened pushes, sent as push logs once a session exists.</summary>
	public static List<string> pushSerialList = new List<string>();

	public static bool GotPushRegistrationResult = Application.platform != RuntimePlatform.Android;

	/// <summary>A tournament push was opened: the tournament lobby opens its board once it loads.</summary>
	public static bool HaveTournamentPush = false;

	private static Dictionary<string, object> pushData = null;

	/// <summary>What a sportsbook push opens: a sport (1-based, in SportsBookUI.gameNames order) or My Bet.</summary>
	public enum SportsbookGameType { NONE = 0, Soccer = 1, Football = 2, Basketball = 3, Baseball = 4, IceHockey = 5, MyBet = 6 }

	/// <summary>The sportsbook page a push asked for; SportsBookUI opens it once and clears it.</summary>
	public static SportsbookGameType SportsBookInviteInfo = SportsbookGameType.NONE;

	public static string DeviceToken
	{
		get
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				return ZalbeZaMono<PushNotificationsAndroid>.Instance.getPushToken();
			}
			return "DeviceToken_of_PC,not_mobile";
		}
	}

	/// <summary>The "Push" setting ("True" unless the user turned it off).</summary>
	public static bool IsPushEnabled
	{
		get
		{
			string value;
			SettingSystem.Instance.GetProfile(SettingSystem.SettingTypes.Push, out value);
			return value == "True";
		}
	}

	public static void EnablePush(bool enable)
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if (enable)
		{
			ZalbeZaMono<PushNotificationsAndroid>.Instance.registerForPushNotifications();
		}
		else
		{
			ZalbeZaMono<PushNotificationsAndroid>.Instance.unregisterForPushNotifications();
		}
	}

	/// <summary>Keeps the JSON payload of a received push until ClearPushData.</summary>
	public static void onPushNotificationsReceived(string payload)
	{
		pushData = Json.Deserialize(payload) as Dictionary<string, object>;
	}

	public static string GetPushData(string key)
	{
		return Read(pushData, key);
	}

	static string Read(Dictionary<string, object> data, string key)
	{
		object value;
		if (data != null && data.TryGetValue(key, out value) && value != null)
		{
			return value.ToString();
		}
		return string.Empty;
	}

	/// <summary>
	/// The room a game-invite push names ("room_id" as "width.height.depth"), or null when the push
	/// data holds none. A null data reads the kept push.
	/// </summary>
	public static Size3D GetRoomIDinPushData(Dictionary<string, object> data)
	{
		string[] id = Read(data != null ? data : pushData, "room_id").Split('.');
		if (id.Length != 3)
		{
			return null;
		}
		Size3D roomID = new Size3D();
		roomID.Width = Convert.ToUInt32(id[0]);
		roomID.Height = Convert.ToUInt32(id[1]);
		roomID.Depth = Convert.ToUInt32(id[2]);
		return roomID;
	}

	/// <summary>Records the opened push's serial ("target_list_srl") for the push log.</summary>
	public static void CheckPushInfo()
	{
		string serial = GetPushData("target_list_srl");
		if (!string.IsNullOrEmpty(serial))
		{
			pushSerialList.Add(serial);
		}
	}

	public static void ClearPushData()
	{
		pushData = null;
	}
}
