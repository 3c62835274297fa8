/*
 * Pairs a sequence number with a Size3D header and a linked list of int ids, and the copy
 * constructor gives the clone its own header and its own list. Because ids are ints, the copied
 * list shares nothing with the source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Batch2 : ICloneable, IBinaryPacket {
        private int sequence;
        private Size3D header = new Size3D();
        private System.Collections.Generic.LinkedList<int> ids = new System.Collections.Generic.LinkedList<int>();
        
        public Batch2() {}
        
        public Batch2(Batch2 source) {
            sequence = source.sequence;
            // Clones the header rather than sharing it; a null Header makes this throw
            // NullReferenceException, and a Clone result of another type throws
            // InvalidCastException.
            header = ((Size3D) (source.header.Clone()));
            // E.g. source ids {1, 2}: adding 3 to the copy's Ids leaves the source with two ids.
            ids = new System.Collections.Generic.LinkedList<int>(source.ids);
        }
        
        public int Sequence {
            get {
                return sequence;
            }
            set {
                sequence = value;
            }
        }
        
        public Size3D Header {
            get {
                return header;
            }
            set {
                header = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<int> Ids {
            get {
                return ids;
            }
            set {
                ids = value;
            }
        }
        
        public virtual object Clone() {
            Batch2 copy = new Batch2(this);
            return copy;
        }
    }
}
