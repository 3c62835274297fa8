/*
 * Holds version and revision numbers and a summary string, all copied by the copy constructor that
 * Clone wraps, so a clone is independent of its source.
 */
using System;
namespace App.Models {
    public class Legend : ICloneable, IBinaryPacket {
        private int version;
        /// <summary>
        /// Version and Revision are stored separately; nothing here raises either one or compares
        /// them.
        /// </summary>
        private int revision;
        private string summary = string.Empty;
        
        public Legend() {}
        
        public Legend(Legend source) {
            version = source.version;
            revision = source.revision;
            summary = source.summary;
        }
        
        public int Version {
            get {
                return version;
            }
            set {
                version = value;
            }
        }
        
        public int Revision {
            get {
                return revision;
            }
            set {
                revision = value;
            }
        }
        
        public string Summary {
            get {
                return summary;
            }
            set {
                summary = value;
            }
        }
        
        /// <summary>
        /// Returns object; callers cast back to Legend.
        /// </summary>
        public virtual object Clone() {
            Legend copy = new Legend(this);
            return copy;
        }
    }
}
