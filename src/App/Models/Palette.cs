/*
 * Holds red, green and blue ints copied one by one in the copy constructor that Clone wraps,
 * yielding an independent copy.
 */
using System;
namespace App.Models {
    public class Palette : ICloneable, IBinaryPacket {
        /// <summary>
        /// Each channel takes any int; no clamping happens here, so 300 or -1 is stored as given.
        /// </summary>
        private int red;
        private int green;
        private int blue;
        
        public Palette() {}
        
        public Palette(Palette source) {
            red = source.red;
            green = source.green;
            blue = source.blue;
        }
        
        public int Red {
            get {
                return red;
            }
            set {
                red = value;
            }
        }
        
        public int Green {
            get {
                return green;
            }
            set {
                green = value;
            }
        }
        
        public int Blue {
            get {
                return blue;
            }
            set {
                blue = value;
            }
        }
        
        public virtual object Clone() {
            Palette copy = new Palette(this);
            return copy;
        }
    }
}
