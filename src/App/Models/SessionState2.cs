namespace App.Models
{
	using System;
	
	
	/// <summary>实体唯一id，同时也是对应的bodys index</summary>
	public class SessionState2 : ICloneable, IBinaryPacket
	{
		/// <summary>
		/// Copied by value in the copy constructor, so a clone never shares this field with its
		/// source.
		/// </summary>
		int version;
		
		/// <summary>业务主键</summary>
		RangeRecord options = new RangeRecord();
		
		public SessionState2()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public SessionState2(SessionState2 a)
		{
			this.version = a.version;
			// The clone gets its own Options object, so changing one side never reaches the other.
			// A null Options makes this line throw.
			this.options = (RangeRecord)a.options.Clone();
		}
		
		public int Version
		{
			get { return this.version; }
			set { this.version = value; }
		}
		
		/// <summary>业务主键</summary>
		public RangeRecord Options
		{
			get { return this.options; }
			set { this.options = value; }
		}
		
		// Follow bet: the followed player's USN and the range record whose Begin is his money when
		// the follow started.
		[NotOnWire] public int nTargetUSN { get { return Version; } set { Version = value; } }
		[NotOnWire] public RangeRecord njr { get { return Options; } set { Options = value; } }

		/// <summary>
		/// Virtual so that subclasses return their own type. Callers cast the object result.
		/// </summary>
		public virtual object Clone()
		{
			var clone = new SessionState2(this);
			return clone;
		}
	}
}
