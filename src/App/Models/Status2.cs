/*
 * Status2 pairs an int Code with a long Timestamp, both starting at 0, and Clone copies them into
 * a new instance through the copy constructor, so the two never share state.
 */
using System;

namespace App.Models
{
    public class Status2: ICloneable, IBinaryPacket
    {
        private int _Code;
        public int Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        private long _Timestamp;
        public long Timestamp
        {
            get { return _Timestamp; }
            set { _Timestamp = value; }
        }
        public Status2() { }
        public Status2(Status2 src)
        {
            _Code = src._Code;
            _Timestamp = src._Timestamp;
        }
        public virtual object Clone()
        {
            Status2 clone = new Status2(this);
            return clone;
        }

    }
}
