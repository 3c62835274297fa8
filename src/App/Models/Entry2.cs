/*
 * Entry2 is a flat record of ten fields: Id and Flags as uints, Offset, Size and Created as longs,
 * Name, Path and Owner as strings, and Level and Rank as ints. Clone goes through the copy
 * constructor, which copies every field one by one.
 */
using System;

namespace App.Models
{
    public class Entry2: ICloneable, IBinaryPacket
    {
        /// <summary>
        /// Id and Flags are unsigned, so each holds 0 to 4294967295 and can never be negative.
        /// </summary>
        private uint _Id;
        public uint Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private uint _Flags;
        public uint Flags
        {
            get { return _Flags; }
            set { _Flags = value; }
        }
        private long _Offset;
        public long Offset
        {
            get { return _Offset; }
            set { _Offset = value; }
        }
        private long _Size;
        public long Size
        {
            get { return _Size; }
            set { _Size = value; }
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
        private string _Owner = string.Empty;
        public string Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }
        private int _Level;
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }
        private int _Rank;
        public int Rank
        {
            get { return _Rank; }
            set { _Rank = value; }
        }
        private long _Created;
        public long Created
        {
            get { return _Created; }
            set { _Created = value; }
        }
        public Entry2() { }
        /// <summary>
        /// Because every field is a value or a string, this copy is already deep; a field added to
        /// the class reaches clones only if it is also assigned here, and a null src throws
        /// NullReferenceException at the first read.
        /// </summary>
        public Entry2(Entry2 src)
        {
            _Id = src._Id;
            _Flags = src._Flags;
            _Offset = src._Offset;
            _Size = src._Size;
            _Name = src._Name;
            _Path = src._Path;
            _Owner = src._Owner;
            _Level = src._Level;
            _Rank = src._Rank;
            _Created = src._Created;
        }
        public virtual object Clone()
        {
            Entry2 clone = new Entry2(this);
            return clone;
        }

    }
}
