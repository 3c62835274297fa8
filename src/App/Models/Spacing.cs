/*
 * Holds left and right ints, copied by the copy constructor that Clone wraps; the clone is
 * independent.
 */
using System;
namespace App.Models {
    public class Spacing : ICloneable, IBinaryPacket {
        /// <summary>
        /// Both accept any int, including negatives; no limits apply.
        /// </summary>
        private int left;
        private int right;
        
        public Spacing() {}
        
        public Spacing(Spacing source) {
            left = source.left;
            right = source.right;
        }
        
        public int Left {
            get {
                return left;
            }
            set {
                left = value;
            }
        }
        
        public int Right {
            get {
                return right;
            }
            set {
                right = value;
            }
        }
        
        public virtual object Clone() {
            Spacing copy = new Spacing(this);
            return copy;
        }
    }
}
