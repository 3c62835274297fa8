/*
 * Holds min, max, step, a 64-bit total and a label. The setters store any value, so nothing here
 * keeps Min at or below Max or Step nonzero. Clone builds a field-by-field copy through the copy
 * constructor.
 */
using System;

namespace App.Models
{
	public class CounterRecord : ICloneable, IBinaryPacket
	{
		public int Min
		{
			get
			{
				return this.min;
			}
			set
			{
				this.min = value;
			}
		}

		public int Max
		{
			get
			{
				return this.max;
			}
			set
			{
				this.max = value;
			}
		}

		public int Step
		{
			get
			{
				return this.step;
			}
			set
			{
				this.step = value;
			}
		}

		/// <summary>
		/// Total is a long, unlike the int bounds, so it can grow past int.MaxValue
		/// (2,147,483,647).
		/// </summary>
		public long Total
		{
			get
			{
				return this.total;
			}
			set
			{
				this.total = value;
			}
		}

		public string Label
		{
			get
			{
				return this.label;
			}
			set
			{
				this.label = value;
			}
		}

		public virtual object Clone()
		{
			CounterRecord record = new CounterRecord(this);
			return record;
		}

		public CounterRecord()
		{
		}

		public CounterRecord(CounterRecord other)
		{
			this.min = other.min;
			this.max = other.max;
			this.step = other.step;
			this.total = other.total;
			this.label = other.label;
		}

		private int min;

		private int max;

		private int step;

		private long total;

		private string label = string.Empty;
	}
}
