/*
 * Attachment wraps one Payload, and copying clones that Payload, so the copy gets its own Handles
 * list instead of sharing the source's.
 */
using System;

namespace App.Models
{
    public class Attachment: ICloneable, IBinaryPacket
    {
        private Payload _Content = new Payload();
        public Payload Content
        {
            get { return _Content; }
            set { _Content = value; }
        }
        public Attachment() { }
        public Attachment(Attachment src)
        {
            _Content = (Payload)src._Content.Clone();
        }
        public virtual object Clone()
        {
            Attachment clone = new Attachment(this);
            return clone;
        }

    }
}
