/*
 * Holds a count and a linked list of Address members, copied through the copy constructor that
 * Clone uses; the new list refers to the same Address objects as the source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Group2 : ICloneable, IBinaryPacket {
        /// <summary>
        /// Count is stored on its own and does not follow members.Count.
        /// </summary>
        private int count;
        private System.Collections.Generic.LinkedList<Address> members = new System.Collections.Generic.LinkedList<Address>();
        
        public Group2() {}
        
        public Group2(Group2 source) {
            count = source.count;
            // Addresses are shared here, unlike Wrapper, which clones its single Address.
            members = new System.Collections.Generic.LinkedList<Address>(source.members);
        }
        
        public int Count {
            get {
                return count;
            }
            set {
                count = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Address> Members {
            get {
                return members;
            }
            set {
                members = value;
            }
        }
        
        public virtual object Clone() {
            Group2 copy = new Group2(this);
            return copy;
        }
    }
}
