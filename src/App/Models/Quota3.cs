/*
 * Quota3 stores one int Remaining with no lower bound, so negative values are kept, and Clone
 * copies it through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Quota3: ICloneable, IBinaryPacket
    {
        private int _Remaining;
        public int Remaining
        {
            get { return _Remaining; }
            set { _Remaining = value; }
        }
        public Quota3() { }
        public Quota3(Quota3 src)
        {
            _Remaining = src._Remaining;
        }
        public virtual object Clone()
        {
            Quota3 clone = new Quota3(this);
            return clone;
        }

    }
}
