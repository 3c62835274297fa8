/*
 * Holds a flat record of int, long and string fields behind plain get/set properties. Clone
 * returns a field-by-field copy built by the copy constructor. Every field is a value type or an
 * immutable string, so the copy shares no mutable state with the source.
 */
using System;

namespace App.Models
{
	public class DetailRecord : ICloneable, IBinaryPacket
	{
		private int		code;
		private int		sequence;
		/// <summary>
		/// Starts as an empty string rather than null, but the Comment setter accepts null.
		/// </summary>
		private string	comment	= string.Empty;
		private int		flags;
		private long	offset;
		private long	window;
		private long	span;
		private int		mode;
		private long	horizon;
		private long	margin;
		private int		phase;
		private int		sector;

		public DetailRecord()
		{
		}

		/// <summary>
		/// Copies all twelve fields; a null other throws NullReferenceException.
		/// </summary>
		public DetailRecord(DetailRecord other)
		{
			code		= other.code;
			sequence	= other.sequence;
			comment		= other.comment;
			flags		= other.flags;
			offset		= other.offset;
			window		= other.window;
			span		= other.span;
			mode		= other.mode;
			horizon		= other.horizon;
			margin		= other.margin;
			phase		= other.phase;
			sector		= other.sector;
		}

		public int		Code		{ get { return code; }		set { code = value; } }
		public int		Sequence	{ get { return sequence; }	set { sequence = value; } }
		public string	Comment		{ get { return comment; }	set { comment = value; } }
		public int		Flags		{ get { return flags; }		set { flags = value; } }
		public long		Offset		{ get { return offset; }	set { offset = value; } }
		public long		Window		{ get { return window; }	set { window = value; } }
		public long		Span		{ get { return span; }		set { span = value; } }
		public int		Mode		{ get { return mode; }		set { mode = value; } }
		public long		Horizon		{ get { return horizon; }	set { horizon = value; } }
		public long		Margin		{ get { return margin; }	set { margin = value; } }
		public int		Phase		{ get { return phase; }		set { phase = value; } }
		public int		Sector		{ get { return sector; }	set { sector = value; } }

		public virtual object Clone()
		{
			return new DetailRecord(this);
		}
	}
}
