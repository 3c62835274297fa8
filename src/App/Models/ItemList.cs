/*
 * ItemList holds one LinkedList of DetailRecord, and copying builds a new list with the same items
 * in the same order, so list changes stay separate while item edits are shared.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class ItemList: ICloneable, IBinaryPacket
    {
        private LinkedList<DetailRecord> _Items = new LinkedList<DetailRecord>();
        public LinkedList<DetailRecord> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
        public ItemList() { }
        public ItemList(ItemList src)
        {
            _Items = new LinkedList<DetailRecord>(src._Items);
        }
        public virtual object Clone()
        {
            ItemList clone = new ItemList(this);
            return clone;
        }

    }
}
