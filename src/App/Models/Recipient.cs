/*
 * Recipient wraps one ContactInfo and copies it with its virtual Clone, so a Customer stored there
 * stays a Customer in the copy.
 */
using System;

namespace App.Models
{
    public class Recipient: ICloneable, IBinaryPacket
    {
        private ContactInfo _Contact = new ContactInfo();
        public ContactInfo Contact
        {
            get { return _Contact; }
            set { _Contact = value; }
        }
        public Recipient() { }
        public Recipient(Recipient src)
        {
            _Contact = (ContactInfo)src._Contact.Clone();
        }
        public virtual object Clone()
        {
            Recipient clone = new Recipient(this);
            return clone;
        }

    }
}
