/*
 * Plain data holders for one invitable friend and for invite progress counters with server and
 * local timestamps.
 */
using UnityEngine;

public class InvitableFBFriend
{
	public string hashed_fbid;
	public string imageurl;
	public string name;
}

public class InvitableFBAuxInfo
{
	public int count;
	public int goal_count;
	public bool is_goal;
	public bool give_reward;
	public System.DateTime servertime;
	public System.DateTime localtime;
}
