/*
 * Options stores one int Flags that starts at 0, and Clone returns a new Options with the same
 * value through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Options: ICloneable, IBinaryPacket
    {
        private int _Flags;
        public int Flags
        {
            get { return _Flags; }
            set { _Flags = value; }
        }
        public Options() { }
        public Options(Options src)
        {
            _Flags = src._Flags;
        }
        public virtual object Clone()
        {
            Options clone = new Options(this);
            return clone;
        }

    }
}
