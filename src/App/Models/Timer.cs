/*
 * This Timer holds one long Duration and no behaviour, and Clone copies the value into a new
 * instance through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Timer: ICloneable, IBinaryPacket
    {
        private long _Duration;
        public long Duration
        {
            get { return _Duration; }
            set { _Duration = value; }
        }
        public Timer() { }
        public Timer(Timer src)
        {
            _Duration = src._Duration;
        }
        public virtual object Clone()
        {
            Timer clone = new Timer(this);
            return clone;
        }

    }
}
