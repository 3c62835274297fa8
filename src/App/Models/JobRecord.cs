/*
 * Holds a job's Size3D details, title, summary, start and end tick counts, an index list and a
 * revision. Clone runs the copy constructor, which gives the copy its own index list and the
 * object that Size3D's Clone returns.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
	public class JobRecord : ICloneable, IBinaryPacket
	{
		public Size3D Details
		{
			get
			{
				return this.details;
			}
			set
			{
				this.details = value;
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

		public string Summary
		{
			get
			{
				return this.summary;
			}
			set
			{
				this.summary = value;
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

		public LinkedList<int> Indexes
		{
			get
			{
				return this.indexes;
			}
			set
			{
				this.indexes = value;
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

		public virtual object Clone()
		{
			JobRecord record = new JobRecord(this);
			return record;
		}

		public JobRecord()
		{
		}

		public JobRecord(JobRecord other)
		{
			// Details is cloned and cast back rather than shared. A null details, which the setter
			// allows, throws NullReferenceException here.
			this.details = (Size3D)other.details.Clone();
			this.title = other.title;
			this.summary = other.summary;
			this.startTicks = other.startTicks;
			this.endTicks = other.endTicks;
			// The int values are copied into a new list, so adding to one record's Indexes leaves
			// the other's alone. A null list throws ArgumentNullException.
			this.indexes = new LinkedList<int>(other.indexes);
			this.revision = other.revision;
		}

		private Size3D details = new Size3D();

		private string title = string.Empty;

		private string summary = string.Empty;

		private long startTicks;

		private long endTicks;

		private LinkedList<int> indexes = new LinkedList<int>();

		private int revision;
	}
}
