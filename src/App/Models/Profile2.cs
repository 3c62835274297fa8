/*
 * Holds a level, title, ticks value, owner and a PlainSize detail. The copy constructor, used by
 * Clone, copies the numbers and strings and clones the detail, so a copied Profile2 has its own
 * PlainSize. Archive2 holds Profile2 objects in a list without calling this.
 */
using System;
namespace App.Models {
    public class Profile2 : ICloneable, IBinaryPacket {
        private int level;
        private string title = string.Empty;
        private long ticks;
        private string owner = string.Empty;
        /// <summary>
        /// Starts as a fresh PlainSize; the setter replaces it with the caller's object, which is
        /// then shared with the caller.
        /// </summary>
        private PlainSize detail = new PlainSize();
        
        public Profile2() {}
        
        public Profile2(Profile2 source) {
            level = source.level;
            title = source.title;
            ticks = source.ticks;
            owner = source.owner;
            // Throws NullReferenceException if Detail was set to null, and InvalidCastException if
            // PlainSize.Clone returns another type.
            detail = ((PlainSize) (source.detail.Clone()));
        }
        
        public int Level {
            get {
                return level;
            }
            set {
                level = value;
            }
        }
        
        public string Title {
            get {
                return title;
            }
            set {
                title = value;
            }
        }
        
        public long Ticks {
            get {
                return ticks;
            }
            set {
                ticks = value;
            }
        }
        
        public string Owner {
            get {
                return owner;
            }
            set {
                owner = value;
            }
        }
        
        public PlainSize Detail {
            get {
                return detail;
            }
            set {
                detail = value;
            }
        }
        
        public virtual object Clone() {
            Profile2 copy = new Profile2(this);
            return copy;
        }
    }
}
