/*
 * Holds a left and top position plus a Size3D style, and the copy constructor clones the style so
 * the copy gets its own Size3D. Folder keeps Frames in a list without cloning them, while Session
 * clones its Frame through this constructor.
 */
using System;
namespace App.Models {
    public class Frame : ICloneable, IBinaryPacket {
        private int left;
        private int top;
        private Size3D style = new Size3D();
        
        public Frame() {}
        
        public Frame(Frame source) {
            left = source.left;
            top = source.top;
            // Throws NullReferenceException if Style was set to null, and InvalidCastException if
            // Size3D.Clone returns another type.
            style = ((Size3D) (source.style.Clone()));
        }
        
        public int Left {
            get {
                return left;
            }
            set {
                left = value;
            }
        }
        
        public int Top {
            get {
                return top;
            }
            set {
                top = value;
            }
        }
        
        public Size3D Style {
            get {
                return style;
            }
            set {
                style = value;
            }
        }
        
        public virtual object Clone() {
            Frame copy = new Frame(this);
            return copy;
        }
    }
}
