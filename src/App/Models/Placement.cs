/*
 * Placement pairs an int Rotation with a Size3D Position.
 */
using System;

namespace App.Models
{
    public class Placement: ICloneable, IBinaryPacket
    {
        private int _Rotation;
        public int Rotation
        {
            get { return _Rotation; }
            set { _Rotation = value; }
        }
        private Size3D _Position = new Size3D();
        public Size3D Position
        {
            get { return _Position; }
            set { _Position = value; }
        }
        public Placement() { }
        public Placement(Placement src)
        {
            _Rotation = src._Rotation;
            // Position is cloned so that moving the copy leaves the source in place; a null
            // Position set through the property makes this throw NullReferenceException.
            _Position = (Size3D)src._Position.Clone();
        }
        public virtual object Clone()
        {
            Placement clone = new Placement(this);
            return clone;
        }

    }
}
