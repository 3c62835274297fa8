/*
 * BinaryChunk pairs an int Length with a byte array Data that starts as null; Length is set
 * separately from Data.
 */
using System;

namespace App.Models
{
    public class BinaryChunk: ICloneable, IBinaryPacket
    {
        private int _Length;
        public int Length
        {
            get { return _Length; }
            set { _Length = value; }
        }
        private byte[] _Data;
        public byte[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
        public BinaryChunk() { }
        public BinaryChunk(BinaryChunk src)
        {
            _Length = src._Length;
            // The array reference itself is assigned, so the clone and the source share the same
            // bytes, and a write through either one's Data shows in both.
            _Data = src._Data;
        }
        public virtual object Clone()
        {
            BinaryChunk clone = new BinaryChunk(this);
            return clone;
        }

    }
}
