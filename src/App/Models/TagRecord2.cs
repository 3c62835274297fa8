/*
 * Holds tag fields plus a linked list of int indices. The copy constructor copies the scalars and
 * builds a new indices list with the same values. Because int is a value type, the clone's list is
 * independent of the source's list.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class TagRecord2 : ICloneable, IBinaryPacket
	{
		private int				priority;
		private long			stamp;
		private string			caption	= string.Empty;
		private int				lives;
		private int				bits;
		private LinkedList<int>	indices	= new LinkedList<int>();
		private int				rank;

		public TagRecord2()
		{
		}

		public TagRecord2(TagRecord2 other)
		{
			priority	= other.priority;
			stamp		= other.stamp;
			caption		= other.caption;
			lives		= other.lives;
			bits		= other.bits;
			// Throws ArgumentNullException if other's Indices was set to null.
			indices		= new LinkedList<int>(other.indices);
			rank		= other.rank;
		}

		public int				Priority	{ get { return priority; }	set { priority = value; } }
		public long				Stamp		{ get { return stamp; }		set { stamp = value; } }
		public string			Caption		{ get { return caption; }	set { caption = value; } }
		public int				Lives		{ get { return lives; }		set { lives = value; } }
		public int				Bits		{ get { return bits; }		set { bits = value; } }
		public LinkedList<int>	Indices		{ get { return indices; }	set { indices = value; } }
		public int				Rank		{ get { return rank; }		set { rank = value; } }

		public virtual object Clone()
		{
			return new TagRecord2(this);
		}
	}
}
