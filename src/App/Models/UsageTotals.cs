/*
 * UsageTotals holds one long ByteCount with no bound, so negatives are kept, and Clone copies the
 * value into a new instance through the copy constructor.
 */
using System;

namespace App.Models
{
    public class UsageTotals: ICloneable, IBinaryPacket
    {
        private long _ByteCount;
        public long ByteCount
        {
            get { return _ByteCount; }
            set { _ByteCount = value; }
        }
        public UsageTotals() { }
        public UsageTotals(UsageTotals src)
        {
            _ByteCount = src._ByteCount;
        }
        public virtual object Clone()
        {
            UsageTotals clone = new UsageTotals(this);
            return clone;
        }

    }
}
