/*
 * ImageInfo describes an image by a uint Id, Name and Path strings and four uint measures, Width,
 * Height, Depth and FrameCount. Clone copies all seven fields through the copy constructor, which
 * gives a fully independent copy because none of the fields is a mutable reference.
 */
using System;

namespace App.Models
{
    public class ImageInfo: ICloneable, IBinaryPacket
    {
        private uint _Id;
        public uint Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private string _Name = string.Empty;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Path = string.Empty;
        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }
        /// <summary>
        /// Width, Height, Depth and FrameCount are uint, so each ranges from 0 to 4294967295, and
        /// assigning an int needs an explicit cast; for example, (uint)(-1) in an unchecked context
        /// stores 4294967295.
        /// </summary>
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
        private uint _Depth;
        public uint Depth
        {
            get { return _Depth; }
            set { _Depth = value; }
        }
        private uint _FrameCount;
        public uint FrameCount
        {
            get { return _FrameCount; }
            set { _FrameCount = value; }
        }
        public ImageInfo() { }
        public ImageInfo(ImageInfo src)
        {
            _Id = src._Id;
            _Name = src._Name;
            _Path = src._Path;
            _Width = src._Width;
            _Height = src._Height;
            _Depth = src._Depth;
            _FrameCount = src._FrameCount;
        }
        public virtual object Clone()
        {
            ImageInfo clone = new ImageInfo(this);
            return clone;
        }

    }
}
