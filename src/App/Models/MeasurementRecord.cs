/*
 * Holds one measurement entry: slot, code, rank, 64-bit size and offset, owner, path, span and
 * count. Every property is a plain get/set with no range checks. Clone returns an independent copy
 * built by the copy constructor, since each field is either a value type or an immutable string.
 */
using System;

namespace App.Models
{
	public class MeasurementRecord : ICloneable, IBinaryPacket
	{
		public int Slot
		{
			get
			{
				return this.slot;
			}
			set
			{
				this.slot = value;
			}
		}

		public string Code
		{
			get
			{
				return this.code;
			}
			set
			{
				this.code = value;
			}
		}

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

		public long Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		public long Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public string Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}

		public string Path
		{
			get
			{
				return this.path;
			}
			set
			{
				this.path = value;
			}
		}

		public long Span
		{
			get
			{
				return this.span;
			}
			set
			{
				this.span = value;
			}
		}

		public int Count
		{
			get
			{
				return this.count;
			}
			set
			{
				this.count = value;
			}
		}

		public virtual object Clone()
		{
			MeasurementRecord record = new MeasurementRecord(this);
			return record;
		}

		public MeasurementRecord()
		{
		}

		/// <summary>
		/// Copies the nine fields in declaration order. A field added to the class must also be
		/// assigned here, or Clone leaves it at its default in the copy.
		/// </summary>
		public MeasurementRecord(MeasurementRecord other)
		{
			this.slot = other.slot;
			this.code = other.code;
			this.rank = other.rank;
			this.size = other.size;
			this.offset = other.offset;
			this.owner = other.owner;
			this.path = other.path;
			this.span = other.span;
			this.count = other.count;
		}

		private int slot;

		private string code = string.Empty;

		private int rank;

		private long size;

		private long offset;

		private string owner = string.Empty;

		private string path = string.Empty;

		private long span;

		private int count;
	}
}
