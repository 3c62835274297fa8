/*
 * Keeps game configurations keyed by an integer ssn. Each one is a GameConfig whose keyvalue map
 * holds string settings. ReadConfigFromCDN downloads JSON, and ParseJsonConfig (or ParseConfig for
 * raw text) passes a new GameConfig and the decoded object to DigestObject, stores the result and
 * runs the app-version check. It then has maintenance, contents and intro-notice data reread from
 * config. The GetGameConfig overloads read values back; those taking no ssn use entry 0, and the
 * typed ones parse the string or fall back to the given default.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Procurios.Public;
using DrareVo.Common;

public partial class GalvelioConfig : ZalbeZa<GalvelioConfig>
{
	private Dictionary<int, GameConfig> configGame = new Dictionary<int, GameConfig>();

	public Dictionary<int, GameConfig> ConfigGame
	{
		get { return configGame; }
	}

	public void ClearConfig()
	{
		if (configGame != null)
		{
			configGame.Clear();
		}
	}

	public IEnumerator ReadConfigFromCDN(int ssn, string url, float timeout, Action<bool> callback)
	{
		GameConfig gameConfig = null;
		// An ssn that is already loaded reports success at once without downloading; after
		// ClearConfig the next call fetches again.
		if(configGame.TryGetValue(ssn, out gameConfig))
		{
			if (callback != null) callback(true);
			yield break;
		}

		if (string.IsNullOrEmpty(url))
		{
			if (callback != null)
				callback(false);
			yield break;
		}

		WWW www = new WWW(url);

		// timeout is reduced by each frame's delta after yielding, so a timeout of 3.0 at 60 fps
		// allows about 180 frames.
		while(!www.isDone)
		{
			yield return null;

			timeout -= Time.deltaTime;

			if(0 >= timeout)
			{
				if (www.isDone == false && callback != null)
				{
					callback(false);
					yield break;
				}
			}
		}

		// A null error means the request succeeded; only the object under the top-level "facebook"
		// key of the response becomes the config.
		if (www.error == null)
		{
			Hashtable table = (Hashtable)JSON.JsonDecode(www.text);
			if (ParseJsonConfig(ssn, table["facebook"]) && callback != null)
			{
				callback(true);
			}
		}
		else
		{
			if (callback != null)
				callback(false);
		}
	}

	public bool ParseJsonConfig(int ssn, object table)
	{
		GameConfig gameConfig = new GameConfig();

		// Any exception thrown by DigestObject or by the follow-up readers is swallowed and
		// reported as false.
		try
		{
			DigestObject(gameConfig, table, string.Empty);

			if (gameConfig != null)
			{
				// The config is stored before the version check, so it stays cached even when the
				// method then returns false.
				configGame[ssn] = gameConfig;

				if (CheckAppVersion() == false)
				{
					return false;
				}

				ZalbeZa<MaintenanceInfo>.Instance.ReadMaintenanceFromConfig();
				ZalbeZa<ContentsInfo>.Instance.ReadConfig();
				IntroNotice.SaveFromConfig();

				return true;
			}
		}
		catch (Exception)
		{
		}

		return false;
	}

	public bool ParseConfig(int ssn, string text)
	{
		object obj = JSON.JsonDecode(text);
		return ParseJsonConfig(ssn, obj);
	}

	public string GetGameConfig(string key)
	{
		const int ssn = 0;
		return GetGameConfig(ssn, key, string.Empty);
	}


	public string GetGameConfig(string key, string default_value)
	{
		const int ssn = 0;
		return GetGameConfig(ssn, key, default_value);
	}
	public int GetGameConfig(string key, int default_value)
	{
		const int ssn = 0;
		string str_value = GetGameConfig(ssn, key, string.Empty);

		int value;
		// For example, "42" gives 42, while a missing, empty or "4x" value gives default_value.
		if (false == string.IsNullOrEmpty(str_value) &&
		    int.TryParse(str_value, out value))
		{
			return value;
		}

		return default_value;
	}

	public bool GetGameConfig(string key, bool default_value)
	{
		const int ssn = 0;
		string str_value = GetGameConfig(ssn, key, string.Empty);
		
		bool value;
		// bool.TryParse accepts "true" or "False" regardless of case, and rejects anything else
		// such as "1".
		if (false == string.IsNullOrEmpty(str_value) &&
		    bool.TryParse(str_value, out value))
		{
			return value;
		}
		
		return default_value;
	}
	
	public string GetGameConfig(int ssn, string key)
	{
		return GetGameConfig(ssn, key, string.Empty);
	}
	
	public string GetGameConfig(int ssn, string key, string defaultValue)
	{
		// The key is lower-cased, so only lowercase keys in keyvalue can ever match.
		key = key.ToLower();
		GameConfig gc = null;
		
		// An unknown ssn returns defaultValue.
		if(!configGame.TryGetValue(ssn, out gc)){
			return defaultValue;
		}

		string value = string.Empty;
		if(gc != null)
		{
			if (gc.keyvalue.TryGetValue(key, out value))
			{
				return value;
			}
		}

		return defaultValue;
	}

	public bool GetGameConfig(string key, ref string[] arr, char delimit)
	{
		string value = GetGameConfig(key);
		if (false == string.IsNullOrEmpty(value))
		{
			// Split keeps empty entries, so "a,,b" split on ',' gives three elements.
			arr = value.Split(delimit);
			return true;
		}

		return false;
	}

	void Log (string key, string value)
	{
	}
	
	
	private bool IsType(object obj, string type)
	{
		// Compares the runtime type's full name, such as "System.Double", ignoring case.
		return System.String.Equals(obj.GetType().ToString(), type,
		                            System.StringComparison.OrdinalIgnoreCase);
	}


	private bool IsTerminal(object obj, ref string valueToString)
	{
		if (IsType(obj, "System.String") ||
		    IsType(obj, "System.Double") ||
		    IsType(obj, "System.Int32"))
		{
			// A null valueToString only tests the type; otherwise the value is written out, with
			// booleans lower-cased to "true" or "false".
			if (valueToString != null)
				valueToString = obj.ToString();
			return true;
		}
		else if (IsType(obj, "System.Boolean"))
		{
			if (valueToString != null)
				valueToString = obj.ToString().ToLower();
			return true;
		}
		
		return false;
	}

	bool CheckAppVersion()
	{
		// On failure a localized popup is shown, and its action opens the app install page and
		// quits the application.
		if (!MarketAppInfo.Check())
		{
			PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.NeedGameCliUpdate.Info"), 5.0f, 
			                              () => { MarketAppInfo.OpenAppInstallURL(); Application.Quit(); });

			return false;
		}

		return true;
	}
}
