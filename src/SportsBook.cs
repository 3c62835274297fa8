/*
 * Scene controller for the sports book. Awake makes the first instance the static singleton and
 * starts its background music, sets the room size, moves the client state to GameIn and loads the
 * top menu and level-up prefabs. Start then loads config, may update the push token and requests
 * betslip, league and time-event data. OnEnable and OnDisable hook this object into
 * SportsBookModule and the emergency-notice callbacks. OnDestroy clears shared data, stops the
 * music and returns the client state to LobbyIn, and the static OnKeyUpEscape passes the escape
 * key on to the UI.
 */
using DataPool;
using Promises;
using System.Collections.Generic;
using UnityEngine;
using App.Models;
using DrareVo.Common;
using zalderen;
using COMMUNITY;
using System;
using DrareVo.Network;

public class SportsBook : NmZalderenMono
{
	[SerializeField] private AudioClip
		bgmSound;

	[SerializeField]
	private SportsBookUI sportsBookUI;

	private static SportsBook instance;
	public static bool IsActive { get { return (null != instance); } }

	private AudioSource bgmPlayer;

	private List<GameObject> popupList = new List<GameObject>();

	public void Start()
	{
		Initialize();

		UserTracking.Instance.LogEvent (GALVELIOGameSSN.NGSSN_SPORTSBOOK);
	}

	public void Initialize()
	{
        SportsBookUtil.LoadConfig();

		string deviceToken = PushServiceInfo.DeviceToken.Trim();
		if(!string.IsNullOrEmpty(deviceToken)) {
			// The token update is skipped when the token is empty or equals either of these two
			// literal values.
			if (!deviceToken.Equals("NO device token") && !deviceToken.Equals("DeviceToken_of_PC,not_mobile")) {
				SportsBookAPI.RequestDeviceTokenUpdate();
			}
		}

		SportsBookAPI.PullBetslipItems(this);
		SportsBookAPI.PullLeagueItems(this);
		SportsBookAPI.RequestTimeEvent();
	}

    protected void Awake()
	{
        // Only the first instance claims the singleton and the music; later instances still run
        // the rest of Awake.
        if (null == instance) {
			instance = this;

            bgmPlayer = SoundSystem.Instance.PlayBGM(bgmSound, 0.0f, true, false, 1f);
		}

		Size3D data = new Size3D ();
		data.Width = 600u;
		data.Height = 0u;
		data.Depth = 0u;
		GameDataMan.Instance.SetRoomID (data);
        
        SequenceWeb.Instance.OnChangeState(Sequence.ClientState.GameIn);

        LoadPrefabs();
	}

    protected virtual void LoadPrefabs()
    {
        MenuInitialize menuInit = gameObject.GetComponentInChildren<MenuInitialize>();
        if (null == menuInit)
            return;

        // CurrentSSN holds the menu's SSN only while the menu loads and is then reset to
        // NGSSN_MAX, so settings applied inside LoadMenu see the menu's SSN.
        MenuSetting.CurrentSSN = menuInit.SSN;
        LoadMenu(menuInit);
        MenuSetting.CurrentSSN = zalderen.GALVELIOGameSSN.NGSSN_MAX;
    }

    protected virtual void LoadMenu(MenuInitialize menuInit)
    {
        MenuSetting.ColorInfoList = menuInit.ColorInfoList;

        GameCommon.MyChipsInfo.MoneyType = menuInit.MoneyType;

        bool isCloned = false;
        GameObject topMenu = CommonTools.LoadResourceClone<GameRoomBar>("Prefabs/Window - GameTopMenu", menuInit.AnchorMenuTop, out isCloned);
        // Menu settings are applied only when the loader reports that it did not clone the prefab.
        if (null != topMenu && !isCloned) {
            foreach (MenuSetting setting in topMenu.GetComponents<MenuSetting>())
                setting.ApplySettings();
        }

        GameObject levelUpContent = CommonTools.LoadResourceClone<GameLevelUp>("Prefabs/LevelUp2", menuInit.AnchorPopupCenter);
    }

    public void OnDestroy()
	{
        if(GameDataMan.IsActive)
        {
		    GameDataMan.Instance.ClearAll();
        }
        
        GameDefine.Clear();

        if (SportsBookModule.IsActive)
		{
			SportsBookModule.Instance.ClearWatch();
		}

		if (instance) {
			if (null != bgmPlayer) {
				SoundSystem.Instance.StopBGM (bgmPlayer, true);
				bgmPlayer = null;
			}

			instance = null;
		}

        if (SequenceWeb.IsActive)
        {
            SequenceWeb.Instance.OnChangeState(Sequence.ClientState.LobbyIn);
        }
	}

	public void OnEnable()
	{
		// The first enabled object takes commObject, and OnDisable clears it only if this object
		// still holds it.
		if (null == SportsBookModule.Instance.commObject) {
			SportsBookModule.Instance.commObject = this;
		}

		object resource = SportsBookModule.Instance.RemoveDataEx("MatchBetList_ActiveGame");

		EmergencyNotice.Instance.AddAnswerCallback(this, "OnEmergencyNotice");
	}

	public void OnDisable()
	{
		if (this == SportsBookModule.Instance.commObject) {
			SportsBookModule.Instance.commObject = null;
		}

		EmergencyNotice.Instance.RemoveAnswerCallback(this, "OnEmergencyNotice");
	}

	private void OnEmergencyNotice(object ans)
	{
		Ticket2 anser = ans as Ticket2;

		if (null == anser)
			return;

		// A notice counts only for this platform or subject T. Body S must name the current game's
		// GSSN and shows that game's name, G and A show All Game, and any other body is ignored.
		if (anser.Subject != ClientInfo.Instance.Platform && anser.Subject != "T")
			return;

		if (anser.Body == "S") {
			if ( anser.Status != (long)GameDataMan.Instance.GetGSSN()) {
				return;
			}
		} else if (anser.Body != "G" && anser.Body != "A")
			return;


		if (anser.Body == "S") {
			PopupMessage msg = PopupTools.CreateMessagePopup(
				string.Format( SettingSystem.Instance.Localize("Popup.Emergency.Msg"),
				CommonTools.GameName((uint)anser.Status)
			), 5f, null);
		} else {
			PopupMessage msg = PopupTools.CreateMessagePopup(
				string.Format( SettingSystem.Instance.Localize("Popup.Emergency.Msg"),
				"All Game"
			), 5f, null);
		}
	}

	public void addPopup(GameObject popup)
	{
		popupList.Add (popup);
	}

	public void removePopup(GameObject popup)
	{
		bool isRemoved = popupList.Remove (popup);
	}

	/// <summary>
	/// Returns true when a handler consumed the key, and false when there is no instance or neither
	/// handler did.
	/// </summary>
	public static bool OnKeyUpEscape()
	{
		if (null == instance)
			return false;
		
		if (instance.OnKeyUpEscape1()) {
			return true;
		}
		
		if (instance.OnKeyUpEscape2()) {
			return true;
		}

		return false;
	}

	public bool OnKeyUpEscape1()
	{
		return false;
	}
	
	public bool OnKeyUpEscape2()
	{
		if (null != sportsBookUI){
            if (sportsBookUI.OnKeyUpEscape()) {
				return true;
			}
		}

		return false;
	}
}
