/*
 * Holds a single int quantity, copied by value. No sign or range check applies, so a negative
 * value is stored as given.
 */
namespace App.Models
{
	using System;
	
	
	/// <summary>其它玩家穿戴坐骑信息 状态信息中的 strState 标签添加X1</summary>
	public class Quota : ICloneable, IBinaryPacket
	{
		int quantity;
		
		public Quota()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Quota(Quota a)
		{
			this.quantity = a.quantity;
		}
		
		public int Quantity
		{
			get { return this.quantity; }
			set { this.quantity = value; }
		}
		
		public virtual object Clone()
		{
			var clone = new Quota(this);
			return clone;
		}
	}
}
