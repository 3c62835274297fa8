/*
 * Sync has no fields, so Clone returns a new empty Sync without reading src.
 */
using System;

namespace App.Models
{
    public class Sync: ICloneable, IBinaryPacket
    {
        public Sync() { }
        public Sync(Sync src) { }
        public virtual object Clone()
        {
            Sync clone = new Sync(this);
            return clone;
        }

    }
}
