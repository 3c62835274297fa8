/*
 * Holds user settings as strings keyed by SettingTypes names, backed by PlayerPrefs. Instance
 * finds or creates the single object and runs Initialize, which loads each setting with its
 * default and applies the stored frame rate. SetProfile updates the cache and PlayerPrefs, then
 * notifies listeners through a UIRoot broadcast and through onSettings handlers added with
 * AddHandler. OnLocalize stores the current language the same way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
/// 설정 정보 시스템.
/// </summary>
public class SettingSystem : MonoBehaviour
{
	/// <summary>
	/// 설정에 이벤트가 발생했을 때 처리.
	/// </summary>
	public delegate void OnSettings(SettingTypes type);
	public OnSettings onSettings;

	/// <summary>
	/// Members are stored under their names, so renaming one changes its PlayerPrefs key and leaves
	/// previously saved values unread.
	/// </summary>
	public enum SettingTypes : int
	{
		Localization = 0,
		LobbyBGM,
		LobbySound,
		LobbyEffect,
		LobbyInvite,
		LobbyMemo,
		LobbyRequest,
		GostopVibration,
        GostopBGM,
        GostopSound,
        GostopSpeed,
        GostopPlayMode,
        PokerVibration,
        PokerBGM,
        PokerSound,
        PokerPlayMode,
        CasinoVibration,
	    CasinoBGM,
	    CasinoSound,
        VIPPokerBGM,
        VIPPokerSound,
        VIPPokerVoice,
        Push,
        GraphicFrame,
        CurrencyPosition,
        ENV_CHANGED,
	}

    /// <summary>
    /// Gets the global instance.
    /// </summary>
    /// <value>sington instance.</value>
    static public SettingSystem Instance
	{
		get
		{
			if (instance == null)
			{
                // A SettingSystem already in the scene is reused; otherwise a persistent
                // GameObject is created for it.
                instance = FindObjectOfType(typeof(SettingSystem)) as SettingSystem;

				if (instance == null)
				{
					GameObject go = new GameObject("SettingSystem");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<SettingSystem>();
				}

                // Initialize runs whenever instance was null, including after OnDestroy has
                // cleared it.
                instance.Initialize();
			}
			return instance;
		}
	}

	/// <summary>
	/// 단일턴이 생성되어 있는지 쿼리
	/// </summary>
	public static bool IsActive
	{
		get
		{
			return instance != null;
		}
	}

	void OnDestroy ()
	{
		if(instance == this)
			instance = null;
	}

	void OnLocalize (Localization loc)
	{
		SetProfile(SettingTypes.Localization, loc.currentLanguage);
	}
	
	// 독립적이고 절대적으로 유지되어야하는 값을 로컬에 읽어온다.
	private void Initialize()
	{
		UIRoot root = gameObject.AddComponent<UIRoot>();
		
		// A value saved in PlayerPrefs wins over these defaults, and the defaults are not written
		// back to PlayerPrefs.
		LoadProfile(SettingTypes.LobbyBGM, "True");
		LoadProfile(SettingTypes.LobbySound, "True");
		LoadProfile(SettingTypes.LobbyEffect, "False");
		LoadProfile(SettingTypes.LobbyInvite, "True");
		LoadProfile(SettingTypes.LobbyMemo, "True");
		LoadProfile(SettingTypes.LobbyRequest, "True");
		
		// 고스톱 기본 설정값 (GOSTOP_DEFAULT)
		LoadProfile(SettingTypes.GostopVibration, "False");
        LoadProfile(SettingTypes.GostopBGM, "True");
        LoadProfile(SettingTypes.GostopSound, "True");
        LoadProfile(SettingTypes.GostopSpeed, "True");
        LoadProfile(SettingTypes.GostopPlayMode, "True");

        LoadProfile(SettingTypes.PokerVibration, "False");
        LoadProfile(SettingTypes.PokerBGM, "True");
        LoadProfile(SettingTypes.PokerSound, "True");
        LoadProfile(SettingTypes.PokerPlayMode, "True");

        
        LoadProfile(SettingTypes.CasinoVibration, "False");
        LoadProfile(SettingTypes.CasinoBGM, "True");
        LoadProfile(SettingTypes.CasinoSound, "True");

        LoadProfile(SettingTypes.VIPPokerBGM, "True");
        LoadProfile(SettingTypes.VIPPokerSound, "True");
        LoadProfile(SettingTypes.VIPPokerVoice, "VIPSettings.Voice.None");

        LoadProfile(SettingTypes.Push, "True");

        LoadProfile(SettingTypes.Localization, Localization.instance.currentLanguage);
		LoadProfile(SettingTypes.GraphicFrame, GraphicFrameRateStr.HIGH);

        // Because defaults are not saved, a fresh install reads an empty string here, which falls
        // through to the HIGH frame rate.
        ChangeGraphicFrameRate(PlayerPrefs.GetString(SettingTypes.GraphicFrame.ToString()));
	}


    /// <summary>
    /// Loads the profile.
    /// 
    /// </summary>
    /// <returns>The profile.</returns>
    /// <param name="type">Type.</param>
    /// <param name="defaultValue">Default value.</param>
	private void LoadProfile(SettingTypes type, string defaultValue)
	{
		string key = type.ToString();
		// 단일턴(전체 어플리케이션 범위)에 저장한다.
		settings[key] = PlayerPrefs.GetString(key, defaultValue);
	}

    /// <summary>
    /// sets the profile.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="setValue">Set value.</param>
	public void SetProfile(SettingTypes type, string setValue)
	{
		string key = type.ToString();
		settings[key] = setValue;
		PlayerPrefs.SetString(key, setValue);
		
		// Listeners are told the changed type only and read the new value through GetProfile.
		UIRoot.Broadcast("OnSettings", type);

		if(onSettings != null)
			onSettings(type);
	}
	/// <summary>
    /// Gets the profile.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="getValue">Value.</param>
    public string GetProfile(SettingTypes type, out string getValue)
	{
		string key = type.ToString();
		// A type never loaded or set, such as CurrencyPosition, returns its own name and leaves
		// getValue null.
		if(settings.TryGetValue(key, out getValue))
			return getValue;

		return key;
	}
	
	public int GetProfile(SettingTypes type, out int getValue)
	{
		string value;
		string key = GetProfile(type, out value);
		
		// int.Parse throws on a missing value or on text such as "True", so this overload suits
		// numeric settings only.
		return getValue = int.Parse(value);
	}

	public string Localize(string key)
	{
		return Localization.Localize (key);
	}


	/// <summary>
	/// Changes the localization.
	/// </summary>
	/// <param name="language">Language.</param>
	public void ChangeLocalization(string language)
	{
		Localization.instance.currentLanguage = language;
	}

	/// <summary>
	/// Changes the frame rate.
	/// </summary>
	/// <param name="rate">Rate: HIGH, MID, LOW.</param>
    public void ChangeGraphicFrameRate(string rate)
	{       
		// Each branch skips the assignment when the target frame rate already matches; an unknown
		// string falls back to HIGH.
		if (rate == GraphicFrameRateStr.HIGH)
		{
			if (Application.targetFrameRate == GraphicFrameRate.HIGH)
			{
				return;
			}

			Application.targetFrameRate = GraphicFrameRate.HIGH;
		}
		else if (rate == GraphicFrameRateStr.MID)
		{
			if (Application.targetFrameRate == GraphicFrameRate.MID)
			{
				return;
			}

			Application.targetFrameRate = GraphicFrameRate.MID;
		}
		else if (rate == GraphicFrameRateStr.LOW)
		{
			if (Application.targetFrameRate == GraphicFrameRate.LOW)
			{
				return;
			}

			Application.targetFrameRate = GraphicFrameRate.LOW;
		}
		else
		{
			if (Application.targetFrameRate == GraphicFrameRate.HIGH)
			{
				return;
			}
			
			Application.targetFrameRate = GraphicFrameRate.HIGH;
		}
	}
	
	public void AddHandler(OnSettings handler)
	{
		onSettings += handler;
	}
	
	public void RemoveHandler(OnSettings handler)
	{
		onSettings -= handler;
	}
	
	/// <summary>
	/// A cache written only by LoadProfile and SetProfile; reads never touch PlayerPrefs.
	/// </summary>
	protected Dictionary<string, string> settings = new Dictionary<string, string>();
	
	private static SettingSystem instance;
}
