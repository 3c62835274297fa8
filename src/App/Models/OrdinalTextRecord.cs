/*
 * Pairs an int ordinal with a text string, both plain get/set. Clone returns a copy with its own
 * ordinal value and the shared, immutable string, so the two records stay independent.
 */
using System;

namespace App.Models
{
	public class OrdinalTextRecord : ICloneable, IBinaryPacket
	{
		public int Ordinal
		{
			get
			{
				return this.ordinal;
			}
			set
			{
				this.ordinal = value;
			}
		}

		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public virtual object Clone()
		{
			OrdinalTextRecord record = new OrdinalTextRecord(this);
			return record;
		}

		public OrdinalTextRecord()
		{
		}

		public OrdinalTextRecord(OrdinalTextRecord other)
		{
			this.ordinal = other.ordinal;
			this.text = other.text;
		}

		private int ordinal;

		private string text = string.Empty;
	}
}
