/*
 * Adds a 64-bit value and an int to SessionState2. Copying runs the base copy constructor first,
 * which clones the inherited RangeRecord, and then copies these two fields.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>实体唯一id，同时也是对应的bodys index</summary>
	public class ExtendedSession : SessionState2, ICloneable, IBinaryPacket
	{
		long ticks;
		
		int flags;
		
		public ExtendedSession()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public ExtendedSession(ExtendedSession a) : base(a)
		{
			this.ticks = a.ticks;
			this.flags = a.flags;
		}
		
		public long Ticks
		{
			get { return this.ticks; }
			set { this.ticks = value; }
		}
		
		public int Flags
		{
			get { return this.flags; }
			set { this.flags = value; }
		}
		
		/// <summary>
		/// With this override, Clone on a SessionState2 reference that holds this type returns an
		/// ExtendedSession.
		/// </summary>
		public override object Clone()
		{
			var clone = new ExtendedSession(this);
			return clone;
		}
	}
}
