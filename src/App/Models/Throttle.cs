/*
 * Holds six ints, a flag and an int-to-int dictionary, and stores every value as given. A copy
 * rebuilds the dictionary, so later changes on either side stay apart.
 */
namespace App.Models
{
	using System;
	using System.Collections.Generic;
	
	
	public class Throttle : ICloneable, IBinaryPacket
	{
		int rate;
		
		int limit;
		
		bool isEnabled;
		
		int burst;
		
		int window;
		
		int threshold;
		
		/// <summary>
		/// No check keeps threshold at or below ceiling, or burst below limit; any combination is
		/// accepted.
		/// </summary>
		int ceiling;
		
		Dictionary<int, int> overrides = new Dictionary<int, int>();
		
		public Throttle()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Throttle(Throttle a)
		{
			this.rate = a.rate;
			this.limit = a.limit;
			this.isEnabled = a.isEnabled;
			this.burst = a.burst;
			this.window = a.window;
			this.threshold = a.threshold;
			this.ceiling = a.ceiling;
			// Keys and values are ints, so the copied dictionary shares nothing with a.overrides.
			// A null Overrides on the source throws ArgumentNullException.
			this.overrides = new Dictionary<int, int>(a.overrides);
		}
		
		public int Rate
		{
			get { return this.rate; }
			set { this.rate = value; }
		}
		
		public int Limit
		{
			get { return this.limit; }
			set { this.limit = value; }
		}
		
		public bool IsEnabled
		{
			get { return this.isEnabled; }
			set { this.isEnabled = value; }
		}
		
		public int Burst
		{
			get { return this.burst; }
			set { this.burst = value; }
		}
		
		public int Window
		{
			get { return this.window; }
			set { this.window = value; }
		}
		
		public int Threshold
		{
			get { return this.threshold; }
			set { this.threshold = value; }
		}
		
		public int Ceiling
		{
			get { return this.ceiling; }
			set { this.ceiling = value; }
		}
		
		public Dictionary<int, int> Overrides
		{
			get { return this.overrides; }
			set { this.overrides = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Throttle(this);
			return clone;
		}
	}
}
