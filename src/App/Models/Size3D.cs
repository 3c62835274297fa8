/*
 * Size3D adds a uint Depth to Size2D; its copy constructor runs Size2D's first for Width and
 * Height, and Clone overrides the base to return a Size3D.
 */
using System;

namespace App.Models
{
    public class Size3D: Size2D, ICloneable, IBinaryPacket
    {
        private uint _Depth;
        public uint Depth
        {
            get { return _Depth; }
            set { _Depth = value; }
        }
        public Size3D() { }
        public Size3D(Size3D src) : base(src)
        {
            _Depth = src._Depth;
        }
        public override object Clone()
        {
            Size3D clone = new Size3D(this);
            return clone;
        }

    }
}
