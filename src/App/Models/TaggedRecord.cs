/*
 * Pairs an int rank with a tag string, each a plain get/set. Clone copies both through the copy
 * constructor, and the shared tag string is immutable, so the copies stay independent.
 */
using System;

namespace App.Models
{
	public class TaggedRecord : ICloneable, IBinaryPacket
	{
		public int Rank
		{
			get
			{
				return this.rank;
			}
			set
			{
				this.rank = value;
			}
		}

		public string Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		public virtual object Clone()
		{
			TaggedRecord record = new TaggedRecord(this);
			return record;
		}

		public TaggedRecord()
		{
		}

		public TaggedRecord(TaggedRecord other)
		{
			this.rank = other.rank;
			this.tag = other.tag;
		}

		private int rank;

		private string tag = string.Empty;
	}
}
