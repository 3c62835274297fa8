/*
 * Wraps one Attribute and copies it deeply, so a clone gets its own Attribute and edits to either
 * one never reach the other.
 */
namespace App.Models
{
	using System;
	
	
	public class Annotation : ICloneable, IBinaryPacket
	{
		Attribute label2 = new Attribute();
		
		public Annotation()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Annotation(Annotation a)
		{
			// Label2 must be non-null on the source, because its Clone is called here.
			this.label2 = (Attribute)a.label2.Clone();
		}
		
		public Attribute Label2
		{
			get { return this.label2; }
			set { this.label2 = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Annotation(this);
			return clone;
		}
	}
}
