/*
 * Holds an index and one Address segment; the copy constructor behind Clone clones the Address, so
 * the copy owns its own segment.
 */
using System;
namespace App.Models {
    public class Wrapper : ICloneable, IBinaryPacket {
        private int index;
        private Address segment = new Address();
        
        public Wrapper() {}
        
        public Wrapper(Wrapper source) {
            index = source.index;
            // Throws NullReferenceException if Segment was set to null, and InvalidCastException
            // if Address.Clone returns another type.
            segment = ((Address) (source.segment.Clone()));
        }
        
        public int Index {
            get {
                return index;
            }
            set {
                index = value;
            }
        }
        
        public Address Segment {
            get {
                return segment;
            }
            set {
                segment = value;
            }
        }
        
        public virtual object Clone() {
            Wrapper copy = new Wrapper(this);
            return copy;
        }
    }
}
