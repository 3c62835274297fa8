/*
 * Holds an int index and two flags, copied by value so that a clone is fully separate. The two
 * flags are independent, so a state may be both visible and locked.
 */
namespace App.Models
{
	using System;
	
	
	public class WindowState : ICloneable, IBinaryPacket
	{
		int index;
		
		/// <summary>是否攻击</summary>
		bool isVisible;
		
		bool isLocked;
		
		public WindowState()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public WindowState(WindowState a)
		{
			this.index = a.index;
			this.isVisible = a.isVisible;
			this.isLocked = a.isLocked;
		}
		
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}
		
		/// <summary>是否攻击</summary>
		public bool IsVisible
		{
			get { return this.isVisible; }
			set { this.isVisible = value; }
		}
		
		public bool IsLocked
		{
			get { return this.isLocked; }
			set { this.isLocked = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new WindowState(this);
			return clone;
		}
	}
}
