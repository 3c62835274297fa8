/*
 * Holds three int coordinates, copied by value, so a clone is independent of its source. No
 * arithmetic is defined, and the values are stored without bounds.
 */
namespace App.Models
{
	using System;
	
	
	public class Vector3D : ICloneable, IBinaryPacket
	{
		int xpos;
		
		int ypos;
		
		int zpos;
		
		public Vector3D()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Vector3D(Vector3D a)
		{
			this.xpos = a.xpos;
			this.ypos = a.ypos;
			this.zpos = a.zpos;
		}
		
		public int Xpos
		{
			get { return this.xpos; }
			set { this.xpos = value; }
		}
		
		public int Ypos
		{
			get { return this.ypos; }
			set { this.ypos = value; }
		}
		
		public int Zpos
		{
			get { return this.zpos; }
			set { this.zpos = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Vector3D(this);
			return clone;
		}
	}
}
