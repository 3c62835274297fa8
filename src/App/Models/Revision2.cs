/*
 * Revision2 holds one int Generation that starts at 0, and Clone returns a new Revision2 with the
 * same value through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Revision2: ICloneable, IBinaryPacket
    {
        private int _Generation;
        public int Generation
        {
            get { return _Generation; }
            set { _Generation = value; }
        }
        public Revision2() { }
        public Revision2(Revision2 src)
        {
            _Generation = src._Generation;
        }
        public virtual object Clone()
        {
            Revision2 clone = new Revision2(this);
            return clone;
        }

    }
}
