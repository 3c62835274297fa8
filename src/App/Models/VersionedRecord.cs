/*
 * Adds an unsigned version and an int revision to BaseRequest. Clone overrides the base method,
 * and the copy constructor passes other to BaseRequest's constructor before copying these two
 * fields.
 */
using System;

namespace App.Models
{
	public class VersionedRecord : BaseRequest, ICloneable, IBinaryPacket
	{
		public uint Version
		{
			get
			{
				return this.version;
			}
			set
			{
				this.version = value;
			}
		}

		public int Revision
		{
			get
			{
				return this.revision;
			}
			set
			{
				this.revision = value;
			}
		}

		public override object Clone()
		{
			VersionedRecord record = new VersionedRecord(this);
			return record;
		}

		public VersionedRecord()
		{
		}

		public VersionedRecord(VersionedRecord other)
			: base(other)
		{
			this.version = other.version;
			this.revision = other.revision;
		}

		private uint version;

		private int revision;
	}
}
