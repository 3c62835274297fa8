/*
 * Keeps a count and a linked list of Address segments; the copy constructor, used by Clone, gives
 * the copy a new list that holds the same Address objects.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Batchlist : ICloneable, IBinaryPacket {
        /// <summary>
        /// Stored on its own; nothing here derives it from segments.Count.
        /// </summary>
        private int count;
        private System.Collections.Generic.LinkedList<Address> segments = new System.Collections.Generic.LinkedList<Address>();
        
        public Batchlist() {}
        
        public Batchlist(Batchlist source) {
            count = source.count;
            // A null Segments list makes the LinkedList constructor throw ArgumentNullException.
            segments = new System.Collections.Generic.LinkedList<Address>(source.segments);
        }
        
        public int Count {
            get {
                return count;
            }
            set {
                count = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Address> Segments {
            get {
                return segments;
            }
            set {
                segments = value;
            }
        }
        
        public virtual object Clone() {
            Batchlist copy = new Batchlist(this);
            return copy;
        }
    }
}
