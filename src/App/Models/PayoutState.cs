/*
 * Holds a multiplier and a winnings amount as a copyable pair. Both are value types, so Clone,
 * through the copy constructor, yields an object that shares nothing with its source.
 */
namespace App.Models
{
    public class PayoutState : System.ICloneable, IBinaryPacket
    {
        private int m_multiplier = 0;
        private long m_winnings = 0;
        public PayoutState()
        {
        }

        public PayoutState(PayoutState _source)
        {
            m_multiplier = _source.m_multiplier;
            m_winnings = _source.m_winnings;
        }

        public int Multiplier
        { get { return m_multiplier; } set { m_multiplier = value; } }

        public long Winnings
        { get { return m_winnings; } set { m_winnings = value; } }

        public virtual object Clone()
        {
            PayoutState _destination = new PayoutState(this);
            return _destination;
        }
    }

}
