/*
 * Payload holds a Label, an IsCompressed flag and a list of uint Handles, and Attachment and
 * Envelope3 each hold and clone one.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Payload: ICloneable, IBinaryPacket
    {
        private string _Label = string.Empty;
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }
        private bool _IsCompressed;
        public bool IsCompressed
        {
            get { return _IsCompressed; }
            set { _IsCompressed = value; }
        }
        private List<uint> _Handles = new List<uint>();
        public List<uint> Handles
        {
            get { return _Handles; }
            set { _Handles = value; }
        }
        public Payload() { }
        public Payload(Payload src)
        {
            _Label = src._Label;
            _IsCompressed = src._IsCompressed;
            // A new List is built from the handles, and because uint is a value type the copy is
            // fully separate; adding 7 to the clone's Handles leaves the source's count unchanged.
            _Handles = new List<uint>(src._Handles);
        }
        public virtual object Clone()
        {
            Payload clone = new Payload(this);
            return clone;
        }

    }
}
