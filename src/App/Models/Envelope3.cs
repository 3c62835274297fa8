/*
 * Envelope3 wraps one Payload Body, and copying clones it so the copy gets its own Handles list; a
 * null Body throws NullReferenceException on copy.
 */
using System;

namespace App.Models
{
    public class Envelope3: ICloneable, IBinaryPacket
    {
        private Payload _Body = new Payload();
        public Payload Body
        {
            get { return _Body; }
            set { _Body = value; }
        }
        public Envelope3() { }
        public Envelope3(Envelope3 src)
        {
            _Body = (Payload)src._Body.Clone();
        }
        public virtual object Clone()
        {
            Envelope3 clone = new Envelope3(this);
            return clone;
        }

    }
}
