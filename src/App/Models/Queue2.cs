/*
 * Holds a capacity and a linked list of MeasurementRecord tokens; the copy constructor behind
 * Clone copies the capacity and builds a new list over the same record objects.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Queue2 : ICloneable, IBinaryPacket {
        /// <summary>
        /// Capacity is only stored; adding to Tokens is not limited by it here.
        /// </summary>
        private int capacity;
        private System.Collections.Generic.LinkedList<MeasurementRecord> tokens = new System.Collections.Generic.LinkedList<MeasurementRecord>();
        
        public Queue2() {}
        
        public Queue2(Queue2 source) {
            capacity = source.capacity;
            // Records are shared, so edits to one record show through both queues, while list
            // changes stay local.
            tokens = new System.Collections.Generic.LinkedList<MeasurementRecord>(source.tokens);
        }
        
        public int Capacity {
            get {
                return capacity;
            }
            set {
                capacity = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<MeasurementRecord> Tokens {
            get {
                return tokens;
            }
            set {
                tokens = value;
            }
        }
        
        public virtual object Clone() {
            Queue2 copy = new Queue2(this);
            return copy;
        }
    }
}
