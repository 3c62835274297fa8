/*
 * Acknowledgement has no fields, so its copy constructor ignores src and Clone returns a fresh
 * empty instance.
 */
using System;

namespace App.Models
{
    public class Acknowledgement: ICloneable, IBinaryPacket
    {
        public Acknowledgement() { }
        public Acknowledgement(Acknowledgement src) { }
        public virtual object Clone()
        {
            Acknowledgement clone = new Acknowledgement(this);
            return clone;
        }

    }
}
