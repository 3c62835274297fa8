/*
 * Document3 holds a Size3D Header, a Title string and a long Length, and copying clones Header so
 * that resizing the copy's header leaves the source unchanged.
 */
using System;

namespace App.Models
{
    public class Document3: ICloneable, IBinaryPacket
    {
        private Size3D _Header = new Size3D();
        public Size3D Header
        {
            get { return _Header; }
            set { _Header = value; }
        }
        private string _Title = string.Empty;
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        private long _Length;
        public long Length
        {
            get { return _Length; }
            set { _Length = value; }
        }
        public Document3() { }
        /// <summary>
        /// Header is cloned because Size3D is mutable, while Title can be shared because strings
        /// are immutable.
        /// </summary>
        public Document3(Document3 src)
        {
            _Header = (Size3D)src._Header.Clone();
            _Title = src._Title;
            _Length = src._Length;
        }
        public virtual object Clone()
        {
            Document3 clone = new Document3(this);
            return clone;
        }

    }
}
