/*
 * Keepalive has no fields, so its copy constructor does nothing and Clone returns an empty
 * instance.
 */
using System;

namespace App.Models
{
    public class Keepalive: ICloneable, IBinaryPacket
    {
        public Keepalive() { }
        public Keepalive(Keepalive src) { }
        public virtual object Clone()
        {
            Keepalive clone = new Keepalive(this);
            return clone;
        }

    }
}
