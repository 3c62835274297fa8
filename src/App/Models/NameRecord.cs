/*
 * Wraps one string that starts empty; Clone copies it through the copy constructor into an
 * independent instance.
 */
using System;

namespace App.Models
{
	public class NameRecord : ICloneable, IBinaryPacket
	{
		private string text = string.Empty;

		public NameRecord()
		{
		}

		public NameRecord(NameRecord other)
		{
			text = other.text;
		}

		public string Text { get { return text; } set { text = value; } }

		public virtual object Clone()
		{
			return new NameRecord(this);
		}
	}
}
