/*
 * Holds a count plus start and end longs as get/set properties. Clone copies all three by value
 * through the copy constructor, so the copy is fully independent. Nothing ties the fields
 * together: start may exceed end, and count is not derived from them.
 */
namespace App.Models{
    #region type: Interval
    public class Interval: System.ICloneable, IBinaryPacket
    {
        public Interval()
        {}

        /// <summary>
        /// Throws NullReferenceException when other is null.
        /// </summary>
        public Interval(Interval other)
        {
            count = other.count;
            start = other.start;
            end = other.end;
        }

        private int count;

        private long start;

        private long end;

        public int Count
        {
            get
            {
                return count;
            }

            set
            {
                count = value;
            }
        }

        public long Start
        {
            get
            {
                return start;
            }

            set
            {
                start = value;
            }
        }

        public long End
        {
            get
            {
                return end;
            }

            set
            {
                end = value;
            }
        }

        public virtual object Clone()
        {
            Interval copy = new Interval(this);
            return copy;
        }
    }
    #endregion
}
