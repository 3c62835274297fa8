/*
 * Transfer records uint Sent and Received counts, an int Attempts and four strings, Source,
 * Destination, Checksum and Protocol, each starting empty. Clone goes through the copy
 * constructor, which copies all seven fields.
 */
using System;

namespace App.Models
{
    public class Transfer: ICloneable, IBinaryPacket
    {
        /// <summary>
        /// Sent and Received are unsigned and cannot go below 0; in an unchecked context, 0 minus 1
        /// wraps to 4294967295.
        /// </summary>
        private uint _Sent;
        public uint Sent
        {
            get { return _Sent; }
            set { _Sent = value; }
        }
        private uint _Received;
        public uint Received
        {
            get { return _Received; }
            set { _Received = value; }
        }
        private int _Attempts;
        public int Attempts
        {
            get { return _Attempts; }
            set { _Attempts = value; }
        }
        private string _Source = string.Empty;
        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }
        private string _Destination = string.Empty;
        public string Destination
        {
            get { return _Destination; }
            set { _Destination = value; }
        }
        private string _Checksum = string.Empty;
        public string Checksum
        {
            get { return _Checksum; }
            set { _Checksum = value; }
        }
        private string _Protocol = string.Empty;
        public string Protocol
        {
            get { return _Protocol; }
            set { _Protocol = value; }
        }
        public Transfer() { }
        /// <summary>
        /// A field-by-field copy is complete here because every field is a value or an immutable
        /// string; a null src throws NullReferenceException on the first read.
        /// </summary>
        public Transfer(Transfer src)
        {
            _Sent = src._Sent;
            _Received = src._Received;
            _Attempts = src._Attempts;
            _Source = src._Source;
            _Destination = src._Destination;
            _Checksum = src._Checksum;
            _Protocol = src._Protocol;
        }
        public virtual object Clone()
        {
            Transfer clone = new Transfer(this);
            return clone;
        }

    }
}
