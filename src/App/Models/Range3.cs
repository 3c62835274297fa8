/*
 * Holds an int start and end, copied by value. Nothing orders them, so a Start of 10 with an End
 * of 3 is accepted as is.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>整数坐标</summary>
	public class Range3 : ICloneable, IBinaryPacket
	{
		int start;
		
		int end;
		
		public Range3()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Range3(Range3 a)
		{
			this.start = a.start;
			this.end = a.end;
		}
		
		public int Start
		{
			get { return this.start; }
			set { this.start = value; }
		}
		
		public int End
		{
			get { return this.end; }
			set { this.end = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Range3(this);
			return clone;
		}
	}
}
