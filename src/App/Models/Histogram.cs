/*
 * Holds a 64-bit seed and two lists of 64-bit values. A copy gets new lists, so it can be changed
 * without touching its source.
 */
namespace App.Models
{
	using System;
	using System.Collections.Generic;
	
	
	public class Histogram : ICloneable, IBinaryPacket
	{
		long seed;
		
		/// <summary>左合击宠物</summary>
		List<long> samples = new List<long>();
		
		/// <summary>右合击宠物</summary>
		List<long> weights = new List<long>();
		
		public Histogram()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Histogram(Histogram a)
		{
			this.seed = a.seed;
			// The two lists are copied separately, and nothing here requires them to have the same
			// count. A null list on the source throws ArgumentNullException.
			this.samples = new List<long>(a.samples);
			this.weights = new List<long>(a.weights);
		}
		
		public long Seed
		{
			get { return this.seed; }
			set { this.seed = value; }
		}
		
		/// <summary>左合击宠物</summary>
		public List<long> Samples
		{
			get { return this.samples; }
			set { this.samples = value; }
		}
		
		/// <summary>右合击宠物</summary>
		public List<long> Weights
		{
			get { return this.weights; }
			set { this.weights = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Histogram(this);
			return clone;
		}
	}
}
