/*
 * Holds a single note string, empty by default. Clone returns a new record that shares the
 * immutable string, so editing either record leaves the other unchanged.
 */
using System;

namespace App.Models
{
	public class NoteRecord : ICloneable, IBinaryPacket
	{
		public string Note
		{
			get
			{
				return this.note;
			}
			set
			{
				this.note = value;
			}
		}

		public virtual object Clone()
		{
			NoteRecord record = new NoteRecord(this);
			return record;
		}

		public NoteRecord()
		{
		}

		public NoteRecord(NoteRecord other)
		{
			this.note = other.note;
		}

		private string note = string.Empty;
	}
}
