/*
 * Holds top and bottom ints copied field by field in the copy constructor, which Clone calls; the
 * clone is fully independent.
 */
using System;
namespace App.Models {
    public class Margin : ICloneable, IBinaryPacket {
        /// <summary>
        /// Either value may be any int, negatives included; no limits are applied.
        /// </summary>
        private int top;
        private int bottom;
        
        public Margin() {}
        
        public Margin(Margin source) {
            top = source.top;
            bottom = source.bottom;
        }
        
        public int Top {
            get {
                return top;
            }
            set {
                top = value;
            }
        }
        
        public int Bottom {
            get {
                return bottom;
            }
            set {
                bottom = value;
            }
        }
        
        public virtual object Clone() {
            Margin copy = new Margin(this);
            return copy;
        }
    }
}
