/*
 * Slot3 pairs an int Index with a long Timestamp; both are values, so the copy constructor gives a
 * fully separate instance, and RecordBatch keeps a list of these.
 */
using System;

namespace App.Models
{
    public class Slot3: ICloneable, IBinaryPacket
    {
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private long _Timestamp;
        public long Timestamp
        {
            get { return _Timestamp; }
            set { _Timestamp = value; }
        }
        public Slot3() { }
        public Slot3(Slot3 src)
        {
            _Index = src._Index;
            _Timestamp = src._Timestamp;
        }
        public virtual object Clone()
        {
            Slot3 clone = new Slot3(this);
            return clone;
        }

    }
}
