/*
 * Layout3 holds a Size3D Bounds, an int Layer, a list of KeyValue pairs and a long Stamp.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Layout3: ICloneable, IBinaryPacket
    {
        private Size3D _Bounds = new Size3D();
        public Size3D Bounds
        {
            get { return _Bounds; }
            set { _Bounds = value; }
        }
        private int _Layer;
        public int Layer
        {
            get { return _Layer; }
            set { _Layer = value; }
        }
        private List<KeyValue> _Pairs = new List<KeyValue>();
        public List<KeyValue> Pairs
        {
            get { return _Pairs; }
            set { _Pairs = value; }
        }
        private long _Stamp;
        public long Stamp
        {
            get { return _Stamp; }
            set { _Stamp = value; }
        }
        public Layout3() { }
        /// <summary>
        /// Bounds is cloned, so its sizes are separate, but the new List holds the same KeyValue
        /// objects; changing a pair's Value in the copy changes it in the source, while adding a
        /// pair does not.
        /// </summary>
        public Layout3(Layout3 src)
        {
            _Bounds = (Size3D)src._Bounds.Clone();
            _Layer = src._Layer;
            _Pairs = new List<KeyValue>(src._Pairs);
            _Stamp = src._Stamp;
        }
        public virtual object Clone()
        {
            Layout3 clone = new Layout3(this);
            return clone;
        }

    }
}
