/*
 * Holds x, y and z ints, copied by the copy constructor that Clone wraps, so a clone is
 * independent of its source.
 */
using System;
namespace App.Models {
    public class Vector : ICloneable, IBinaryPacket {
        private int x;
        private int y;
        private int z;
        
        public Vector() {}
        
        /// <summary>
        /// No arithmetic or normalizing happens; e.g. (1, -2, 3) copies as (1, -2, 3).
        /// </summary>
        public Vector(Vector source) {
            x = source.x;
            y = source.y;
            z = source.z;
        }
        
        public int X {
            get {
                return x;
            }
            set {
                x = value;
            }
        }
        
        public int Y {
            get {
                return y;
            }
            set {
                y = value;
            }
        }
        
        public int Z {
            get {
                return z;
            }
            set {
                z = value;
            }
        }
        
        public virtual object Clone() {
            Vector copy = new Vector(this);
            return copy;
        }
    }
}
