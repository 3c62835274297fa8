/*
 * Reset2 has no fields, so its copy constructor ignores src and Clone returns an empty instance.
 */
using System;

namespace App.Models
{
    public class Reset2: ICloneable, IBinaryPacket
    {
        public Reset2() { }
        public Reset2(Reset2 src) { }
        public virtual object Clone()
        {
            Reset2 clone = new Reset2(this);
            return clone;
        }

    }
}
