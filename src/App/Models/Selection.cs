/*
 * Holds two int lists, a 64-bit offset, a count and a flag. A copy gets new lists, and since they
 * hold ints, the copy is fully independent.
 */
namespace App.Models
{
	using System;
	using System.Collections.Generic;
	
	
	public class Selection : ICloneable, IBinaryPacket
	{
		/// <summary>移出者列表</summary>
		List<int> items = new List<int>();
		
		/// <summary>移入者列表</summary>
		List<int> tags = new List<int>();
		
		long offset;
		
		/// <summary>
		/// Separate from Items.Count and Tags.Count. Nothing here updates it when the lists change,
		/// so it may differ from either.
		/// </summary>
		int count;
		
		bool enabled;
		
		public Selection()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Selection(Selection a)
		{
			// A null Items or Tags on the source throws ArgumentNullException here.
			this.items = new List<int>(a.items);
			this.tags = new List<int>(a.tags);
			this.offset = a.offset;
			this.count = a.count;
			this.enabled = a.enabled;
		}
		
		/// <summary>移出者列表</summary>
		public List<int> Items
		{
			get { return this.items; }
			set { this.items = value; }
		}
		
		/// <summary>移入者列表</summary>
		public List<int> Tags
		{
			get { return this.tags; }
			set { this.tags = value; }
		}
		
		public long Offset
		{
			get { return this.offset; }
			set { this.offset = value; }
		}
		
		public int Count
		{
			get { return this.count; }
			set { this.count = value; }
		}
		
		public bool Enabled
		{
			get { return this.enabled; }
			set { this.enabled = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Selection(this);
			return clone;
		}
	}
}
