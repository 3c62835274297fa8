/*
 * Carries no data. Clone returns a new, empty MarkerRecord, and the copy constructor ignores its
 * argument.
 */
using System;

namespace App.Models
{
	public class MarkerRecord : ICloneable, IBinaryPacket
	{
		public virtual object Clone()
		{
			MarkerRecord record = new MarkerRecord(this);
			return record;
		}

		public MarkerRecord()
		{
		}

		public MarkerRecord(MarkerRecord other)
		{
		}
	}
}
