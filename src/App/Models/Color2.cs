/*
 * Holds four integers, named red, green, blue and opacity, and copies them by value. No range is
 * enforced, so any int, including a negative one, is stored as given.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>玩家改动信息</summary>
	public class Color2 : ICloneable, IBinaryPacket
	{
		/// <summary>宠物Id</summary>
		int red;
		
		int green;
		
		int blue;
		
		/// <summary>宠物 经验</summary>
		int opacity;
		
		public Color2()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Color2(Color2 a)
		{
			// All four fields are ints, so the copy shares nothing with a.
			this.red = a.red;
			this.green = a.green;
			this.blue = a.blue;
			this.opacity = a.opacity;
		}
		
		/// <summary>宠物Id</summary>
		public int Red
		{
			get { return this.red; }
			set { this.red = value; }
		}
		
		public int Green
		{
			get { return this.green; }
			set { this.green = value; }
		}
		
		public int Blue
		{
			get { return this.blue; }
			set { this.blue = value; }
		}
		
		/// <summary>宠物 经验</summary>
		public int Opacity
		{
			get { return this.opacity; }
			set { this.opacity = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Color2(this);
			return clone;
		}
	}
}
