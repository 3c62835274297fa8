/*
 * Size2D holds uint Width and Height and is the base of Size3D and PlainSize.
 */
using System;

namespace App.Models
{
    public class Size2D: ICloneable, IBinaryPacket
    {
        private uint _Width;
        public uint Width
        {
            get { return _Width; }
            set { _Width = value; }
        }
        private uint _Height;
        public uint Height
        {
            get { return _Height; }
            set { _Height = value; }
        }
        public Size2D() { }
        public Size2D(Size2D src)
        {
            _Width = src._Width;
            _Height = src._Height;
        }
        /// <summary>
        /// Virtual so that cloning through a Size2D reference that holds a Size3D also copies Depth
        /// and returns a Size3D.
        /// </summary>
        public virtual object Clone()
        {
            Size2D clone = new Size2D(this);
            return clone;
        }

    }
}
