/*
 * Carries no data. Clone returns a fresh empty instance, and the copy constructor never reads its
 * argument.
 */
using System;

namespace App.Models
{
	public class SentinelRecord : ICloneable, IBinaryPacket
	{
		public virtual object Clone()
		{
			SentinelRecord record = new SentinelRecord(this);
			return record;
		}

		public SentinelRecord()
		{
		}

		public SentinelRecord(SentinelRecord other)
		{
		}
	}
}
