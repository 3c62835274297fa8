/*
 * Holds start and end ints, copied by the copy constructor that Clone wraps, giving an independent
 * copy.
 */
using System;
namespace App.Models {
    public class Range5 : ICloneable, IBinaryPacket {
        private int start;
        /// <summary>
        /// Nothing checks that Start is at most End, so a range of 5 to 2 is stored as given.
        /// </summary>
        private int end;
        
        public Range5() {}
        
        public Range5(Range5 source) {
            start = source.start;
            end = source.end;
        }
        
        public int Start {
            get {
                return start;
            }
            set {
                start = value;
            }
        }
        
        public int End {
            get {
                return end;
            }
            set {
                end = value;
            }
        }
        
        public virtual object Clone() {
            Range5 copy = new Range5(this);
            return copy;
        }
    }
}
