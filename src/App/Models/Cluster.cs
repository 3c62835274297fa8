/*
 * Holds an id, a size and a linked list of CounterRecord members; the copy constructor used by
 * Clone copies the numbers and builds a new list over the same CounterRecord objects.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Cluster : ICloneable, IBinaryPacket {
        private int id;
        /// <summary>
        /// Size is set independently; adding or removing members does not change it.
        /// </summary>
        private int size;
        private System.Collections.Generic.LinkedList<CounterRecord> members = new System.Collections.Generic.LinkedList<CounterRecord>();
        
        public Cluster() {}
        
        public Cluster(Cluster source) {
            id = source.id;
            size = source.size;
            // Members are shared: mutating a CounterRecord through the copy shows in the source,
            // but list insertions and removals do not.
            members = new System.Collections.Generic.LinkedList<CounterRecord>(source.members);
        }
        
        public int Id {
            get {
                return id;
            }
            set {
                id = value;
            }
        }
        
        public int Size {
            get {
                return size;
            }
            set {
                size = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<CounterRecord> Members {
            get {
                return members;
            }
            set {
                members = value;
            }
        }
        
        public virtual object Clone() {
            Cluster copy = new Cluster(this);
            return copy;
        }
    }
}
