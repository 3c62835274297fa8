/*
 * Workflow pairs a long Deadline with a LinkedList of TagRecord2 steps.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Workflow: ICloneable, IBinaryPacket
    {
        private long _Deadline;
        public long Deadline
        {
            get { return _Deadline; }
            set { _Deadline = value; }
        }
        private LinkedList<TagRecord2> _Steps = new LinkedList<TagRecord2>();
        public LinkedList<TagRecord2> Steps
        {
            get { return _Steps; }
            set { _Steps = value; }
        }
        public Workflow() { }
        public Workflow(Workflow src)
        {
            _Deadline = src._Deadline;
            // The copy gets a new list in the same order over the same TagRecord2 objects, so
            // adding a step is separate, but changing a step shows in both.
            _Steps = new LinkedList<TagRecord2>(src._Steps);
        }
        public virtual object Clone()
        {
            Workflow clone = new Workflow(this);
            return clone;
        }

    }
}
