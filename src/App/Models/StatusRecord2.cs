/*
 * Holds twelve status fields (longs, ints and two strings) as a mutable record behind plain
 * properties. Clone builds its result with the copy constructor, which copies each field. There
 * are no collections and strings are immutable, so the copy shares nothing mutable with the
 * source. RecordList keeps these records in its Entries list and shares them between its own
 * copies.
 */
using System;

namespace App.Models
{
	public class StatusRecord2 : ICloneable, IBinaryPacket
	{
		private long	serial;
		/// <summary>
		/// label and tag start as empty strings; their setters accept null.
		/// </summary>
		private string	label	= string.Empty;
		private long	amount;
		private long	total;
		private long	ceiling;
		private int		rank;
		private int		slot;
		private string	tag		= string.Empty;
		private int		level;
		private long	reward;
		private long	bonus;
		private int		stage;

		public StatusRecord2()
		{
		}

		/// <summary>
		/// A null other throws NullReferenceException.
		/// </summary>
		public StatusRecord2(StatusRecord2 other)
		{
			serial	= other.serial;
			label	= other.label;
			amount	= other.amount;
			total	= other.total;
			ceiling	= other.ceiling;
			rank	= other.rank;
			slot	= other.slot;
			tag		= other.tag;
			level	= other.level;
			reward	= other.reward;
			bonus	= other.bonus;
			stage	= other.stage;
		}

		public long		Serial	{ get { return serial; }	set { serial = value; } }
		public string	Label	{ get { return label; }		set { label = value; } }
		public long		Amount	{ get { return amount; }	set { amount = value; } }
		public long		Total	{ get { return total; }		set { total = value; } }
		public long		Ceiling	{ get { return ceiling; }	set { ceiling = value; } }
		public int		Rank	{ get { return rank; }		set { rank = value; } }
		public int		Slot	{ get { return slot; }		set { slot = value; } }
		public string	Tag		{ get { return tag; }		set { tag = value; } }
		public int		Level	{ get { return level; }		set { level = value; } }
		public long		Reward	{ get { return reward; }	set { reward = value; } }
		public long		Bonus	{ get { return bonus; }		set { bonus = value; } }
		public int		Stage	{ get { return stage; }		set { stage = value; } }

		public virtual object Clone()
		{
			return new StatusRecord2(this);
		}
	}
}
