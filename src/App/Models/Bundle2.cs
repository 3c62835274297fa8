/*
 * Groups an integer slot, a NumberSeries and a Histogram, and copies both nested objects deeply.
 * The [NotOnWire] properties are aliases, and each one reads and writes one of the three backing
 * fields. For example, setting USN to 7 makes Slot, Category, category and noi all 7.
 */
namespace App.Models
{
	using System;
	
	
	public class Bundle2 : ICloneable, IBinaryPacket
	{
		/// <summary>合击技能 Id</summary>
		int slot;
		
		/// <summary>合击技能需要的技能信息</summary>
		NumberSeries sequence2 = new NumberSeries();
		
		/// <summary>合击宠物信息</summary>
		Histogram stats = new Histogram();
		
		public Bundle2()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public Bundle2(Bundle2 a)
		{
			this.slot = a.slot;
			// Sequence2 and Stats must be non-null on the source, because their Clone methods are
			// called. Cloning them keeps the copy from sharing either object with a.
			this.sequence2 = (NumberSeries)a.sequence2.Clone();
			this.stats = (Histogram)a.stats.Clone();
		}
		
		/// <summary>合击技能 Id</summary>
		public int Slot
		{
			get { return this.slot; }
			set { this.slot = value; }
		}
		
		/// <summary>合击技能需要的技能信息</summary>
		public NumberSeries Sequence2
		{
			get { return this.sequence2; }
			set { this.sequence2 = value; }
		}
		
		/// <summary>合击宠物信息</summary>
		public Histogram Stats
		{
			get { return this.stats; }
			set { this.stats = value; }
		}
		
		// The names that the table games read: a room category, its money limits (Second max,
		// Third min) and its chip set.
		[NotOnWire] public int Category { get { return Slot; } set { Slot = value; } }
		[NotOnWire] public int category { get { return Slot; } set { Slot = value; } }
		[NotOnWire] public int USN { get { return Slot; } set { Slot = value; } }
		[NotOnWire] public int noi { get { return Slot; } set { Slot = value; } }
		/// <summary>
		/// Limits and MoneyArea return the same NumberSeries object, so a change to Limits.Second
		/// is also seen through MoneyArea.
		/// </summary>
		[NotOnWire] public NumberSeries Limits { get { return Sequence2; } set { Sequence2 = value; } }
		[NotOnWire] public NumberSeries MoneyArea { get { return Sequence2; } set { Sequence2 = value; } }
		[NotOnWire] public Histogram Chips { get { return Stats; } set { Stats = value; } }
		[NotOnWire] public Histogram buyinInfo { get { return Stats; } set { Stats = value; } }
		[NotOnWire] public Histogram winnerData { get { return Stats; } set { Stats = value; } }

		public virtual object Clone()
		{
			var clone = new Bundle2(this);
			return clone;
		}
	}
}
