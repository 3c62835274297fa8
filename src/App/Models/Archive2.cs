/*
 * Keeps an ordered list of Profile2 records and copies it through the copy constructor, which
 * Clone reuses. The copy gets its own list, but each node holds the same Profile2 object as the
 * source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Archive2 : ICloneable, IBinaryPacket {
        private System.Collections.Generic.LinkedList<Profile2> records = new System.Collections.Generic.LinkedList<Profile2>();
        
        public Archive2() {}
        
        public Archive2(Archive2 source) {
            // Adding or removing nodes on either list afterwards leaves the other untouched, while
            // editing a shared record shows in both.
            records = new System.Collections.Generic.LinkedList<Profile2>(source.records);
        }
        
        public System.Collections.Generic.LinkedList<Profile2> Records {
            get {
                return records;
            }
            set {
                records = value;
            }
        }
        
        public virtual object Clone() {
            Archive2 copy = new Archive2(this);
            return copy;
        }
    }
}
