/*
 * Wraps a linked list of report headers. The copy gets a new list over the same header objects, so
 * edits to a header through either list show in both.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class ReportList : ICloneable, IBinaryPacket
	{
		public LinkedList<ReportHeader> Reports
		{
			get
			{
				return this.reports;
			}
			set
			{
				this.reports = value;
			}
		}

		public virtual object Clone()
		{
			ReportList list = new ReportList(this);
			return list;
		}

		public ReportList()
		{
		}

		public ReportList(ReportList other)
		{
			this.reports = new LinkedList<ReportHeader>(other.reports);
		}

		private LinkedList<ReportHeader> reports = new LinkedList<ReportHeader>();
	}
}
