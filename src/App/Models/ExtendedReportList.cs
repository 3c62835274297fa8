/*
 * Wraps a linked list of extended report headers. The copy builds a new list holding the same
 * header objects, so adding or removing entries is independent, but edits to a header show in
 * both.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class ExtendedReportList : ICloneable, IBinaryPacket
	{
		public LinkedList<ExtendedReportHeader> ExtendedReports
		{
			get
			{
				return this.extendedReports;
			}
			set
			{
				this.extendedReports = value;
			}
		}

		public virtual object Clone()
		{
			ExtendedReportList list = new ExtendedReportList(this);
			return list;
		}

		public ExtendedReportList()
		{
		}

		public ExtendedReportList(ExtendedReportList other)
		{
			this.extendedReports = new LinkedList<ExtendedReportHeader>(other.extendedReports);
		}

		private LinkedList<ExtendedReportHeader> extendedReports = new LinkedList<ExtendedReportHeader>();
	}
}
