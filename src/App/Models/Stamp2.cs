/*
 * Pairs an integer id with a long time value, and Clone copies both by value.
 */
using System;

namespace App.Models
{
    public class Stamp2 : ICloneable, IBinaryPacket
    {
        public Stamp2()
        {}

        public Stamp2(Stamp2 other)
        {
            id = other.id;
            time = other.time;
        }

        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private long time;
        public long Time
        {
            get { return time; }
            set { time = value; }
        }

        /// <summary>
        /// Catalog copies its Pairs list without calling this method, so its Stamp2 items stay
        /// shared with the source.
        /// </summary>
        public virtual object Clone()
        {
            Stamp2 copy = new Stamp2(this);

            return copy;
        }
    }
}
