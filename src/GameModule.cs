/*
 * Runs the shared part of a game room for every game type: it loads the scene for a room,
 * registers network and sequence callbacks, and sends MT_JOIN_ROOM once the scene's GameMain has
 * started. While GameNetwork.isGameMsgEnable is false, OnRcvGameMsg drops most incoming game
 * packets; the MT_JOIN_ROOM reply switches it back on. Packets in the GALVELIO group are handled
 * here and update GameDefine, GameDataMan, MyInfo and the static Observers list before notifying
 * GameMain. Packets in any other group are passed to GameMain as they are. OnExitRoom clears the
 * same flag again and hands control to SequenceGame, and UnLoadGame removes the callbacks and
 * clears the shared state.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using zalderen;
using App.Models;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using SRF;
using COMMUNITY;
using ROOM;
using GOSTOP;
using UnityEngine.Purchasing;
using CONNECTION;
using Facebook.Unity;
using WebSocketSharp;
using Attribute = App.Models.Attribute;
using Canvas = App.Models.Canvas;


/// <summary>
/// 게임모듈은 게임 어플리케이션의 핵심부분입니다. 
/// </summary>

public class GameModule : NmZalderenMonoSingleton<GameModule>
{
	/// <summary>
	/// Shared static list of the room's observers. OnRcvRoomInfoOnJoin replaces it with the join
	/// packet's list, the room join and exit notices add and remove single entries, and UnLoadGame
	/// clears it.
	/// </summary>
	public static List<Attribute> Observers = new List<Attribute>();		// 게임별로 관리해야 함

    /// <summary>
    /// Static shortcut to the singleton's serialized gameMain field, so other code can reach the
    /// current room's GameMain without going through Instance itself.
    /// </summary>
    public static GameMain GameMain
    {
        get { return NmZalderenMonoSingleton<GameModule>.Instance.gameMain; }
        set { NmZalderenMonoSingleton<GameModule>.Instance.gameMain = value; }
    }
    [SerializeField]
    private GameMain gameMain;

	#region 채팅 카운팅 관련 로직
	/// <summary>
	/// Raised by AddChatCount before the unread count changes, so listeners see the old
	/// UnreadChatCount value.
	/// </summary>
	public System.Action onAddChatCount;
	/// <summary>
	/// Receives the stored value after each assignment to UnreadChatCount, which is the clamped
	/// value and not the raw one.
	/// </summary>
	public System.Action<int> onUnreadChatCount;
	private int unreadChatCount;
	public int UnreadChatCount 
	{
		set 
		{
			// Negative assignments are clamped, so setting -3 stores 0 and listeners are told 0.
			unreadChatCount = Math.Max (value, 0);

			if (onUnreadChatCount != null) 
			{
				onUnreadChatCount (unreadChatCount);
			}
		}
		get 
		{
			return unreadChatCount;
		}
	}

	public void AddChatCount()
	{
		if (onAddChatCount != null) 
		{
			onAddChatCount ();
		}

		// The increment goes through the setter, so onUnreadChatCount fires with the new count.
		// For example, 4 becomes 5 and listeners receive 5.
		UnreadChatCount++;
	}
	#endregion

    public System.Action onRcvRoomInfoOnJoin;

    public override void Initialize()
    {
        
    }
    protected override void OnCreateInstance()
    {

    }
    protected override void OnDestroy()
    {
        
        // Unregisters the callbacks before the base teardown, so the message and sequence
        // singletons do not keep references to this destroyed object.
        RemoveCallback();

        base.OnDestroy();
    }

    /// <summary>
    /// Picks the account balance by msn. A value of 1 reads GostopMoney; 2 and every other value
    /// read PokerMoney.
    /// </summary>
    public long GetMyMoney(int msn)
    {
        long returnValue = 0;
        switch (msn)
        {
        case 1:
            returnValue = ZalbeZa<MyInfo>.Instance.GostopMoney;
            break;
        case 2:
            returnValue = ZalbeZa<MyInfo>.Instance.PokerMoney;
            break;
        default:
            returnValue = ZalbeZa<MyInfo>.Instance.PokerMoney;
            break;
        }
        return returnValue;
    }
    
    // 외부 정산 대행
    public void SetMyMoney(int msn, long myMoney)
    {
        switch (msn)
        {
        case 1:
            ZalbeZa<MyInfo>.Instance.GostopMoney = myMoney;
            break;
        case 2:
            ZalbeZa<MyInfo>.Instance.PokerMoney = myMoney;
            break;
        default:
            ZalbeZa<MyInfo>.Instance.PokerMoney = myMoney;
            break;
        }
    }

    public bool IsEnableChangeMyMoneyByOutside()
    {
        // The game scene can only veto the change while the client is in the GameIn state and a
        // GameMain exists. In every other case, outside changes such as buying chips are allowed.
        if (NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn && GameMain != null)
            return GameMain.IsEnableChangeMyMoneyByOutside();
        return true;
    }

    public bool LoadGame(Size3D roomID, bool isSameScene = false)
    {
        // Callbacks are registered before the scene loads, so the join reply and error packets can
        // be received as soon as the scene sends MT_JOIN_ROOM.
        InitCallback();

        // Closes the message gate. Until an MT_JOIN_ROOM reply arrives, OnRcvGameMsg only passes
        // error, force-exit and version-mismatch packets.
        GameNetwork.isGameMsgEnable = false;
        GameDefine.Clear();

        if (GameMain != null)
        {
            GameMain.Clear();
        }

        // The room ID carries the game SSN in its Width and the machine category in its Height.
        // Both are used together to pick the scene.
        GALVELIOGameSSN ssn = (GALVELIOGameSSN)((Size2D)roomID).Width;
		string sceneName = GetGameSceneName(ssn,roomID.Height);
		// An SSN with no scene returns false. By this point the callbacks are already registered
		// and the previous game state has already been cleared.
		if (String.IsNullOrEmpty (sceneName)) 
        {
            return false; 
        }

        // The same-scene path loads through a coroutine that falls back to SequenceGame.ReturnTo
        // if loading cannot start. The other path uses CommonTools.LoadScene with
        // OnLoadGameComplete as its completion callback.
        if (isSameScene)
            StartCoroutine(SameSceneLoadLevel(sceneName));
        else
            CommonTools.LoadScene(sceneName, OnLoadGameComplete);

        return true;
    }

	/// <summary>
	/// Maps a game SSN to its scene name, or returns null when the SSN has no case. Slot machine
	/// and tournament SSNs with the same letter share a scene family, and the two-digit suffix is
	/// category minus one. For example, SLOTMACHINE_B00 with category 3 gives "MACHINE-B0002".
	/// Because category is unsigned, a category of 0 wraps to 4294967295 before formatting.
	/// </summary>
	static public string GetGameSceneName(GALVELIOGameSSN ssn, uint category)
	{
		string sceneName = null;
		switch (ssn)
		{
		case GALVELIOGameSSN.NGSSN_7POKER:											sceneName = "7Poker"; break;
		case GALVELIOGameSSN.NGSSN_LOWBADUKI:										sceneName = "Baduki"; break;
        case GALVELIOGameSSN.NGSSN_BLACKJACK_MULTI: sceneName = "BlackjackMulti"; break;
        case GALVELIOGameSSN.NGSSN_BACCARAT: sceneName = "Baccarat"; break;
		case GALVELIOGameSSN.NGSSN_BLACKJACK:										sceneName = "BlackJack"; break;
		case GALVELIOGameSSN.NGSSN_VIDEOPOKER:                                      sceneName = "VideoPoker"; break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00: sceneName = string.Format("MACHINE-A00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_B00: sceneName = string.Format("MACHINE-B00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_C00: sceneName = string.Format("MACHINE-C00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_D00: sceneName = string.Format("MACHINE-D00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_E00: sceneName = string.Format("MACHINE-E00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_F00: sceneName = string.Format("MACHINE-F00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_G00: sceneName = string.Format("MACHINE-G00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_SLOTMACHINE_H00: sceneName = string.Format("MACHINE-H00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_TOURNAMENT_A00: sceneName = string.Format("MACHINE-A00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_TOURNAMENT_B00: sceneName = string.Format("MACHINE-B00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_TOURNAMENT_C00: sceneName = string.Format("MACHINE-C00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_TOURNAMENT_D00: sceneName = string.Format("MACHINE-D00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_TOURNAMENT_E00: sceneName = string.Format("MACHINE-E00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_TOURNAMENT_F00: sceneName = string.Format("MACHINE-F00{0:D2}", category - 1); break;
        case GALVELIOGameSSN.NGSSN_TOURNAMENT_G00: sceneName = string.Format("MACHINE-G00{0:D2}", category - 1); break;
		case GALVELIOGameSSN.NGSSN_MATGO:											sceneName = "Matgo";  break;
		case GALVELIOGameSSN.NGSSN_VIPPOKER:										sceneName = "VIPPoker";  break;
        case GALVELIOGameSSN.NGSSN_VIPLOWBADUKI:                                    sceneName = "VIPBaduki";  break;
		case GALVELIOGameSSN.NGSSN_SPORTSBOOK:                                      sceneName = "SportsBook"; break;
		default: break;
		}
		return sceneName;
	}

    /// <summary>
    /// Reverse lookup by substring, so the order of the checks matters. "BlackjackMulti" also
    /// contains "Blackjack", so it must be tested first. Tournament scenes share the MACHINE-x
    /// prefix, so they come back as the slot machine SSN of the same letter. Names with no match,
    /// such as "7Poker" or "Matgo", return NGSSN_MAX.
    /// </summary>
    static public GALVELIOGameSSN GetSSN(string sceneName)
    {
        if(sceneName.Contains("BlackjackMulti"))
            return GALVELIOGameSSN.NGSSN_BLACKJACK_MULTI;
        if (sceneName.Contains("Blackjack") || sceneName.Contains("BlackJack"))
            return GALVELIOGameSSN.NGSSN_BLACKJACK;
        if (sceneName.Contains("Baccarat"))
            return GALVELIOGameSSN.NGSSN_BACCARAT;
        if(sceneName.Contains("VideoPoker"))
            return GALVELIOGameSSN.NGSSN_VIDEOPOKER;
        if(sceneName.Contains("SportsBook"))
            return GALVELIOGameSSN.NGSSN_SPORTSBOOK;
        if(sceneName.Contains("MACHINE-A"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00;
        if(sceneName.Contains("MACHINE-B"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_B00;
        if (sceneName.Contains("MACHINE-C"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_C00;
        if (sceneName.Contains("MACHINE-D"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_D00;
        if (sceneName.Contains("MACHINE-E"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_E00;
        if (sceneName.Contains("MACHINE-F"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_F00;
        if (sceneName.Contains("MACHINE-G"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_G00;
        if (sceneName.Contains("MACHINE-H"))
            return GALVELIOGameSSN.NGSSN_SLOTMACHINE_H00;
        return GALVELIOGameSSN.NGSSN_MAX;
    }

    public IEnumerator SameSceneLoadLevel(string sceneName)
    {
        bool isAsync = true;
        
        if (isAsync)
        {        
            // The returned operation is checked for null, and a null result sends the player back
            // through SequenceGame.ReturnTo instead of waiting forever.
            AsyncOperation asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
            if (asyncOperation != null)
            {
                while (!asyncOperation.isDone)
                    yield return null; // 다음 프레임을 기다린다
            }
            else 
            {
                NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnTo();            
            }
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        }
    }

	/// <summary>
	/// Reverses what LoadGame and the join handler set up: callbacks, GameDefine, GameDataMan data
	/// when that singleton is active, the message gate and the observer list. It always returns
	/// true.
	/// </summary>
	public bool UnLoadGame()
    {
        RemoveCallback();

        GameDefine.Clear();

        if (ZalbeZa<GameDataMan>.IsActive)
            ZalbeZa<GameDataMan>.Instance.ClearAll();        

        GameNetwork.isGameMsgEnable = false;

        Observers.Clear();

        return true;
    }
    
    /// <summary>
    /// The string arguments match the names of this class's handler methods (OnRcvGameMsg,
    /// OnChangedMaintenance, OnEmergencyNotice), so renaming a handler needs the matching string
    /// changed too. The Sequence callbacks are keyed by event name and take the delegate directly.
    /// </summary>
    private void InitCallback()
    {
        ZalbeZa<GameData>.Instance.AddAnswerCallback(this, "OnRcvGameMsg");
        ZalbeZa<ChangedMaintenanceNtf>.Instance.AddAnswerCallback(this, "OnChangedMaintenance");
        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnDisconnectedNetwork", OnDisconnectedNetwork);

        NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnCheckLastUserActionTimeOut", OnCheckLastUserActionTimeOut);

        ZalbeZa<EmergencyNotice>.Instance.AddAnswerCallback(this, "OnEmergencyNotice");
    }

    /// <summary>
    /// Each singleton is checked with IsActive before it is used, because this also runs from
    /// OnDestroy, when those singletons may already be gone. The names and delegates must match the
    /// ones passed to InitCallback.
    /// </summary>
    private void RemoveCallback()
    {
        if (ZalbeZa<GameData>.IsActive)
            ZalbeZa<GameData>.Instance.RemoveAnswerCallback(this, "OnRcvGameMsg");
        if (ZalbeZa<ChangedMaintenanceNtf>.IsActive)
            ZalbeZa<ChangedMaintenanceNtf>.Instance.RemoveAnswerCallback(this, "OnChangedMaintenance");
        if (NmZalderenMonoSingleton<Sequence>.IsActive)
        {
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnDisconnectedNetwork", OnDisconnectedNetwork);
            NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCheckLastUserActionTimeOut", OnCheckLastUserActionTimeOut);
        }
        if (ZalbeZa<EmergencyNotice>.IsActive)
            ZalbeZa<EmergencyNotice>.Instance.RemoveAnswerCallback(this, "OnEmergencyNotice");
    }

	public void OnLoadGameComplete() 
    {
    }
    
    /// <summary>
    /// Called when a GameMain starts. Any GameMain other than the one assigned to this module is
    /// ignored. The loading indicator shown here is hidden again at the end of OnRcvRoomInfoOnJoin.
    /// </summary>
    public void OnGameMainObjectStarted(GameMain gameMain)
    {
        if (this.gameMain != gameMain)
            return;

        if (ZalbeZa<NCSLink>.Instance.IsConnected() == true)
        {
            PopupTools.ShowLoading(true, 0, null);
            // Sends MT_JOIN_ROOM only when the link is connected. The reply is the one packet that
            // reopens the message gate in OnRcvGameMsg.
            GameNetwork.Send(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_JOIN_ROOM, 1501281013);
        }
    }

    /// <summary>
    /// True only when a GameMain exists and GameDefine reports that the local user is a player, not
    /// an observer.
    /// </summary>
    public bool IsGamePlayMode()
    {
        if (GameMain == null) return false;
        return GameDefine.IsPlayerMe;
    }
    // 긴급 공지 사항
    private void OnEmergencyNotice(object ans)
    {
        // Any other answer type is ignored.
        Ticket2 mesg = ans as Ticket2;
        if( mesg == null ) return;
        // The notice must target this client's platform or carry the literal subject "T". Body "S"
        // also requires Status to equal the current game's GSSN, while bodies "G" and "A" apply to
        // every game.
        if(mesg.Subject == ZalbeZa<ClientInfo>.Instance.Platform || mesg.Subject == "T")
        {
            if( (mesg.Body == "S" && mesg.Status == ZalbeZa<GameDataMan>.Instance.GetGSSN()) || mesg.Body == "G" || mesg.Body == "A")
            {
                int lang =MembershipInfo.GameLanguageEnum;
                // Only notices whose Priority equals the user's game language enum are shown, so
                // each language gets its own notice.
                if( (int)mesg.Priority == lang)
                {
                    // A single-game notice names that game via CommonTools.GameName. Otherwise the
                    // fixed text "All Game" is used. Either way the same text goes to a 5-second
                    // popup and to the chat as an announcement.
                    if(mesg.Body == "S")
                    {
                        var normMessage = PopupTools.CreateMessagePopup(String.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), CommonTools.GameName((uint)mesg.Status)), 5.0f);
                        GameChat.AddAnnounceMessage(String.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), CommonTools.GameName((uint)mesg.Status)));
                    }
                    else
                    {
                        var normMessage = PopupTools.CreateMessagePopup(String.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), "All Game"), 5.0f);
                        GameChat.AddAnnounceMessage(String.Format(SettingSystem.Instance.Localize("Popup.Emergency.Msg"), "All Game"));
                    }
                        
                }
            }
        }
    }

    /// <summary>
    /// The disconnect event is forwarded only when a game scene is present. Without a GameMain,
    /// nothing happens here.
    /// </summary>
    private void OnDisconnectedNetwork(object param)
    {
        if (GameMain != null)
        {
            GameMain.OnDisconnectedNetwork();
        }
    }
	
	/// <summary>
	/// Forces a disconnect with a popup only while the client is in the GameIn state and GameMain
	/// reports that no-action disconnect is allowed, for example depending on the player's current
	/// role.
	/// </summary>
	public void OnCheckLastUserActionTimeOut(object param)
	{		
        if (NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.GameIn && GameMain != null)
        {
            if (GameMain.IsEnableNoActionDisconnect())
            {
                NmZalderenMonoSingleton<Sequence>.Instance.ForceDisconnectWithPopup();
            }
        }
	}
    
    //---------------------------------------------------------------------------------------------------
    public void OnRcvGameMsg(IBinaryPacket ans)
    {
        // The packet is written into a fresh stream and then rewound so the header can be read
        // from the start.
        Packet tans = ans as Packet;
        using (MemoryStream streaming = new MemoryStream())
        {
            tans.Deserialize(streaming);
            streaming.Position = 0;
            // Header layout as read here: a group ID, 4 skipped bytes, then the tag ID. The stream
            // is left just after the tag, so each handler reads its own body from that position.
            GroupId groupID = (GroupId)GameNetwork.GetData(streaming);
            streaming.Position += 4;
            
            uint tagID = GameNetwork.GetTagID(streaming);
            

            // Gate while joining or leaving. MT_JOIN_ROOM opens the gate and is then handled
            // normally. Error, force-exit and version-mismatch packets pass without opening it,
            // and every other packet is dropped.
            if (GameNetwork.isGameMsgEnable == false)
            {
                if (groupID == GroupId.LNT_GALVELIO && tagID == (int)MSG_TYPE.MT_JOIN_ROOM)
                    GameNetwork.isGameMsgEnable = true;
                else if (!(groupID == GroupId.LNT_GALVELIO && (tagID == (int)MSG_TYPE.MT_ERROR_INFO || tagID == (int)MSG_TYPE.MT_NTF_FORCE_EXIT || tagID == (int)MSG_TYPE.MT_NTF_MISS_MATCH_VERSION)))
                    return;
            }

            // Common room messages are handled here. Tags without a case are ignored, and they are
            // not passed on to GameMain.
            if (groupID == GroupId.LNT_GALVELIO)
            {
                switch (tagID)
                {

                    case (int)MSG_TYPE.MT_ERROR_INFO:                   OnRcvNtfError(streaming); break;
                    case (int)MSG_TYPE.MT_JOIN_ROOM:                    OnRcvRoomInfoOnJoin(streaming); break;

                    case (int)MSG_TYPE.MT_SIT_DOWN_REJECT:              OnRcvSitDownReject(streaming); break;
                    case (int)MSG_TYPE.MT_SIT_DOWN:                     OnRcvPlayerInfoOnSitDown(streaming); break;
                    case (int)MSG_TYPE.MT_NTF_STAND_UP_RESERVE:         OnRcvNtfStandUp(streaming); break;
                    case (int)MSG_TYPE.MT_LEAVE:                        OnRcvExit(streaming); break;
                    case (int)MSG_TYPE.MT_REGIST_EXIT:                  OnRcvNtfRegistExitStandUp(streaming); break;

                    case (int)MSG_TYPE.MT_NTF_ROOMJOIN:                 OnRcvRoomJoinNtf(streaming); break;
                    case (int)MSG_TYPE.MT_NTF_ROOMEXIT:                 OnRcvRoomExitNtf(streaming); break;
                    case (int)MSG_TYPE.MT_TIMEOUT_DISCONNECT:           OnRcvDisconnectPlayer(streaming); break;
                    case (int)MSG_TYPE.MT_RECONN_CHANGE_NORMAL:         OnRcvReconnectPlayer(streaming); break;

                    case (int)MSG_TYPE.MT_REQ_BUY_INFO:                 OnRcvBuyInInfo(streaming); break;
                    case (int)MSG_TYPE.MT_INFORM_AUTO_BUYIN:            OnRcvAutoBuyIn(streaming); break;
                    case (int)MSG_TYPE.MT_NTF_FORCE_EXIT:               OnRcvForceExit(streaming); break;
                    case (int)MSG_TYPE.MT_NTF_MISS_MATCH_VERSION:       OnRcvMismatchVersion(streaming); break;

                    case (int)MSG_TYPE.MT_NTF_UPDATE_JACKPOT_STATE:     OnRcvJackpotStateNtf(streaming); break;
                    case (int)MSG_TYPE.MT_NTF_UPDATE_JACKPOT_TOTAL_MONEY: OnRcvJackpotTotalMoneyNtf(streaming); break;
                    case (int)MSG_TYPE.MT_JACKPOT_BROADCAST: OnRcvJackpotBroadcastNtf(streaming); break;
                    
                    case (int)MSG_TYPE.MT_CHG_MONEY_FROM_BILLING:       OnRcvChangeMoneyNtfFromBilling(streaming); break;
                    case (int)MSG_TYPE.MT_CHG_MONEY_FROM_CMS:           OnRcvChangeMoneyNtfFromCMS(streaming); break;
                    
                    case (int)MSG_TYPE.MT_CHG_NICKNAME_NTF_FROM_CMS:    OnRcvChangeNickNameFromCMS(streaming); break;
                    case (int)MSG_TYPE.MT_CHG_PROFILE_IMAGE_NTF_FROM_CMS: OnRcvChangeProfileImageFromCMS(streaming); break;
                    case (int)MSG_TYPE.MT_NTF_UPDATE_PLAYER_INFO:       OnRcvPlayerInfoOnStandUpDBSave(streaming); break;
                }
                
            }
            else
            {
                // 각 게임별 처리
                if (GameMain)
                {
                    // Messages from any other group are game-specific and go to GameMain with the
                    // stream still positioned at the body. They are dropped when no GameMain
                    // exists.
                    GameMain.OnRcvMsg(groupID, tagID, streaming);
                }
            }
        }
    }

    /// <summary>
    /// Stores the maintenance text from an Attachment message. Any other message type is ignored.
    /// </summary>
    private void OnChangedMaintenance(object message)
    {
        var mesg = message as Attachment;
        if( mesg == null )
            return;

        ZalbeZa<MaintenanceInfo>.Instance.Maintenanace = mesg.Content;
        
    }

    private void OnRcvNtfError(MemoryStream stream)
    {
        // The error body is a single ResultCode, and its enum name is shown as the popup text for
        // 3 seconds.
        ResultCode ansError = (ResultCode)GameNetwork.GetData(stream);

        var message = PopupTools.CreateMessagePopup(ansError.ToString(), 3);
    }

    /// <summary>
    /// Builds the whole room state from the join reply, in order: first the user's profile and the
    /// room info, then buy-in, the seated players, the waiters, the observers, the game state, the
    /// categories and the jackpot. The step order matters because GameMain uses the values set in
    /// earlier steps.
    /// </summary>
    private void OnRcvRoomInfoOnJoin(MemoryStream stream)
    {
        Document join = new Document();
        join.Serialize(stream);

        // The user's profile goes into GameDefine before any player is seated, so GameMain can
        // tell which seat is the local user's.
        GameDefine.MyInfo = join.Profile;

        bool changeRoomAction = ZalbeZa<GameDataMan>.Instance.SetGameRoomInfo(join.Info);

        GameMain.OnUpdateRoomInfo();
        GameDefine.RoomBossUSN = join.Generation;
        GameDefine.GameInfo = join.Palette;
        // The auto buy-in preference is read from PlayerPrefs and defaults to on (1). It is then
        // sent straight to the server, and the server's reply is stored back by OnRcvBuyInInfo.
        GameDefine.BuyInAuto = PlayerPrefs.GetInt("Game.BuyInAuto", 1) == 1;

        SendBuyInInfo();

        GameDefine.IsPracticeGame = Convert.ToBoolean(join.Cursor);
        GameDefine.IsReconnect = Convert.ToBoolean(join.IsSaved);

        // The local user's seat is looked up first so the player UI can be rotated around it
        // before the other players are seated.
        GamePlayer me = GameMain.FindPlayerBySeat(join.Position);
        if (me != null)
        {
            GameMain.AdjustMyPlayerUIPosition(me.UIPosition);
        }

        // The first list holds players who are already seated, placed with the flag set to true.
        // The second list holds waiting players, who are added as waiters.
        for (int i = 0; i < join.ExtendedProfiles.Count; ++i)
        {
            ExtendedProfile player = join.ExtendedProfiles[i];
            {
                GameMain.PlayerSitdown(player, true);
            }
        }
        for (int i = 0; i < join.Extras.Count; ++i)
        {
            ExtendedProfile player = join.Extras[i];
            {
                GameMain.AddAWaiter(player);
            }
        }
        // The observer list is replaced, not merged, so entries from an earlier room do not
        // remain.
        Observers = join.Attributes;

        GameState gameState = (GameState)(join.Flags2);

        // When the room is joined during a result phase, GameMain is told to skip result data for
        // the round in progress.
        if (gameState == GameState.GS_RESULT_CARDOPEN ||
            gameState == GameState.GS_RESULT ||
            gameState == GameState.GS_END)
        {
            GameMain.SetSkipResultData(true);
        }

        // The state is first reset to GS_INVALID, so the server's state is then applied as a real
        // change. Layer is passed as its extra argument, along with the final true flag.
        GameMain.ChangeGameState(GameState.GS_INVALID, -1);
        GameMain.ChangeGameState(gameState, join.Layer, 0, 0, true);

        GameDefine.GameInfo = join.Palette;

        GameDefine.Categories.Clear();
        GameDefine.Categories = join.Bundles;

        // Checksum is passed as a bool that is true when it is above 0. The join callback and
        // hiding the loading indicator come only after GameMain has handled the join.
        GameMain.OnJoinRoom(join.Position, join.IsSaved, join.Checksum > 0);
        GameMain.SetJackpotInfoOnJoin(join.Offset2, join.Timestamp, join.Counter);


        if (onRcvRoomInfoOnJoin != null)
            onRcvRoomInfoOnJoin();

        PopupTools.ShowLoading(false, 0);
    }

    /// <summary>
    /// 바이인 정보 변경 요청
    /// </summary>
    public void SendBuyInInfo()
    {
        // Duration carries the buy-in amount and IsActive carries the auto flag, both taken from
        // GameDefine.
        TimedFlag buyInInfo = new TimedFlag();
        buyInInfo.Duration = GameDefine.BuyInMoney;
        buyInInfo.IsActive = GameDefine.BuyInAuto;
        GameNetwork.Send(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_REQ_BUY_INFO, buyInInfo);
    }

    private void OnRcvSitDownReject(MemoryStream stream)
    {
        ResultCode ansError = (ResultCode)GameNetwork.GetData(stream);
        // The inviter-is-playing code gets no popup. Every other code shows a localized message
        // under the key "Game." plus the code's enum name. In every case the user goes back to
        // observing.
        if (ansError != ResultCode.GRC_ERR_SITDOWN_INVITERISPLAYING)
        {
            var message = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Game." + ansError.ToString()), 5.0f);
        }
        if (GameMain != null)
        {
            GameMain.OnJoinRoomObserver();
        }
    }

    /// <summary>
    /// A sit-down updates the new player along with the room boss, dealer and boss fields carried
    /// in the same packet.
    /// </summary>
    private void OnRcvPlayerInfoOnSitDown(MemoryStream stream)
    {
        Layout ansSitDown = new Layout();
        ansSitDown.Serialize(stream);

        if (GameMain != null)
        {
            GameMain.PlayerSitdown(ansSitDown.Primary);
            GameMain.UpdateRoomBoss(ansSitDown.Left);
            GameMain.UpdateDealer(ansSitDown.Right);
            GameMain.UpdateBoss(ansSitDown.Top);
        }

    }

    /// <summary>
    /// Rate is the standing player's USN. Threshold, Window and Ceiling refresh the room boss,
    /// dealer and boss.
    /// </summary>
    private void OnRcvNtfStandUp(MemoryStream stream)
    {
        Throttle ansStandUp = new Throttle();
        ansStandUp.Serialize(stream);

        if (GameMain != null)
        {
            GameMain.PlayerStandUp(ansStandUp.Rate, ansStandUp.IsEnabled);
            GameMain.UpdateRoomBoss(ansStandUp.Threshold);
            GameMain.UpdateDealer(ansStandUp.Window);
            GameMain.UpdateBoss(ansStandUp.Ceiling);
        }
        if (ansStandUp.Rate == GameDefine.MyUSN)
        {
            // Only when the local user stands up with Burst equal to 12 is the more-chips popup
            // opened.
            if(ansStandUp.Burst == 12)
            {
                StartCoroutine(CreateIngameMorechipsPopup());
            }
        }
    }

    /// <summary>
    /// Waits one frame at a time while the level-up display is visible, so the more-chips popup
    /// does not open on top of it. The popup uses the current GSSN and room category.
    /// </summary>
    public IEnumerator CreateIngameMorechipsPopup()
    {
        while (true)
        {
            if (GameLevelUp.IsVisible == false)
            {
                break;
            }
            yield return null;
        }
        PopupTools.CreateIngameMorechipsPopup(PopupTools.Layer.INGAME, ZalbeZa<GameDataMan>.Instance.GetGSSN(), ZalbeZa<GameDataMan>.Instance.GetRoomCategory());
    }

    /// <summary>
    /// The exit reply always concerns the local user, so OnExitRoom gets GameDefine.MyUSN. It also
    /// gets the reason, the target room, the inviter and the seat type from the packet.
    /// </summary>
    private void OnRcvExit(MemoryStream stream)
    {
        Canvas ansExit = new Canvas();
        ansExit.Serialize(stream);
        
        OnExitRoom( (MSG_DEF)ansExit.Anchor, GameDefine.MyUSN, ansExit.Bounds, ansExit.Spacing, (SeatType)ansExit.Padding);
    }

    private void OnRcvNtfRegistExitStandUp(MemoryStream stream)
    {
        // Hides the loading indicator first, then reads two integers in order: the player USN and
        // the exit registration state.
        PopupTools.ShowLoading(false, 0);

        int playerUSN = GameNetwork.GetData(stream);
        int exitState = GameNetwork.GetData(stream);

        if (GameMain != null)
        {
            GameMain.UpdateExitRegist(playerUSN, exitState);
        }
    }

    private void OnRcvRoomJoinNtf(MemoryStream stream)
    {
        Annotation ntfRoomJoin = new Annotation();
        ntfRoomJoin.Serialize(stream);
        
        // Adds the new observer and posts an entry line with the observer's name to the chat.
        Observers.Add(ntfRoomJoin.Label2);
        GameChat.AddInfoMessage(string.Format(SettingSystem.Instance.Localize("Game.Info.EnterRoom"), ntfRoomJoin.Label2.Name));
    }

    private void OnRcvRoomExitNtf(MemoryStream stream)
    {
        Annotation ans = new Annotation();
        ans.Serialize(stream);

        // Removes the observer whose Ordinal matches. When there is no match, Find returns null
        // and Remove removes nothing.
        Observers.Remove(Observers.Find(x => x.Ordinal == ans.Label2.Ordinal));
        
        GameChat.AddInfoMessage(string.Format(SettingSystem.Instance.Localize("Game.Info.ExitRoom"), ans.Label2.Name));

        // Also goes through OnExitRoom as a normal exit, so GameMain drops the player. If the
        // Ordinal is the local user's USN, the user leaves the room too.
        OnExitRoom(MSG_DEF.EXIT_NORMAL, ans.Label2.Ordinal);
    }
    
    /// <summary>
    /// Marks the player with this USN as disconnected. Unknown USNs and a missing GameMain are
    /// ignored.
    /// </summary>
    private void OnRcvDisconnectPlayer(MemoryStream stream)
    {
        int onwerUSN = GameNetwork.GetData(stream);

        if (GameMain != null)
        {
            GamePlayer player = GameMain.FindPlayer(onwerUSN);
            if (player != null)
            {
                player.SetDisconnect(true);
            }
        }
    }

    /// <summary>
    /// Clears the disconnected mark when the server reports the player back in normal play.
    /// </summary>
    private void OnRcvReconnectPlayer(MemoryStream stream)
    {
        int onwerUSN = GameNetwork.GetData(stream);

        if (GameMain != null)
        {
            GamePlayer player = GameMain.FindPlayer(onwerUSN);
            if (player != null)
            {
                player.SetDisconnect(false);
            }
        }
    }

    /// <summary>
    /// This is the server's reply to SendBuyInInfo. The amount and the auto flag are stored in
    /// GameDefine, and the flag is also saved to PlayerPrefs so the next join sends it again.
    /// </summary>
    private void OnRcvBuyInInfo(MemoryStream stream)
    {
        TimedFlag buyinInfo = new TimedFlag();
        buyinInfo.Serialize(stream);

        GameDefine.BuyInMoney = buyinInfo.Duration;
        GameDefine.BuyInAuto = buyinInfo.IsActive;
        PlayerPrefs.SetInt("Game.BuyInAuto", GameDefine.BuyInAuto ? 1 : 0);

        if (GameMain != null)
        {
            GameMain.OnUpdateBuyInInfo();
        }
    }

    private void OnRcvAutoBuyIn(MemoryStream stream)
    {
        // Attempts is the player's USN, DelayTicks is the table money and MaxDelayTicks is the
        // kept money. Length becomes their sum and Depth the table money. For example, 500 and
        // 1500 give Money 500, KeepMoney 1500, Length 2000 and Depth 500.
        RetryPolicy autoBuyin = new RetryPolicy();
        autoBuyin.Serialize(stream);

        if (GameMain != null)
        {
            GamePlayer player = GameMain.FindPlayer(autoBuyin.Attempts);
            if (player != null)
            {
                player.Money = autoBuyin.DelayTicks;
                player.KeepMoney = autoBuyin.MaxDelayTicks;
                player.CurrentPlayerInfo.Length = autoBuyin.DelayTicks + autoBuyin.MaxDelayTicks;
                player.CurrentPlayerInfo.Depth = autoBuyin.DelayTicks;
            }
        }
    }
    
    /// <summary>
    /// Whether the user confirms or cancels, the room is left. The message gate is reopened first,
    /// because OnExitRoom returns early while the gate is closed.
    /// </summary>
    private void OnRcvForceExit(MemoryStream stream)
    {
        var popup = PopupTools.CreateConfirmPopup(PopupTools.Layer.TOPMOST, SettingSystem.Instance.Localize("Game.Error.ForceExit"), delegate (bool okCancel)
        {
            GameNetwork.isGameMsgEnable = true;
            OnExitRoom(MSG_DEF.EXIT_FORCEEXIT, GameDefine.MyUSN);
        });
    }

    /// <summary>
    /// Handled the same way as a forced exit: any answer reopens the message gate and then leaves
    /// through OnExitRoom with EXIT_FORCEEXIT.
    /// </summary>
    private void OnRcvMismatchVersion(MemoryStream stream)
    {
        var popup = PopupTools.CreateConfirmPopup(PopupTools.Layer.TOPMOST, SettingSystem.Instance.Localize("Game.Error.MismatchVersion"), delegate (bool okCancel)
        {
            GameNetwork.isGameMsgEnable = true;
            OnExitRoom(MSG_DEF.EXIT_FORCEEXIT, GameDefine.MyUSN);
        });
    }

    private void OnRcvJackpotStateNtf(MemoryStream stream)
    {
        int jackpotState = GameNetwork.GetData(stream);

        if (GameMain != null)
        {
            GameMain.UpdateJackpotState(jackpotState);
        }
    }

    private void OnRcvJackpotTotalMoneyNtf(MemoryStream stream)
    {
        // The total jackpot amount arrives in the TimeoutTicks field and is passed to GameMain
        // unchanged.
        TimeoutSetting reqMsg = new TimeoutSetting();
        reqMsg.Serialize(stream);

        if (GameMain != null)
        {
            GameMain.UpdateJackpotTotalMoney(reqMsg.TimeoutTicks);
        }

    }

    private void OnRcvJackpotBroadcastNtf(MemoryStream stream)
    {
        ResultBlock reqMsg = new ResultBlock();
        reqMsg.Serialize(stream);

        if (GameMain != null)
        {
            GameMain.OnRcvJackpotBroadcastNtf(reqMsg.Tags, reqMsg.Message, reqMsg.Code);
        }

    }

    /// <summary>
    /// Acts only when the notice concerns the local user and a GameMain exists. If the user is
    /// seated, the player's money fields are updated. If not, the table and kept amounts go to
    /// GameDefine and the account balance is set through SetMyMoney, with MinHeight as the msn.
    /// </summary>
    private void OnRcvChangeMoneyNtfFromBilling(MemoryStream stream)
    {
        LimitSet reqMsg = new LimitSet();
        reqMsg.Serialize(stream);
        if (reqMsg.MinWidth == GameDefine.MyUSN)
        {
            if (GameMain != null)
            {
                var me = GameMain.FindPlayer(reqMsg.MinWidth);
                if (me != null)
                {
                    me.Money = reqMsg.MaxBytes;
                    me.KeepMoney = reqMsg.MaxHeight;
                    me.CurrentPlayerInfo.Length = reqMsg.MinBytes;
                    me.CurrentPlayerInfo.Depth = reqMsg.ThresholdBytes;
                }
                else
                {
                    GameDefine.MyTableMoney = reqMsg.MaxBytes;
                    GameDefine.MyKeepMoney = reqMsg.MaxHeight;
                    SetMyMoney(reqMsg.MinHeight, reqMsg.MaxWidth);
                }
                // The main menu buttons are refreshed in both branches, because their state
                // depends on the user's money.
                GameMain.UpdateMainMenuBtnState();
            }
        }
    }

    /// <summary>
    /// Same flow as the billing notice, with other fields: DayCount is the USN, WeekLimit the table
    /// money, HourLimit the kept money, and HourCount and DayLimit the msn and the balance passed
    /// to SetMyMoney.
    /// </summary>
    private void OnRcvChangeMoneyNtfFromCMS(MemoryStream stream)
    {
        QuotaSet reqMsg = new QuotaSet();
        reqMsg.Serialize(stream);
        if (reqMsg.DayCount == GameDefine.MyUSN)
        {
            if (GameMain != null)
            {
                var me = GameMain.FindPlayer(reqMsg.DayCount);
                if (me != null)
                {
                    me.Money = reqMsg.WeekLimit;
                    me.KeepMoney = reqMsg.HourLimit;
                    me.CurrentPlayerInfo.Length = reqMsg.MonthLimit;
                    me.CurrentPlayerInfo.Depth = reqMsg.YearLimit;
                }
                else
                {
                    GameDefine.MyTableMoney = reqMsg.WeekLimit;
                    GameDefine.MyKeepMoney = reqMsg.HourLimit;
                    SetMyMoney(reqMsg.HourCount, reqMsg.DayLimit);
                }
                GameMain.UpdateMainMenuBtnState();
            }
        }
    }

    /// <summary>
    /// Renames the seated player found by Index. Players who are not found are skipped.
    /// </summary>
    private void OnRcvChangeNickNameFromCMS(MemoryStream stream)
    {
        NamedCounter reqMsg = new NamedCounter();
        reqMsg.Serialize(stream);

        if (GameMain != null)
        {
            GamePlayer player = GameMain.FindPlayer(reqMsg.Index);
            if (player != null)
            {
                player.NickName = reqMsg.Name;
            }
        }
    }

    /// <summary>
    /// Updates the profile image of the seated player found by Number, if that player is present.
    /// </summary>
    private void OnRcvChangeProfileImageFromCMS(MemoryStream stream)
    {
        LabeledCode reqMsg = new LabeledCode();
        reqMsg.Serialize(stream);

        if (GameMain != null)
        {
            GamePlayer player = GameMain.FindPlayer(reqMsg.Number);
            if (player != null)
            {
                player.ProfileImage = reqMsg.Title;
            }
        }
    }

    /// <summary>
    /// Passes the saved player info and its IsLocked flag to GameMain.
    /// </summary>
    private void OnRcvPlayerInfoOnStandUpDBSave(MemoryStream stream)
    {
        FlaggedBlock reqMsg = new FlaggedBlock();
        reqMsg.Serialize(stream);

        if (GameMain != null)
        {
            GameMain.SetPlayerInfo(reqMsg.Header, reqMsg.IsLocked);
        }
    }
    
    /// <summary>
    /// GameMain is told about every exit. Everything after that runs only for the local user and
    /// only once, because the message gate works as a guard: the first call closes it, so any later
    /// call returns early.
    /// </summary>
    public void OnExitRoom(MSG_DEF reason, int USN, Size3D roomID = null, int inviterUSN = 0, SeatType inviteeSeatType = 0)
    {
        if (GameMain != null)
        {
            GameMain.OnExitRoom(USN);
        }

        if (USN != GameDefine.MyUSN) return;
        if (GameNetwork.isGameMsgEnable == false) return;

        GameNetwork.isGameMsgEnable = false;
        // The per-user "ShowNBUPopup" preference is switched back to "true" only when it already
        // exists with the value "false".
        if( PlayerPrefs.HasKey(CommonTools.GetStringConcatUSN("ShowNBUPopup")) == true)
        {
            if (PlayerPrefs.GetString(CommonTools.GetStringConcatUSN("ShowNBUPopup")) == "false")
            {
                PlayerPrefs.SetString(CommonTools.GetStringConcatUSN("ShowNBUPopup"), "true");
            }
        }

        // The exit reason decides where the user goes next. The reserve reasons move to another
        // room or lobby, and the room-based ones reuse roomID. A maintenance exit waits for its
        // 3-second message, and a forced exit sets the client state to GameExit before returning.
        // Any other reason simply returns.
        switch (reason)
        {
            case MSG_DEF.RESERVE_CREATE_ROOM:
                NmZalderenMonoSingleton<SequenceGame>.Instance.CreateAnotherRoom(roomID);
                break;
            case MSG_DEF.RESERVE_JOIN_OTHERROOM:
                NmZalderenMonoSingleton<SequenceGame>.Instance.ChangeRoom(roomID);
                break;
            case MSG_DEF.RESERVE_JOIN_FRIENDROOM:
                NmZalderenMonoSingleton<SequenceGame>.Instance.JoinFriendRoom(roomID);
                break;
            case MSG_DEF.RESERVE_JOIN_INVITEDROOM:
                NmZalderenMonoSingleton<SequenceGame>.Instance.JoinInvitedRoom(roomID, inviterUSN, inviteeSeatType);
                break;
            case MSG_DEF.RESERVE_TOURNAMENT_LOBBY:
                NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnToTournamentLobby();
                break;
            case MSG_DEF.RESERVE_SLOTMACHINE_LOBBY:
                NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnToSlotMachineLobby();
                break;
            case MSG_DEF.EXIT_MAINTENANCE:
                var popup = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Game.ExitReason.EXIT_MAINTENANCE"), 3, delegate ()
                {
                    NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnTo();
                });
                break;
            case MSG_DEF.EXIT_FORCEEXIT:
                NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.GameExit;
                NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnTo();
                break;
            default:
                NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnTo();
                break;
        }
    }

    /// <summary>
    /// The escape key is passed on to GameMain when one exists, and otherwise ignored.
    /// </summary>
    public void OnKeyUpEscape()
    {
        if (GameMain != null)
        {
            GameMain.OnKeyUpEscape();
        }
    }

    /// <summary>
    /// The shop opens only when IsEnableChangeMyMoneyByOutside allows money changes. Otherwise the
    /// user gets a 5-second message and a tracking event is logged.
    /// </summary>
    public void OnClickBuyChips()
    {
        if (IsEnableChangeMyMoneyByOutside())
        {
            var message = PopupTools.CreateShopPopup(PopupTools.Layer.INGAME);
        }
        else
        {
            var message = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Game.BuyChips.Error.IsPlaying"), 5.0f);
            ZalbeZaMono<UserTracking>.Instance.GAEvent("게임도중 BuyChips시도", "관전상태에서만 구매가능 Alert");
        }
    }
}
