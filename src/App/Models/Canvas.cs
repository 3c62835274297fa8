/*
 * Holds three integers and a nested Size3D, and copies the Size3D deeply so that a clone never
 * shares it with its source.
 */
namespace App.Models
{
	using System;
	
	
	public class Canvas : ICloneable, IBinaryPacket
	{
		/// <summary>宠物 id</summary>
		int anchor;
		
		/// <summary>hp/mp</summary>
		Size3D bounds = new Size3D();
		
		/// <summary>0 攻击加成/1 hp 加成/2 mp 加成</summary>
		int spacing;
		
		/// <summary>属性影响值</summary>
		int padding;
		
		public Canvas()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Canvas(Canvas a)
		{
			this.anchor = a.anchor;
			// Bounds must not be null on the source, because its Clone is called; the other three
			// fields are plain int copies.
			this.bounds = (Size3D)a.bounds.Clone();
			this.spacing = a.spacing;
			this.padding = a.padding;
		}
		
		/// <summary>宠物 id</summary>
		public int Anchor
		{
			get { return this.anchor; }
			set { this.anchor = value; }
		}
		
		/// <summary>hp/mp</summary>
		public Size3D Bounds
		{
			get { return this.bounds; }
			set { this.bounds = value; }
		}
		
		/// <summary>0 攻击加成/1 hp 加成/2 mp 加成</summary>
		public int Spacing
		{
			get { return this.spacing; }
			set { this.spacing = value; }
		}
		
		/// <summary>属性影响值</summary>
		public int Padding
		{
			get { return this.padding; }
			set { this.padding = value; }
		}
		
		/// <summary>
		/// The result is typed object, so a caller needs a cast to Canvas before using its
		/// properties.
		/// </summary>
		public virtual object Clone()
		{
			var clone = new Canvas(this);
			return clone;
		}
	}
}
