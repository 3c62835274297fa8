namespace App.Models
{
	using System;
	
	
	public class Grid : ICloneable, IBinaryPacket
	{
		/// <summary>
		/// All four fields are copied by value. Nothing checks that Rows or Columns is positive.
		/// </summary>
		int rows;
		
		int columns;
		
		bool isActive;
		
		long duration;
		
		public Grid()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Grid(Grid a)
		{
			this.rows = a.rows;
			this.columns = a.columns;
			this.isActive = a.isActive;
			this.duration = a.duration;
		}
		
		public int Rows
		{
			get { return this.rows; }
			set { this.rows = value; }
		}
		
		public int Columns
		{
			get { return this.columns; }
			set { this.columns = value; }
		}
		
		public bool IsActive
		{
			get { return this.isActive; }
			set { this.isActive = value; }
		}
		
		public long Duration
		{
			get { return this.duration; }
			set { this.duration = value; }
		}
		
		/// <summary>
		/// Returns a new Grid. ProfileRecord uses this to clone its Dimensions.
		/// </summary>
		public virtual object Clone()
		{
			var clone = new Grid(this);
			return clone;
		}
	}
}
