/*
 * Holds one ExtendedProfile, three ints and an int-to-int dictionary. A copy gets its own
 * ExtendedProfile clone and its own dictionary.
 */
namespace App.Models
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	
	
	public class Layout : ICloneable, IBinaryPacket
	{
		/// <summary>获得的宠物</summary>
		ExtendedProfile primary = new ExtendedProfile();
		
		/// <summary>合体技过期宠物</summary>
		int left;
		
		int right;
		
		int top;
		
		Dictionary<int, int> lookup = new Dictionary<int, int>();
		
		public Layout()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Layout(Layout a)
		{
			// The cast holds because ExtendedProfile overrides Clone to return an ExtendedProfile.
			// If Primary has been set to null, this line throws NullReferenceException.
			this.primary = (ExtendedProfile)a.primary.Clone();
			this.left = a.left;
			this.right = a.right;
			this.top = a.top;
			// The values are ints, so a change to lookup in the copy never reaches a.lookup.
			this.lookup = new Dictionary<int, int>(a.lookup);
		}
		
		/// <summary>获得的宠物</summary>
		public ExtendedProfile Primary
		{
			get { return this.primary; }
			set { this.primary = value; }
		}
		
		/// <summary>合体技过期宠物</summary>
		public int Left
		{
			get { return this.left; }
			set { this.left = value; }
		}
		
		public int Right
		{
			get { return this.right; }
			set { this.right = value; }
		}
		
		public int Top
		{
			get { return this.top; }
			set { this.top = value; }
		}
		
		public Dictionary<int, int> Lookup
		{
			get { return this.lookup; }
			set { this.lookup = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Layout(this);
			return clone;
		}
	}
}
