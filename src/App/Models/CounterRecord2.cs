/*
 * Holds four counters, two int and two long, as a mutable record; Clone builds its copy through
 * the copy constructor, which copies each field.
 */
using System;

namespace App.Models
{
	public class CounterRecord2 : ICloneable, IBinaryPacket
	{
		private int		hits;
		private long	ticks;
		private long	span;
		private int		weight;

		public CounterRecord2()
		{
		}

		/// <summary>
		/// A null other throws NullReferenceException.
		/// </summary>
		public CounterRecord2(CounterRecord2 other)
		{
			hits	= other.hits;
			ticks	= other.ticks;
			span	= other.span;
			weight	= other.weight;
		}

		public int	Hits	{ get { return hits; }		set { hits = value; } }
		public long	Ticks	{ get { return ticks; }		set { ticks = value; } }
		public long	Span	{ get { return span; }		set { span = value; } }
		public int	Weight	{ get { return weight; }	set { weight = value; } }

		public virtual object Clone()
		{
			return new CounterRecord2(this);
		}
	}
}
