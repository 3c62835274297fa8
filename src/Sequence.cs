/*
 * Drives the client's connection lifecycle: it authorizes, connects to one of several configured
 * server endpoints, opens a session, watches the link and handles pause, resume, logout and
 * migration. Server answers and membership events come back as callbacks registered in Awake, and
 * each handler moves the single ClientState value, which raises OnChangeState. Other components
 * listen on the shared NmCallback hub, which this class raises with event names such as
 * "OnCreateSession", "OnDisconnect" and "OnCloseConnection". The usual order is OnAuthorize, then
 * CreateConnection, then CreateSession, then OnCreateSession, which starts the network polling
 * coroutine. Several paths run OnAuthorize(true) again to reconnect, while the ClientInfo flags
 * StartAppChange and HideReconnect decide whether a drop shows a popup.
 */
using App.Models;
using CONNECTION;
using DataPool;
using DrareVo.Common;
using DrareVo.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using TOURNAMENT;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class Sequence : NmZalderenMonoSingleton<Sequence>, INmCallback
{
	public enum ClientState
	{
		/// <summary>
		/// UNKNOWN is -1, so None is 0, which is the default value of the clientState field before
		/// Awake runs.
		/// </summary>
		UNKNOWN = -1,
		None,
		AuthorizeWait,
		Authorized,
		AuthorizeFail,
		ConnectWait,
		Connected,
		ConnectFail,
		SessionOk,
		SessionReconnectLobby,
		SessionReconnectChannel,
		SessionReconnectRoom,
		SessionDuplicate,
		SessionDuplicateClose,
		SessionFail,
		SessionAuthorizeFail,
		InitLobbyWait,
		InitLobby,
		InitLobbyFail,
		LobbyWait,
		LobbyIn,
		LobbyFail,
		GameWait,
		GameIn,
		GameExit,
		Login,
		MigrationTorbetia,
		Exit,
		InviteeSeatPushed,
		ServiceDown,
		MAX
	}

	private const string LP = "[Sequence.";

	private const float secCheckNetworkWaitTime = 5f;

	/// <summary>
	/// Raised by the State setter only when the value actually changes, with the new state.
	/// </summary>
	public Action<Sequence.ClientState> OnChangeState;

	public Action OnPause;

	public Action OnResume;

	public Action CheckLoadLobbyInDailyBonus;

	/// <summary>
	/// Named-event hub exposed through Callback; this class raises events on it and other
	/// components subscribe by name.
	/// </summary>
	private NmCallback callback = new NmCallback();

	private Sequence.ClientState clientState;

	/// <summary>
	/// Address recorded after each successful connect; CheckNetwork compares the current address
	/// against it to detect a network switch.
	/// </summary>
	private string localIP = string.Empty;

	/// <summary>
	/// Idle time-out in seconds used by CheckLastUserActionTimeOut; Start and
	/// SetLastUserActionDuration keep it at 10 or more.
	/// </summary>
	private float LastUserActionDuration = 180f;

	/// <summary>
	/// Holds the value replaced by the last SetLastUserActionDuration call, so one override can be
	/// undone.
	/// </summary>
	private float PrevLastUserActionDuration = 180f;

	/// <summary>
	/// Loop condition for CheckNetwork; clearing it together with StopCoroutine ends the polling.
	/// </summary>
	private bool startCheckNetwork;

	/// <summary>
	/// Compared against TotalMinutes in Resume, so it counts minutes of background time before the
	/// app restarts from scene 0.
	/// </summary>
	private int pauseWaitTime = 30;

	/// <summary>
	/// Re-entry guard for LoadLobby: while one load is pending, further calls return at once.
	/// </summary>
	private bool callLoadLobby;

	public bool RunIntro
	{
		get;
		set;
	}

	public bool ShowDailyBonus
	{
		get;
		set;
	}

	public bool IsCurrentSceneLobby
	{
		get;
		set;
	}

	public NmCallback Callback
	{
		get
		{
			return this.callback;
		}
	}

	public Sequence.ClientState State
	{
		get
		{
			return this.clientState;
		}
		set
		{
			// Assigning the current state again is a no-op and raises no event, so listeners see
			// transitions only.
			if (this.clientState == value)
			{
				return;
			}

			this.clientState = value;

			if (this.OnChangeState != null)
			{
				this.OnChangeState(this.clientState);
			}
		}
	}

	public Sequence()
	{
	}

	protected override void Awake()
	{
		base.Awake();

		// Answer handlers are bound by method name; OnDestroy removes the same names.
		ZalbeZa<CreateSession>.Instance.AddAnswerCallback(this, "OnCreateSession");
		ZalbeZa<CheckAlive>.Instance.AddAnswerCallback(this, "OnCheckAlive");
		ZalbeZa<ServerShutdown>.Instance.AddAnswerCallback(this, "OnServerShutdown");
		ZalbeZa<CONNECTION.Disconnect>.Instance.AddAnswerCallback(this, "OnDisconnect");
		NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.AddCallback("OnAuthorize", new Action<object>(this.OnAuthorize));
		NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.AddCallback("OnMigration", new Action<object>(this.OnMigration));
		NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.AddCallback("OnLogout", new Action<object>(this.OnLogout));
		NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.AddCallback("OnRenewAuthKey", new Action<object>(this.OnRenewAuthKey));
		NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.AddCallback("OnFacebookLike", new Action<object>(this.OnFacebookLike));
		ZalbeZa<ClientInfo>.Instance.onPreventZALDERENRequest += new Action<bool>(this.OnPreventZALDERENRequest);
		// The field already holds None at this point, so this assignment raises no OnChangeState
		// event.
		this.State = Sequence.ClientState.None;
	}

	private void Start()
	{
		// Clamps the default to at least 10 seconds; with 180 it stays 180.
		this.LastUserActionDuration = Math.Max(this.LastUserActionDuration, 10f);
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this.OnKeyUpEscape();
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Each press restarts the idle timer, so the time-out fires only after
			// LastUserActionDuration seconds without a press.
			this.RestartLastUserActionTimeOut();
		}
	}

	private void OnKeyUpEscape()
	{
		// Escape is ignored during the intro, the daily bonus and on the login screen.
		if (this.RunIntro)
		{
			return;
		}

		if (this.ShowDailyBonus)
		{
			return;
		}

		if (this.State == Sequence.ClientState.Login)
		{
			return;
		}

		// An open popup gets the back key first; if it consumes it, nothing else reacts.
		if (PopupTools.OnBackButton())
		{
			return;
		}

		if (this.State == Sequence.ClientState.GameIn)
		{
			NmZalderenMonoSingleton<GameModule>.Instance.OnKeyUpEscape();
			return;
		}

		if (this.State == Sequence.ClientState.LobbyIn)
		{
			// In the lobby, the first active sub-screen in this order handles the key; with none
			// open, an exit confirmation popup is shown.
			if (CommonTools.IsSportsBookPlaying())
			{
				if (SportsBook.OnKeyUpEscape())
				{
					return;
				}
			}
			else if (TNMTLobbyMain.IsActive)
			{
				TNMTLobbyMain.Instance.OnKeyUpEscape();
			}
			else if (PopupBase<SlotMachine.Lobby.SlotMachineLobby>.IsActive)
			{
				PopupBase<SlotMachine.Lobby.SlotMachineLobby>.Instance.OnKeyUpEscape();
			}
			else
			{
				var ex = PopupTools.CreateExitGamePopup(PopupTools.Layer.TOP);
			}
		}
		else if (this.State == Sequence.ClientState.None)
		{
			// Only in the None state, before any authorization, does the back key quit the app.
			Application.Quit();
		}
	}

	protected override void OnDestroy()
	{
		this.OnWarning("[Sequence.OnDestroy]" + this.State.ToString());
		// The live link is closed only when the client was in the lobby or a game.
		if (this.State == Sequence.ClientState.GameIn || this.State == Sequence.ClientState.LobbyIn)
		{
			if (ZalbeZa<NCSLink>.IsActive)
			{
				if (ZalbeZa<NCSLink>.Instance.IsConnected())
				{
					ZalbeZa<NCSLink>.Instance.DisConnect();
				}
			}
		}
		// Each removal is guarded by IsActive, so a singleton that is already gone is skipped.
		if (ZalbeZa<CreateSession>.IsActive)
		{
			ZalbeZa<CreateSession>.Instance.RemoveAnswerCallback(this, "OnCreateSession");
		}
		if (ZalbeZa<CheckAlive>.IsActive)
		{
			ZalbeZa<CheckAlive>.Instance.RemoveAnswerCallback(this, "OnCheckAlive");
		}
		if (ZalbeZa<ServerShutdown>.IsActive)
		{
			ZalbeZa<ServerShutdown>.Instance.RemoveAnswerCallback(this, "OnServerShutdown");
		}
		if (ZalbeZa<CONNECTION.Disconnect>.IsActive)
		{
			ZalbeZa<CONNECTION.Disconnect>.Instance.RemoveAnswerCallback(this, "OnDisconnect");
		}
		if (NmZalderenMonoSingleton<MembershipManager>.IsActive)
		{
			// Removal uses new delegate instances; .NET delegates for the same method and target
			// compare equal, so these match the ones added in Awake.
			NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RemoveCallback("OnAuthorize", new Action<object>(this.OnAuthorize));
			NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RemoveCallback("OnMigration", new Action<object>(this.OnMigration));
			NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RemoveCallback("OnLogout", new Action<object>(this.OnLogout));
			NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RemoveCallback("OnRenewAuthKey", new Action<object>(this.OnRenewAuthKey));
			NmZalderenMonoSingleton<MembershipManager>.Instance.Callback.RemoveCallback("OnFacebookLike", new Action<object>(this.OnFacebookLike));
		}
		if (ZalbeZa<ClientInfo>.IsActive)
		{
			ZalbeZa<ClientInfo>.Instance.onPreventZALDERENRequest -= new Action<bool>(this.OnPreventZALDERENRequest);
		}
		base.OnDestroy();
	}

	private void OnApplicationQuit()
	{
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Stores the pause moment as whole seconds since 1970 in local time; Resume rebuilds
			// it with a local epoch, so both sides use the same clock.
			TimeSpan timeSpan = DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
			PlayerPrefs.SetInt("PauseTime", (int)timeSpan.TotalSeconds);
		}
		if (pauseStatus)
		{
			this.Pause();
		}
		else
		{
			if (this.State == Sequence.ClientState.None || this.State == Sequence.ClientState.AuthorizeFail || this.State == Sequence.ClientState.AuthorizeWait || this.State == Sequence.ClientState.Login)
			{
				return;
			}
			// Resume is delayed by 1.5 seconds behind a loading screen; CancelInvoke keeps rapid
			// pause and resume cycles from queuing it twice.
			PopupTools.ShowLoading(true, 0f, null);
			base.CancelInvoke("Resume");
			base.Invoke("Resume", 1.5f);
		}
	}

	private void Pause()
	{

		// Saved so CreateSession can tell whether the app was paused during a game.
		PlayerPrefs.SetString("Pause.ClientState", this.State.ToString());
		if (this.State != Sequence.ClientState.None)
		{
			// Marks the next disconnect as caused by backgrounding: OnCloseConnection then shows
			// no popup and OnDisconnectedNetwork re-authorizes directly.
			ZalbeZa<ClientInfo>.Instance.StartAppChange = true;
		}
		this.StopCheckNetwork();
		// The link is dropped while in the background, and the close handler registered in
		// CreateConnection is cleared.
		if (ZalbeZa<NCSLink>.Instance.IsConnected())
		{
			ZalbeZa<NCSLink>.Instance.DisConnect();
			ZalbeZa<NCSLink>.Instance.ClearDisconnectHandler();
		}
	}

	public void Resume()
	{

		NmZalderenMonoSingleton<SequenceGame>.Instance.PushReqRoomID = null;
		// Before authorization has finished there is no session to restore, so only the loading
		// screen is hidden.
		if (this.State == Sequence.ClientState.None || this.State == Sequence.ClientState.AuthorizeFail || this.State == Sequence.ClientState.AuthorizeWait || this.State == Sequence.ClientState.Login)
		{
			PopupTools.ShowLoading(false, 0f, null);
			return;
		}
		if (PlayerPrefs.HasKey("PauseTime"))
		{
			DateTime epochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);
			DateTime dateTime = epochDateTime.AddSeconds((double)PlayerPrefs.GetInt("PauseTime"));
			TimeSpan timeSpan = DateTime.Now - dateTime;
			// The key is removed so a later resume without a matching pause takes the branch that
			// only hides the loading screen.
			PlayerPrefs.DeleteKey("PauseTime");

			// Example: with pauseWaitTime 30, a 40-minute pause reloads scene 0, while a 10-minute
			// pause clears StartAppChange instead.
			if (timeSpan.TotalMinutes >= this.pauseWaitTime)
			{
				SceneManager.LoadScene(0);
			}
			else if (this.State == Sequence.ClientState.ServiceDown && !NmZalderenMonoSingleton<MembershipManager>.Instance.authLoginned)
			{
				this.TryRestartOnLoginMaintenance();
			}
			else
			{
				ZalbeZa<ClientInfo>.Instance.StartAppChange = false;
			}
		}
		else
		{
			PopupTools.ShowLoading(false, 0f, null);
		}
	}

	/// <summary>
	/// Picks the login route: saved login history first, then the login screen for players who have
	/// used a non-guest account, otherwise guest registration.
	/// </summary>
	public void TryRestartOnLoginMaintenance()
	{
		if (NmZalderenMonoSingleton<MembershipManager>.Instance.HaveLoginHistory())
		{
			this.Authorize();
		}
		else if (MembershipInfo.NonGuestPlayed)
		{
			this.State = Sequence.ClientState.Login;
		}
		else
		{
			this.Authorize(MembershipInfo.MemberType.Guest);
		}
	}

	private void StartCheckNetwork()
	{
		// Stopping by name first keeps only one polling loop alive; string-named StopCoroutine
		// only stops coroutines started by name, as here.
		base.StopCoroutine("CheckNetwork");
		this.startCheckNetwork = true;
		base.StartCoroutine("CheckNetwork");
	}

	private void StopCheckNetwork()
	{
		this.startCheckNetwork = false;
		base.StopCoroutine("CheckNetwork");
	}

	private void SetLocalIP()
	{
		this.localIP = GalvelioPlugin.GetIPAddress();
	}

	private IEnumerator CheckNetwork()
	{
		// Every 5 seconds it checks for an address change and for a dropped link; a drop calls
		// OnDisconnectedNetwork and ends the loop.
		while (this.startCheckNetwork)
		{
			string localAddress = GalvelioPlugin.GetIPAddress();

			if (this.localIP != localAddress)
			{
				this.SetLocalIP();
				this.OnChangeNetwork();
			}

			if (!ZalbeZa<NCSLink>.Instance.IsConnected())
			{
				this.OnDisconnectedNetwork();
				break;
			}
			yield return new WaitForSeconds(5f);
		}
		yield return null;
	}

	private IEnumerator CheckLastUserActionTimeOut()
	{
		// In the None state the coroutine ends at once and no time-out is raised.
		if (this.State != Sequence.ClientState.None)
		{
			// The duration is read when the coroutine starts, so a new duration takes effect at
			// the next restart.
			yield return new WaitForSeconds(this.LastUserActionDuration);
			this.Callback.RaiseCallback("OnCheckLastUserActionTimeOut", null);
		}
	}

	/// <summary>
	/// Starts the idle time-out anew: on entering a game and on each touch.
	/// </summary>
	public void RestartLastUserActionTimeOut()
	{
		// Restarting by name cancels the pending wait, so only the newest one can raise the
		// time-out.
		base.StopCoroutine("CheckLastUserActionTimeOut");
		base.StartCoroutine("CheckLastUserActionTimeOut");
	}

	public void SetLastUserActionDuration(float durationSec)
	{
		this.PrevLastUserActionDuration = this.LastUserActionDuration;
		// Values below 10 seconds are raised to 10: 5 becomes 10, 60 stays 60.
		this.LastUserActionDuration = Math.Max(durationSec, 10f);
	}

	public void SetLastUserActionDurationFromPrev()
	{
		// Only one level is kept; two Set calls in a row lose the first value.
		this.LastUserActionDuration = this.PrevLastUserActionDuration;
	}

	private void OnPreventZALDERENRequest(bool value)
	{
		ZalbeZa<NCSLink>.Instance.preventRequest = value;
	}

	public void OnChangeNetwork()
	{
		ZalbeZa<NCSLink>.Instance.DisConnect();
		// Listeners receive Unity's current internetReachability value.
		this.Callback.RaiseCallback("OnChangeNetwork", Application.internetReachability);
	}

	public void OnDisconnectedNetwork()
	{
		PopupTools.ShowLoading(false, 0f, null);
		this.StopCheckNetwork();
		// A drop caused by backgrounding, or one during lobby setup and in the lobby, reconnects
		// at once through OnAuthorize(true); elsewhere a disconnect popup is shown unless the
		// service is down.
		if (!ZalbeZa<ClientInfo>.Instance.StartAppChange)
		{
			if (this.State == Sequence.ClientState.InitLobbyWait || this.State == Sequence.ClientState.InitLobby || this.State == Sequence.ClientState.LobbyWait || this.State == Sequence.ClientState.LobbyIn)
			{
				this.State = Sequence.ClientState.Authorized;
				this.OnAuthorize(true);
			}
			else if (this.State != Sequence.ClientState.ServiceDown)
			{
				PopupDisconnected popupDisconnected = PopupTools.CreateDisconnectedPopup(PopupTools.Layer.TOPMOST);
			}
		}
		else
		{
			this.State = Sequence.ClientState.Authorized;
			this.OnAuthorize(true);
		}
		// Listeners always get this event with the current address, whichever branch ran.
		this.Callback.RaiseCallback("OnDisconnectedNetwork", GalvelioPlugin.GetIPAddress());
	}

	public void Restart()
	{
		NmZalderenMonoSingleton<SequenceGame>.Instance.PushReqRoomID = null;
		// LoadLobby runs as a coroutine, so OnRestart resets the lobby location and calls
		// InitLobby before the scene load completes.
		base.StartCoroutine(this.LoadLobby());
		this.OnRestart();
	}

	private void OnRestart()
	{
		NmZalderenMonoSingleton<SequenceLobby>.Instance.Location = SequenceLobby.LobbyLocation.MainLobby;
		NmZalderenMonoSingleton<SequenceLobby>.Instance.InitLobby();
	}

	public void Authorize()
	{
		// Resets to None and logs in again only if history exists; without history nothing further
		// happens here.
		this.State = Sequence.ClientState.None;
		if (NmZalderenMonoSingleton<MembershipManager>.Instance.HaveLoginHistory())
		{
			NmZalderenMonoSingleton<MembershipManager>.Instance.TryLoginByHistory();
		}
	}

	public void Authorize(MembershipInfo.MemberType memberType)
	{
		this.State = Sequence.ClientState.AuthorizeWait;
		// Only the guest type starts a request; any other type just leaves the state at
		// AuthorizeWait.
		switch (memberType)
		{
		case MembershipInfo.MemberType.Guest:
			base.StartCoroutine(NmZalderenMonoSingleton<MembershipManager>.Instance.RequestGuestRegistration());
			break;
		default:
			break;
		}
	}

	public void OnAuthorize(object param)
	{
		this.OnPostAuthorize(param);
	}

	private void OnPostAuthorize(object param)
	{
		// Each pass takes the endpoint selected by indexConnectionNSAP and tries to connect;
		// success resets the index to 0 and leaves the loop.
		this.State = Sequence.ClientState.Authorized;
		bool flag = false;
		int i = 0;
		int num = ZalbeZa<ClientInfo>.Instance.ConnectionNSAPCount();
		long num2 = System.DateTime.Now.Ticks;
		ZalbeZa<ClientInfo>.Instance.ReadConnectionNSAP();
		ZalbeZa<ClientInfo>.Instance.HideReconnect = true;
		do
		{
			ZalbeZa<ClientInfo>.Instance.SetAppInfoNSAP();
			// HideReconnect stays true except on the last planned attempt, so OnCloseConnection
			// shows no disconnect popup between tries.
			ZalbeZa<ClientInfo>.Instance.HideReconnect = (i + 1 != num);

			string gameConfig = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("connectionlog.open");
			// Attempt logging runs only when the config enables it and no connection has ever
			// succeeded on this device.
			if (gameConfig == "true" && !PlayerPrefs.HasKey("SuccessCreateConnection"))
			{
				NmZalderenMonoSingleton<EventLog>.Instance.ReportToWeb(EventLog.EventStatus.TryCreateConnection, ZalbeZa<NSAPInfo>.Instance.host, ZalbeZa<NSAPInfo>.Instance.port, 0L, string.Format("OnAuthorize - TryCreateConnection :({0}/{1})", i + 1, num));
			}

			if (this.CreateConnection())
			{
				flag = true;

				ZalbeZa<ClientInfo>.Instance.RecordSuccessHostPort("success_gameserver_hostport", ZalbeZa<NSAPInfo>.Instance.host, ZalbeZa<NSAPInfo>.Instance.port);
				ZalbeZa<ClientInfo>.Instance.HideReconnect = false;
				ZalbeZa<ClientInfo>.Instance.indexConnectionNSAP = 0;
				if (i > 0)
				{
					// Elapsed ticks are measured from before the first attempt, so they include
					// every failed try.
					NmZalderenMonoSingleton<EventLog>.Instance.ReportToWeb(EventLog.EventStatus.NSAPChangeSuccess, ZalbeZa<NSAPInfo>.Instance.host, ZalbeZa<NSAPInfo>.Instance.port, System.DateTime.Now.Ticks - num2, string.Format("retry:({0}/{1})", i + 1, num));
				}
				break;
			}

			string text = ZalbeZa<CONNECTION.NCSLink>.Instance.Message;
			if (string.IsNullOrEmpty(text))
			{
				text = "<empty>";
			}
			else
			{
				// Line breaks are removed so the error text stays on one line in the report.
				text = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
			}

			NmZalderenMonoSingleton<EventLog>.Instance.ReportToWeb(EventLog.EventStatus.ConnectFail, ZalbeZa<NSAPInfo>.Instance.host, ZalbeZa<NSAPInfo>.Instance.port, System.DateTime.Now.Ticks - num2, string.Format("retry:({0}/{1}) code:{2},msg:{3},SocketError:{4}", new object[]
			{
				i + 1,
				num,
				ZalbeZa<NCSLink>.Instance.NativeErrorCode,
				text,
				ZalbeZa<NCSLink>.Instance.LastSocketError.ToString()
			}));
			// With two or more endpoints the index advances modulo the count; the loop stops once
			// it wraps to 0. Example: 3 endpoints starting at index 1 try 1 and 2, then stop.
			if (num >= 2)
			{
				ZalbeZa<ClientInfo>.Instance.indexConnectionNSAP = (ZalbeZa<ClientInfo>.Instance.indexConnectionNSAP + 1) % ZalbeZa<ClientInfo>.Instance.ConnectionNSAPCount();
			}
			if (num < 2 || ZalbeZa<ClientInfo>.Instance.indexConnectionNSAP == 0)
			{
				ZalbeZa<ClientInfo>.Instance.HideReconnect = false;
				// With a single endpoint, or after the walk wraps, the method gives up without
				// creating a session.
				return;
			}

			i++;
		}
		while (i < num);

		ZalbeZa<ClientInfo>.Instance.HideReconnect = false;
		if (!flag)
		{
			return;
		}
		if (!PlayerPrefs.HasKey("SuccessCreateConnection"))
		{
			// Records the first successful connection, which turns off attempt logging from then
			// on.
			PlayerPrefs.SetString("SuccessCreateConnection", "true");
		}
		this.Callback.RaiseCallback("OnCreateConnection", null);
		// A null parameter means no maintenance check; the reconnect paths pass true.
		bool checkMaintenance = param != null && (bool)param;
		this.CreateSession(checkMaintenance);
	}

	public bool CreateConnection()
	{
		this.State = Sequence.ClientState.ConnectWait;
		// Timeout comes from game config, falling back to 10000 when the key is absent.
		ZalbeZa<NSAPInfo>.Instance.timeout = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("connection_timeout", 10000);
		if (!ZalbeZa<NCSLink>.Instance.Connect())
		{
			this.OnError("[Sequence.CreateConnection] Connection has failed");
			this.State = Sequence.ClientState.ConnectFail;
			return false;
		}
		this.State = Sequence.ClientState.Connected;
		this.SetLocalIP();
		// From here on a dropped link runs OnCloseConnection, which picks a popup by the current
		// state.
		ZalbeZa<NCSLink>.Instance.DisconnectHandler(this, "OnCloseConnection");
		return true;
	}

	private bool CreateSession(bool checkMaintenance)
	{
		// Only runs straight after a successful CreateConnection; any other state goes through
		// OnError, which closes the link.
		if (this.State != Sequence.ClientState.Connected)
		{
			this.OnError("[Sequence.CreateSession] Invalid STATE");
			return false;
		}

		LinkedList<AttributeItem> linkedList = new LinkedList<AttributeItem>();
		LinkedListNode<AttributeItem> saleListReqInfo = linkedList.AddLast(NmZalderenMonoSingleton<SequenceContents>.Instance.GetSaleListReqInfo());
		LinkedListNode<AttributeItem> refillReqInfo = linkedList.AddLast(NmZalderenMonoSingleton<SequenceContents>.Instance.GetRefillReqInfo());
		string @string = PlayerPrefs.GetString("Pause.ClientState");
		// The bonus request is left out when the last pause happened during a game.
		if (@string != Sequence.ClientState.GameIn.ToString())
		{
			linkedList.AddLast(NmZalderenMonoSingleton<SequenceContents>.Instance.GetBonusReqInfo());
		}
		// The room ID from push data goes with the session request, and the push data is then
		// checked and cleared.
		ZalbeZa<CreateSession>.Instance.Request(PushServiceInfo.GetRoomIDinPushData(null), linkedList, checkMaintenance);
		PushServiceInfo.CheckPushInfo();
		PushServiceInfo.ClearPushData();
		return true;
	}

	private void OnCreateSession(object message)
	{
		FlaggedRecord flaggedRecord = message as FlaggedRecord;
		if (flaggedRecord == null)
		{
			this.OnError("[Sequence.OnCreateSession] Invalid message");
			return;
		}

		if (!string.IsNullOrEmpty(flaggedRecord.Caption))
		{
			// A non-empty Caption carries config text that is parsed before the result is handled.
			ZalbeZa<GalvelioConfig>.Instance.ParseConfig(0, flaggedRecord.Caption);
		}
		// Width carries the result code; for a reconnect, Height gives where the session was and
		// Items the room ID to rejoin.
		ResultCode resultCode = (ResultCode)flaggedRecord.Width;
		switch (resultCode)
		{
		case ResultCode.CON_ERR_CONNECT_SUCCESS:
		case ResultCode.CON_ERR_CONNECT_ALREADY:
			this.State = Sequence.ClientState.SessionOk;
			break;

		case ResultCode.CON_ERR_CONNECT_DUPLICATE:
			this.State = Sequence.ClientState.SessionDuplicate;
			break;

		case ResultCode.CON_ERR_CONNECT_RECONNECT:
			switch ((LogicalAddressType)flaggedRecord.Height)
			{
			case LogicalAddressType.Lobby:
				this.State = Sequence.ClientState.SessionReconnectLobby;
				break;
			case LogicalAddressType.Channel:
				this.State = Sequence.ClientState.SessionReconnectChannel;
				break;
			case LogicalAddressType.Room:
				this.State = Sequence.ClientState.SessionReconnectRoom;
				NmZalderenMonoSingleton<SequenceGame>.Instance.JoinReqRoomID = flaggedRecord.Items;
				break;
			default:
				this.State = Sequence.ClientState.SessionFail;
				break;
			}
			break;
		case ResultCode.CON_ERR_CONNECT_AUTH_SHUTDOWN:
			this.State = Sequence.ClientState.SessionAuthorizeFail;
			break;
		case ResultCode.CON_ERR:
			this.State = Sequence.ClientState.SessionFail;
			break;
		case ResultCode.ATH_ERR_NOTFOUND_TOKEN:
			this.Logout();
			break;
		case ResultCode.ATH_ERR_EXPIRED_TOKEN:
			NmZalderenMonoSingleton<MembershipManager>.Instance.TryLoginByHistoryForRenewToken();
			// Expired token: renewal is requested and this answer ends here; OnRenewAuthKey later
			// creates the session again.
			return;
		case ResultCode.CON_ERR_CONNECT_SERVICE_DOWN:
			this.State = Sequence.ClientState.ServiceDown;
			ZalbeZa<MaintenanceInfo>.Instance.ShowMaintenanceNotice();
			// Service down ends here: the maintenance notice is shown and network polling is not
			// started.
			return;
		default:
			this.State = Sequence.ClientState.SessionFail;
			break;
		}
		if (this.State == Sequence.ClientState.SessionFail)
		{
			this.OnError("[Sequence.OnCreateSession] ERRCODE:" + resultCode.ToString());
			return;
		}

		// From here the session is live, so link polling starts and listeners are told.
		this.StartCheckNetwork();
		this.Callback.RaiseCallback("OnCreateSession", message);
		// If a maintenance notice was open, it is closed, the lobby is restarted if requested, and
		// the method returns before push logs are sent.
		if (ZalbeZa<MaintenanceInfo>.Instance.ShowingMaintenancePopup() && this.State != Sequence.ClientState.ServiceDown)
		{
			ZalbeZa<MaintenanceInfo>.Instance.CloseWebPopup();
			if (ZalbeZa<MaintenanceInfo>.Instance.RestartOnExitMaintenance)
			{
				PopupTools.ShowLoading(true, 0f, null);
				ZalbeZa<MaintenanceInfo>.Instance.RestartOnExitMaintenance = false;
				this.Restart();
			}
			return;
		}

		for (int i = 0; i < PushServiceInfo.pushSerialList.Count; i++)
		{
			// Each queued push serial is reported once, then the queue is emptied.
			this.SendPushLog(PushServiceInfo.pushSerialList[i]);
		}
		PushServiceInfo.pushSerialList.Clear();
	}

	private void OnRenewAuthKey(object param)
	{
		// The parameter must be a boxed bool; true means the key was renewed and the session is
		// requested again without a maintenance check.
		bool flag = (bool)param;
		if (flag)
		{
			bool checkMaintenance = false;
			bool flag2 = this.CreateSession(checkMaintenance);
		}
		else
		{
			// Facebook and Torbetia accounts are logged out. Other account types are disconnected
			// with a popup.
			if (MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Facebook || MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Torbetia)
			{
				this.Logout();
			}
			else
			{
				this.ForceDisconnectWithPopup();
			}
		}
	}

	private void OnCheckAlive(object message)
	{
		// Each keep-alive from the server is answered at once with a new request.
		ZalbeZa<CheckAlive>.Instance.Request();
		this.Callback.RaiseCallback("OnCheckAlive", message);
	}

	private void OnServerShutdown(object message)
	{
		// A message of any other type is treated as an error and closes the connection.
		ScoreRecord2 scoreRecord2 = message as ScoreRecord2;
		if (scoreRecord2 == null)
		{
			this.OnError("[Sequence.OnServerShutdown] Invalid message");
			return;
		}

		ServiceId serviceId = (ServiceId)scoreRecord2.Score;
		this.CloseConnection();
		this.Callback.RaiseCallback("OnServerShutdown", message);
	}

	private void OnDisconnect(object message)
	{
		RankRecord rankRecord = message as RankRecord;
		if (rankRecord == null)
		{
			this.OnError("[Sequence.OnDisconnect] Invalid message");
			return;
		}

		// The state is set before closing, so OnCloseConnection picks the matching popup:
		// duplicate login, maintenance, or the default disconnect popup.
		ResultCode resultCode = (ResultCode)rankRecord.Rank;
		if (resultCode == ResultCode.CON_ERR_CONNECT_DUPLICATE)
		{
			this.State = Sequence.ClientState.SessionDuplicateClose;
		}
		else if (resultCode == ResultCode.CON_ERR_CONNECT_SERVICE_DOWN)
		{
			this.State = Sequence.ClientState.ServiceDown;
			ZalbeZa<MaintenanceInfo>.Instance.ShowMaintenanceNotice();
		}
		else
		{
			this.State = Sequence.ClientState.ConnectFail;
		}
		this.StopCheckNetwork();
		this.CloseConnection();
		this.Callback.RaiseCallback("OnDisconnect", message);
	}

	private void OnCloseConnection()
	{
		// During backgrounding no popup is shown; only the event is raised.
		if (!ZalbeZa<ClientInfo>.Instance.StartAppChange)
		{
			Sequence.ClientState clientState = this.State;
			switch (clientState)
			{
			case Sequence.ClientState.InitLobbyWait:
			case Sequence.ClientState.InitLobby:
			case Sequence.ClientState.LobbyWait:
			case Sequence.ClientState.Login:
			case Sequence.ClientState.MigrationTorbetia:
			// These states show no popup on a drop; Login and migration close the link on purpose.
			case Sequence.ClientState.Connected:
				break;
			case Sequence.ClientState.SessionDuplicateClose:

				PopupMessage popupMessage = PopupTools.CreateMessagePopup(SettingSystem.Instance.Localize("Popup.Disconnected.DuplicateMessage"), 0f, SettingSystem.Instance.Localize("Popup.Reconnect"), delegate
				{
					// After a duplicate login, a guest reconnects directly, while any other
					// account type is logged out.
					if (MembershipInfo.AccessTokenUserType == MembershipInfo.MemberType.Guest)
					{
						this.State = Sequence.ClientState.Authorized;
						this.OnAuthorize(true);
					}
					else
					{
						this.Logout();
					}
				});
				break;
			case Sequence.ClientState.ServiceDown:
				ZalbeZa<MaintenanceInfo>.Instance.ShowMaintenanceNotice();
				break;
			default:
				// HideReconnect is true between endpoint attempts in OnPostAuthorize, which keeps
				// this popup back until the last one.
				if (!ZalbeZa<ClientInfo>.Instance.HideReconnect)
				{
					PopupDisconnected popupDisconnected = PopupTools.CreateDisconnectedPopup(PopupTools.Layer.TOPMOST);
				}
				break;
			}
		}
		this.Callback.RaiseCallback("OnCloseConnection", null);
	}

	public void CloseConnection()
	{
		// With no live link, the close handling runs directly so listeners still receive
		// OnCloseConnection.
		if (ZalbeZa<NCSLink>.Instance.IsConnected())
		{
			ZalbeZa<NCSLink>.Instance.DisConnect();
		}
		else
		{
			this.OnCloseConnection();
		}
	}

	public void Logout()
	{
		// The loading screen stays until the logout answer reaches OnLogout, which moves to the
		// login scene.
		PopupTools.ShowLoading(true, 0f, null);
		NmZalderenMonoSingleton<MembershipManager>.Instance.RequestLogout();
	}

	public void OnLogout(object message)
	{
		this.StopCheckNetwork();
		MembershipInfo.Reset();
		this.ClearZalderenMessge();
		NmZalderenMonoSingleton<SequenceLobby>.Instance.ClearZalderenMessge();
		NmZalderenMonoSingleton<SequenceGame>.Instance.ClearZalderenMessge();
		ZalbeZa<FriendsInfo>.Instance.Clear();
		ZalbeZa<MyInfo>.Instance.OrgPokerMoney = 0L;
		ZalbeZa<MyInfo>.Instance.Clear();
		// Login is set before disconnecting; OnCloseConnection treats Login as a state that needs
		// no popup.
		this.State = Sequence.ClientState.Login;
		if (ZalbeZa<NCSLink>.Instance.IsConnected())
		{
			ZalbeZa<NCSLink>.Instance.DisConnect();
		}
		CommonTools.LoadScene("Login");
	}

	public void MigrationStart()
	{
		this.StopCheckNetwork();
		NmZalderenMonoSingleton<SequenceLobby>.Instance.ClearZalderenMessge();
		this.ClearZalderenMessge();
		// Polling stops and cached messages are cleared before the link drops; OnMigration later
		// re-authorizes from history.
		ZalbeZa<MyInfo>.Instance.OrgPokerMoney = 0L;
		ZalbeZa<NCSLink>.Instance.DisConnect();
	}

	public void OnMigration(object param)
	{
		LoginStatus.migrateTorbetia = false;
		// Resets to None, drops the link and logs in again from history.
		this.State = Sequence.ClientState.None;
		ZalbeZa<NCSLink>.Instance.DisConnect();
		this.Authorize();
	}

	private void OnFacebookLike(object param)
	{
	}

	public IEnumerator LoadLobby()
	{
		// A second call while a load is pending does nothing and ends at once.
		if (!this.callLoadLobby)
		{
			this.callLoadLobby = true;
			// Already in the lobby scene: the lobby UI is reset, or, if it is not active, the
			// daily bonus hook runs.
			if (this.IsCurrentSceneLobby)
			{
				if (LobbyUI.IsActive)
				{
					LobbyUI.Instance.Reset();
				}
				else if (this.CheckLoadLobbyInDailyBonus != null)
				{
					this.CheckLoadLobbyInDailyBonus();
				}
			}
			else
			{
				CommonTools.LoadScene("lobby");
				// Waits one frame at a time until other code sets IsCurrentSceneLobby to true.
				while (!this.IsCurrentSceneLobby)
				{
					yield return null;
				}
				// A loading screen covers the gap until the lobby is entered.
				if (this.State != Sequence.ClientState.LobbyIn)
				{
					PopupTools.ShowLoading(true, 0f, null);
				}
			}
			this.callLoadLobby = false;
		}
	}

	private void ForceDisconnect(bool withDisconnectPopup)
	{
		if (withDisconnectPopup)
		{
			// Only the popup variant stops network polling; the plain variant leaves it running.
			this.StopCheckNetwork();
			PopupDisconnected popupDisconnected = PopupTools.CreateDisconnectedPopup(PopupTools.Layer.TOPMOST);
		}
		if (ZalbeZa<NCSLink>.Instance.IsConnected())
		{
			ZalbeZa<NCSLink>.Instance.DisConnect();
		}
	}

	public void ForceDisconnect()
	{
		this.ForceDisconnect(false);
	}

	public void ForceDisconnectWithPopup()
	{
		this.ForceDisconnect(true);
	}

	private void OnWarning(string log)
	{
	}

	private void OnError(string log)
	{
		// Every reported error closes the connection and so runs the close handling and its popup
		// logic.
		this.CloseConnection();
	}

	public void SendPushLog(string target_srl)
	{
		// Doubled braces escape the JSON braces in string.Format: "123" gives
		// {"target_list_srl":"123"}.
		string log = string.Format("{{\"target_list_srl\":\"{0}\"}}", target_srl);
		base.StartCoroutine(NmZalderenMonoSingleton<EventLog>.Instance.SendLogToWeb("log/push", log));
	}
}
