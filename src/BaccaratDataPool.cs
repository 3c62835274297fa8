using System.Collections.Generic;
using DrareVo.Common;

/// <summary>
/// Shared data of one baccarat table: every seated player's bets, the scoreboard and the chance
/// game (leader and chosen side). BaccaratMain fills it from the server and destroys it with the
/// table; changes of the bets are announced through the onXxxPlayerBetting events.
/// </summary>
public sealed class BaccaratDataPool : ZalbeZaMono<BaccaratDataPool>
{
	/// <summary>Seconds the leader effect plays before the leader marker shows.</summary>
	public float LEADER_EFFECT_TIME = 2.0f;

	/// <summary>Table with the second betting round's rates (x2, 190); a table setting.</summary>
	public bool isDoubleMode = false;

	/// <summary>Bets are checked by the local BaccaratBetControl (set from BaccaratMain).</summary>
	public bool useBetControl = false;

	/// <summary>USN of the chance game leader; 0 when no chance game runs.</summary>
	public int chanceGameLeaderUSN = 0;

	/// <summary>Side the leader chose: 1 Player, 2 Banker, 0 not yet.</summary>
	public int chanceGamePB = 0;

	public bool isChanceGamePlaying { get { return chanceGameLeaderUSN > 0; } }

	public System.Action<Dictionary<int, BACCARAT.PLAYERBETTING>> onAssignPlayerBetting;
	public System.Action<BACCARAT.PLAYERBETTING> onAddPlayerBetting;
	public System.Action<BACCARAT.PLAYERBETTING> onUpdatePlayerBetting;
	public System.Action<int> onRemovePlayerBetting;
	public System.Action onClearPlayerBetting;

	Dictionary<int, BACCARAT.PLAYERBETTING> playerBetting = new Dictionary<int, BACCARAT.PLAYERBETTING>();

	List<BACCARAT.OUTCOMEBACCARAT> scoreBoard = new List<BACCARAT.OUTCOMEBACCARAT>();
	BACCARAT.SCOREBOARDSTATS scoreBoardStats = new BACCARAT.SCOREBOARDSTATS();

	/// <summary>Bets by USN; setting it replaces all of them (snapshot).</summary>
	public Dictionary<int, BACCARAT.PLAYERBETTING> PlayerBetting
	{
		get { return playerBetting; }
		set
		{
			playerBetting = value ?? new Dictionary<int, BACCARAT.PLAYERBETTING>();
			if (onAssignPlayerBetting != null)
				onAssignPlayerBetting(playerBetting);
		}
	}

	public BACCARAT.PLAYERBETTING GetPlayerBetting(int usn)
	{
		BACCARAT.PLAYERBETTING betting;
		if (playerBetting.TryGetValue(usn, out betting))
			return betting;

		betting = new BACCARAT.PLAYERBETTING();
		betting.USN = usn;
		betting.betting = new BACCARAT.BETAMOUNT();
		return betting;
	}

	public void AddPlayerBetting(BACCARAT.PLAYERBETTING data)
	{
		playerBetting[data.USN] = data;
		if (onAddPlayerBetting != null)
			onAddPlayerBetting(data);
	}

	public void UpdatePlayerBetting(BACCARAT.PLAYERBETTING data)
	{
		playerBetting[data.USN] = data;
		if (onUpdatePlayerBetting != null)
			onUpdatePlayerBetting(data);
	}

	public void RemovePlayerBetting(int usn)
	{
		playerBetting.Remove(usn);
		if (onRemovePlayerBetting != null)
			onRemovePlayerBetting(usn);
	}

	/// <summary>Zeroes every seated player's bets for a new round; the players stay.</summary>
	public void ClearPlayerBetting()
	{
		foreach (int usn in new List<int>(playerBetting.Keys))
		{
			BACCARAT.PLAYERBETTING betting = playerBetting[usn];
			betting.betting = new BACCARAT.BETAMOUNT();
			playerBetting[usn] = betting;
		}
		if (onClearPlayerBetting != null)
			onClearPlayerBetting();
	}

	public void ClearChanceGameData()
	{
		chanceGameLeaderUSN = 0;
		chanceGamePB = 0;
	}

	public void AddScoreBoard(BACCARAT.OUTCOMEBACCARAT outcome)
	{
		scoreBoard.Add(outcome);
		scoreBoardStats.Add(outcome);
	}

	public void AssignScoreBoard(List<BACCARAT.OUTCOMEBACCARAT> outcomes, BACCARAT.SCOREBOARDSTATS stats)
	{
		scoreBoard = new List<BACCARAT.OUTCOMEBACCARAT>(outcomes);
		scoreBoardStats.Set(stats);
	}

	public void RemoveAllScoreBoard()
	{
		scoreBoard.Clear();
		scoreBoardStats.Reset();
	}
}
