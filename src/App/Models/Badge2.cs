/*
 * Holds a badge's rank and three text fields and copies them one by one in the copy constructor
 * that Clone wraps; since all fields are ints or immutable strings, the clone is fully independent
 * of its source.
 */
using System;
namespace App.Models {
    public class Badge2 : ICloneable, IBinaryPacket {
        /// <summary>
        /// Rank accepts any int; the class does not order or check badges by it.
        /// </summary>
        private int rank;
        private string label = string.Empty;
        private string icon = string.Empty;
        private string tooltip = string.Empty;
        
        public Badge2() {}
        
        public Badge2(Badge2 source) {
            rank = source.rank;
            label = source.label;
            icon = source.icon;
            tooltip = source.tooltip;
        }
        
        public int Rank {
            get {
                return rank;
            }
            set {
                rank = value;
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
        
        public string Icon {
            get {
                return icon;
            }
            set {
                icon = value;
            }
        }
        
        public string Tooltip {
            get {
                return tooltip;
            }
            set {
                tooltip = value;
            }
        }
        
        /// <summary>
        /// Returns object, so callers cast back to Badge2.
        /// </summary>
        public virtual object Clone() {
            Badge2 copy = new Badge2(this);
            return copy;
        }
    }
}
