/*
 * Holds an order number and a text string; the copy constructor copies both and Clone wraps it,
 * giving a clone that shares no mutable state.
 */
using System;
namespace App.Models {
    public class Caption : ICloneable, IBinaryPacket {
        private int order;
        /// <summary>
        /// Starts as string.Empty, but the setter accepts null and the copy carries it over as is.
        /// </summary>
        private string text = string.Empty;
        
        public Caption() {}
        
        public Caption(Caption source) {
            order = source.order;
            text = source.text;
        }
        
        public int Order {
            get {
                return order;
            }
            set {
                order = value;
            }
        }
        
        public string Text {
            get {
                return text;
            }
            set {
                text = value;
            }
        }
        
        public virtual object Clone() {
            Caption copy = new Caption(this);
            return copy;
        }
    }
}
