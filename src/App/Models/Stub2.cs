/*
 * Carries no fields; Clone returns a new, empty Stub2 through the empty copy constructor.
 */
using System;
namespace App.Models {
    public class Stub2 : ICloneable, IBinaryPacket {
        
        public Stub2() {}
        
        public Stub2(Stub2 source) {}
        
        public virtual object Clone() {
            Stub2 copy = new Stub2(this);
            return copy;
        }
    }
}
