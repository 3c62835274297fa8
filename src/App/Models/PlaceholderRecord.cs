/*
 * Has no fields. Clone returns a new empty instance, and the copy constructor accepts even a null
 * argument.
 */
using System;

namespace App.Models
{
	public class PlaceholderRecord : ICloneable, IBinaryPacket
	{
		public virtual object Clone()
		{
			PlaceholderRecord record = new PlaceholderRecord(this);
			return record;
		}

		public PlaceholderRecord()
		{
		}

		public PlaceholderRecord(PlaceholderRecord other)
		{
		}
	}
}
