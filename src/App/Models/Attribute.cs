/*
 * Holds an ordinal, two strings and a 64-bit value, and copies them field by field. The strings
 * are shared between copies, but .NET strings are immutable, so neither copy can change the
 * other's.
 */
namespace App.Models
{
	using System;
	
	
	public class Attribute : ICloneable, IBinaryPacket
	{
		int ordinal;
		
		/// <summary>用于切换后，恢复开启后剩余的时间</summary>
		string name = string.Empty;
		
		/// <summary>剩余切换时间</summary>
		string description = string.Empty;
		
		/// <summary>技能冷却结束时间</summary>
		long created;
		
		public Attribute()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Attribute(Attribute a)
		{
			// Every field is a value type or a string, so plain assignment already makes this copy
			// independent of a.
			this.ordinal = a.ordinal;
			this.name = a.name;
			this.description = a.description;
			this.created = a.created;
		}
		
		public int Ordinal
		{
			get { return this.ordinal; }
			set { this.ordinal = value; }
		}
		
		/// <summary>用于切换后，恢复开启后剩余的时间</summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
		
		/// <summary>剩余切换时间</summary>
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}
		
		/// <summary>技能冷却结束时间</summary>
		public long Created
		{
			get { return this.created; }
			set { this.created = value; }
		}
		
		/// <summary>
		/// Because this method is virtual, a subclass may override it to return a copy of its own
		/// type.
		/// </summary>
		public virtual object Clone()
		{
			var clone = new Attribute(this);
			return clone;
		}
	}
}
