/*
 * Holds a version and a linked list of Tag objects; the copy constructor behind Clone copies the
 * version and builds a new list over the same Tags.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Tagset : ICloneable, IBinaryPacket {
        private int version;
        private System.Collections.Generic.LinkedList<Tag> tags = new System.Collections.Generic.LinkedList<Tag>();
        
        public Tagset() {}
        
        public Tagset(Tagset source) {
            version = source.version;
            // Tag.Clone is not called, so renaming a Tag through the copy renames it in the source
            // too; duplicate entries stay duplicated.
            tags = new System.Collections.Generic.LinkedList<Tag>(source.tags);
        }
        
        public int Version {
            get {
                return version;
            }
            set {
                version = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Tag> Tags {
            get {
                return tags;
            }
            set {
                tags = value;
            }
        }
        
        public virtual object Clone() {
            Tagset copy = new Tagset(this);
            return copy;
        }
    }
}
