using App.Models;
using CONNECTION;
using DrareVo.Common;
using DrareVo.Network;
using LOBBY;
using UnityEngine;

/// <summary>
/// Takes the user into the lobby once the session exists: InitLobby (login service 1), then
/// JoinLobby (lobby service 3). The join answer is raised to listeners as "OnJoinLobby".
/// </summary>
public sealed class SequenceLobby : NmZalderenMonoSingleton<SequenceLobby>, INmCallback
{
	public enum LobbyLocation
	{
		MainLobby
	}

	private const string LP = "[SequenceLobby.";

	private NmCallback callback = new NmCallback();

	public NmCallback Callback
	{
		get { return callback; }
	}

	public LobbyLocation Location
	{
		get;
		set;
	}

	protected override void Awake()
	{
		base.Awake();

		NmZalderenMonoSingleton<Sequence>.Instance.Callback.AddCallback("OnCreateSession", OnCreateSession);
		ZalbeZa<InitLobby>.Instance.AddAnswerCallback(this, "OnInitLobby");
		ZalbeZa<JoinLobby>.Instance.AddAnswerCallback(this, "OnJoinLobby");
	}

	protected override void OnDestroy()
	{
		if (NmZalderenMonoSingleton<Sequence>.IsActive)
		{
			NmZalderenMonoSingleton<Sequence>.Instance.Callback.RemoveCallback("OnCreateSession", OnCreateSession);
		}
		if (ZalbeZa<InitLobby>.IsActive)
		{
			ZalbeZa<InitLobby>.Instance.RemoveAnswerCallback(this, "OnInitLobby");
		}
		if (ZalbeZa<JoinLobby>.IsActive)
		{
			ZalbeZa<JoinLobby>.Instance.RemoveAnswerCallback(this, "OnJoinLobby");
		}
		base.OnDestroy();
	}

	/// <summary>
	/// A new session goes to the lobby, also when the server reconnects it to the lobby or a
	/// channel. A room reconnect is the game sequence's work.
	/// </summary>
	void OnCreateSession(object message)
	{
		Sequence.ClientState state = NmZalderenMonoSingleton<Sequence>.Instance.State;
		if (state == Sequence.ClientState.SessionOk || state == Sequence.ClientState.SessionReconnectLobby || state == Sequence.ClientState.SessionReconnectChannel)
		{
			Location = LobbyLocation.MainLobby;
			InitLobby();
		}
	}

	public void InitLobby()
	{
		NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.InitLobbyWait;
		ZalbeZa<InitLobby>.Instance.Request();
	}

	/// <summary>
	/// The answer's arrival is the signal: the code reads nothing from it (it has no packet class, so
	/// message is null).
	/// </summary>
	void OnInitLobby(object message)
	{
		NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.InitLobby;
		JoinLobby();
	}

	public void JoinLobby()
	{
		NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.LobbyWait;
		ZalbeZa<JoinLobby>.Instance.Request();
	}

	/// <summary>
	/// AccountRecord.Number is the result and Balance the player's money. Listeners hear "OnJoinLobby"
	/// only once the user is in the lobby; a refused join drops the link.
	/// </summary>
	void OnJoinLobby(object message)
	{
		AccountRecord ack = message as AccountRecord;
		if (ack == null || (ResultCode)ack.Number != ResultCode.OK)
		{
			NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.LobbyFail;
			OnError(LP + "OnJoinLobby] " + (ack == null ? "Invalid message" : ((ResultCode)ack.Number).ToString()));
			return;
		}
		NmZalderenMonoSingleton<Sequence>.Instance.State = Sequence.ClientState.LobbyIn;
		ZalbeZa<DataPool.MyInfo>.Instance.PokerMoney = ack.Balance;
		// The account's free-spin state (today's spins, a cool-down running).
		NmZalderenMonoSingleton<SequenceCommunity>.Instance.RequestCoolTimeBonus();
		// The lobby's broadcasts (winners' banners).
		NmZalderenMonoSingleton<SequenceCommunity>.Instance.GetAllBroadcasting();
		Callback.RaiseCallback("OnJoinLobby", message);
	}

	/// <summary>
	/// The slot tournament lobby (TOURNAMENT.TNMTLobbyMain) is a scene of its own, "TournamentLobby".
	/// </summary>
	public void LoadTournamentLobby()
	{
		CommonTools.LoadScene("TournamentLobby");
	}

	void OnError(string log)
	{
		Debug.LogError(log);
		NmZalderenMonoSingleton<Sequence>.Instance.CloseConnection();
	}
}
