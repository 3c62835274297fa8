using App.Models;
using CONNECTION;
using DrareVo.Common;
using DrareVo.Network;
using ROOM;
using UnityEngine;

/// <summary>
/// Takes the user from the lobby into a game room and back. A room is matched (login service 1:
/// MatchedRoom, MatchedTNMTRoom, InitRoom on reconnect) or named (room service 4: JoinRoom,
/// CreateRoom); once the room is entered, GameModule loads its scene. Leaving the room (LeaveRoom)
/// joins the lobby again.
/// </summary>
public sealed class SequenceGame : NmZalderenMonoSingleton<SequenceGame>, INmCallback
{
	private const string LP = "[SequenceGame.";

	private NmCallback callback = new NmCallback();

	/// <summary>
	/// The room the user is entering.
	/// </summary>
	private Size3D reqRoomID = null;

	/// <summary>
	/// The room just left, which a room change must not match again.
	/// </summary>
	private Size3D leftRoomID = null;

	/// <summary>
	/// The scene the room was entered from, where ReturnToSlotMachineLobby and
	/// ReturnToTournamentLobby go back to.
	/// </summary>
	private string fromSceneName = "lobby";
	private string returnSceneName = "lobby";

	public NmCallback Callback
	{
		get { return callback; }
	}

	/// <summary>
	/// The room to enter once a new session exists (a push invitation or a room reconnect).
	/// </summary>
	public Size3D JoinReqRoomID
	{
		get;
		set;
	}

	/// <summary>
	/// The room a push asked for while the app was paused; cleared on resume and restart.
	/// </summary>
	public Size3D PushReqRoomID
	{
		get;
		set;
	}

	protected override void Awake()
	{
		base.Awake();

		NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnCreateSession", OnCreateSession);
		ZalbeZa<MatchedRoom>.Instance.AddAnswerCallback(this, "OnMatchedRoom");
		ZalbeZa<MatchedTNMTRoom>.Instance.AddAnswerCallback(this, "OnMatchedRoom");
		ZalbeZa<InitRoom>.Instance.AddAnswerCallback(this, "OnMatchedRoom");
		ZalbeZa<JoinRoom>.Instance.AddAnswerCallback(this, "OnJoinRoom");
		ZalbeZa<CreateRoom>.Instance.AddAnswerCallback(this, "OnJoinRoom");
		ZalbeZa<LeaveRoom>.Instance.AddAnswerCallback(this, "OnLeaveRoom");
	}

	protected override void OnDestroy()
	{
		if (NmZalderenMonoSingleton<Sequence>.IsActive)
			NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCreateSession", OnCreateSession);
		if (ZalbeZa<MatchedRoom>.IsActive)
			ZalbeZa<MatchedRoom>.Instance.RemoveAnswerCallback(this, "OnMatchedRoom");
		if (ZalbeZa<MatchedTNMTRoom>.IsActive)
			ZalbeZa<MatchedTNMTRoom>.Instance.RemoveAnswerCallback(this, "OnMatchedRoom");
		if (ZalbeZa<InitRoom>.IsActive)
			ZalbeZa<InitRoom>.Instance.RemoveAnswerCallback(this, "OnMatchedRoom");
		if (ZalbeZa<JoinRoom>.IsActive)
			ZalbeZa<JoinRoom>.Instance.RemoveAnswerCallback(this, "OnJoinRoom");
		if (ZalbeZa<CreateRoom>.IsActive)
			ZalbeZa<CreateRoom>.Instance.RemoveAnswerCallback(this, "OnJoinRoom");
		if (ZalbeZa<LeaveRoom>.IsActive)
			ZalbeZa<LeaveRoom>.Instance.RemoveAnswerCallback(this, "OnLeaveRoom");
		base.OnDestroy();
	}

	/// <summary>
	/// A session that the server reconnects to a room enters that room again.
	/// </summary>
	void OnCreateSession(object message)
	{
		if (NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.SessionReconnectRoom && JoinReqRoomID != null)
		{
			Size3D roomID = JoinReqRoomID;
			JoinReqRoomID = null;
			OnRequest(roomID);
			ZalbeZa<InitRoom>.Instance.Request(roomID);
		}
	}

	#region Requests
	/// <summary>
	/// Lets the server pick a room of the game; a category of 0 leaves that to the server too.
	/// </summary>
	public void MatchedRoom(uint ssn, uint category)
	{
		Size3D roomID = new Size3D();
		roomID.Width = ssn;
		roomID.Height = category;
		roomID.Depth = 0;

		OnRequest(roomID);
		ZalbeZa<MatchedRoom>.Instance.Request(roomID, leftRoomID, GetRoomOption());
	}

	/// <summary>
	/// A tournament channel: code is the channel's room number, comment its "ssn category" prefix.
	/// </summary>
	public void MatchedTNMTRoom(int code, string comment)
	{
		Size2D prefix = CommonTools.ToRoomPrefix(comment);
		Size3D roomID = new Size3D();
		roomID.Width = prefix.Width;
		roomID.Height = prefix.Height;
		roomID.Depth = (uint)code;

		OnRequest(roomID);
		ZalbeZa<MatchedTNMTRoom>.Instance.Request(roomID);
	}

	public void JoinFriendRoom(Size3D roomID)
	{
		OnRequest(roomID);
		ZalbeZa<JoinRoom>.Instance.Request(roomID);
	}

	public void JoinInvitedRoom(Size3D roomID, int inviterUSN, SeatType inviteeSeatType)
	{
		OnRequest(roomID);
		ZalbeZa<JoinRoom>.Instance.Request(roomID, inviterUSN, (int)inviteeSeatType);
	}

	/// <summary>
	/// Leaves for a new room of the given game and category.
	/// </summary>
	public void CreateAnotherRoom(Size3D roomID)
	{
		OnRequest(roomID);
		ZalbeZa<CreateRoom>.Instance.Request(roomID, GetRoomOption());
	}

	/// <summary>
	/// Leaves for another room: a named one is joined, otherwise one is matched without the room
	/// just left.
	/// </summary>
	public void ChangeRoom(Size3D roomID)
	{
		OnRequest(roomID);
		if (roomID.Depth > 0)
			ZalbeZa<JoinRoom>.Instance.Request(roomID);
		else
			ZalbeZa<MatchedRoom>.Instance.Request(roomID, leftRoomID, GetRoomOption());
	}

	/// <summary>
	/// The scene a room request starts from is remembered only when the request leaves the lobby;
	/// a room change keeps the first one.
	/// </summary>
	private void OnRequest(Size3D roomID)
	{
		if (NmZalderenMonoSingleton<Sequence>.Instance.State == Sequence.ClientState.LobbyIn)
			fromSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

		reqRoomID = roomID;
		NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.GameWait;
		PopupTools.ShowLoading(true, 0, null);
	}

	/// <summary>
	/// The join option of the room (GameDataMan "JOINOPTION") goes along as the room option.
	/// </summary>
	private ImageInfo GetRoomOption()
	{
		ImageInfo roomOption = new ImageInfo();
		roomOption.Id = (uint)ZalbeZa<GameDataMan>.Instance.GetRoomJoinOption();
		return roomOption;
	}
	#endregion

	#region Answers
	/// <summary>
	/// Placement.Rotation is the result and Position the room found; the room is then joined.
	/// </summary>
	void OnMatchedRoom(object message)
	{
		Placement ans = message as Placement;
		if (ans == null || (ResultCode)ans.Rotation != ResultCode.OK || ans.Position == null)
		{
			OnEnterFail(LP + "OnMatchedRoom] " + (ans == null ? "Invalid message" : ((ResultCode)ans.Rotation).ToString()));
			return;
		}

		reqRoomID = ans.Position;
		ZalbeZa<JoinRoom>.Instance.Request(reqRoomID);
	}

	/// <summary>
	/// Transform2.Scale is the result and Extent the room entered; its scene is loaded, and the
	/// scene's GameMain asks the room for its state (GameModule.OnGameMainObjectStarted).
	/// </summary>
	void OnJoinRoom(object message)
	{
		Transform2 ans = message as Transform2;
		if (ans == null || (ResultCode)ans.Scale != ResultCode.OK)
		{
			OnEnterFail(LP + "OnJoinRoom] " + (ans == null ? "Invalid message" : ((ResultCode)ans.Scale).ToString()));
			return;
		}

		Size3D roomID = (ans.Extent != null && ans.Extent.Width != 0) ? ans.Extent : reqRoomID;
		ZalbeZa<GameDataMan>.Instance.SetRoomID(roomID);

		if (!NmZalderenMonoSingleton<GameModule>.Instance.LoadGame(roomID))
		{
			OnEnterFail(LP + "OnJoinRoom] No scene for " + roomID.RoomIDToString());
			return;
		}

		NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.GameIn;
		NmZalderenMonoSingleton<Sequence>.Instance.RestartLastUserActionTimeOut();
	}

	/// <summary>
	/// A room that cannot be entered leaves the user where he was, with the reason.
	/// </summary>
	void OnEnterFail(string log)
	{
		Debug.LogWarning(log);
		PopupTools.ShowLoading(false, 0);
		PopupMessage popup = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Game.Error.JoinRoom"), 3f);

		if (GameModule.GameMain != null)
			ReturnTo();
		else
			NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.LobbyIn;
	}
	#endregion

	#region Return
	/// <summary>
	/// Back to the main lobby.
	/// </summary>
	public void ReturnTo()
	{
		Leave("lobby");
	}

	public void ReturnToSlotMachineLobby()
	{
		Leave(fromSceneName);
	}

	public void ReturnToTournamentLobby()
	{
		Leave(fromSceneName);
	}

	/// <summary>
	/// Unloads the game and leaves the room service; its answer joins the lobby again. Without a
	/// link the lobby scene is loaded at once and the disconnect handling takes over.
	/// </summary>
	private void Leave(string sceneName)
	{
		returnSceneName = string.IsNullOrEmpty(sceneName) ? "lobby" : sceneName;

		if (GameModule.GameMain != null)
		{
			GameModule.GameMain.Clear();
			GameModule.GameMain = null;
		}
		leftRoomID = ZalbeZa<GameDataMan>.Instance.GetRoomID();
		ZalbeZa<GameDataMan>.Instance.SetLastRoomID(leftRoomID);
		NmZalderenMonoSingleton<GameModule>.Instance.UnLoadGame();

		if (NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameExit)
			NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.GameExit;

		PopupTools.ShowLoading(true, 0, null);
		if (ZalbeZa<NCSLink>.Instance.IsConnected())
			ZalbeZa<LeaveRoom>.Instance.Request();
		else
			LoadLobby();
	}

	void OnLeaveRoom(object message)
	{
		LoadLobby();
	}

	private void LoadLobby()
	{
		if (returnSceneName == "lobby")
			StartCoroutine(NmZalderenMonoSingleton<Sequence>.Instance.LoadLobby());
		else
			CommonTools.LoadScene(returnSceneName);

		NmZalderenMonoSingleton<SequenceLobby>.Instance.Location = SequenceLobby.LobbyLocation.MainLobby;
		NmZalderenMonoSingleton<SequenceLobby>.Instance.InitLobby();
	}
	#endregion
}
