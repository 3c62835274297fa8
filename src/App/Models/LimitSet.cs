/*
 * Holds size and byte bounds as plain numbers. Clone copies all seven of them by value into an
 * independent object.
 */
using System;

namespace App.Models
{
    public class LimitSet : ICloneable, IBinaryPacket
    {
        public LimitSet()
        {}

        /// <summary>
        /// Only value fields are copied, so the new LimitSet shares nothing with other. other must
        /// be non-null.
        /// </summary>
        public LimitSet(LimitSet other)
        {
            minWidth = other.minWidth;
            minHeight = other.minHeight;
            maxWidth = other.maxWidth;
            maxHeight = other.maxHeight;
            maxBytes = other.maxBytes;
            minBytes = other.minBytes;
            thresholdBytes = other.thresholdBytes;
        }

        /// <summary>
        /// MinWidth and MinHeight are ints while the maximum values are longs. A minimum therefore
        /// cannot exceed int.MaxValue even when the matching maximum does.
        /// </summary>
        private int minWidth;
        public int MinWidth
        {
            get { return minWidth; }
            set { minWidth = value; }
        }

        private int minHeight;
        public int MinHeight
        {
            get { return minHeight; }
            set { minHeight = value; }
        }

        private long maxWidth;
        public long MaxWidth
        {
            get { return maxWidth; }
            set { maxWidth = value; }
        }

        private long maxHeight;
        public long MaxHeight
        {
            get { return maxHeight; }
            set { maxHeight = value; }
        }

        /// <summary>
        /// No check ties MinBytes, ThresholdBytes and MaxBytes together. Any ordering, including a
        /// minimum above the maximum, is stored as given.
        /// </summary>
        private long maxBytes;
        public long MaxBytes
        {
            get { return maxBytes; }
            set { maxBytes = value; }
        }

        private long minBytes;
        public long MinBytes
        {
            get { return minBytes; }
            set { minBytes = value; }
        }

        private long thresholdBytes;
        public long ThresholdBytes
        {
            get { return thresholdBytes; }
            set { thresholdBytes = value; }
        }

        public virtual object Clone()
        {
            LimitSet copy = new LimitSet(this);

            return copy;
        }
    }
}
