/*
 * Holds group numbers plus a linked list of InfoRecord members. Clone goes through the copy
 * constructor, which builds a new list holding the same InfoRecord references. Adding or removing
 * nodes on the copy leaves the source alone, but editing a member through the copy also changes
 * the source's member.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class GroupRecord2 : ICloneable, IBinaryPacket
	{
		private long	groupId;
		private int		size;
		private long	score;
		private long	limit;
		private long	expiry;
		private LinkedList<InfoRecord> members = new LinkedList<InfoRecord>();

		public GroupRecord2()
		{
		}

		public GroupRecord2(GroupRecord2 other)
		{
			groupId	= other.groupId;
			size	= other.size;
			score	= other.score;
			limit	= other.limit;
			expiry	= other.expiry;
			members	= new LinkedList<InfoRecord>(other.members);
		}

		public long		GroupId	{ get { return groupId; }	set { groupId = value; } }
		public int		Size	{ get { return size; }		set { size = value; } }
		public long		Score	{ get { return score; }		set { score = value; } }
		public long		Limit	{ get { return limit; }		set { limit = value; } }
		public long		Expiry	{ get { return expiry; }	set { expiry = value; } }
		/// <summary>
		/// If this is set to null, a later copy constructor call throws ArgumentNullException.
		/// </summary>
		public LinkedList<InfoRecord> Members { get { return members; } set { members = value; } }

		public virtual object Clone()
		{
			return new GroupRecord2(this);
		}
	}
}
