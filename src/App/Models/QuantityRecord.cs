/*
 * Holds one int quantity with no range check, so negatives are stored as given. Clone copies it
 * into a new, independent record.
 */
using System;

namespace App.Models
{
	public class QuantityRecord : ICloneable, IBinaryPacket
	{
		public int Quantity
		{
			get
			{
				return this.quantity;
			}
			set
			{
				this.quantity = value;
			}
		}

		public virtual object Clone()
		{
			QuantityRecord record = new QuantityRecord(this);
			return record;
		}

		public QuantityRecord()
		{
		}

		public QuantityRecord(QuantityRecord other)
		{
			this.quantity = other.quantity;
		}

		private int quantity;
	}
}
