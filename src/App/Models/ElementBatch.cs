/*
 * ElementBatch keeps an int Count as its own field beside a LinkedList of DetailRecord, and Count
 * is independent of Elements.Count.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class ElementBatch: ICloneable, IBinaryPacket
    {
        private int _Count;
        public int Count
        {
            get { return _Count; }
            set { _Count = value; }
        }
        private LinkedList<DetailRecord> _Elements = new LinkedList<DetailRecord>();
        public LinkedList<DetailRecord> Elements
        {
            get { return _Elements; }
            set { _Elements = value; }
        }
        public ElementBatch() { }
        public ElementBatch(ElementBatch src)
        {
            _Count = src._Count;
            // The new LinkedList keeps the node order but holds the same DetailRecord objects, so
            // adding or removing items is separate, while edits to an item show in both.
            _Elements = new LinkedList<DetailRecord>(src._Elements);
        }
        public virtual object Clone()
        {
            ElementBatch clone = new ElementBatch(this);
            return clone;
        }

    }
}
