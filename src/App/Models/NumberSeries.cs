/*
 * Holds four 64-bit values and a string, copied field by field. MaxLimit is an alias of Second, so
 * both names read and write the same field.
 */
namespace App.Models
{
	using System;
	
	
	public class NumberSeries : ICloneable, IBinaryPacket
	{
		long first;
		
		long second;
		
		long third;
		
		long fourth;
		
		/// <summary>
		/// Starts empty, not null. A caller may still set it to null, and a copy then carries that
		/// null over.
		/// </summary>
		string token = string.Empty;
		
		public NumberSeries()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public NumberSeries(NumberSeries a)
		{
			// Only value types and a string are copied, so the copy shares nothing mutable with a.
			this.first = a.first;
			this.second = a.second;
			this.third = a.third;
			this.fourth = a.fourth;
			this.token = a.token;
		}
		
		public long First
		{
			get { return this.first; }
			set { this.first = value; }
		}
		
		public long Second
		{
			get { return this.second; }
			set { this.second = value; }
		}
		
		public long Third
		{
			get { return this.third; }
			set { this.third = value; }
		}
		
		public long Fourth
		{
			get { return this.fourth; }
			set { this.fourth = value; }
		}
		
		public string Token
		{
			get { return this.token; }
			set { this.token = value; }
		}
		
		// The room-category max money that SelectCategory shows (Second, as in Bundle2.Limits).
		[NotOnWire] public long MaxLimit { get { return Second; } set { Second = value; } }
		
		public virtual object Clone()
		{
			var clone = new NumberSeries(this);
			return clone;
		}
	}
}
