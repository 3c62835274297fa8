/*
 * Holds three linked lists: Entry2 nodes and Transfer items split into inbound and outbound. The
 * copy constructor behind Clone rebuilds each list for the copy while every element stays the same
 * object as in the source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Workspace : ICloneable, IBinaryPacket {
        private System.Collections.Generic.LinkedList<Entry2> nodes = new System.Collections.Generic.LinkedList<Entry2>();
        /// <summary>
        /// Inbound and outbound are separate lists; nothing here stops one Transfer from being in
        /// both or moves items between them.
        /// </summary>
        private System.Collections.Generic.LinkedList<Transfer> inbound = new System.Collections.Generic.LinkedList<Transfer>();
        private System.Collections.Generic.LinkedList<Transfer> outbound = new System.Collections.Generic.LinkedList<Transfer>();
        
        public Workspace() {}
        
        public Workspace(Workspace source) {
            // Each list is copied in turn; a null list throws ArgumentNullException and stops the
            // copy.
            nodes = new System.Collections.Generic.LinkedList<Entry2>(source.nodes);
            inbound = new System.Collections.Generic.LinkedList<Transfer>(source.inbound);
            outbound = new System.Collections.Generic.LinkedList<Transfer>(source.outbound);
        }
        
        /// <summary>
        /// The getter returns the live list, so changes through Nodes affect this workspace
        /// immediately.
        /// </summary>
        public System.Collections.Generic.LinkedList<Entry2> Nodes {
            get {
                return nodes;
            }
            set {
                nodes = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Transfer> Inbound {
            get {
                return inbound;
            }
            set {
                inbound = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Transfer> Outbound {
            get {
                return outbound;
            }
            set {
                outbound = value;
            }
        }
        
        public virtual object Clone() {
            Workspace copy = new Workspace(this);
            return copy;
        }
    }
}
