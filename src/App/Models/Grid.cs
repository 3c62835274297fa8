/*
 * Holds two ints, a flag and a 64-bit value, plus [NotOnWire] aliases that read and write those
 * same fields. Level and nkn are Rows, LevelGrade and nko are Columns, LevelUpFlag is IsActive,
 * and LevelUpReward is Duration.
 */
namespace App.Models
{
	using System;
	
	
	public class Grid : ICloneable, IBinaryPacket
	{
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
			// Changed has its own backing field and is not copied here, so a clone of a Grid whose
			// Changed is true starts with Changed false.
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
		
		public virtual object Clone()
		{
			var clone = new Grid(this);
			return clone;
		}
		// The names that the game code reads; each is the field it stands for.
		[NotOnWire] public int Level { get { return Rows; } set { Rows = value; } }
		[NotOnWire] public int nkn { get { return Rows; } set { Rows = value; } }
		[NotOnWire] public int LevelGrade { get { return Columns; } set { Columns = value; } }
		[NotOnWire] public int nko { get { return Columns; } set { Columns = value; } }
		[NotOnWire] public bool LevelUpFlag { get { return IsActive; } set { IsActive = value; } }
		// A flag of the client's own, which the packet does not carry.
		[NotOnWire] public bool Changed { get; set; }
		/// <summary>
		/// Setting LevelUpReward to 500 sets Duration to 500; no separate value is kept.
		/// </summary>
		[NotOnWire] public long LevelUpReward { get { return Duration; } set { Duration = value; } }
	}
}
