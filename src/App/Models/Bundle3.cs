/*
 * Holds a revision number and a linked list of Asset objects; Clone copies through the copy
 * constructor, which builds a new list but reuses each Asset.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Bundle3 : ICloneable, IBinaryPacket {
        private int revision;
        private System.Collections.Generic.LinkedList<Asset> assets = new System.Collections.Generic.LinkedList<Asset>();
        
        public Bundle3() {}
        
        public Bundle3(Bundle3 source) {
            revision = source.revision;
            // Assets are not cloned: after copy.Assets.First.Value.Path = "x", the source's first
            // asset also has Path "x", while adding a node to one list leaves the other at its old
            // length.
            assets = new System.Collections.Generic.LinkedList<Asset>(source.assets);
        }
        
        public int Revision {
            get {
                return revision;
            }
            set {
                revision = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Asset> Assets {
            get {
                return assets;
            }
            set {
                assets = value;
            }
        }
        
        public virtual object Clone() {
            Bundle3 copy = new Bundle3(this);
            return copy;
        }
    }
}
