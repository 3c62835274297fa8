/*
 * Usage holds one long Bytes that starts at 0, and Clone copies it into a new Usage through the
 * copy constructor.
 */
using System;

namespace App.Models
{
    public class Usage: ICloneable, IBinaryPacket
    {
        private long _Bytes;
        public long Bytes
        {
            get { return _Bytes; }
            set { _Bytes = value; }
        }
        public Usage() { }
        public Usage(Usage src)
        {
            _Bytes = src._Bytes;
        }
        public virtual object Clone()
        {
            Usage clone = new Usage(this);
            return clone;
        }

    }
}
