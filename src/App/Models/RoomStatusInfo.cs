/*
 * Holds an index, a level and a long timestamp. Every field is a value type, so the copy
 * constructor used by Clone gives a fully independent copy.
 */
namespace App.Models
{
using System;

public class RoomStatusInfo : ICloneable
	, IBinaryPacket
{

	private int index;
	private int level;
	private long timestamp;

	public  RoomStatusInfo()
	{
	}

	public  RoomStatusInfo(RoomStatusInfo msg)
	{
		index = msg.index;
		level = msg.level;
		timestamp = msg.timestamp;
	}

	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
		}
	}

	public int Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
		}
	}

	public long Timestamp
	{
		get
		{
			return timestamp;
		}
		set
		{
			timestamp = value;
		}
	}

	public virtual object Clone()
	{
		RoomStatusInfo clone = new RoomStatusInfo(this);
		return clone;
	}
}
}
