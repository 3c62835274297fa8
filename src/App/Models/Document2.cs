/*
 * Holds page size, heading and footer strings and an ordered linked list of Note blocks. The copy
 * constructor, used by Clone, copies the numbers and strings and builds a new list, so block order
 * and membership are independent while each Note object is shared with the source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Document2 : ICloneable, IBinaryPacket {
        private int width;
        private int height;
        private string heading = string.Empty;
        private string footer = string.Empty;
        /// <summary>
        /// Starts empty; the getter returns this live list, so callers add or reorder blocks on
        /// this document directly.
        /// </summary>
        private System.Collections.Generic.LinkedList<Note> blocks = new System.Collections.Generic.LinkedList<Note>();
        
        public Document2() {}
        
        public Document2(Document2 source) {
            width = source.width;
            height = source.height;
            heading = source.heading;
            footer = source.footer;
            // Notes are not cloned here: setting copy.Blocks.First.Value.Text changes the source's
            // first block too, whereas copy.Blocks.AddLast leaves the source's block count
            // unchanged.
            blocks = new System.Collections.Generic.LinkedList<Note>(source.blocks);
        }
        
        public int Width {
            get {
                return width;
            }
            set {
                width = value;
            }
        }
        
        public int Height {
            get {
                return height;
            }
            set {
                height = value;
            }
        }
        
        public string Heading {
            get {
                return heading;
            }
            set {
                heading = value;
            }
        }
        
        public string Footer {
            get {
                return footer;
            }
            set {
                footer = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<Note> Blocks {
            get {
                return blocks;
            }
            set {
                blocks = value;
            }
        }
        
        public virtual object Clone() {
            Document2 copy = new Document2(this);
            return copy;
        }
    }
}
