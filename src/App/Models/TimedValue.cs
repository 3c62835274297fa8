/*
 * Pairs an int amount with a long tick count; the copy constructor copies both by value, so Clone
 * returns an independent instance. ExtendedState and SessionData keep lists of these and copy the
 * lists without cloning each TimedValue.
 */
namespace App.Models{
    #region type: TimedValue
    public class TimedValue: System.ICloneable, IBinaryPacket
    {
        public TimedValue()
        {}

        public TimedValue(TimedValue other)
        {
            amount = other.amount;
            ticks = other.ticks;
        }

        private int amount;

        private long ticks;

        public int Amount
        {
            get
            {
                return amount;
            }

            set
            {
                amount = value;
            }
        }

        public long Ticks
        {
            get
            {
                return ticks;
            }

            set
            {
                ticks = value;
            }
        }

        public virtual object Clone()
        {
            TimedValue copy = new TimedValue(this);
            return copy;
        }
    }
    #endregion
}
