/*
 * Holds yaw, pitch and roll as ints, copied field by field in the copy constructor that Clone
 * wraps, so a clone shares no state.
 */
using System;
namespace App.Models {
    public class Rotation : ICloneable, IBinaryPacket {
        /// <summary>
        /// Values are stored as given without wrapping, so 370 stays 370 rather than becoming 10.
        /// </summary>
        private int yaw;
        private int pitch;
        private int roll;
        
        public Rotation() {}
        
        public Rotation(Rotation source) {
            yaw = source.yaw;
            pitch = source.pitch;
            roll = source.roll;
        }
        
        public int Yaw {
            get {
                return yaw;
            }
            set {
                yaw = value;
            }
        }
        
        public int Pitch {
            get {
                return pitch;
            }
            set {
                pitch = value;
            }
        }
        
        public int Roll {
            get {
                return roll;
            }
            set {
                roll = value;
            }
        }
        
        public virtual object Clone() {
            Rotation copy = new Rotation(this);
            return copy;
        }
    }
}
