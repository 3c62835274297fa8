/*
 * VersionTag holds a Label string with int Major and Minor, and Clone copies all three into an
 * independent instance through the copy constructor; Bundle5 holds one and clones it when copied.
 */
using System;

namespace App.Models
{
    public class VersionTag: ICloneable, IBinaryPacket
    {
        private string _Label = string.Empty;
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }
        private int _Major;
        public int Major
        {
            get { return _Major; }
            set { _Major = value; }
        }
        private int _Minor;
        public int Minor
        {
            get { return _Minor; }
            set { _Minor = value; }
        }
        public VersionTag() { }
        public VersionTag(VersionTag src)
        {
            _Label = src._Label;
            _Major = src._Major;
            _Minor = src._Minor;
        }
        public virtual object Clone()
        {
            VersionTag clone = new VersionTag(this);
            return clone;
        }

    }
}
