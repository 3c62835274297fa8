/*
 * Heartbeat3 has no fields; the copy constructor ignores src, so Clone just returns a new empty
 * instance.
 */
using System;

namespace App.Models
{
    public class Heartbeat3: ICloneable, IBinaryPacket
    {
        public Heartbeat3() { }
        public Heartbeat3(Heartbeat3 src) { }
        public virtual object Clone()
        {
            Heartbeat3 clone = new Heartbeat3(this);
            return clone;
        }

    }
}
