using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using App.Models;
using DrareVo.Common;
using DrareVo.Network;

/// <summary>
/// 게임방 공통. Base of every room game (table and slot): the game state, the seats and players,
/// join/exit/sit/stand, the room boss and dealer, the jackpot, the exit confirmation, invite,
/// refill, and the chat and emoticons of the room. GameModule routes the room messages here.
/// </summary>
public abstract class GameMain : GameWnd
{
	/// <summary>
	/// Tags of the room's common game group (GroupId.Game). The game's own group goes to the
	/// subclass.
	/// </summary>
	private const uint StateChangeNtfTag = 1;		// MarginRecord {Top=GameState, Bottom=state time, Inner, Outer}
	private const uint NextFlowStateReqTag = 2;		// int GameState: an animation step has finished
	private const uint ChatTag = 6;					// TextRecord {Number=USN, Title=nickname, Description=message}
	private const uint RefillReqTag = 7;			// int USN
	private const uint EmoticonTag = 8;				// int USN, int GameDefine.Emoticon

	/// <summary>
	/// Seats of the table; set by the subclass before Start.
	/// </summary>
	protected int constMaxPlayer = 0;
	public int ConstMaxPlayer { get { return constMaxPlayer; } }

	protected GameState gameState = GameState.GS_INVALID;
	public GameState CurrentGameState { get { return gameState; } }

	/// <summary>
	/// Time of the current state, as the server gave it.
	/// </summary>
	protected float stateTime = 0f;

	public FollowBet followBet;

	[SerializeField]
	protected GameConfirmPopup exitConfirmPopup;
	public GameConfirmPopup ExitConfirmPopup { get { return exitConfirmPopup; } }

	/// <summary>
	/// Leaving a seat while it cannot stand up freely asks first.
	/// </summary>
	[SerializeField]
	protected bool confirmExitObserve = true;

	[SerializeField]
	protected GameProfilePopup profilePopup;
	[SerializeField]
	protected GameBuyInPopup buyInPopup;
	[SerializeField]
	protected GameDealerPopup dealerPopup;
	[SerializeField]
	protected PokerJackpotMoney jackpotMoney;
	[SerializeField]
	protected AlertGameInviteInGame inviteAlert;
	public AlertGameInvite InviteAlert { get { return inviteAlert; } }

	protected List<ExtendedProfile> waiters = new List<ExtendedProfile>();
	protected int dealerUSN = 0;
	protected int bossUSN = 0;
	protected bool skipResultData = false;

	#region Unity Methods
	protected virtual void Awake()
	{
		GameModule.GameMain = this;
	}

	protected virtual void Start()
	{
		LoadPrefabs();

		for (int i = 0; i < constMaxPlayer; ++i)
		{
			GamePlayer player = GetPlayer(i);
			if (player != null)
			{
				player.constSeatIDX = i;
				player.SetUI(GetPlayerUI(i), i);
			}
		}

		if (exitConfirmPopup != null)
		{
			exitConfirmPopup.onClickOk += OnExitConfirmOk;
			CommonTools.SetActive(exitConfirmPopup, false);
		}

		SettingSystem.Instance.AddHandler(OnSettings);

		// The join request leaves only now that the scene is ready for the answer.
		NmZalderenMonoSingleton<GameModule>.Instance.OnGameMainObjectStarted(this);
	}

	#endregion

	#region Menu
	protected virtual void LoadPrefabs()
	{
		MenuInitialize menuInit = gameObject.GetComponentInChildren<MenuInitialize>();
		if (menuInit == null)
			return;

		// CurrentSSN holds the menu's SSN only while LoadMenu runs.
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
		if (topMenu != null && !isCloned)
		{
			foreach (MenuSetting setting in topMenu.GetComponents<MenuSetting>())
				setting.ApplySettings();
		}

		GameObject levelUp = CommonTools.LoadResourceClone<GameLevelUp>("Prefabs/LevelUp2", menuInit.AnchorPopupCenter);
	}

	protected virtual void OnSettings(SettingSystem.SettingTypes type)
	{
	}

	/// <summary>
	/// Called before another game is loaded or on the way back to the lobby.
	/// </summary>
	public void Clear()
	{
		if (SettingSystem.IsActive)
			SettingSystem.Instance.RemoveHandler(OnSettings);
		if (exitConfirmPopup != null)
			exitConfirmPopup.onClickOk -= OnExitConfirmOk;
	}
	#endregion

	#region Game State
	/// <summary>
	/// Leaves the current state, then enters the next one. A state equal to the current one is
	/// ignored, so a join passes through GS_INVALID first.
	/// </summary>
	public void ChangeGameState(GameState nextGameState, int stateTime, int data1 = 0, int data2 = 0, bool isOnJoin = false)
	{
		if (gameState == nextGameState)
			return;

		OnLeaveGameState(nextGameState);

		gameState = nextGameState;
		this.stateTime = stateTime;

		OnEnterGameState(data1, data2, isOnJoin);
	}

	protected virtual void OnEnterGameState(int data1, int data2, bool isOnJoin)
	{
		if (gameState == GameState.GS_START)
		{
			skipResultData = false;
			ResetNewGame();
		}

		UpdateMainMenuBtnState();
	}

	protected virtual void OnLeaveGameState(GameState nextGameState)
	{
	}

	/// <summary>
	/// True when the current state belongs to the given group state, e.g. GS_BETTING_0 to
	/// GS_BETTING.
	/// </summary>
	public bool IsSubsetGameState(GameState state)
	{
		if (gameState == GameState.GS_INVALID)
			return false;

		return ((int)gameState & (int)state) == (int)state;
	}

	public bool IsGamePlaying()
	{
		if (gameState == GameState.GS_INVALID)
			return false;

		return ((int)gameState & (int)GameState.GS_CKBM_PLAY) != 0;
	}

	/// <summary>
	/// Tells the server that the client has finished showing the given state.
	/// </summary>
	public void NextFlowStateReq(GameState state)
	{
		GameNetwork.Send(GroupId.Game, NextFlowStateReqTag, (int)state);
	}

	public void SetSkipResultData(bool skip)
	{
		skipResultData = skip;
	}

	protected virtual void ResetNewGame()
	{
		for (int i = 0; i < constMaxPlayer; ++i)
		{
			GamePlayer player = GetPlayer(i);
			if (player != null)
				player.ResetNewGame();
		}
	}
	#endregion

	#region Players
	public abstract GamePlayer GetPlayer(int index);
	public abstract GamePlayerUI GetPlayerUI(int index);

	public GamePlayer FindPlayer(int USN)
	{
		for (int i = 0; i < constMaxPlayer; ++i)
		{
			GamePlayer player = GetPlayer(i);
			if (player != null && player.IsValid() && player.GetUSN() == USN)
				return player;
		}
		return null;
	}

	public GamePlayer FindPlayerBySeat(int seat)
	{
		if (seat < 0 || seat >= constMaxPlayer)
			return null;

		return GetPlayer(seat);
	}

	/// <summary>
	/// -1 when the user has no seat.
	/// </summary>
	public int FindPlayerSeatIndex(int USN)
	{
		for (int i = 0; i < constMaxPlayer; ++i)
		{
			GamePlayer player = GetPlayer(i);
			if (player != null && player.IsValid() && player.GetUSN() == USN)
				return i;
		}
		return -1;
	}

	public int GetPlayerCount()
	{
		int count = 0;
		for (int i = 0; i < constMaxPlayer; ++i)
		{
			GamePlayer player = GetPlayer(i);
			if (player != null && player.IsValid())
				++count;
		}
		return count;
	}

	/// <summary>
	/// Seated players other than bots. The profile carries no bot mark, so every seated player
	/// counts.
	/// </summary>
	public int GetPlayerCountExceptBot()
	{
		return GetPlayerCount();
	}

	public virtual void PlayerSitdown(ExtendedProfile playerInfo, bool isOnJoin = false)
	{
		waiters.RemoveAll(x => x.Code == playerInfo.Code);

		GamePlayer player = FindPlayerBySeat(playerInfo.Alpha);
		if (player != null)
			player.SitDown(playerInfo, isOnJoin);

		if (playerInfo.Code == GameDefine.MyUSN)
			GameDefine.IsPlayerMe = true;

		if (playerInfo.Code == GameDefine.RoomBossUSN)
			UpdateRoomBoss(GameDefine.RoomBossUSN);

		UpdateMainMenuBtnState();
	}

	public virtual void PlayerStandUp(int USN, bool exitRoom = false)
	{
		GamePlayer player = FindPlayer(USN);
		if (player != null)
			player.StandUp();

		if (profilePopup != null)
			profilePopup.OnPlayerStandUp(USN);

		if (USN == GameDefine.MyUSN)
			GameDefine.IsPlayerMe = false;

		UpdateMainMenuBtnState();
	}

	public void AddAWaiter(ExtendedProfile playerInfo)
	{
		waiters.Add(playerInfo);
	}

	/// <summary>
	/// Info saved for a player after standing up (kept with the watchers); a seated player takes it
	/// over, and a locked one is back to the seat's lock-up state.
	/// </summary>
	public void SetPlayerInfo(ExtendedProfile playerInfo, bool isLocked)
	{
		GamePlayer player = FindPlayer(playerInfo.Code);
		if (player != null)
		{
			player.CurrentPlayerInfo = playerInfo;
			if (isLocked)
				player.SetState((int)GameUserState.USER_SITLOCKUP);
			return;
		}
		waiters.RemoveAll(x => x.Code == playerInfo.Code);
		waiters.Add(playerInfo);
	}

	public virtual void AdjustMyPlayerUIPosition(int myUIPosition)
	{
		OnChangePlayerUIPosition();
	}

	protected virtual void OnChangePlayerUIPosition()
	{
		Invalidate();
	}

	public virtual bool IsEnablePlayerStandUp(int USN)
	{
		GamePlayer player = FindPlayer(USN);
		return player == null || player.IsEnableStandUp();
	}

	public void UpdateRoomBoss(int USN)
	{
		GameDefine.RoomBossUSN = USN;
		for (int i = 0; i < constMaxPlayer; ++i)
		{
			GamePlayer player = GetPlayer(i);
			if (player != null)
				CommonTools.SetActive(player.RoomBossIcon, player.IsValid() && player.GetUSN() == USN);
		}
	}

	public void UpdateDealer(int USN)
	{
		dealerUSN = USN;
	}

	public void UpdateBoss(int USN)
	{
		bossUSN = USN;
	}

	public void UpdateExitRegist(int USN, int exitRegist)
	{
		GamePlayer player = FindPlayer(USN);
		if (player != null)
			player.SetExitRegist(exitRegist);
	}

	protected virtual int GetGameStartAuthorizedUSN()
	{
		return 0;
	}
	#endregion

	#region Join / Exit
	/// <summary>
	/// An invited user sits down at the seat kept for him.
	/// </summary>
	public virtual void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
	{
		if (isInvited && !isReconnect && emptySeat >= 0)
			GameNetwork.Send(GroupId.Room, 3, emptySeat);

		if (dealerPopup != null && !isReconnect)
			StartCoroutine(dealerPopup.ShowOnRoomJoin());

		UpdateMainMenuBtnState();
	}

	/// <summary>
	/// Stays in the room without a seat, e.g. after a refused sit-down.
	/// </summary>
	public void OnJoinRoomObserver()
	{
		GameDefine.IsPlayerMe = false;
		UpdateMainMenuBtnState();
	}

	/// <summary>
	/// Called for every user who leaves the room; a seated one stands up first.
	/// </summary>
	public virtual void OnExitRoom(int USN)
	{
		if (FindPlayer(USN) != null)
			PlayerStandUp(USN, true);

		waiters.RemoveAll(x => x.Code == USN);
	}

	/// <summary>
	/// Asks to leave the room for the reason given. While the seat cannot be left freely, the exit
	/// confirmation asks first.
	/// </summary>
	public virtual void OnClickExitGame(MSG_DEF reason = MSG_DEF.RESERVE_EXIT, Size3D roomID = null, int inviterUSN = 0, SeatType inviteeSeatType = 0)
	{
		Hashtable data = new Hashtable();
		data["Reason"] = (int)reason;
		data["RoomID"] = roomID;
		data["InviterUSN"] = inviterUSN;
		data["SeatType"] = (int)inviteeSeatType;

		if (confirmExitObserve && exitConfirmPopup != null && !IsEnablePlayerStandUp(GameDefine.MyUSN))
		{
			exitConfirmPopup.data = data;
			CommonTools.SetActive(exitConfirmPopup, true);
			return;
		}

		OnExitConfirmOk(data);
	}

	/// <summary>
	/// Sends MT_LEAVE; the server's MT_LEAVE answer takes the user where the reason says
	/// (GameModule.OnExitRoom). Without a link the user goes back at once.
	/// </summary>
	public virtual void OnExitConfirmOk(Hashtable data)
	{
		App.Models.Canvas req = new App.Models.Canvas();
		req.Anchor = (int)data["Reason"];
		req.Bounds = (data["RoomID"] as Size3D) ?? new Size3D();
		req.Spacing = (int)data["InviterUSN"];
		req.Padding = (int)data["SeatType"];

		if (!GameNetwork.Send(GroupId.LNT_GALVELIO, (uint)MSG_TYPE.MT_LEAVE, req))
		{
			NmZalderenMonoSingleton<SequenceGame>.Instance.ReturnTo();
		}
	}

	public virtual void OnDisconnectedNetwork()
	{
	}

	/// <summary>
	/// A seated user is sent out when idle.
	/// </summary>
	public virtual bool IsEnableNoActionDisconnect()
	{
		return GameDefine.IsPlayerMe;
	}

	/// <summary>
	/// Money may be bought or changed from outside only while watching.
	/// </summary>
	public virtual bool IsEnableChangeMyMoneyByOutside()
	{
		return !GameDefine.IsPlayerMe;
	}

	public virtual bool IsEnableFollowBet()
	{
		return false;
	}
	#endregion

	#region Buy-in / Room info / Menu
	public void OnClickBuyIn()
	{
		// The table's buy-in popup sends the chosen buy-in itself.
		if (buyInPopup != null)
			buyInPopup.SetActive(true);
	}

	public virtual void OnUpdateBuyInInfo()
	{
		if (buyInPopup != null)
			buyInPopup.Invalidate();
	}

	public virtual void OnUpdateRoomInfo()
	{
		if (dealerPopup != null)
			dealerPopup.Invalidate();
	}

	public void UpdateMainMenuBtnState()
	{
		UpdateMainMenuBtnState(false);
	}

	protected virtual void UpdateMainMenuBtnState(bool dontShowObserveState)
	{
		Invalidate();
	}

	/// <summary>
	/// Shows the profile of the player on that seat.
	/// </summary>
	public virtual void OnClickPlayer(int seat)
	{
		GamePlayer player = FindPlayerBySeat(seat);
		if (player != null && player.IsValid() && profilePopup != null)
			profilePopup.Show(player.CurrentPlayerInfo);
	}

	public void OnClickInvite(SeatType seatType)
	{
		PopupIngameInvite popup = PopupTools.CreateIngameInvitePopup(PopupTools.Layer.INGAME, seatType, null);
	}

	/// <summary>
	/// Free chips through the room server.
	/// </summary>
	public void OnClickRefill(int USN)
	{
		GameNetwork.Send(GroupId.Game, RefillReqTag, USN);
	}

	public virtual void OnAdminCommand(string command)
	{
	}

	/// <summary>
	/// At or over the money limit the user is told once per room; exitToLobby offers the way out.
	/// Returns whether the money is under the limit.
	/// </summary>
	public static bool CheckLimitMoney(long money, bool exitToLobby = false)
	{
		long limitMoney = ZalbeZa<ContentsInfo>.Instance.LimitMoney;
		if (money < limitMoney)
			return true;

		if (!GameDefine.showLimitMoneyPopup)
		{
			GameDefine.showLimitMoneyPopup = true;
			string msg = string.Format(SettingSystem.Instance.Localize("Lobby.ErrorMsg.MoneyExceed"), CommonTools.MoneyFormat(limitMoney, MoneyType.Normal, true, false));
			if (exitToLobby)
			{
				PopupConfirm popup = PopupTools.CreateConfirmPopup(PopupTools.Layer.INGAME, msg, delegate (bool ok)
				{
					if (ok && GameModule.GameMain != null)
						GameModule.GameMain.OnClickExitGame();
				});
			}
			else
			{
				PopupMessage popup = PopupTools.CreateMessagePopup(msg, 5f);
			}
		}
		return false;
	}
	#endregion

	#region Jackpot
	public void UpdateJackpotState(int state)
	{
		if (jackpotMoney != null)
			jackpotMoney.SetJackpotState(state);
	}

	public void UpdateJackpotTotalMoney(long money)
	{
		if (jackpotMoney != null)
			jackpotMoney.SetMoney(money);
	}

	public void SetJackpotInfoOnJoin(int state, long money, int count)
	{
		UpdateJackpotState(state);
		UpdateJackpotTotalMoney(money);
		if (dealerPopup != null)
			dealerPopup.JackpotCount = count;
	}

	public void OnRcvJackpotBroadcastNtf(Size3D roomID, string nickName, long money)
	{
		if (jackpotMoney != null)
			jackpotMoney.OnRcvJackpotBroadcastNtf(roomID, nickName, money);
	}
	#endregion

	#region Escape
	/// <summary>
	/// Escape closes the room's popups, then its panels, and otherwise asks to leave.
	/// </summary>
	public void OnKeyUpEscape()
	{
		if (OnKeyUpEscape1())
			return;
		if (OnKeyUpEscape2())
			return;

		OnClickExitGame();
	}

	public virtual bool OnKeyUpEscape1()
	{
		if (exitConfirmPopup != null && exitConfirmPopup.OnKeyUpEscape())
			return true;

		GameWnd[] popups = { profilePopup, buyInPopup, dealerPopup };
		foreach (GameWnd popup in popups)
		{
			if (popup != null && popup.gameObject.activeSelf)
			{
				popup.SetActive(false);
				return true;
			}
		}
		return false;
	}

	public virtual bool OnKeyUpEscape2()
	{
		return GameChat.OnKeyUpEscape();
	}
	#endregion

	#region Network
	/// <summary>
	/// The room's common game group: state changes, chat and emoticons. Other groups are the
	/// subclass's.
	/// </summary>
	public virtual void OnRcvMsg(GroupId groupID, uint tagID, MemoryStream stream)
	{
		if (groupID != GroupId.Game)
			return;

		switch (tagID)
		{
			case StateChangeNtfTag: OnRcvGameStateChange(stream); break;
			case ChatTag: OnRcvChatting(stream); break;
			case EmoticonTag: OnRcvEmoticon(stream); break;
		}
	}

	private void OnRcvGameStateChange(MemoryStream stream)
	{
		MarginRecord msg = new MarginRecord();
		msg.Serialize(stream);

		ChangeGameState((GameState)msg.Top, msg.Bottom, msg.Inner, msg.Outer, false);
	}

	private void OnRcvChatting(MemoryStream stream)
	{
		TextRecord msg = new TextRecord();
		msg.Serialize(stream);

		bool isMe = msg.Number == GameDefine.MyUSN;
		GameChat.AddChatMessage(msg.Title, msg.Description, isMe);

		GamePlayer player = FindPlayer(msg.Number);
		if (player != null)
			player.OnRcvChatting(msg.Description);

		// Messages that arrive while the chat tab is not shown count as unread.
		if (!isMe && !(GameChat.IsActive() && GameChat.IsChatMode()))
			NmZalderenMonoSingleton<GameModule>.Instance.AddChatCount();
	}

	private void OnRcvEmoticon(MemoryStream stream)
	{
		int USN = GameNetwork.GetData(stream);
		int emoticon = GameNetwork.GetData(stream);

		GamePlayer player = FindPlayer(USN);
		if (player != null)
			player.OnRcvEmoticon(emoticon);
	}
	#endregion
}
