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
/// <summary>
/// Progress of a stepped reward mission (level, followers, gifts): count against targetCount,
/// step current_step of max_step.
/// </summary>
public class RewardMissionInfo
{
	public bool canApply;
	public int count;
	public int targetCount;
	public long targetReward;
	public int lastApplyCount;
	public int current_step;
	public int max_step;
}
