/*
 * Holds six integers. Clone returns a copy with all six values copied, so the two objects change
 * independently.
 */
using System;

namespace App.Models
{
    public class Matrix : ICloneable, IBinaryPacket
    {
        public Matrix()
        {}

        /// <summary>
        /// Copies fields in declaration order. other must be non-null, or a NullReferenceException
        /// is thrown.
        /// </summary>
        public Matrix(Matrix other)
        {
            first = other.first;
            second = other.second;
            third = other.third;
            fourth = other.fourth;
            fifth = other.fifth;
            sixth = other.sixth;
        }

        /// <summary>
        /// Every field starts at 0, so a Matrix built with the parameterless constructor has all
        /// six values zero.
        /// </summary>
        private int first;
        public int First
        {
            get { return first; }
            set { first = value; }
        }

        private int second;
        public int Second
        {
            get { return second; }
            set { second = value; }
        }

        private int third;
        public int Third
        {
            get { return third; }
            set { third = value; }
        }

        private int fourth;
        public int Fourth
        {
            get { return fourth; }
            set { fourth = value; }
        }

        private int fifth;
        public int Fifth
        {
            get { return fifth; }
            set { fifth = value; }
        }

        private int sixth;
        public int Sixth
        {
            get { return sixth; }
            set { sixth = value; }
        }

        /// <summary>
        /// The method is virtual but constructs a Matrix. A subclass must override it to get copies
        /// of its own type.
        /// </summary>
        public virtual object Clone()
        {
            Matrix copy = new Matrix(this);

            return copy;
        }
    }
}
