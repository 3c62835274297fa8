/*
 * Holds the fields of a report header: an int code, descriptive strings, a double amount, 64-bit
 * start and end ticks, a priority and an int of flags. Every property is a plain get/set, and the
 * strings start empty rather than null. Clone is virtual and runs the copy constructor;
 * ExtendedReportHeader overrides it and chains to that constructor to copy these fields first.
 */
using System;

namespace App.Models
{
	public class ReportHeader : ICloneable, IBinaryPacket
	{
		public int Code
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

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public string Author
		{
			get
			{
				return this.author;
			}
			set
			{
				this.author = value;
			}
		}

		public string Department
		{
			get
			{
				return this.department;
			}
			set
			{
				this.department = value;
			}
		}

		public string Location
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
			}
		}

		public string Region
		{
			get
			{
				return this.region;
			}
			set
			{
				this.region = value;
			}
		}

		public string Category
		{
			get
			{
				return this.category;
			}
			set
			{
				this.category = value;
			}
		}

		public string Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		public double Amount
		{
			get
			{
				return this.amount;
			}
			set
			{
				this.amount = value;
			}
		}

		public long StartTicks
		{
			get
			{
				return this.startTicks;
			}
			set
			{
				this.startTicks = value;
			}
		}

		public long EndTicks
		{
			get
			{
				return this.endTicks;
			}
			set
			{
				this.endTicks = value;
			}
		}

		public int Priority
		{
			get
			{
				return this.priority;
			}
			set
			{
				this.priority = value;
			}
		}

		public string Comment
		{
			get
			{
				return this.comment;
			}
			set
			{
				this.comment = value;
			}
		}

		public string Remark
		{
			get
			{
				return this.remark;
			}
			set
			{
				this.remark = value;
			}
		}

		public int Flags
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}

		/// <summary>
		/// This is virtual so that a subclass can return its own type. A caller cloning through a
		/// ReportHeader reference gets the copy for the runtime type.
		/// </summary>
		public virtual object Clone()
		{
			ReportHeader header = new ReportHeader(this);
			return header;
		}

		public ReportHeader()
		{
		}

		/// <summary>
		/// This also serves as the base step of ExtendedReportHeader's copy constructor, so a field
		/// added here is copied for both types only if it is assigned in this body.
		/// </summary>
		public ReportHeader(ReportHeader other)
		{
			this.code = other.code;
			this.title = other.title;
			this.author = other.author;
			this.department = other.department;
			this.location = other.location;
			this.region = other.region;
			this.category = other.category;
			this.status = other.status;
			// Amount is a double copied bit for bit, so a NaN or infinity carries over unchanged.
			this.amount = other.amount;
			this.startTicks = other.startTicks;
			this.endTicks = other.endTicks;
			this.priority = other.priority;
			this.comment = other.comment;
			this.remark = other.remark;
			this.flags = other.flags;
		}

		private int code;

		private string title = string.Empty;

		private string author = string.Empty;

		private string department = string.Empty;

		private string location = string.Empty;

		private string region = string.Empty;

		private string category = string.Empty;

		private string status = string.Empty;

		private double amount;

		private long startTicks;

		private long endTicks;

		private int priority;

		private string comment = string.Empty;

		private string remark = string.Empty;

		/// <summary>
		/// Flags is a plain int, and no bit meanings are defined in this class.
		/// </summary>
		private int flags;
	}
}
