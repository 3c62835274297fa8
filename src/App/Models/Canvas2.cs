/*
 * Holds column and row counts and two separate linked lists of UserAccount, and copies them
 * through the copy constructor that Clone uses. Each list is rebuilt for the copy, but the
 * UserAccount objects are shared with the source.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Canvas2 : ICloneable, IBinaryPacket {
        /// <summary>
        /// Columns and Rows are plain stored values; the class never checks them against the size
        /// of either list.
        /// </summary>
        private int columns;
        private int rows;
        private System.Collections.Generic.LinkedList<UserAccount> primary = new System.Collections.Generic.LinkedList<UserAccount>();
        private System.Collections.Generic.LinkedList<UserAccount> secondary = new System.Collections.Generic.LinkedList<UserAccount>();
        
        public Canvas2() {}
        
        public Canvas2(Canvas2 source) {
            columns = source.columns;
            rows = source.rows;
            // The two lists are copied in turn and independently; a UserAccount placed in both
            // stays one shared object in the copy as well.
            primary = new System.Collections.Generic.LinkedList<UserAccount>(source.primary);
            secondary = new System.Collections.Generic.LinkedList<UserAccount>(source.secondary);
        }
        
        public int Columns {
            get {
                return columns;
            }
            set {
                columns = value;
            }
        }
        
        public int Rows {
            get {
                return rows;
            }
            set {
                rows = value;
            }
        }
        
        /// <summary>
        /// The getter hands out the live list, so edits through Primary or Secondary change this
        /// instance directly.
        /// </summary>
        public System.Collections.Generic.LinkedList<UserAccount> Primary {
            get {
                return primary;
            }
            set {
                primary = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<UserAccount> Secondary {
            get {
                return secondary;
            }
            set {
                secondary = value;
            }
        }
        
        public virtual object Clone() {
            Canvas2 copy = new Canvas2(this);
            return copy;
        }
    }
}
