/*
 * Holds one asset's numeric and text fields and copies them field by field in the copy
 * constructor, which Clone wraps. Every field is a number or an immutable string, so a clone never
 * shares mutable state with its source.
 */
using System;
namespace App.Models {
    public class Asset : ICloneable, IBinaryPacket {
        private int size;
        /// <summary>
        /// Text fields start as string.Empty rather than null, so a new Asset reads as empty
        /// strings; the setters still accept null and the copy carries it over.
        /// </summary>
        private string path = string.Empty;
        private string hash = string.Empty;
        private string mime = string.Empty;
        private long offset;
        private long length;
        private int flags;
        
        public Asset() {}
        
        /// <summary>
        /// Strings are copied by reference, which is harmless because string is immutable; e.g.
        /// setting copy.Path to "b" leaves source.Path as it was.
        /// </summary>
        public Asset(Asset source) {
            size = source.size;
            path = source.path;
            hash = source.hash;
            mime = source.mime;
            offset = source.offset;
            length = source.length;
            flags = source.flags;
        }
        
        public int Size {
            get {
                return size;
            }
            set {
                size = value;
            }
        }
        
        public string Path {
            get {
                return path;
            }
            set {
                path = value;
            }
        }
        
        public string Hash {
            get {
                return hash;
            }
            set {
                hash = value;
            }
        }
        
        public string Mime {
            get {
                return mime;
            }
            set {
                mime = value;
            }
        }
        
        public long Offset {
            get {
                return offset;
            }
            set {
                offset = value;
            }
        }
        
        public long Length {
            get {
                return length;
            }
            set {
                length = value;
            }
        }
        
        public int Flags {
            get {
                return flags;
            }
            set {
                flags = value;
            }
        }
        
        /// <summary>
        /// Returns object as ICloneable requires, so callers cast the result back to Asset; Bundle3
        /// holds Assets in a list but does not call this when it copies.
        /// </summary>
        public virtual object Clone() {
            Asset copy = new Asset(this);
            return copy;
        }
    }
}
