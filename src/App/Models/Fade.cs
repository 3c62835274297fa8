/*
 * Fade stores one int Opacity with no range check, and Clone returns a new Fade with the same
 * value through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Fade: ICloneable, IBinaryPacket
    {
        private int _Opacity;
        public int Opacity
        {
            get { return _Opacity; }
            set { _Opacity = value; }
        }
        public Fade() { }
        public Fade(Fade src)
        {
            _Opacity = src._Opacity;
        }
        public virtual object Clone()
        {
            Fade clone = new Fade(this);
            return clone;
        }

    }
}
