/*
 * Carries a set of integer and boolean values, two long times and five lists as one packet. Clone
 * builds the copy through the copy constructor, which gives the new object fresh lists. The list
 * setters, however, store whatever list they are handed, so a list passed to a setter stays shared
 * with the caller.
 */
namespace App.Models
{
using System;
using System.Collections.Generic;

public class RoomState : ICloneable
	, IBinaryPacket
{

	private long sequence;
	private List<int> primaryIds = new List<int>();
	private List<int> secondaryIds = new List<int>();
	private int mode;
	private bool isActive;
	private int rank;
	private int points;
	private int total;
	private bool isLocked;
	private long startTime;
	private long endTime;
	private int phase;
	private List<string> messages = new List<string>();
	private List<int> counts = new List<int>();
	private List<bool> flags = new List<bool>();
	private int bonus;
	private int penalty;
	private int limit;

	public  RoomState()
	{
	}

	/// <summary>
	/// Each list is copied into a new List, so a later Add or Remove on either object does not
	/// reach the other; the elements are ints, bools and strings, none of which can be changed in
	/// place. If a setter stored null, the List constructor throws ArgumentNullException here.
	/// </summary>
	public  RoomState(RoomState msg)
	{
		sequence = msg.sequence;
		primaryIds = new List<int>(msg.primaryIds);
		secondaryIds = new List<int>(msg.secondaryIds);
		mode = msg.mode;
		isActive = msg.isActive;
		rank = msg.rank;
		points = msg.points;
		total = msg.total;
		isLocked = msg.isLocked;
		startTime = msg.startTime;
		endTime = msg.endTime;
		phase = msg.phase;
		messages = new List<string>(msg.messages);
		counts = new List<int>(msg.counts);
		flags = new List<bool>(msg.flags);
		bonus = msg.bonus;
		penalty = msg.penalty;
		limit = msg.limit;
	}

	public long Sequence
	{
		get
		{
			return sequence;
		}
		set
		{
			sequence = value;
		}
	}

	public List<int> PrimaryIds
	{
		get
		{
			return primaryIds;
		}
		// Assigning here keeps the caller's list itself, not a copy; only Clone gives a detached
		// list.
		set
		{
			primaryIds = value;
		}
	}

	public List<int> SecondaryIds
	{
		get
		{
			return secondaryIds;
		}
		set
		{
			secondaryIds = value;
		}
	}

	public int Mode
	{
		get
		{
			return mode;
		}
		set
		{
			mode = value;
		}
	}

	public bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			isActive = value;
		}
	}

	public int Rank
	{
		get
		{
			return rank;
		}
		set
		{
			rank = value;
		}
	}

	public int Points
	{
		get
		{
			return points;
		}
		set
		{
			points = value;
		}
	}

	public int Total
	{
		get
		{
			return total;
		}
		set
		{
			total = value;
		}
	}

	public bool IsLocked
	{
		get
		{
			return isLocked;
		}
		set
		{
			isLocked = value;
		}
	}

	public long StartTime
	{
		get
		{
			return startTime;
		}
		set
		{
			startTime = value;
		}
	}

	public long EndTime
	{
		get
		{
			return endTime;
		}
		set
		{
			endTime = value;
		}
	}

	public int Phase
	{
		get
		{
			return phase;
		}
		set
		{
			phase = value;
		}
	}

	public List<string> Messages
	{
		get
		{
			return messages;
		}
		set
		{
			messages = value;
		}
	}

	public List<int> Counts
	{
		get
		{
			return counts;
		}
		set
		{
			counts = value;
		}
	}

	public List<bool> Flags
	{
		get
		{
			return flags;
		}
		set
		{
			flags = value;
		}
	}

	public int Bonus
	{
		get
		{
			return bonus;
		}
		set
		{
			bonus = value;
		}
	}

	public int Penalty
	{
		get
		{
			return penalty;
		}
		set
		{
			penalty = value;
		}
	}

	public int Limit
	{
		get
		{
			return limit;
		}
		set
		{
			limit = value;
		}
	}

	/// <summary>
	/// Returns object, so callers cast the result back to RoomState.
	/// </summary>
	public virtual object Clone()
	{
		RoomState clone = new RoomState(this);
		return clone;
	}
}
}
