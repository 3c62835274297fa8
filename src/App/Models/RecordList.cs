/*
 * Wraps a linked list of StatusRecord2 entries; Clone makes a new list that holds the same entry
 * references, so the entries themselves stay shared with the source.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class RecordList : ICloneable, IBinaryPacket
	{
		private LinkedList<StatusRecord2> entries = new LinkedList<StatusRecord2>();

		public RecordList()
		{
		}

		public RecordList(RecordList other)
		{
			entries = new LinkedList<StatusRecord2>(other.entries);
		}

		public LinkedList<StatusRecord2> Entries { get { return entries; } set { entries = value; } }

		public virtual object Clone()
		{
			return new RecordList(this);
		}
	}
}
