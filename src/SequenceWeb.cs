using DrareVo.Network;

/// <summary>
/// The sequence of screens that run on web calls instead of a game room (the sportsbook): entering
/// and leaving one moves the client state as a room would (GameIn, then LobbyIn).
/// </summary>
public sealed class SequenceWeb : NmZalderenMonoSingleton<SequenceWeb>
{
	public void OnChangeState(Sequence.ClientState state)
	{
		NmZalderenMonoSingleton<Sequence>.Instance.State = state;

		if (state == Sequence.ClientState.GameIn)
			NmZalderenMonoSingleton<Sequence>.Instance.RestartLastUserActionTimeOut();
	}
}
