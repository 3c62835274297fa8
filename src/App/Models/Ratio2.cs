/*
 * Holds a numerator and denominator, copied by the copy constructor that Clone calls; the clone is
 * independent.
 */
using System;
namespace App.Models {
    public class Ratio2 : ICloneable, IBinaryPacket {
        private int numerator;
        /// <summary>
        /// Defaults to 0 and the setter accepts 0; no division happens in this class, so a zero
        /// denominator raises no error here.
        /// </summary>
        private int denominator;
        
        public Ratio2() {}
        
        public Ratio2(Ratio2 source) {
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
            Ratio2 copy = new Ratio2(this);
            return copy;
        }
    }
}
