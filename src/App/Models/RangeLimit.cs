/*
 * Holds a minimum and a maximum long as get/set properties, and Clone makes an independent copy
 * through the copy constructor. No ordering is enforced, so a minimum larger than the maximum is
 * stored and copied as given.
 */
namespace App.Models{
    #region type: RangeLimit
    public class RangeLimit: System.ICloneable, IBinaryPacket
    {
        public RangeLimit()
        {}

        public RangeLimit(RangeLimit other)
        {
            minimum = other.minimum;
            maximum = other.maximum;
        }

        private long minimum;

        private long maximum;

        public long Minimum
        {
            get
            {
                return minimum;
            }

            set
            {
                minimum = value;
            }
        }

        public long Maximum
        {
            get
            {
                return maximum;
            }

            set
            {
                maximum = value;
            }
        }

        public virtual object Clone()
        {
            RangeLimit copy = new RangeLimit(this);
            return copy;
        }
    }
    #endregion
}
