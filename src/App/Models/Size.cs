/*
 * Holds an int width and height, copied by value. No check keeps them positive, so a width of -5
 * is stored as given.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>整数坐标</summary>
	public class Size : ICloneable, IBinaryPacket
	{
		int width;
		
		int height;
		
		public Size()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Size(Size a)
		{
			this.width = a.width;
			this.height = a.height;
		}
		
		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}
		
		public int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Size(this);
			return clone;
		}
	}
}
