/*
 * Wraps one int position as a cloneable payload; the copy constructor copies it by value, so Clone
 * returns a fully independent instance.
 */
namespace App.Models{
    #region type: Rank2
    public class Rank2: System.ICloneable, IBinaryPacket
    {
        public Rank2()
        {}

        public Rank2(Rank2 other)
        {
            position = other.position;
        }

        private int position;

        public int Position
        {
            get
            {
                return position;
            }

            set
            {
                position = value;
            }
        }

        public virtual object Clone()
        {
            Rank2 copy = new Rank2(this);
            return copy;
        }
    }
    #endregion
}
