/*
 * Holds a single int level, copied by value. The class accepts any int and does not check or map
 * the value.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>进出主城场景</summary>
	public class Urgency : ICloneable, IBinaryPacket
	{
		/// <summary>0传送 1主城复活 2其它出主城场景复活</summary>
		int level;
		
		public Urgency()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Urgency(Urgency a)
		{
			this.level = a.level;
		}
		
		/// <summary>0传送 1主城复活 2其它出主城场景复活</summary>
		public int Level
		{
			get { return this.level; }
			set { this.level = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Urgency(this);
			return clone;
		}
	}
}
