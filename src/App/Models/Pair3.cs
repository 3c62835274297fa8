/*
 * Pair3 holds two uints, First and Second, each from 0 to 4294967295, and Clone copies both
 * through the copy constructor into an independent instance.
 */
using System;

namespace App.Models
{
    public class Pair3: ICloneable, IBinaryPacket
    {
        private uint _First;
        public uint First
        {
            get { return _First; }
            set { _First = value; }
        }
        private uint _Second;
        public uint Second
        {
            get { return _Second; }
            set { _Second = value; }
        }
        public Pair3() { }
        public Pair3(Pair3 src)
        {
            _First = src._First;
            _Second = src._Second;
        }
        public virtual object Clone()
        {
            Pair3 clone = new Pair3(this);
            return clone;
        }

    }
}
