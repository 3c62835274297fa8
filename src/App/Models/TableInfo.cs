/*
 * Holds a long version and a list of names. Clone goes through the copy constructor, which gives
 * the copy its own names list holding the same strings.
 */
namespace App.Models
{
using System;
using System.Collections.Generic;

public class TableInfo : ICloneable
	, IBinaryPacket
{

	private long version;
	private List<string> names = new List<string>();

	public  TableInfo()
	{
	}

	public  TableInfo(TableInfo msg)
	{
		version = msg.version;
		names = new List<string>(msg.names);
	}

	public long Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	public List<string> Names
	{
		get
		{
			return names;
		}
		set
		{
			names = value;
		}
	}

	public virtual object Clone()
	{
		TableInfo clone = new TableInfo(this);
		return clone;
	}
}
}
