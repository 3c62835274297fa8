/*
 * Holds a day, a long duration and a linked list of ContactRecord marks; the copy constructor used
 * by Clone copies the numbers and builds a new list that still points at the same ContactRecord
 * objects.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Schedule : ICloneable, IBinaryPacket {
        private int day;
        /// <summary>
        /// Stored as a long, so it holds values beyond int range; nothing here checks it against
        /// day.
        /// </summary>
        private long duration;
        private System.Collections.Generic.LinkedList<ContactRecord> marks = new System.Collections.Generic.LinkedList<ContactRecord>();
        
        public Schedule() {}
        
        public Schedule(Schedule source) {
            day = source.day;
            duration = source.duration;
            // Adding or removing marks on the copy leaves the source's list as it was, but each
            // ContactRecord is one shared object.
            marks = new System.Collections.Generic.LinkedList<ContactRecord>(source.marks);
        }
        
        public int Day {
            get {
                return day;
            }
            set {
                day = value;
            }
        }
        
        public long Duration {
            get {
                return duration;
            }
            set {
                duration = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<ContactRecord> Marks {
            get {
                return marks;
            }
            set {
                marks = value;
            }
        }
        
        public virtual object Clone() {
            Schedule copy = new Schedule(this);
            return copy;
        }
    }
}
