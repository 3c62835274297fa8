/*
 * Pairs an int serial number with a description string. The copy constructor copies both, and
 * since the string is immutable the clone shares no mutable state with the source.
 */
using System;

namespace App.Models
{
	public class SerialRecord : ICloneable, IBinaryPacket
	{
		public int Serial
		{
			get
			{
				return this.serial;
			}
			set
			{
				this.serial = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		public virtual object Clone()
		{
			SerialRecord record = new SerialRecord(this);
			return record;
		}

		public SerialRecord()
		{
		}

		public SerialRecord(SerialRecord other)
		{
			this.serial = other.serial;
			this.description = other.description;
		}

		private int serial;

		private string description = string.Empty;
	}
}
