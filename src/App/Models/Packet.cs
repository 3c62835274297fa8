/*
 * Packet pairs an int Sequence with a byte array Payload that starts as null.
 */
using System;

namespace App.Models
{
    public class Packet: ICloneable, IBinaryPacket
    {
        private int _Sequence;
        public int Sequence
        {
            get { return _Sequence; }
            set { _Sequence = value; }
        }
        private byte[] _Payload;
        public byte[] Payload
        {
            get { return _Payload; }
            set { _Payload = value; }
        }
        public Packet() { }
        public Packet(Packet src)
        {
            _Sequence = src._Sequence;
            // The array reference is shared, so the clone and the source see the same bytes, and
            // changing a byte in either one shows in both.
            _Payload = src._Payload;
        }
        public virtual object Clone()
        {
            Packet clone = new Packet(this);
            return clone;
        }

    }
}
