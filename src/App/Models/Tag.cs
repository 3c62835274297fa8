/*
 * Holds a code, name, color, weight and kind, all ints, longs or strings, copied one by one by the
 * copy constructor that Clone wraps, so a clone shares no mutable state with its source. Tagset
 * keeps Tags in a list without calling this.
 */
using System;
namespace App.Models {
    public class Tag : ICloneable, IBinaryPacket {
        private int code;
        private string name = string.Empty;
        private string color = string.Empty;
        /// <summary>
        /// The one long field; stored as given, with no ordering or sum applied here.
        /// </summary>
        private long weight;
        private string kind = string.Empty;
        
        public Tag() {}
        
        /// <summary>
        /// E.g. after copy.Name = "b", the source still has its old name, since strings are
        /// replaced, not edited.
        /// </summary>
        public Tag(Tag source) {
            code = source.code;
            name = source.name;
            color = source.color;
            weight = source.weight;
            kind = source.kind;
        }
        
        public int Code {
            get {
                return code;
            }
            set {
                code = value;
            }
        }
        
        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }
        
        public string Color {
            get {
                return color;
            }
            set {
                color = value;
            }
        }
        
        public long Weight {
            get {
                return weight;
            }
            set {
                weight = value;
            }
        }
        
        public string Kind {
            get {
                return kind;
            }
            set {
                kind = value;
            }
        }
        
        public virtual object Clone() {
            Tag copy = new Tag(this);
            return copy;
        }
    }
}
