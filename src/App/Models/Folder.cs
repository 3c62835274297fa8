/*
 * Holds a depth and a linked list of Frame items; Clone goes through the copy constructor, which
 * copies the list but not the Frames in it.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Folder : ICloneable, IBinaryPacket {
        private int depth;
        private System.Collections.Generic.LinkedList<Frame> items = new System.Collections.Generic.LinkedList<Frame>();
        
        public Folder() {}
        
        public Folder(Folder source) {
            depth = source.depth;
            // Frame's own Clone is not called here, so changing Left or Top on a Frame reached
            // through the copy's Items changes it in the source too.
            items = new System.Collections.Generic.LinkedList<Frame>(source.items);
        }
        
        public int Depth {
            get {
                return depth;
            }
            set {
                depth = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Frame> Items {
            get {
                return items;
            }
            set {
                items = value;
            }
        }
        
        public virtual object Clone() {
            Folder copy = new Folder(this);
            return copy;
        }
    }
}
