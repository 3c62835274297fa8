/*
 * Idle has no fields, so Clone just returns a fresh Idle and src is never read.
 */
using System;

namespace App.Models
{
    public class Idle: ICloneable, IBinaryPacket
    {
        public Idle() { }
        public Idle(Idle src) { }
        public virtual object Clone()
        {
            Idle clone = new Idle(this);
            return clone;
        }

    }
}
