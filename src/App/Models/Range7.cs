/*
 * Range7 holds Start and End as ints, and nothing requires Start to be at most End, so a range of
 * 5 to 2 is stored as given; Clone copies both.
 */
using System;

namespace App.Models
{
    public class Range7: ICloneable, IBinaryPacket
    {
        private int _Start;
        public int Start
        {
            get { return _Start; }
            set { _Start = value; }
        }
        private int _End;
        public int End
        {
            get { return _End; }
            set { _End = value; }
        }
        public Range7() { }
        public Range7(Range7 src)
        {
            _Start = src._Start;
            _End = src._End;
        }
        public virtual object Clone()
        {
            Range7 clone = new Range7(this);
            return clone;
        }

    }
}
