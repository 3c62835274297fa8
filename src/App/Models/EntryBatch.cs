/*
 * EntryBatch pairs an int Version with a LinkedList of Entry2 that starts empty.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class EntryBatch: ICloneable, IBinaryPacket
    {
        private int _Version;
        public int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        private LinkedList<Entry2> _Entries = new LinkedList<Entry2>();
        public LinkedList<Entry2> Entries
        {
            get { return _Entries; }
            set { _Entries = value; }
        }
        public EntryBatch() { }
        public EntryBatch(EntryBatch src)
        {
            _Version = src._Version;
            // The list is new but holds the same Entry2 objects, so a clone can add or drop
            // entries on its own, yet renaming an entry changes it in both.
            _Entries = new LinkedList<Entry2>(src._Entries);
        }
        public virtual object Clone()
        {
            EntryBatch clone = new EntryBatch(this);
            return clone;
        }

    }
}
