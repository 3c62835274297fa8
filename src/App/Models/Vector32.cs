/*
 * Holds three integers. Clone returns a copy with all three copied by value.
 */
using System;

namespace App.Models
{
    public class Vector32 : ICloneable, IBinaryPacket
    {
        public Vector32()
        {}

        public Vector32(Vector32 other)
        {
            alpha = other.alpha;
            beta = other.beta;
            gamma = other.gamma;
        }

        /// <summary>
        /// All three fields start at 0.
        /// </summary>
        private int alpha;
        public int Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        private int beta;
        public int Beta
        {
            get { return beta; }
            set { beta = value; }
        }

        private int gamma;
        public int Gamma
        {
            get { return gamma; }
            set { gamma = value; }
        }

        /// <summary>
        /// Catalog copies its Envelopes and Replies lists without calling this method, so those
        /// lists share Vector32 objects with the source catalog.
        /// </summary>
        public virtual object Clone()
        {
            Vector32 copy = new Vector32(this);

            return copy;
        }
    }
}
