/*
 * Holds three 64-bit values, a Size3D, a string dictionary and a label string. A copy clones the
 * Size3D and rebuilds the dictionary.
 */
namespace App.Models
{
	using System;
	using System.Collections.Generic;
	
	
	/// <summary>玩家信息</summary>
	public class DocumentInfo : ICloneable, IBinaryPacket
	{
		long revision;
		
		long stamp;
		
		/// <summary>角色id/session id</summary>
		long sequence;
		
		/// <summary>
		/// Created here, so Transform is non-null on a new object.
		/// </summary>
		Size3D transform = new Size3D();
		
		/// <summary>appconfig</summary>
		Dictionary<string, string> metadata = new Dictionary<string, string>();
		
		/// <summary>代理服务器连接的session id</summary>
		string label = string.Empty;
		
		public DocumentInfo()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public DocumentInfo(DocumentInfo a)
		{
			// Transform must not be null on the source. The order of these assignments does not
			// matter, because each line reads only from a.
			this.transform = (Size3D)a.transform.Clone();
			this.revision = a.revision;
			this.stamp = a.stamp;
			this.sequence = a.sequence;
			// String keys and values are immutable, so this one-level copy leaves the two
			// dictionaries fully independent.
			this.metadata = new Dictionary<string, string>(a.metadata);
			this.label = a.label;
		}
		
		public Size3D Transform
		{
			get { return this.transform; }
			set { this.transform = value; }
		}
		
		public long Revision
		{
			get { return this.revision; }
			set { this.revision = value; }
		}
		
		public long Stamp
		{
			get { return this.stamp; }
			set { this.stamp = value; }
		}
		
		/// <summary>角色id/session id</summary>
		public long Sequence
		{
			get { return this.sequence; }
			set { this.sequence = value; }
		}
		
		/// <summary>appconfig</summary>
		public Dictionary<string, string> Metadata
		{
			get { return this.metadata; }
			set { this.metadata = value; }
		}
		
		/// <summary>代理服务器连接的session id</summary>
		public string Label
		{
			get { return this.label; }
			set { this.label = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new DocumentInfo(this);
			return clone;
		}
	}
}
