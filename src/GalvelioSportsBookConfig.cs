/*
 * Parses key=value text fetched over HTTP into one GameConfig per ssn and serves lookups from that
 * cache. ReadConfigFromCDN is a coroutine: if the ssn is already cached it reports success at
 * once, otherwise it downloads the URL, counts the timeout down by frame time and passes the text
 * to SetConfig. SetConfig replaces the ssn's entry and then fires the per-call callback and
 * OnReadComplete. ClearConfig empties the cache, so the next read downloads again.
 */
using System.Collections.Generic;
using DrareVo.Common;
using UnityEngine;
using System.Collections;

public class GalvelioSportsBookConfig : ZalbeZa<GalvelioSportsBookConfig>
{
	private Dictionary<int, GameConfig> configGame = new Dictionary<int, GameConfig>();
	/// <summary>
	/// Raised after the per-call callback, each time SetConfig stores at least one key.
	/// </summary>
	public System.Action OnReadComplete;

	public Dictionary<int, GameConfig> ConfigGame { 
		get {
			return configGame;
		}
	}

	public void ClearConfig()
	{
		if( null != configGame ) {
			configGame.Clear ();
		}
	}

    /// <summary>
    /// Must be run with StartCoroutine; timeout is in seconds and shrinks by Time.deltaTime once
    /// per frame while the request is pending.
    /// </summary>
    public IEnumerator ReadConfigFromCDN(int ssn, string url, float timeout, System.Action<bool> callback)
	{
		GameConfig config;
		if (configGame.TryGetValue(ssn, out config)) {
            if (null != callback)
                callback(true);
            yield break;
        }

        if (string.IsNullOrEmpty(url) && null != callback)
        {
            callback(false);
            yield break;
        }

        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;

            timeout -= Time.deltaTime;
            if (timeout <= 0f && !www.isDone && null != callback)
            {
                callback(false);
                yield break;
            }
        }

        string err = www.error;
        string text = www.text;
        
		// A null error means the download succeeded, and the body is parsed even when empty.
		if( null == err ) {
            SetConfig(ssn, text, callback);
        }
        else if (null != callback) {
            callback(false);
        }
	}

    public void SetConfig(int ssn, string web_text, System.Action<bool> callback)
    {
        GameConfig newConfig = null;

        string[] lines = web_text.Split('\n');
        foreach (string s in lines)
        {
            if (string.IsNullOrEmpty(s.Trim()))
                continue;

            int splitPos = s.IndexOf('=');
            if (splitPos == -1)
                continue;

            // Keys are trimmed and lower-cased, and values are only trimmed: " Max_Bet = 500 "
            // gives max_bet and 500, and "a=" gives a with an empty value.
            string key = s.Substring(0, splitPos).Trim().ToLower();
            string value = (splitPos + 1 >= s.Length) ? string.Empty : s.Substring(splitPos + 1).Trim();

            if (!string.IsNullOrEmpty(key))
            {
                if (key.Length >= 2)
                    if (key.Substring(0, 2).Equals("//"))
                        continue;
                if (key.Length >= 1)
                    if (key.Substring(0, 1).Equals(";"))
                        continue;

                if (newConfig == null)
                    newConfig = new GameConfig();
                newConfig.keyvalue[key] = value;
            }
        }

        // If no line produced a key, the ssn's cached entry stays as it was and neither callback
        // runs.
        if (newConfig != null)
        {
            configGame[ssn] = newConfig;
            if (null != callback)
                callback(true);

			if( null != OnReadComplete ) {
				OnReadComplete();
			}
        }
    }

    public string GetGameConfig(string key)
	{
        const int ssn = 0;
        return GetGameConfig(ssn, key, string.Empty);
	}

	public string GetGameConfig(int ssn, string key)
	{
		return GetGameConfig(ssn, key, string.Empty);
	}

	public string GetGameConfig(int ssn, string key, string defaultValue)
	{
		key = key.ToLower();

		GameConfig config;
		// An ssn that was never loaded returns an empty string; defaultValue is used only when the
		// ssn is loaded but lacks the key.
		if (!configGame.TryGetValue(ssn, out config))
			return string.Empty;

		string val = string.Empty;

		if (null != config) {
			if( config.keyvalue.TryGetValue(key, out val) ) {
				return val;
			}
		}

        return defaultValue;
	}

	/// <summary>
	/// Reads from ssn 0 and splits on delimit; when the value is missing or empty, arr is left
	/// untouched and false is returned.
	/// </summary>
	public bool GetGameConfig(string key, ref string[] arr, char delimit)
	{
		string val = GetGameConfig (key);

		if(!string.IsNullOrEmpty(val)) {
			arr = val.Split (delimit);
			return true;
		}

		return false;
	}
}
