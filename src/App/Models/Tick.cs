/*
 * Pairs a sequence number with a timestamp, and Clone copies both by value.
 */
using System;

namespace App.Models
{
    public class Tick : ICloneable, IBinaryPacket
    {
        public Tick()
        {}

        public Tick(Tick other)
        {
            sequence = other.sequence;
            timestamp = other.timestamp;
        }

        private int sequence;
        public int Sequence
        {
            get { return sequence; }
            set { sequence = value; }
        }

        private long timestamp;
        public long Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// Archive and Profile copy their Tick lists without calling this method, so they share
        /// Tick objects. Call Clone on each item to get separate ones.
        /// </summary>
        public virtual object Clone()
        {
            Tick copy = new Tick(this);

            return copy;
        }
    }
}
