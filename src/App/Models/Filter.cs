/*
 * Holds a mode and a linked list of int codes, copied through the copy constructor that Clone
 * wraps. Since codes are ints, the clone's list is fully independent.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Filter : ICloneable, IBinaryPacket {
        private int mode;
        private System.Collections.Generic.LinkedList<int> codes = new System.Collections.Generic.LinkedList<int>();
        
        public Filter() {}
        
        public Filter(Filter source) {
            mode = source.mode;
            // E.g. source codes {4, 7}: removing 7 from the copy leaves the source with both; a
            // null Codes list throws ArgumentNullException here.
            codes = new System.Collections.Generic.LinkedList<int>(source.codes);
        }
        
        public int Mode {
            get {
                return mode;
            }
            set {
                mode = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<int> Codes {
            get {
                return codes;
            }
            set {
                codes = value;
            }
        }
        
        public virtual object Clone() {
            Filter copy = new Filter(this);
            return copy;
        }
    }
}
