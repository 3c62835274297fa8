/*
 * Transform2 pairs an int Scale with a Size3D Extent.
 */
using System;

namespace App.Models
{
    public class Transform2: ICloneable, IBinaryPacket
    {
        private int _Scale;
        public int Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }
        private Size3D _Extent = new Size3D();
        public Size3D Extent
        {
            get { return _Extent; }
            set { _Extent = value; }
        }
        public Transform2() { }
        public Transform2(Transform2 src)
        {
            _Scale = src._Scale;
            // Extent is cloned so that resizing the copy leaves the source unchanged; a null
            // Extent throws NullReferenceException here.
            _Extent = (Size3D)src._Extent.Clone();
        }
        public virtual object Clone()
        {
            Transform2 clone = new Transform2(this);
            return clone;
        }

    }
}
