/*
 * Holds one entry of mixed int, long and string fields as a mutable record. Clone delegates to the
 * copy constructor, which copies each of the eight fields; because strings are immutable, the copy
 * is independent of the source.
 */
using System;

namespace App.Models
{
	public class InfoRecord : ICloneable, IBinaryPacket
	{
		private int		index;
		private int		version;
		private long	timestamp;
		/// <summary>
		/// The three string fields start empty instead of null, though their setters accept null.
		/// </summary>
		private string	title	= string.Empty;
		private string	caption	= string.Empty;
		private string	note	= string.Empty;
		private long	duration;
		private int		kindCode;

		public InfoRecord()
		{
		}

		public InfoRecord(InfoRecord other)
		{
			index		= other.index;
			version		= other.version;
			timestamp	= other.timestamp;
			title		= other.title;
			caption		= other.caption;
			note		= other.note;
			duration	= other.duration;
			kindCode	= other.kindCode;
		}

		public int		Index		{ get { return index; }		set { index = value; } }
		public int		Version		{ get { return version; }	set { version = value; } }
		public long		Timestamp	{ get { return timestamp; }	set { timestamp = value; } }
		public string	Title		{ get { return title; }		set { title = value; } }
		public string	Caption		{ get { return caption; }	set { caption = value; } }
		public string	Note		{ get { return note; }		set { note = value; } }
		public long		Duration	{ get { return duration; }	set { duration = value; } }
		public int		KindCode	{ get { return kindCode; }	set { kindCode = value; } }

		public virtual object Clone()
		{
			return new InfoRecord(this);
		}
	}
}
