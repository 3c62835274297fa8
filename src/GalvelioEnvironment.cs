using System;
using System.Collections.Generic;
using DrareVo.Common;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The environment the app runs in, read once from Resources/GalvelioEnvironment (a JSON text
/// asset).
/// </summary>
public class GalvelioEnvironment : ZalbeZa<GalvelioEnvironment>
{
	public class EnvironmentValue
	{
		public string Name = string.Empty;
		/// <summary>"" is production, "QA" the QA servers, anything else a development server.</summary>
		public string PrefsPostfix = string.Empty;
		/// <summary>Base address of the membership (auth) web server, ending in '/'.</summary>
		public string MembershipUrl = string.Empty;
		public string ByPassKey = string.Empty;
	}

	private EnvironmentValue value = new EnvironmentValue();

	public EnvironmentValue Value { get { return value; } }

	/// <summary>App version off Android.</summary>
	public string Version { get; private set; }

	public bool IsVelrovoPlatform { get; private set; }

	/// <summary>Open-URL parameters off Android.</summary>
	public string CustomOpenURL { get; private set; }

	protected override void OnCreateInstance()
	{
		TextAsset asset = Resources.Load("GalvelioEnvironment") as TextAsset;
		Dictionary<string, object> dic = Json.Deserialize(asset.text) as Dictionary<string, object>;

		Version = Read(dic, "Version");
		IsVelrovoPlatform = Read(dic, "IsVelrovoPlatform").ToLower() == "true";
		CustomOpenURL = Read(dic, "CustomOpenURL");
		value.Name = Read(dic, "Name");
		value.PrefsPostfix = Read(dic, "PrefsPostfix");
		value.MembershipUrl = Read(dic, "MembershipUrl");
		value.ByPassKey = Read(dic, "ByPassKey");
	}

	static string Read(Dictionary<string, object> dic, string key)
	{
		object obj;
		return dic.TryGetValue(key, out obj) && obj != null ? Convert.ToString(obj) : string.Empty;
	}
}
