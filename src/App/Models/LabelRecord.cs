/*
 * Holds a single label string. Clone copies it through the copy constructor, and since strings are
 * immutable the two records stay independent.
 */
using System;

namespace App.Models
{
	public class LabelRecord : ICloneable, IBinaryPacket
	{
		public string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				this.label = value;
			}
		}

		public virtual object Clone()
		{
			LabelRecord record = new LabelRecord(this);
			return record;
		}

		public LabelRecord()
		{
		}

		public LabelRecord(LabelRecord other)
		{
			this.label = other.label;
		}

		private string label = string.Empty;
	}
}
