/*
 * Ceiling holds one int Limit with no range check, so any int, negatives included, is kept, and
 * Clone copies it through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Ceiling: ICloneable, IBinaryPacket
    {
        private int _Limit;
        public int Limit
        {
            get { return _Limit; }
            set { _Limit = value; }
        }
        public Ceiling() { }
        public Ceiling(Ceiling src)
        {
            _Limit = src._Limit;
        }
        public virtual object Clone()
        {
            Ceiling clone = new Ceiling(this);
            return clone;
        }

    }
}
