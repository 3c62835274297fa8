/*
 * Carries no data; its copy constructor and Clone only produce a new empty Marker2.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>创建场景事件</summary>
	public class Marker2 : ICloneable, IBinaryPacket
	{
		public Marker2()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Marker2(Marker2 a)
		{
		}
		
		public virtual object Clone()
		{
			var clone = new Marker2(this);
			return clone;
		}
	}
}
