/*
 * Holds root numbers and a summary string, plus a linked list of TagRecord2 tags. Clone goes
 * through the copy constructor, which copies the scalars and builds a new tags list over the same
 * TagRecord2 objects. Each TagRecord2 owns a mutable Indices list, so changes to a tag reached
 * through the copy also show up in the source.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class RootRecord : ICloneable, IBinaryPacket
	{
		private long	origin;
		private string	summary	= string.Empty;
		private long	anchor;
		private int		depth;
		private int		breadth;
		private int		fanout;
		private long	expiry;
		private LinkedList<TagRecord2> tags = new LinkedList<TagRecord2>();

		public RootRecord()
		{
		}

		public RootRecord(RootRecord other)
		{
			origin	= other.origin;
			summary	= other.summary;
			anchor	= other.anchor;
			depth	= other.depth;
			breadth	= other.breadth;
			fanout	= other.fanout;
			expiry	= other.expiry;
			// Throws ArgumentNullException if other's Tags was set to null.
			tags	= new LinkedList<TagRecord2>(other.tags);
		}

		public long		Origin	{ get { return origin; }	set { origin = value; } }
		public string	Summary	{ get { return summary; }	set { summary = value; } }
		public long		Anchor	{ get { return anchor; }	set { anchor = value; } }
		public int		Depth	{ get { return depth; }		set { depth = value; } }
		public int		Breadth	{ get { return breadth; }	set { breadth = value; } }
		public int		Fanout	{ get { return fanout; }	set { fanout = value; } }
		public long		Expiry	{ get { return expiry; }	set { expiry = value; } }
		public LinkedList<TagRecord2> Tags { get { return tags; } set { tags = value; } }

		public virtual object Clone()
		{
			return new RootRecord(this);
		}
	}
}
