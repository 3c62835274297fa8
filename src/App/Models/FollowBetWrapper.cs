/*
 * Wraps one ExtendedProfile. The copy constructor, which Clone calls, stores the profile's own
 * Clone result instead of sharing the source's reference.
 */
namespace App.Models
{
using System;

public class FollowBetWrapper : ICloneable
	, IBinaryPacket
{

	private ExtendedProfile status = new ExtendedProfile();

	public  FollowBetWrapper()
	{
	}

	public  FollowBetWrapper(FollowBetWrapper msg)
	{
		status = (ExtendedProfile) msg.status.Clone();
	}

	public ExtendedProfile Status
	{
		get
		{
			return status;
		}
		set
		{
			status = value;
		}
	}

	public virtual object Clone()
	{
		FollowBetWrapper clone = new FollowBetWrapper(this);
		return clone;
	}
}
}
