using UnityEngine;
using System.Collections.Generic;
public class AvatarRewardInfo
{
	public bool canApply;
	public long targetReward;
	public bool canUpload;
}
/// <summary>
/// Reward data for reaching targetLevel; lastApplyLevel holds the most recent level that was
/// applied.
/// </summary>
public class LevelMissionInfo
{
	public int targetLevel;
	public long targetReward;
	public int lastApplyLevel;
}
public class AllGamePlayInfo
{
	public bool canApply;
	/// <summary>
	/// Game lists of played and unplayed titles, with the counts kept in separate fields alongside
	/// them.
	/// </summary>
	public List<long> listPlaySSN = new List<long>();
	public List<long> listNotPlaySSN = new List<long>();
	public int countPlaySSN;
	public int countNotPlaySSN;
	public long targetReward;
}
