/*
 * WeightedSize adds a uint Weight to PlainSize; its copy constructor chains through PlainSize and
 * Size2D for Width and Height, and Clone returns a WeightedSize.
 */
using System;

namespace App.Models
{
    public class WeightedSize: PlainSize, ICloneable, IBinaryPacket
    {
        private uint _Weight;
        public uint Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }
        public WeightedSize() { }
        public WeightedSize(WeightedSize src) : base(src)
        {
            _Weight = src._Weight;
        }
        public override object Clone()
        {
            WeightedSize clone = new WeightedSize(this);
            return clone;
        }

    }
}
