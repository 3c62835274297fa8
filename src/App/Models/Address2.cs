/*
 * Address2 holds three strings that start as empty strings rather than null, and Clone builds its
 * copy through the copy constructor.
 */
using System;

namespace App.Models
{
    public class Address2: ICloneable, IBinaryPacket
    {
        private string _Street = string.Empty;
        public string Street
        {
            get { return _Street; }
            set { _Street = value; }
        }
        private string _Town = string.Empty;
        public string Town
        {
            get { return _Town; }
            set { _Town = value; }
        }
        private string _PostalCode = string.Empty;
        public string PostalCode
        {
            get { return _PostalCode; }
            set { _PostalCode = value; }
        }
        public Address2() { }
        /// <summary>
        /// A field-by-field copy is enough because strings are immutable, so the copy and the
        /// source cannot affect each other; a null src throws NullReferenceException on the first
        /// read.
        /// </summary>
        public Address2(Address2 src)
        {
            _Street = src._Street;
            _Town = src._Town;
            _PostalCode = src._PostalCode;
        }
        public virtual object Clone()
        {
            Address2 clone = new Address2(this);
            return clone;
        }

    }
}
