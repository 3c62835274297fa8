/*
 * Holds horizontal and vertical ints and a long base value, all copied by the copy constructor
 * behind Clone, so the clone is independent.
 */
using System;
namespace App.Models {
    public class Offset2 : ICloneable, IBinaryPacket {
        private int horizontal;
        private int vertical;
        /// <summary>
        /// The only long field; it is stored and copied as given with no link to the two int
        /// offsets.
        /// </summary>
        private long baseValue;
        
        public Offset2() {}
        
        public Offset2(Offset2 source) {
            horizontal = source.horizontal;
            vertical = source.vertical;
            baseValue = source.baseValue;
        }
        
        public int Horizontal {
            get {
                return horizontal;
            }
            set {
                horizontal = value;
            }
        }
        
        public int Vertical {
            get {
                return vertical;
            }
            set {
                vertical = value;
            }
        }
        
        public long BaseValue {
            get {
                return baseValue;
            }
            set {
                baseValue = value;
            }
        }
        
        /// <summary>
        /// Returns object; callers cast to Offset2.
        /// </summary>
        public virtual object Clone() {
            Offset2 copy = new Offset2(this);
            return copy;
        }
    }
}
