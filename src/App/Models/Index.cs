/*
 * Holds a position, a keyword and a linked list of int hits, and copies them through the copy
 * constructor behind Clone. All values are ints or an immutable string, so the clone shares
 * nothing mutable with its source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Index : ICloneable, IBinaryPacket {
        private int position;
        private string keyword = string.Empty;
        private System.Collections.Generic.LinkedList<int> hits = new System.Collections.Generic.LinkedList<int>();
        
        public Index() {}
        
        public Index(Index source) {
            position = source.position;
            keyword = source.keyword;
            // Hits keep their order and duplicates, e.g. {3, 3, 9} copies as {3, 3, 9}; later
            // edits to either list stay local to it.
            hits = new System.Collections.Generic.LinkedList<int>(source.hits);
        }
        
        public int Position {
            get {
                return position;
            }
            set {
                position = value;
            }
        }
        
        public string Keyword {
            get {
                return keyword;
            }
            set {
                keyword = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<int> Hits {
            get {
                return hits;
            }
            set {
                hits = value;
            }
        }
        
        public virtual object Clone() {
            Index copy = new Index(this);
            return copy;
        }
    }
}
