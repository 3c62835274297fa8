/*
 * RecordBatch holds a LinkedList of Slot3, and copying makes a new list over the same Slot3
 * objects, so reordering is separate but changing a slot's Index shows in both.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class RecordBatch: ICloneable, IBinaryPacket
    {
        private LinkedList<Slot3> _Records = new LinkedList<Slot3>();
        public LinkedList<Slot3> Records
        {
            get { return _Records; }
            set { _Records = value; }
        }
        public RecordBatch() { }
        public RecordBatch(RecordBatch src)
        {
            _Records = new LinkedList<Slot3>(src._Records);
        }
        public virtual object Clone()
        {
            RecordBatch clone = new RecordBatch(this);
            return clone;
        }

    }
}
