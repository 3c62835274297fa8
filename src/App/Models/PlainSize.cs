/*
 * PlainSize is a Size2D that adds no fields; ssn and type read and write Width and Height, and
 * WeightedSize builds on it.
 */
using System;

namespace App.Models
{
    public class PlainSize: Size2D, ICloneable, IBinaryPacket
    {
        public PlainSize() { }
        public PlainSize(PlainSize src) : base(src) { }
        public override object Clone()
        {
            PlainSize clone = new PlainSize(this);
            return clone;
        }
        [NotOnWire] public uint ssn { get { return Width; } set { Width = value; } }
        [NotOnWire] public uint type { get { return Height; } set { Height = value; } }

    }
}
