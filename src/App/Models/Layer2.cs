/*
 * Holds an index, an opacity and a linked list of UserAccount pins; the copy constructor behind
 * Clone copies both ints and builds a new list over the same UserAccount objects.
 */
using System;
using System.Collections.Generic;
namespace App.Models {
    public class Layer2 : ICloneable, IBinaryPacket {
        private int index;
        /// <summary>
        /// Opacity takes any int; no range is enforced here.
        /// </summary>
        private int opacity;
        private System.Collections.Generic.LinkedList<UserAccount> pins = new System.Collections.Generic.LinkedList<UserAccount>();
        
        public Layer2() {}
        
        public Layer2(Layer2 source) {
            index = source.index;
            opacity = source.opacity;
            // The copy can gain or lose pins without affecting the source, but edits to a pinned
            // UserAccount appear in both.
            pins = new System.Collections.Generic.LinkedList<UserAccount>(source.pins);
        }
        
        public int Index {
            get {
                return index;
            }
            set {
                index = value;
            }
        }
        
        public int Opacity {
            get {
                return opacity;
            }
            set {
                opacity = value;
            }
        }
        
        public System.Collections.Generic.LinkedList<UserAccount> Pins {
            get {
                return pins;
            }
            set {
                pins = value;
            }
        }
        
        public virtual object Clone() {
            Layer2 copy = new Layer2(this);
            return copy;
        }
    }
}
