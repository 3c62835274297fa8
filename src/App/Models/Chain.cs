/*
 * Keeps a depth value and two linked lists of Dimensions, forward and backward, and copies all
 * three through the copy constructor used by Clone. The copy owns new lists whose nodes point at
 * the same Dimensions objects as the source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Chain : ICloneable, IBinaryPacket {
        /// <summary>
        /// Depth is stored as given; nothing here relates it to either list's Count.
        /// </summary>
        private int depth;
        private System.Collections.Generic.LinkedList<Dimensions> forward = new System.Collections.Generic.LinkedList<Dimensions>();
        private System.Collections.Generic.LinkedList<Dimensions> backward = new System.Collections.Generic.LinkedList<Dimensions>();
        
        public Chain() {}
        
        public Chain(Chain source) {
            depth = source.depth;
            // The lists are copied separately and nothing here links their contents, so altering
            // Forward on the copy leaves Backward and the source untouched.
            forward = new System.Collections.Generic.LinkedList<Dimensions>(source.forward);
            backward = new System.Collections.Generic.LinkedList<Dimensions>(source.backward);
        }
        
        public int Depth {
            get {
                return depth;
            }
            set {
                depth = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Dimensions> Forward {
            get {
                return forward;
            }
            set {
                forward = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Dimensions> Backward {
            get {
                return backward;
            }
            set {
                backward = value;
            }
        }
        
        public virtual object Clone() {
            Chain copy = new Chain(this);
            return copy;
        }
    }
}
