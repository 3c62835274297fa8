using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using DrareVo.Common;
using MiniJSON;
using Procurios.Public;
using UnityEngine;

/// <summary>
/// Requests to the membership (auth) web server and the small helpers that go with them.
/// A reply is JSON: {"status":"OK"|"ERROR", "code":"...", "body":{...}}; the sign-in and join
/// replies also carry "config", the game config that GalvelioConfig keeps for ssn 0.
/// </summary>
public static class MembershipUtil
{
	private static string lastWebStatus = string.Empty;

	/// <summary>
	/// Posts the form to the membership server's path. The callback gets true only when the request
	/// itself succeeded and the reply's status is "OK"; it always gets the reply text and the
	/// transport error (null when there was none).
	/// </summary>
	public static IEnumerator WebRequest(string path, WWWForm form, Action<bool, string, string> callback)
	{
		WWW www = new WWW(GalvelioEnvironment.Instance.Value.MembershipUrl + path, form);
		yield return www;

		string text = www.text == null ? string.Empty : www.text;
		bool success = string.IsNullOrEmpty(www.error) && GetJsonValue(text, "status") == "OK";
		lastWebStatus = path + " : " + (success ? "OK" : "FAIL " + www.error + " " + GetJsonValue(text, "code"));

		if (callback != null)
		{
			callback(success, text, www.error);
		}
	}

	/// <summary>
	/// Like WebRequest; a successful reply's "config" object is taken into GalvelioConfig (ssn 0)
	/// before the callback runs, so the game server's address is known when the session starts.
	/// A config that fails its checks (an update required) ends it there: the callback is not called.
	/// </summary>
	public static IEnumerator WebRequestReceivingConfig(string path, WWWForm form, Action<bool, string, string> callback)
	{
		return WebRequest(path, form, (success, text, error) =>
		{
			if (success)
			{
				Hashtable reply = JSON.JsonDecode(text) as Hashtable;
				if (reply != null && reply["config"] != null && !ZalbeZa<GalvelioConfig>.Instance.ParseJsonConfig(0, reply["config"]))
				{
					return;
				}
			}
			if (callback != null)
			{
				callback(success, text, error);
			}
		});
	}

	/// <summary>
	/// Follows the keys through nested JSON objects: GetJsonValue(text, "body", "usn"). Returns ""
	/// when the text is not JSON or a key is missing; an object or array comes back as JSON text.
	/// </summary>
	public static string GetJsonValue(string text, params string[] keys)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}

		object node = Json.Deserialize(text);
		for (int i = 0; i < keys.Length; i++)
		{
			Dictionary<string, object> dic = node as Dictionary<string, object>;
			if (dic == null || !dic.TryGetValue(keys[i], out node) || node == null)
			{
				return string.Empty;
			}
		}

		if (node is IDictionary || node is IList)
		{
			return Json.Serialize(node);
		}
		return Convert.ToString(node, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Splits a link such as "/login/done?acc_token=x&amp;usn=1" into its path and its query
	/// values. Values are left escaped.
	/// </summary>
	public static void GetCommandLinkInfo(string url, out string command, out Hashtable values)
	{
		values = new Hashtable();
		command = string.Empty;
		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		string[] parts = url.Split(new char[] { '?' }, 2);
		Uri uri;
		command = Uri.TryCreate(parts[0], UriKind.Absolute, out uri) ? uri.AbsolutePath : parts[0];
		if (parts.Length < 2)
		{
			return;
		}

		foreach (string item in parts[1].Split('&'))
		{
			string[] keyvalue = item.Split(new char[] { '=' }, 2);
			values[keyvalue[0]] = keyvalue.Length == 2 ? keyvalue[1] : string.Empty;
		}
	}

	/// <summary>Account type letter as the server sends it in mem_type (and as "route").</summary>
	public static string GetMembershipType(MembershipInfo.MemberType type)
	{
		switch (type)
		{
		case MembershipInfo.MemberType.Guest: return "G";
		case MembershipInfo.MemberType.Facebook: return "F";
		case MembershipInfo.MemberType.Torbetia: return "S";
		}
		return string.Empty;
	}

	/// <summary>Device key sent with sign-in requests.</summary>
	public static string GetSKey()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>Key carried in every session, lobby and room request (the environment's ByPassKey).</summary>
	public static string GetByPassKey()
	{
		return GalvelioEnvironment.Instance.Value.ByPassKey;
	}

	public static int GetUtcOffsetSeconds()
	{
		return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
	}

	public static bool isrooting
	{
		get { return GalvelioAndroidPlugin.Instance.IsRooting(); }
	}

	public static string FBLoginScope()
	{
		return "public_profile,email,user_friends";
	}

	public static string Base64Encode(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text == null ? string.Empty : text));
	}

	/// <summary>Language part of web page addresses ({0} in maintenance.noticeurl): the current language's
	/// Language.UrlPrefix text, "en" where it has none.</summary>
	public static string GetLanguageUrlPrefix()
	{
		string prefix = SettingSystem.Instance.Localize("Language.UrlPrefix");
		return prefix == "Language.UrlPrefix" ? "en" : prefix;
	}

	public static string GetFacebookImageURL(string facebookID)
	{
		return GetFBGraphAPIURL() + facebookID + GetFBAPIPicture();
	}

	/// <summary>Facebook's graph address; a user's picture is this + id + GetFBAPIPicture().</summary>
	public static string GetFBGraphAPIURL()
	{
		return "https://graph.facebook.com/";
	}

	public static string GetFBAPIPicture()
	{
		return "/picture?type=large";
	}

	/// <summary>The game's Facebook fan page (the same page the messenger links name).</summary>
	public static string GetFanPageUrl()
	{
		return "https://www.facebook.com/SampleArcade";
	}

	public static string ReportMembership()
	{
		return "[Membership]\r\n" + MembershipInfo.AccessTokenUserType.ToString() + "\r\n";
	}

	public static string ReportWebStatus()
	{
		return "[WebStatus]\r\n" + lastWebStatus + "\r\n";
	}

	public static string ReportWebpopup()
	{
		return "[Webpopup]\r\n" + (PopupBase<PopupWebview>.IsVisible ? "open" : "closed") + "\r\n";
	}
}
