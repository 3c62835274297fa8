/*
 * Wraps a single int sequence value in a cloneable payload type; the copy constructor copies it by
 * value, so Clone returns a fully independent instance.
 */
namespace App.Models{
    #region type: Counter2
    public class Counter2: System.ICloneable, IBinaryPacket
    {
        public Counter2()
        {}

        public Counter2(Counter2 other)
        {
            sequence = other.sequence;
        }

        private int sequence;

        public int Sequence
        {
            get
            {
                return sequence;
            }

            set
            {
                sequence = value;
            }
        }

        public virtual object Clone()
        {
            Counter2 copy = new Counter2(this);
            return copy;
        }
    }
    #endregion
}
