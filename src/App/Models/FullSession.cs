/*
 * Adds no fields to SessionState2. Its Clone override makes a copy that is still a FullSession,
 * and the base copy constructor clones the inherited RangeRecord.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>实体唯一id，同时也是对应的bodys index</summary>
	public class FullSession : SessionState2, ICloneable, IBinaryPacket
	{
		public FullSession()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public FullSession(FullSession a) : base(a)
		{
		}
		
		public override object Clone()
		{
			var clone = new FullSession(this);
			return clone;
		}
	}
}
