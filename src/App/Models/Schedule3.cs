/*
 * Schedule3 pairs a long Period with a LinkedList of TagRecord2 actions.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Schedule3: ICloneable, IBinaryPacket
    {
        private long _Period;
        public long Period
        {
            get { return _Period; }
            set { _Period = value; }
        }
        private LinkedList<TagRecord2> _Actions = new LinkedList<TagRecord2>();
        public LinkedList<TagRecord2> Actions
        {
            get { return _Actions; }
            set { _Actions = value; }
        }
        public Schedule3() { }
        public Schedule3(Schedule3 src)
        {
            _Period = src._Period;
            // The new list keeps the same order and the same TagRecord2 objects, so adding an
            // action to the copy leaves the source list alone, while changes inside an action are
            // shared.
            _Actions = new LinkedList<TagRecord2>(src._Actions);
        }
        public virtual object Clone()
        {
            Schedule3 clone = new Schedule3(this);
            return clone;
        }

    }
}
