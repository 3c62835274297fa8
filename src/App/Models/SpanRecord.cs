/*
 * Holds four int bounds named Left, Top, Right and Bottom, plus a caption, weight, footer, 64-bit
 * ticks, a level and a 64-bit balance. The setters store any value, so nothing here keeps Left at
 * or below Right or Top at or below Bottom. Clone returns a copy made field by field through the
 * copy constructor.
 */
using System;

namespace App.Models
{
	public class SpanRecord : ICloneable, IBinaryPacket
	{
		public int Left
		{
			get
			{
				return this.left;
			}
			set
			{
				this.left = value;
			}
		}

		public int Top
		{
			get
			{
				return this.top;
			}
			set
			{
				this.top = value;
			}
		}

		public int Right
		{
			get
			{
				return this.right;
			}
			set
			{
				this.right = value;
			}
		}

		public int Bottom
		{
			get
			{
				return this.bottom;
			}
			set
			{
				this.bottom = value;
			}
		}

		public string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
			}
		}

		public int Weight
		{
			get
			{
				return this.weight;
			}
			set
			{
				this.weight = value;
			}
		}

		public string Footer
		{
			get
			{
				return this.footer;
			}
			set
			{
				this.footer = value;
			}
		}

		public long Ticks
		{
			get
			{
				return this.ticks;
			}
			set
			{
				this.ticks = value;
			}
		}

		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}

		/// <summary>
		/// Balance is a long, so it holds values beyond int's range of about ±2.1 billion.
		/// </summary>
		public long Balance
		{
			get
			{
				return this.balance;
			}
			set
			{
				this.balance = value;
			}
		}

		public virtual object Clone()
		{
			SpanRecord record = new SpanRecord(this);
			return record;
		}

		public SpanRecord()
		{
		}

		/// <summary>
		/// All ten fields are value types or immutable strings, so the result shares no mutable
		/// state with other. A null other throws NullReferenceException.
		/// </summary>
		public SpanRecord(SpanRecord other)
		{
			this.left = other.left;
			this.top = other.top;
			this.right = other.right;
			this.bottom = other.bottom;
			this.caption = other.caption;
			this.weight = other.weight;
			this.footer = other.footer;
			this.ticks = other.ticks;
			this.level = other.level;
			this.balance = other.balance;
		}

		private int left;

		private int top;

		private int right;

		private int bottom;

		private string caption = string.Empty;

		private int weight;

		private string footer = string.Empty;

		private long ticks;

		private int level;

		private long balance;
	}
}
