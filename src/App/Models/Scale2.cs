/*
 * Holds a numerator and denominator, copied by the copy constructor that Clone calls, so a clone
 * is independent.
 */
using System;
namespace App.Models {
    public class Scale2 : ICloneable, IBinaryPacket {
        private int numerator;
        /// <summary>
        /// Starts at 0 and accepts 0; the class never divides, so no error arises here from a zero
        /// value.
        /// </summary>
        private int denominator;
        
        public Scale2() {}
        
        public Scale2(Scale2 source) {
            numerator = source.numerator;
            denominator = source.denominator;
        }
        
        public int Numerator {
            get {
                return numerator;
            }
            set {
                numerator = value;
            }
        }
        
        public int Denominator {
            get {
                return denominator;
            }
            set {
                denominator = value;
            }
        }
        
        public virtual object Clone() {
            Scale2 copy = new Scale2(this);
            return copy;
        }
    }
}
