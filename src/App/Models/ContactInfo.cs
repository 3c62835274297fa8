/*
 * ContactInfo holds an int Kind and five strings that start empty, and it is the base of Customer,
 * which chains to its copy constructor and overrides its virtual Clone.
 */
using System;

namespace App.Models
{
    public class ContactInfo: ICloneable, IBinaryPacket
    {
        private int _Kind;
        public int Kind
        {
            get { return _Kind; }
            set { _Kind = value; }
        }
        private string _Username = string.Empty;
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        private string _Email = string.Empty;
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
        private string _Phone = string.Empty;
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }
        private string _Address = string.Empty;
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        private string _City = string.Empty;
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }
        public ContactInfo() { }
        /// <summary>
        /// Customer's copy constructor runs this one through base(src), so any field added to this
        /// class must also be copied here, or Customer clones lose it as well.
        /// </summary>
        public ContactInfo(ContactInfo src)
        {
            _Kind = src._Kind;
            _Username = src._Username;
            _Email = src._Email;
            _Phone = src._Phone;
            _Address = src._Address;
            _City = src._City;
        }
        /// <summary>
        /// Virtual so that cloning through a ContactInfo reference that holds a Customer returns a
        /// Customer, as happens in Profile4 and Recipient.
        /// </summary>
        public virtual object Clone()
        {
            ContactInfo clone = new ContactInfo(this);
            return clone;
        }

    }
}
