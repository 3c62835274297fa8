/*
 * Holds a priority, a text and a created value, copied field by field by the copy constructor that
 * Clone wraps. Document2 keeps Notes in a list but shares them rather than calling this.
 */
using System;
namespace App.Models {
    public class Note : ICloneable, IBinaryPacket {
        private int priority;
        private string text = string.Empty;
        /// <summary>
        /// Stored as a plain long; nothing here sets it, so a new Note has 0 until assigned.
        /// </summary>
        private long created;
        
        public Note() {}
        
        public Note(Note source) {
            priority = source.priority;
            text = source.text;
            created = source.created;
        }
        
        public int Priority {
            get {
                return priority;
            }
            set {
                priority = value;
            }
        }
        
        public string Text {
            get {
                return text;
            }
            set {
                text = value;
            }
        }
        
        public long Created {
            get {
                return created;
            }
            set {
                created = value;
            }
        }
        
        public virtual object Clone() {
            Note copy = new Note(this);
            return copy;
        }
    }
}
