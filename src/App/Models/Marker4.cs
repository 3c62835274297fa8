/*
 * Holds an int code and a label, copied by the copy constructor that Clone wraps; both are
 * immutable values, so the clone shares nothing mutable.
 */
using System;
namespace App.Models {
    public class Marker4 : ICloneable, IBinaryPacket {
        private int code;
        /// <summary>
        /// Empty by default; a null set through Label is kept and copied as null.
        /// </summary>
        private string label = string.Empty;
        
        public Marker4() {}
        
        public Marker4(Marker4 source) {
            code = source.code;
            label = source.label;
        }
        
        public int Code {
            get {
                return code;
            }
            set {
                code = value;
            }
        }
        
        public string Label {
            get {
                return label;
            }
            set {
                label = value;
            }
        }
        
        public virtual object Clone() {
            Marker4 copy = new Marker4(this);
            return copy;
        }
    }
}
